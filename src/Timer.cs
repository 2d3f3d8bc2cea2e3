/*
 * Drives a countdown Image through a singleton found in the scene on first access.
 */
using UnityEngine;
using UnityEngine.UI;
public class Timer : MonoBehaviour
{
    private static Timer timer; //singleton
    public static Timer Instance
    {
        get
        {
            if (timer == null)
            {
                timer = FindObjectOfType<Timer>();
            }

            return timer;
        }
    }

    public void updateImageTimer(int timer)
    {
        // The fill is (90 − timer) / 90: timer 30 gives about 0.67, and timer 0 a full image.
        float timeleft = 90 - timer;
        gameObject.GetComponent<Image>().fillAmount = timeleft / 90;
    }
}
