using UnityEngine;

public class FrameRateCounter : MonoBehaviour
{

    private float timeLeft; // Left time for current interval

    float interval = 0.5f; // interval in seconds
	
    public float actualFPS = -1;
	
    private float accumFPS; // FPS accumulated over the interval
	
    private int numOfFrames;
	
    public tk2dTextMesh textMesh;

    void Awake()
    {
        if (!GlobalStorage.DISPLAY_DEVELOPMENT_UTILS)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        textMesh.text = string.Empty;
        textMesh.Commit();
        timeLeft = interval;
    }
	

    void Update()
    {
        //update the fps
        timeLeft -= Time.deltaTime;
        // deltaTime is scaled, so dividing it into timeScale gives real FPS: at scale 2 and a real
        // 1/60 s frame, 2 / 0.0333 = 60.
        // A paused frame (time scale 0) has no deltaTime to divide by, so it is not counted.
        if (Time.deltaTime > 0)
        {
            accumFPS += Time.timeScale / Time.deltaTime;
            numOfFrames++;
        }

        // The interval counts scaled time, so at scale 2 the display updates every 0.25 real
        // seconds.
        if (timeLeft <= 0.0)
        {
            actualFPS = accumFPS / numOfFrames;
            textMesh.text = string.Format("{0:F2} FPS", actualFPS);
            textMesh.Commit();
            timeLeft = interval;
            accumFPS = 0.0F;
            numOfFrames = 0;
        }
    }
}
