/*
 * Enums for the Mega types: axes and channels, deform, hose, integrator, interpolation, link
 * source, material presets, paint, repeat and easing modes. All are numbered implicitly from 0.
 * MegaAffect puts None last at 7, while MegaInterpMethod puts None first at 0.
 */
using UnityEngine;

public enum MegaAffect
{
	X,
	Y,
	Z,
	XY,
	XZ,
	YZ,
	XYZ,
	None,
}

public enum MegaAlter
{
	Offset,
	Scale,
	Both,
}

public enum MegaAttractType
{
	Attract,
	Repulse,
	Rotate,
}

public enum MegaBlendAnimMode
{
	Replace,
	Additive,
}

public enum MegaChannel
{
	Red,
	Green,
	Blue,
	Alpha,
}

public enum MegaDeformType
{
	Old,
	RayCast,
	NearPoint,
}

public enum MegaEffectAxis
{
	X,
	Y,
	XY,
}

public enum MegaHandleType
{
	Position,
	Free,
}

public enum MegaHoseSmooth
{
	SMOOTHALL,
	SMOOTHNONE,
	SMOOTHSIDES,
	SMOOTHSEGS,
}

public enum MegaHoseType
{
	Round,
	Rectangle,
	DSection,
}

public enum MegaIntegrator
{
	Euler,
	Verlet,
	VerletTimeCorrected,
	MidPoint,
}

public enum MegaInterpMethod
{
	None,
	Linear,
	Bez,
}

public enum MegaLinkSrc
{
	Position,
	LocalPosition,
	Rotation,
	LocalRotation,
	Scale,
	DotRotation,
	Angle,
	RotationXY,
	RotationXZ,
	RotationYZ,
}

public enum MegaMeltMat
{
	Ice,
	Glass,
	Jelly,
	Plastic,
	Custom,
}

public enum MegaMorphAnimType
{
	Bezier,
	Hermite,
}

public enum MegaPaintMode
{
	Add,
	Subtract,
	Set,
	Multiply,
}

public enum MegaRepeatMode
{
	Loop,
	Clamp,
	PingPong,
}

public enum MegaRubberType
{
	Custom,
	SoftRubber,
	HardRubber,
	Jelly,
	SoftLatex,
}

public enum MegaShapeEase
{
	Linear,
	Sine,
}

public enum MegaVolumeType
{
	Box,
	Sphere,
}

/// <summary>
/// Matches MegaChannel for Red through Alpha (0 to 3) and adds None as 4.
/// </summary>
public enum MegaWeightChannel
{
	Red,
	Green,
	Blue,
	Alpha,
	None,
}

public enum MeshShapeType
{
	Fill,
	Tube,
	Box,
	Ribbon,
}
