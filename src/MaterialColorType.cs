#region MaterialColorType enum decloration

/// <summary>An enum that provides explicit choices as to what colour must also be tween'd, along with the <see cref="Material"/>'s colour</summary>
public enum MaterialColorType
{
    /// <summary>Specifies that the <see cref="Material"/>'s colour must also be tween'd</summary>
    Color,

    /// <summary>Specifies that the <see cref="Material"/>'s specular colour must also be tween'd</summary>
    SpecColor = 1,

    /// <summary>Specifies that the <see cref="Material"/>'s emission colour must also be tween'd</summary>
    Emission = 2,

    /// <summary>Specifies that the <see cref="Material"/>'s reflective colour must also be tween'd</summary>
    ReflectColor = 3,
}

#endregion
