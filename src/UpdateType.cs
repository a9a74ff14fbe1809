#region UpdateType enum decloration

/// <summary>An enum that provides explicit choices as to wish mode a <see cref="TweenFactory"/> instance should execute in Unity's lifecycle order</summary>
public enum UpdateType
{
    /// <summary>Executes the current frame's update before the object is rendered</summary>
    Update,

    /// <summary>Executes the current frame's update after the object has been rendered</summary>
    LateUpdate,

    /// <summary>Executes during controlled intervals, not bound to the current frame rate execution</summary>
    FixedUpdate,

    /// <summary>Executes the current frame's update independent of timescale's value. Use this mode for executing tweens while the game is paused, or bullet time.</summary>
    TimeScaleIndependentUpdate,
}

#endregion
