/// <summary>
/// The falloff curves that InterpolationUtility.EvaluateCurve evaluates.
/// </summary>
internal enum InterpollationCurve
{
    Linear,
    InverseLinear,
    Square,
    InverseSquare,
    SharpInverseSquare,
    InverseSine,
    FastIncrease
}
