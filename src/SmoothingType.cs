#region SmoothingType enum decloration

/// <summary>An enum that provides explicit choices as to how you wish a <see cref="Tween"/> interpolate between points as it iterates</summary>
public enum SmoothingType
{
    /// <summary>Uses <see cref="Tween.PathApplication"/> to allow for smooth lerping between points as a tween is iterating</summary>
    Lerp,

    /// <summary>Uses <see cref="Tween.PathApplication"/> to allow for smooth slerping between points as a tween is iterating</summary>
    Slerp
}

#endregion
