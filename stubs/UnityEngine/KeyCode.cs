// Stand-in for Unity's KeyCode: the keys that the code, the data and the player's input name, in an order of our own.
namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		LeftArrow, RightArrow,
		Escape, Space, Tab,
		LeftControl, RightControl, LeftShift, RightShift,
		KeypadPlus, KeypadMinus,
		Mouse0, Mouse1, Mouse2
	}
}
