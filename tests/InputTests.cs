/*
 * Drives CoreInput components with scripted keys, mouse positions, touches and axes, advancing
 * play frame by frame, and checks the values their callbacks report. Every input built here sends
 * its values into one shared list, so each test either clears it or counts on its earlier entries.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InputTests : StandIn
{
	readonly List<float> values = new List<float>();

	CoreInput MakeInput(params CoreInputRule[] rules)
	{
		CoreInput input = new GameObject("input").AddComponent<CoreInput>();
		input.rules = rules;
		input.callFunction.AddListener(values.Add);
		return input;
	}

	/// <summary>
	/// Replaces the current touches with one touch per position, in the given order.
	/// </summary>
	static void Touches(params Vector2[] positions)
	{
		Touch[] touches = new Touch[positions.Length];
		for (int i = 0; i < positions.Length; i++)
		{
			touches[i] = new Touch { position = positions[i] };
		}
		Input.SetTouches(touches);
	}

	[Fact]
	public void KeyRulesFireOnPressAndOnlyQuickSecondPressesCountDouble()
	{
		MakeInput(new CoreInputRule { ruleType = CoreInputRule.RuleType.Keyboard, useKeyCode = true, keyCode = KeyCode.Space });
		CoreInput doubles = MakeInput(new CoreInputRule { ruleType = CoreInputRule.RuleType.Keyboard, useKeyCode = true, keyCode = KeyCode.D, keyboardRule = CoreInputRule.KeyboardRules.DoublePress });

		Input.PressKey(KeyCode.Space);
		StandInPlayer.Frames(2);
		Assert.Equal(new[] { 1f }, values);

		// A press within a quarter second of the start would pair with time 0.
		StandInPlayer.Frames(20);
		values.Clear();
		Input.PressKey(KeyCode.D);
		StandInPlayer.Frames(2);
		Input.PressKey(KeyCode.D);
		StandInPlayer.Frame();
		// The two quick D presses together fire 1 once.
		Assert.Equal(new[] { 1f }, values);

		// Presses half a second apart are two single presses.
		StandInPlayer.Frames(30);
		Input.PressKey(KeyCode.D);
		StandInPlayer.Frames(30);
		Input.PressKey(KeyCode.D);
		StandInPlayer.Frame();
		// values was not cleared, so Single means the two distant presses added nothing to the
		// earlier 1.
		Assert.Single(values);
	}

	[Fact]
	public void TypedTextRuleFiresOnItsCharacter()
	{
		MakeInput(new CoreInputRule { ruleType = CoreInputRule.RuleType.Keyboard, inputString = "x" });
		Input.PressKey(KeyCode.Y);
		StandInPlayer.Frame();
		Assert.Empty(values);
		Input.PressKey(KeyCode.X);
		StandInPlayer.Frame();
		Assert.Equal(new[] { 1f }, values);
	}

	[Fact]
	public void MouseRulesMeasureMovementOnlyInsideTheirRegion()
	{
		MakeInput(new CoreInputRule
		{
			ruleType = CoreInputRule.RuleType.Mouse, mouseRule = CoreInputRule.MouseRules.MoveHorizontal,
			useRegion = true, relativeRect = new Rect(0, 0, 0.5f, 1)
		});
		Input.mousePosition = new Vector3(100, 100, 0);
		StandInPlayer.Frame();
		Input.mousePosition = new Vector3(130, 100, 0);
		StandInPlayer.Frame();
		Input.mousePosition = new Vector3(900, 100, 0);
		StandInPlayer.Frame();
		// The first frame reports a value too, and the second reports the 30-pixel move; the jump
		// to x 900 adds nothing.
		Assert.Equal(2, values.Count);
		Assert.Equal(30f, values[1]);
	}

	[Fact]
	public void TouchGesturesGiveDragAndZoomDeltas()
	{
		MakeInput(new CoreInputRule { ruleType = CoreInputRule.RuleType.Touch, touchRule = CoreInputRule.TouchRules.DragHorizontal });
		MakeInput(new CoreInputRule { ruleType = CoreInputRule.RuleType.Touch, touchRule = CoreInputRule.TouchRules.TwoFingerZoom });
		try
		{
			Touches(new Vector2(100, 100));
			StandInPlayer.Frame();
			Touches(new Vector2(140, 100));
			StandInPlayer.Frame();
			Assert.Equal(new[] { 0f, 40f }, values);

			values.Clear();
			// The fingers' spread grows from 100 to 140, a delta of 40.
			Touches(new Vector2(100, 100), new Vector2(200, 100));
			StandInPlayer.Frame();
			Touches(new Vector2(80, 100), new Vector2(220, 100));
			StandInPlayer.Frame();
			Assert.Equal(new[] { 0f, 40f }, values);
		}
		finally
		{
			// Clearing the touches keeps them from reaching later tests.
			Input.SetTouches();
		}
	}

	[Fact]
	public void AllRulesMustHoldAndTheChosenRuleGivesTheScaledValue()
	{
		CoreInput input = MakeInput(
			new CoreInputRule { ruleType = CoreInputRule.RuleType.Keyboard, useKeyCode = true, keyCode = KeyCode.LeftShift, keyboardRule = CoreInputRule.KeyboardRules.Hold },
			new CoreInputRule { ruleType = CoreInputRule.RuleType.Axis, axisName = "Horizontal" },
			new CoreInputRule { ruleType = CoreInputRule.RuleType.Axis, axisName = "not an axis", axisAcceptZeroValues = true });
		// Index 1 picks the Horizontal axis as the reported value, and the multiplier doubles it:
		// 0.25 × 2 = 0.5.
		input.ruleValueIndex = 1;
		input.valueMultiplier = 2;
		Input.SetAxis("Horizontal", 0.25f);
		try
		{
			StandInPlayer.Frame();
			// Without Shift held the first rule fails, so nothing fires even though the axis reads
			// 0.25.
			Assert.Empty(values);
			Input.KeyDown(KeyCode.LeftShift);
			StandInPlayer.Frame();
			Input.KeyUp(KeyCode.LeftShift);
			StandInPlayer.Frame();
			// Only the frame with Shift held fires; after the release no further value comes.
			Assert.Equal(new[] { 0.5f }, values);
		}
		finally
		{
			// The axis is set back to 0 so later tests read it at rest.
			Input.SetAxis("Horizontal", 0f);
		}
	}
}
