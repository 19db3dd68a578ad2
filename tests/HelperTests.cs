/*
 * Checks the static helpers against hand-computed results: easing curves by type, ease and
 * ping-pong mode, circle, angle and Euler math, and rectangle fitting and mouse hit tests. Only
 * the last test changes shared state, setting the mouse position before each hit test.
 */
using UnityEngine;
using Xunit;

public class HelperTests
{
	[Fact]
	public void CurvesHoldTheirEndsAndTakeTheShapeOfTheirTypeAndEase()
	{
		// Values before the start and after the end are held at the ends; NONE is at its end at once.
		Assert.Equal(0f, Transition.Calc((int)TransitionType.ELASTIC, (int)TransitionEase.IN, -0.5f), 4);
		Assert.Equal(1f, Transition.Calc((int)TransitionType.BACK, (int)TransitionEase.OUT, 1.5f), 4);
		Assert.Equal(1f, Transition.Calc((int)TransitionType.NONE, (int)TransitionEase.IN, 0.1f), 4);
		// Each type's ease-in at half time, LINEAR to POW (default exponent 2).
		float[] inAtHalf = { 0.5f, 0.25f, 0.125f, 0.0625f, 0.03125f, 0.2929f, 0.03125f, 0.134f, -0.0156f, -0.0877f, 0.2344f, 0.25f };
		// inAtHalf is indexed by type - 1, so LINEAR must be 1 for its value to sit at index 0.
		for (int type = (int)TransitionType.LINEAR; type <= (int)TransitionType.POW; type++)
		{
			Assert.Equal(inAtHalf[type - 1], Transition.Calc(type, (int)TransitionEase.IN, 0.5f), 3);
		}
		// Out mirrors in; in-out runs in then out, through the middle; out-in runs out then in.
		Assert.Equal(0.875f, Transition.EaseOutCubic(0.5f), 4);
		// In-out at 0.25 is the in curve at 0.5 scaled into the first half: 0.5 × 0.125 = 0.0625;
		// at 0.75 it is 0.5 + 0.5 × 0.875 = 0.9375.
		Assert.Equal(0.0625f, Transition.Calc((int)TransitionType.CUBIC, (int)TransitionEase.IN_OUT, 0.25f), 4);
		Assert.Equal(0.9375f, Transition.Calc((int)TransitionType.CUBIC, (int)TransitionEase.IN_OUT, 0.75f), 4);
		Assert.Equal(0.4375f, Transition.Calc((int)TransitionType.CUBIC, (int)TransitionEase.OUT_IN, 0.25f), 4);
	}

	[Fact]
	public void PingPongCurvesReturnToTheStart()
	{
		// With MIRROR the curve reaches its end at half time and is back at 0 at full time.
		Assert.Equal(1f, Transition.Calc(2, 2, 0.5f, (int)TransitionPingPong.MIRROR), 4);
		Assert.Equal(0f, Transition.Calc(2, 2, 1f, (int)TransitionPingPong.MIRROR), 4);
		Assert.Equal(Transition.Calc(2, 2, 0.3f, 1), Transition.Calc(2, 2, 0.7f, 1), 4);
		Assert.Equal(0f, Transition.Calc(TransitionCurve.easeInEaseOut, 2, 1f, 2), 4);
		Assert.Equal(1f, new Transition { type = 3, ease = 0 }.Trans(1f), 4);
	}

	[Fact]
	public void GeometryAnglesAndCircles()
	{
		// The centre comes back in x and y and the radius in z; these three points lie on the unit
		// circle around the origin.
		Vector3 circle = GeometrySupplier.CircleByPoints(new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1));
		Assert.Equal(0f, circle.x, 4);
		Assert.Equal(0f, circle.y, 4);
		Assert.Equal(1f, circle.z, 4);

		Assert.Equal(0f, GeometrySupplier.GetAngleBetweenPoints(new Vector2(0, 0), new Vector2(0, 5)), 4);
		Assert.Equal(90f, GeometrySupplier.GetAngleBetweenPoints(new Vector2(0, 0), new Vector2(5, 0)), 4);

		// Wrapping keeps 360 as 360 rather than turning it into 0.
		Assert.Equal(new Vector3(350, 10, 360), GeometrySupplier.EulerMod360(new Vector3(-10, 370, 360)));
		Assert.Equal(30f, GeometrySupplier.ClampAngle(30, 0, 90));
		Assert.Equal(90f, GeometrySupplier.ClampAngle(120, 0, 90));
		// A range from 270 to 90 passes through 0, so 300 lies inside it and is kept.
		Assert.Equal(300f, GeometrySupplier.ClampAngle(300, 270, 90));
		Assert.Equal(new Vector3(5, 2, 3), new Vector3(1, 2, 3).ChangeX(5));
	}

	[Fact]
	public void RectsFitWithTheirRatioAndTestTheMouse()
	{
		// A 16:9 fit in a 256 square keeps the width: height 256 × 1080 / 1920 = 144, centred at y
		// (256 − 144) / 2 = 56.
		Rect fitted = RectSupplier.FittingInsideWithoutRatioLost(1920, 1080, new Rect(0, 0, 256, 256));
		Assert.Equal(new Rect(0, 56, 256, 144), fitted);
		Assert.Equal(new Rect(110, 0, 180, 360), RectSupplier.FittingInsideWithoutRatioLost(100, 200, new Rect(0, 0, 400, 360)));

		Input.mousePosition = new Vector3(10, 10, 0);
		Assert.True(RectSupplier.MouseInside(new Rect(0, 0, 50, 50)));
		Input.mousePosition = new Vector3(60, 10, 0);
		Assert.False(RectSupplier.MouseInside(new Rect(0, 0, 50, 50)));
	}
}
