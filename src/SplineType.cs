#region SplineType enum decloration

/// <summary>An enum that provides explicit choices as to what algorithm of line path is to be followed</summary>
public enum SplineType
{
    /// <summary>Interpolate between two points, using straightforward linear calculations</summary>
    StraightLine,

    /// <summary>Tweens a path based upon a bezier curve, following two points</summary>
    QuadraticBezier,

    /// <summary>Tweens a path based upon a bezier curve, following three points</summary>
    CubicBezier,

    /// <summary>Specifies a catmull-rom spline, used for paths containing four or more path nodes</summary>
    CatmullRom,
}
#endregion
