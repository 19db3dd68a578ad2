using System;
using System.Globalization;
using System.Net;
using System.Text;
using UnityEngine;

/// <summary>
/// String helpers shared by the modules.
/// </summary>
public static class StringSupplier
{
	public static bool IsNullOrEmpty(string text)
	{
		return string.IsNullOrEmpty(text);
	}

	public static bool IsNullOrWhiteSpace(string text)
	{
		return string.IsNullOrWhiteSpace(text);
	}

	public static bool HasContent(string text)
	{
		return !string.IsNullOrEmpty(text);
	}

	public static bool CheckStringsEqual(string a, string b)
	{
		return string.Equals(a, b, StringComparison.Ordinal);
	}

	/// <summary>
	/// Pads the number with leading zeros to the given count of digits, e.g. (7, 3) gives "007".
	/// </summary>
	public static string AddZeros(int number, int digits)
	{
		return number.ToString(CultureInfo.InvariantCulture).PadLeft(digits, '0');
	}

	/// <summary>
	/// Makes every line ending, "\r\n", "\r" or "\n", the one of the running system.
	/// </summary>
	public static string ConvertLineEndingsToEnvironment(string text)
	{
		if (text == null)
		{
			return null;
		}
		return text.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", Environment.NewLine);
	}

	/// <summary>
	/// Replaces HTML entities such as "&amp;amp;" or "&amp;#228;" with their characters.
	/// </summary>
	public static string UnEscapeFromHTMLText(string text)
	{
		return WebUtility.HtmlDecode(text);
	}

	/// <summary>
	/// Writes points as "x,y;x,y", read back by StringToVector2Array.
	/// </summary>
	public static string ArrayToString(Vector2[] points)
	{
		if (points == null)
		{
			return null;
		}
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < points.Length; i++)
		{
			if (i > 0)
			{
				sb.Append(';');
			}
			sb.Append(points[i].x.ToString("R", CultureInfo.InvariantCulture)).Append(',').Append(points[i].y.ToString("R", CultureInfo.InvariantCulture));
		}
		return sb.ToString();
	}

	public static Vector2[] StringToVector2Array(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return new Vector2[0];
		}
		string[] pairs = text.Split(';');
		Vector2[] points = new Vector2[pairs.Length];
		for (int i = 0; i < pairs.Length; i++)
		{
			string[] values = pairs[i].Split(',');
			points[i] = new Vector2(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture));
		}
		return points;
	}
}
