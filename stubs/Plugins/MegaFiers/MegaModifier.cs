// Stand-in for the MegaFiers package's modifier base and modifier host: the types that MegaModifierBase.cs and the modifiers refer to; no mesh is deformed here (that is the renderer's business).
using UnityEngine;

public class MegaModifier : MonoBehaviour
{
}

public class MegaModifiers : MonoBehaviour
{
}

// A struct, as MegaModContext copies it by value.
public struct MegaBox3
{
}
