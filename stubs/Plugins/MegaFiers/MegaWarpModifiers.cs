// Stand-in for the MegaFiers package's bubble, squeeze, noise and push modifiers: they hold their parameters; the mesh is not deformed (that is the renderer's business).
using UnityEngine;

public class MegaBubbleWarp : MegaModifier
{
	public float radius;
}

public class MegaSqueeze : MegaModifier
{
}

public class MegaNoise : MegaModifier
{
}

public class MegaPush : MegaModifier
{
}
