#region LoopType enum decloration

/// <summary>An enum that provides explicit choices as to how you wish a <see cref="Tween"/> to iterate for each loop occurance</summary>
public enum LoopType
{
    /// <summary>The tween'd object will restart from its original point or path node</summary>
    RestartFromBeginning,

    /// <summary>The tween'd object will iterate in reverse, returning back to its original point or path node</summary>
    PingPong
}

#endregion
