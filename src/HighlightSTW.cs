/*
 * Switches the wheel frame between its animated highlight and a static sprite; Start caches the
 * frame's animator and begins in the static state.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightSTW : MonoBehaviour
{
    public GameObject frame;

    private Animator animator;

    public Sprite frameImage;
    public GameObject HighLightBG;
    void Start()
    {
        animator = frame.GetComponent<Animator>();
        StopHighlightAnim();
    }
    public void Reset()
    {
        HighLightBG.SetActive(false);
    }
    public void PlayHighlightAnim()
    {
        animator.enabled = true;
        animator.speed = 1;
        animator.CrossFade("WheelFrame", 0);
    }
    public void StopHighlightAnim()
    {
        // The null check covers calls made before Start has cached the animator.
        if (animator != null)
        {
            animator.speed = 1;
            animator.enabled = false;

            // Disabling the animator leaves its last frame showing, so the static sprite is put
            // back.
            frame.GetComponent<Image>().sprite = frameImage;
        }
    }
}
