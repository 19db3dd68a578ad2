using UnityEngine;

/// <summary>
/// Easing curves (Penner-style). Calc maps a percent onto a curve: the percent is clamped to 0..1,
/// 0 gives 0 and 1 gives 1. The ints are the codes of TransitionType, TransitionEase and
/// TransitionPingPong in TransitionEnums.cs, named here as constants. An instance holds one
/// curve as settings, as CoreCameraTransition does.
/// </summary>
[System.Serializable]
public class Transition {

	/// <summary>
	/// A TransitionType code; 0, NONE, is no transition: the value is at the end as soon as the
	/// percent is above 0.
	/// </summary>
	public int type;
	/// <summary>
	/// A TransitionEase code; 0 is OUT.
	/// </summary>
	public int ease;

	// TransitionType
	private const int NONE = (int)TransitionType.NONE;
	private const int LINEAR = (int)TransitionType.LINEAR;
	private const int QUAD = (int)TransitionType.QUAD;
	private const int CUBIC = (int)TransitionType.CUBIC;
	private const int QUART = (int)TransitionType.QUART;
	private const int QUINT = (int)TransitionType.QUINT;
	private const int SINE = (int)TransitionType.SINE;
	private const int EXPO = (int)TransitionType.EXPO;
	private const int CIRC = (int)TransitionType.CIRC;
	private const int ELASTIC = (int)TransitionType.ELASTIC;
	private const int BACK = (int)TransitionType.BACK;
	private const int BOUNCE = (int)TransitionType.BOUNCE;
	private const int POW = (int)TransitionType.POW;
	// TransitionEase
	private const int OUT = (int)TransitionEase.OUT;
	private const int IN = (int)TransitionEase.IN;
	private const int IN_OUT = (int)TransitionEase.IN_OUT;
	private const int OUT_IN = (int)TransitionEase.OUT_IN;
	// TransitionPingPong
	private const int NO_PINGPONG = (int)TransitionPingPong.NONE;
	private const int MIRROR = (int)TransitionPingPong.MIRROR;
	private const int INVERS = (int)TransitionPingPong.INVERS;

	private const float defaultBackOvershoot = 1.70158f;
	private const float defaultElasticPeriod = 0.3f;
	private const float defaultPow = 2f;

	/// <summary>
	/// The curve of this instance at the given percent.
	/// </summary>
	public float Trans(float percent) {
		return Calc(type, ease, percent);
	}

	//-------------------------

	/// <summary>
	/// Curve families for Calc(TransitionFunction, TransitionExtremity, ...), numbered as TransitionType.
	/// </summary>
	public enum TransitionFunction {
		linear = LINEAR,
		poly = POW,
		sine = SINE,
		expo = EXPO,
		circ = CIRC,
		elastic = ELASTIC,
		springOvershoot = BACK,
		bounce = BOUNCE
	}

	/// <summary>
	/// Where a curve eases, numbered as TransitionEase; the plain "ease" slows down into the end.
	/// </summary>
	public enum TransitionExtremity {
		ease = OUT,
		easeIn = IN,
		easeInOut = IN_OUT,
		easeOutIn = OUT_IN
	}

	/// <summary>
	/// Penner's names; each value is TransitionType * 4 + TransitionEase.
	/// </summary>
	public enum Easing {
		Linear = LINEAR * 4 + OUT,
		EaseOutQuad = QUAD * 4 + OUT, EaseInQuad = QUAD * 4 + IN, EaseInOutQuad = QUAD * 4 + IN_OUT,
		EaseOutCubic = CUBIC * 4 + OUT, EaseInCubic = CUBIC * 4 + IN, EaseInOutCubic = CUBIC * 4 + IN_OUT,
		EaseOutQuart = QUART * 4 + OUT, EaseInQuart = QUART * 4 + IN, EaseInOutQuart = QUART * 4 + IN_OUT,
		EaseOutQuint = QUINT * 4 + OUT, EaseInQuint = QUINT * 4 + IN, EaseInOutQuint = QUINT * 4 + IN_OUT,
		EaseOutSine = SINE * 4 + OUT, EaseInSine = SINE * 4 + IN, EaseInOutSine = SINE * 4 + IN_OUT,
		EaseOutExpo = EXPO * 4 + OUT, EaseInExpo = EXPO * 4 + IN, EaseInOutExpo = EXPO * 4 + IN_OUT,
		EaseOutCirc = CIRC * 4 + OUT, EaseInCirc = CIRC * 4 + IN, EaseInOutCirc = CIRC * 4 + IN_OUT,
		EaseOutElastic = ELASTIC * 4 + OUT, EaseInElastic = ELASTIC * 4 + IN, EaseInOutElastic = ELASTIC * 4 + IN_OUT,
		EaseOutBack = BACK * 4 + OUT, EaseInBack = BACK * 4 + IN, EaseInOutBack = BACK * 4 + IN_OUT,
		EaseOutBounce = BOUNCE * 4 + OUT, EaseInBounce = BOUNCE * 4 + IN, EaseInOutBounce = BOUNCE * 4 + IN_OUT
	}

	/// <summary>
	/// The elastic curve as functions, to pass to Calc(from, to, t).
	/// </summary>
	public static class Elastic {
		public static float easeIn(float t) {
			return Calc(ELASTIC, IN, t);
		}

		public static float easeOut(float t) {
			return Calc(ELASTIC, OUT, t);
		}
	}

	//-------------------------

	public static float Calc(int type, int ease, float t) {
		return Calc(type, ease, t, NO_PINGPONG, 0f, 0f);
	}

	/// <summary>
	/// pingPong: NONE runs 0 to 1; MIRROR runs the curve to 1 by half time and back the same way to
	/// 0; INVERS runs it to 1 by half time, then again upside down to 0.
	/// </summary>
	public static float Calc(int type, int ease, float t, int pingPong) {
		return Calc(type, ease, t, pingPong, 0f, 0f);
	}

	/// <summary>
	/// customValues: ELASTIC {period, amplitude}, BACK {overshoot}, POW {exponent}; 0 or missing takes
	/// the default (period 0.3, amplitude 1, overshoot 1.70158, exponent 2).
	/// </summary>
	public static float Calc(int type, int ease, float t, int pingPong, float[] customValues) {
		float value1 = customValues != null && customValues.Length > 0 ? customValues[0] : 0f;
		float value2 = customValues != null && customValues.Length > 1 ? customValues[1] : 0f;
		return Calc(type, ease, t, pingPong, value1, value2);
	}

	/// <summary>
	/// A power curve of the given direction; strength 0 is quadratic, 1 cubic, 2 quartic and so on.
	/// </summary>
	public static float Calc(TransitionCurve curve, int strength, float t) {
		return Calc(curve, strength, t, NO_PINGPONG);
	}

	public static float Calc(TransitionCurve curve, int strength, float t, int pingPong) {
		return Calc(POW, (int)curve, t, pingPong, 2f + Mathf.Max(0, strength), 0f);
	}

	public static float Calc(TransitionFunction function, TransitionExtremity extremity, float t) {
		return Calc((int)function, (int)extremity, t, NO_PINGPONG, 0f, 0f);
	}

	/// <summary>
	/// value: overshoot for springOvershoot, exponent for poly, period for elastic; others ignore it.
	/// </summary>
	public static float Calc(TransitionFunction function, TransitionExtremity extremity, float t, int pingPong, float value) {
		return Calc((int)function, (int)extremity, t, pingPong, value, 0f);
	}

	/// <summary>
	/// clamp other than 0 keeps the result within 0..1, cutting off the overshoot of back and elastic.
	/// </summary>
	public static float Calc(Easing easing, int clamp, float t) {
		float value = Calc((int)easing / 4, (int)easing % 4, t);
		return clamp != 0 ? Mathf.Clamp01(value) : value;
	}

	/// <summary>
	/// Crossfades from one curve to the other as t runs: (1 - t) * from(t) + t * to(t).
	/// </summary>
	public static float Calc(System.Func<float, float> from, System.Func<float, float> to, float t) {
		t = Mathf.Clamp01(t);
		float a = from(t);
		return a + (to(t) - a) * t;
	}

	public static float EaseInCubic(float t) {
		return Calc(CUBIC, IN, t);
	}

	public static float EaseOutCubic(float t) {
		return Calc(CUBIC, OUT, t);
	}

	public static float EaseInOutCubic(float t) {
		return Calc(CUBIC, IN_OUT, t);
	}

	public static float EaseInOutQuad(float t) {
		return Calc(QUAD, IN_OUT, t);
	}

	//-------------------------

	private static float Calc(int type, int ease, float t, int pingPong, float value1, float value2) {
		t = Mathf.Clamp01(t);
		if(pingPong == MIRROR) {
			return Ease(type, ease, t < 0.5f ? t * 2f : 2f - t * 2f, value1, value2);
		}
		if(pingPong == INVERS) {
			return t < 0.5f ? Ease(type, ease, t * 2f, value1, value2) : 1f - Ease(type, ease, t * 2f - 1f, value1, value2);
		}
		return Ease(type, ease, t, value1, value2);
	}

	private static float Ease(int type, int ease, float t, float value1, float value2) {
		if(t <= 0f) return 0f;
		if(t >= 1f) return 1f;
		if(type == NONE) return 1f;
		switch(ease) {
			case IN:
				return In(type, t, value1, value2);
			case IN_OUT:
				return t < 0.5f ? In(type, t * 2f, value1, value2) * 0.5f : 1f - In(type, 2f - t * 2f, value1, value2) * 0.5f;
			case OUT_IN:
				return t < 0.5f ? (1f - In(type, 1f - t * 2f, value1, value2)) * 0.5f : 0.5f + In(type, t * 2f - 1f, value1, value2) * 0.5f;
			default:
				return 1f - In(type, 1f - t, value1, value2);
		}
	}

	/// <summary>
	/// The ease-in form of each type; the other eases are built from it.
	/// </summary>
	private static float In(int type, float t, float value1, float value2) {
		if(t <= 0f) return 0f;
		if(t >= 1f) return 1f;
		switch(type) {
			case QUAD:
				return t * t;
			case CUBIC:
				return t * t * t;
			case QUART:
				return t * t * t * t;
			case QUINT:
				return t * t * t * t * t;
			case SINE:
				return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case EXPO:
				return Mathf.Pow(2f, 10f * (t - 1f));
			case CIRC:
				return 1f - Mathf.Sqrt(1f - t * t);
			case ELASTIC: {
				float period = value1 > 0f ? value1 : defaultElasticPeriod;
				float amplitude = Mathf.Max(1f, value2);
				float shift = period / (2f * Mathf.PI) * Mathf.Asin(1f / amplitude);
				return -amplitude * Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1f - shift) * 2f * Mathf.PI / period);
			}
			case BACK: {
				float overshoot = value1 > 0f ? value1 : defaultBackOvershoot;
				return t * t * ((overshoot + 1f) * t - overshoot);
			}
			case BOUNCE:
				return 1f - BounceOut(1f - t);
			case POW:
				return Mathf.Pow(t, value1 > 0f ? value1 : defaultPow);
			default:
				return t;
		}
	}

	private static float BounceOut(float t) {
		if(t < 1f / 2.75f) {
			return 7.5625f * t * t;
		}
		if(t < 2f / 2.75f) {
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if(t < 2.5f / 2.75f) {
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
