#region TweenState enum decloartion

/// <summary>An enum that provides list of tween states, that also serve as the return statements for <see cref="TweenAnimation.ExecuteTween"/></summary>
public enum TweenState
{
    /// <summary>The <see cref="TweenAnimation"/> is currently in progress and has not completed</summary>
    Running,

    /// <summary>The <see cref="TweenAnimation"/> has been paused, without resetting any values</summary>
    Paused,

    /// <summary>The <see cref="TweenAnimation"/> has reached the end of the animation cycle</summary>
    Complete,

    /// <summary>Specifies that the tween has been destroyed and will be completely ignored.</summary>
    Destroyed,
}

#endregion
