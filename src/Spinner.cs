using UnityEngine;

public class Spinner : MonoBehaviour
{
    /// <summary>
    /// Rotate takes degrees, so this is degrees per second of elapsed time: 2 gives 2 degrees each
    /// second.
    /// </summary>
    public float spinRate = 2; //number of seconds for one revolution
    bool spin = true;
    Quaternion initialRotation;
    float pausedTimeTracker;

    void Start()
    {
        initialRotation = transform.rotation;
    }

    void OnEnable()
    {
        // Resets the tracker, so time spent disabled is not applied as one jump on the next paused
        // frame.
        pausedTimeTracker = Time.realtimeSinceStartup;
    }
	
    void Update()
    {
        if (spin)
        {
            if (Time.timeScale != 0)
            {
                this.ManualSpin(Time.deltaTime);
                // Kept current, so the first paused frame spins only for its own real time.
                pausedTimeTracker = Time.realtimeSinceStartup;
            }
            else if (pausedTimeTracker != Time.realtimeSinceStartup)
            { //game is paused... simulate fake time passing.. we won't update every time!
                float realTimeDiff = Time.realtimeSinceStartup - pausedTimeTracker;
                this.ManualSpin(realTimeDiff); //simulate like real time is passing
                // Each paused step covers only the real time since the previous one.
                pausedTimeTracker = Time.realtimeSinceStartup;
            }
        }
    }

    public void StartSpin()
    {
        spin = true;
    }

    public void StopSpin()
    {
        spin = false;
        // Stopping snaps back to the rotation captured in Start.
        transform.rotation = initialRotation;
    }

    /// <summary>
    /// ** NOTE: THIS METHOD IS CALLED WHEN TIME.TIMESCALE = 0 (paused) ** -- DO NOT USE TIME.DELTATIME, so we made coefficient !
    /// </summary>
    public void ManualSpin(float coefficient)
    {
        transform.Rotate(-Vector3.forward * coefficient * spinRate);
    }
}
