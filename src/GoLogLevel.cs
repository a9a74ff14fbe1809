#region GoLogLevel enum decloration

/// <summary>An accessable list of LogLevel types that can be used to filter logged output</summary>
public enum GoLogLevel
{
    /// <summary>No <see cref="Debug.Log"/> should display, despite build configuration</summary>
    None,

    /// <summary>Display all statements using <see cref="Debug.Log"/>, despite build configuration</summary>
    Info,

    /// <summary>Display all statements using <see cref="Debug.LogWarning"/>, despite build configuration</summary>
    Warn,

    /// <summary>Display all statements using <see cref="Debug.LogError"/>, despite build configuration</summary>
    Error,
}

#endregion
