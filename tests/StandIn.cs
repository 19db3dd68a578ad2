using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: a fresh scene, PlayerPrefs and persistent data in a temporary folder, and frames run
/// until a condition holds.
/// </summary>
public abstract class StandIn : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "textbook-tests-" + Guid.NewGuid().ToString("N"));

	protected StandIn()
	{
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		// News and versions come from this test's own files (none until a test writes them), whatever serves the settings' address.
		CoreBaseData.newsLocation = CoreBaseData.versionsLocation = new Uri(Path.Combine(folder, "missing.xml")).AbsoluteUri;
		StandInPlayer.Reset();
	}

	public void Dispose()
	{
		StandInPlayer.Reset();
		Directory.Delete(folder, true);
	}

	protected static void RunUntil(Func<bool> condition, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames && !condition(); i++)
		{
			StandInPlayer.Frame();
			System.Threading.Thread.Sleep(1);
		}
		Assert.True(condition(), "condition not met within " + maxFrames + " frames");
	}

	protected static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
	}

	protected string WriteFile(string name, string text)
	{
		string path = Path.Combine(folder, name);
		File.WriteAllText(path, text);
		return new Uri(path).AbsoluteUri;
	}
}
