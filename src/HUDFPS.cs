/*
 * Shows average frames per second in a GUIText on this GameObject. Samples gathered each frame are
 * averaged over updateInterval seconds, and the text colour is set by thresholds.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    float accum = 0;
    int frames = 0;
    float timeleft;
    public float updateInterval = 0.5f;



    void Start()
    {
        timeleft = updateInterval;

        // The font size scales with the screen, for example 1080 / 20 = 54.
        transform.GetComponent<GUIText>().fontSize = Screen.height / 20;
    }

    void LateUpdate()
    {
        timeleft -= Time.deltaTime;
        // Adds the frame's rate from unscaled time, multiplied by timeScale. At 60 frames per
        // second with timeScale 1, each frame adds about 60.
        accum += Time.timeScale / Time.unscaledDeltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);


            GetComponent<GUIText>().text = format;

            // Below 15 shows red, from 15 up to under 25 shows yellow, and 25 or more shows green.
            // For example, 30 frames each adding 60 average to 60, which shows green.
            if (fps < 15)
                GetComponent<GUIText>().material.color = Color.red;
            else if (fps < 25)
                GetComponent<GUIText>().material.color = Color.yellow;
            else
                GetComponent<GUIText>().material.color = Color.green;


            // Resetting all three counters starts the next interval from nothing.
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
