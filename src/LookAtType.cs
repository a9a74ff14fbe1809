#region LookAtType enum decloration

/// <summary>An enum that provides explicit choices as to where the tween'd object will point towards, when using <see cref="Tween.PathApplication"/></summary>
public enum LookAtType
{
    /// <summary>The tween'd objects will not rotate, so they will always face the default direction, wherever that may be</summary>
    None,

    /// <summary>The tween'd objects will always face the next path node ahead of them</summary>
    NextPathNode,

    /// <summary>The tween'd objects will always face a target or <see cref="Transform"/> specified</summary>
    TargetTransform
}

#endregion
