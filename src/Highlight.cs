/*
 * Shows and animates win highlights whose parts differ by game type, choosing what to do from
 * UIManager.gameType on every call. Start caches the frame's Animator and stops it, so the frame
 * shows frameImage until PlayHighlightAnim runs. StopHighlightAnim restores that sprite. Reset
 * hides and empties the highlight labels for the chance games.
 */
using UnityEngine;
using UnityEngine.UI;

public class Highlight : MonoBehaviour
{
    public GameObject midHighlight;
    public GameObject innerHighlight;
    public GameObject HighLightBG;
    public GameObject HighlightG;
    public GameObject frame;
    Animator animator;
    public Sprite frameImage;

    // Start is called before the first frame update
    void Start()
    {
        // animator starts as the frame's Animator; the double-chance branch of PlayHighlightAnim
        // replaces it with HighlightG's, and later calls keep using that one.
        animator = frame.GetComponent<Animator>();
        StopHighlightAnim();
    }

    public void Reset()
    {
        // Triple chance empties the first three child Text labels of HighlightG and deactivates
        // this whole object. Double chance empties the first child label of the mid and inner
        // highlights. S2W only hides the background, and JJ does nothing.
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TRIPLE_CHANCE:
                HighlightG.SetActive(false);
                HighlightG.transform.GetChild(0).GetComponent<Text>().text = "";
                HighlightG.transform.GetChild(1).GetComponent<Text>().text = "";
                HighlightG.transform.GetChild(2).GetComponent<Text>().text = "";
                HighLightBG.SetActive(false);
                frame.SetActive(false);
                this.gameObject.SetActive(false);
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                midHighlight.SetActive(false);
                midHighlight.transform.GetChild(0).GetComponent<Text>().text = "";
                innerHighlight.SetActive(false);
                innerHighlight.transform.GetChild(0).GetComponent<Text>().text = "";
                break;
            case UIManager.GameType.GameS2W:
                HighLightBG.SetActive(false);
                break;
            case UIManager.GameType.GameJJ:
                break;

        }
    }

    public void PlayHighlightAnim()
    {
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TRIPLE_CHANCE:
                animator.enabled = true;
                animator.speed = 1f;
                // A transition time of 0 jumps straight into the named state, and re-enabling
                // undoes the disable done by StopHighlightAnim.
                animator.CrossFade("HighLightSparkleTC", 0);
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                animator = HighlightG.GetComponent<Animator>();
                animator.CrossFade("HighLightSparkle", 0);
                break;
            case UIManager.GameType.GameS2W:
                animator.enabled = true;
                animator.speed = 1f;
                animator.CrossFade("WheelFrame", 0);
                break;
            case UIManager.GameType.GameJJ:
                animator.enabled = true;
                animator.speed = 1f;
                animator.CrossFade("WheelFrame", 0);
                break;

        }
    }

    public void StopHighlightAnim()
    {
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TRIPLE_CHANCE:
                // The null check covers a call made before Start has cached the animator.
                if (animator != null)
                {
                    animator.speed = 1;
                    animator.enabled = false;
                    // A disabled Animator leaves the frame on whatever sprite the clip last set,
                    // so the idle sprite is put back by hand.
                    frame.GetComponent<Image>().sprite = frameImage;
                }
                break;
            // Nothing is stopped for double chance or JJ, so their animation keeps running.
            case UIManager.GameType.DOUBLE_CHANCE:
                break;
            case UIManager.GameType.GameS2W:
                if (animator != null)
                {
                    animator.speed = 1;
                    animator.enabled = false;
                    frame.GetComponent<Image>().sprite = frameImage;
                }
                break;
            case UIManager.GameType.GameJJ:
                break;

        }
    }
}
