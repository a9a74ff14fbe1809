/*
 * Drives a menu avatar's idle pose. Each Play*Idle call crossfades to an idle clip, tweens the
 * transform to a stored local position, sets a fixed yaw and records idleState. Update adds up
 * elapsed time and rolls every 4 seconds for a fidget, but not while two-handed or while
 * holdingRPGOrSMGMK2 is set. A coroutine ends the fidget by crossfading back to the clip of the
 * state captured when the fidget began. Each Play*Idle call stops that coroutine, so a pending
 * return cannot override the new pose.
 */
using UnityEngine;
using System.Collections;

public class MenuPlayerCharacter : MonoBehaviour
{
    const string ANIMATION_IDLE_RELAXED = "idle_relaxed"; 
    const string ANIMATION_IDLE_SHOTGUN = "idle_shotgun";
    const string ANIMATION_IDLE_ONEHANDED = "idle_onehanded"; 
    const string ANIMATION_IDLE_FIDGET = "idle_fidget_lookback";
    public Animation playerAnimation;
    public Vector3 avatarPosWithOneHandedAnim;
    /// <summary>
    /// Captured in Awake from the avatar's placed local position; PositionPlayerNormally tweens
    /// back to it.
    /// </summary>
    private Vector3 avatarPosDefault;
    public Vector3 avatarPosDoingNothing;
    /// <summary>
    /// Set only by PlayOneHandedIdle and cleared by PlayRegularIdle; while true, Update never
    /// starts a fidget.
    /// </summary>
    private bool holdingRPGOrSMGMK2 = false;
    private IdleStates idleState;
    public enum IdleStates
    {
        Relaxed,
        OneHand,
        TwoHand,
        Fidget
    };
    /// <summary>
    /// Seconds since the last fidget roll, reset at each roll whether or not a fidget plays.
    /// </summary>
    private float randomFidgetTime = 0f;
    private float fidgetSpeed = 0.25f;


    void Awake()
    {
        avatarPosDefault = transform.localPosition;

        RotatePlayerWhenDoingNothing();
        // Plays the fidget clip at quarter speed, so it lasts four times its authored length.
        playerAnimation[ANIMATION_IDLE_FIDGET].speed = fidgetSpeed;
    }

    void Update()
    {
        randomFidgetTime += Time.deltaTime;

        // Example: at 0.016 seconds per frame, about 250 frames pass before the sum exceeds 4.
        // Random.Range(0, 2) on ints returns 0 or 1, so about half the rolls play a fidget.
        if (idleState != IdleStates.TwoHand && !holdingRPGOrSMGMK2 && randomFidgetTime > 4f)
        {
            randomFidgetTime = 0f;

            int r = Random.Range(0, 2);
            if (r == 1)
            {
                PlayRandomFidgetAnimation(ANIMATION_IDLE_RELAXED);
            }
        }
    }

    public void PositionPlayerOneHanded()
    {
        // The three Position methods share a 0.2-second quad ease-out tween and differ only in the
        // target position.
        Go.to(transform, 0.2f, new TweenConfig().localPosition(avatarPosWithOneHandedAnim, false).setEaseType(EaseType.QuadOut));
    }
    public void PositionPlayerNormally()
    {
        Go.to(transform, 0.2f, new TweenConfig().localPosition(avatarPosDefault, false).setEaseType(EaseType.QuadOut));
    }
    public void PositionPlayerWhenDoingNothing()
    {
        Go.to(transform, 0.2f, new TweenConfig().localPosition(avatarPosDoingNothing, false).setEaseType(EaseType.QuadOut));
    }
    public void RotatePlayerWhenDoingNothing()
    {
        // Only the yaw is replaced; the current pitch and roll are kept.
        Vector3 avatarRotation = transform.localRotation.eulerAngles;
        avatarRotation.y = 200f;
        transform.localRotation = Quaternion.Euler(avatarRotation);
    }
    public void RotatePlayerNormally(bool isCannon)
    {
        Vector3 avatarRotation = transform.localRotation.eulerAngles;
        avatarRotation.y = 140f;
        // A cannon turns the avatar to 165 degrees instead of 140.
        if (isCannon)
        {
            avatarRotation.y = 165f;
        }
        transform.localRotation = Quaternion.Euler(avatarRotation);
    }
    public void RotatePlayerOneHanded()
    {
        Vector3 avatarRotation = transform.localRotation.eulerAngles;
        avatarRotation.y = 160f;
        transform.localRotation = Quaternion.Euler(avatarRotation);
    }

    public void PlayRegularIdle()
    {
        playerAnimation.CrossFade(ANIMATION_IDLE_RELAXED, 0.2f);
        PositionPlayerWhenDoingNothing();
        RotatePlayerWhenDoingNothing();
        idleState = IdleStates.Relaxed;
        holdingRPGOrSMGMK2 = false;
        // The coroutine was started by name, so it can be stopped by name. Stopping it cancels a
        // pending return that would crossfade to the previous state's clip.
        StopCoroutine("EndRandomFidgetAnimation");
    }

    public void PlayTwoHandedIdle(bool isCannon)
    {
        playerAnimation.CrossFade(ANIMATION_IDLE_SHOTGUN, 0.2f);
        PositionPlayerNormally();
        RotatePlayerNormally(isCannon);
        idleState = IdleStates.TwoHand;
        StopCoroutine("EndRandomFidgetAnimation");
    }

    public void PlayOneHandedIdle(bool isRPGOrSMGMK2)
    {
        playerAnimation.CrossFade(ANIMATION_IDLE_ONEHANDED, 0.2f);
        PositionPlayerOneHanded();
        RotatePlayerOneHanded();
        idleState = IdleStates.OneHand;
        StopCoroutine("EndRandomFidgetAnimation");

        // Assigned after the pose change; a true value blocks fidgets until PlayRegularIdle clears
        // it.
        holdingRPGOrSMGMK2 = isRPGOrSMGMK2;
    }

    public void PlayRandomFidgetAnimation(string startAnimName)
    {
        playerAnimation.CrossFade(ANIMATION_IDLE_FIDGET, 0.2f);
        // The current idleState goes in as the argument, fixing which clip the fidget later
        // returns to.
        StartCoroutine("EndRandomFidgetAnimation", idleState);
    }

    IEnumerator EndRandomFidgetAnimation(IdleStates state)
    {
        string animName = string.Empty;
        // Relaxed and any other state fall through to the relaxed clip.
        if (state == IdleStates.OneHand)
        {
            animName = ANIMATION_IDLE_ONEHANDED;
        }
        else if (state == IdleStates.TwoHand)
        {
            animName = ANIMATION_IDLE_SHOTGUN;
        }
        else
        {
            animName = ANIMATION_IDLE_RELAXED;
        }
        // Waits twice the length of the return clip, not of the fidget clip. For example, a
        // 3-second idle clip gives a 6-second wait, then a 0.6-second crossfade back.
        yield return new WaitForSeconds(playerAnimation[animName].length * 2f);
        playerAnimation.CrossFade(animName, 0.6f);
    }
}
