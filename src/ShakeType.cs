#region ShakeType enum decloration

/// <summary>Type of transformation that takes place when using the <see cref="TweenTransformType.Shake"/> <see cref="Tween.AnimationType"/></summary>
[System.Flags]
public enum ShakeType
{
    /// <summary>Tweens the <see cref="Transform"/>'s position</summary>
    Position = 1 << 0,

    /// <summary>Tweens the <see cref="TargetTransformType.RectTransform"/> scale</summary>
    Scale = 1 << 1,

    /// <summary>Tweens the <see cref="Transform"/>'s euler angles</summary>
    Eulers = 1 << 2,
}

#endregion
