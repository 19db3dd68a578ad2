/// <summary>
/// Direction of the power curves of Transition.Calc(TransitionCurve, strength, t), numbered as
/// TransitionEase: easeOut slows down into the end, easeIn starts slowly, easeInEaseOut does both.
/// </summary>
public enum TransitionCurve {
	easeOut = 0,
	easeIn = 1,
	easeInEaseOut = 2
}
