#region IGenericProperty interface

/// <summary>Provides a concrete reference to a Attribute key in code, avoiding typos, uses as the key in Dictionary items</summary>
/// <seealso cref="PropertyStore"/>
/// <seealso cref="PlayerProperties"/>
/// <seealso cref="ScreenProperties"/>
/// <seealso cref="GlobalProperties"/>
public interface IGenericProperty
{
    /// <summary>A unique name used as a key for use in a <see cref="IGenericReferenceProperties"/> Dictionary item</summary>
    /// <seealso cref="PlayerProperties"/>
    /// <seealso cref="ScreenProperties"/>
    /// <seealso cref="GlobalProperties"/>
    string propertyName { get; }
}

#endregion
