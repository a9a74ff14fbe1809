#region QualityLevelTypes enum decloration

/// <summary>A list of quality level settings specified in project settings</summary>
public enum QualityLevelTypes
{
    /// <summary>Specifies quality level 0, typically <see cref="Fastest"/></summary>
	Zero_Fastest,

    /// <summary>Specifies quality level 1, typically <see cref="Fast"/></summary>
	One_Fast,

    /// <summary>Specifies quality level 2, typically <see cref="Simple"/></summary>
	Two_Simple,

    /// <summary>Specifies quality level 3, typically <see cref="Good"/></summary>
	Three_Good,

    /// <summary>Specifies quality level 4, typically <see cref="Beautiful"/></summary>
	Four_Beautiful,

    /// <summary>Specifies quality level 5, typically <see cref="Fantastic"/></summary>
	Five_Fantastic,
}

#endregion
