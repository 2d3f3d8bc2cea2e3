/*
 * Moves tabs and a marker between fixed anchor transforms. Start puts the first tab at defaultPos
 * and stacks the rest at rightCursor. Movement moves constant to the left or right cursor. The
 * scrollbar callback snaps dot to one of two spots, and cancel stops all LeanTween tweens.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfiniteScroll : MonoBehaviour
{
    public Transform leftCursor, rightCursor;
    public RectTransform [] tabs;
    public int CurretnTab;
    public Vector3 defaultPos = new Vector3(0, -60f, 0);
    public Transform constant;
    public Transform firstPos;
    public Transform secondPos;
    public Transform dot;
    public Scrollbar scrollbar;
    public void OnValueChangedInScrollBar()
    {
        // Only the exact ends move the dot, 0 to secondPos and 1 to firstPos. Any value in between
        // leaves it where it is.
        if(scrollbar.value == 0f)
        {
            dot.transform.localPosition = secondPos.localPosition;
        }
        else if(scrollbar.value == 1f)
        {
            dot.transform.localPosition = firstPos.localPosition;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        tabs[0].localPosition = defaultPos;
        for (int i = 1; i < tabs.Length; i++)
        {
            tabs[i].position = rightCursor.position;
        }
    }

    public void Movement(bool left)
    {
        if (left)
        {
            constant.position = leftCursor.position;
        }
        else
        {
            constant.position = rightCursor.position;
        }
    }
    public void cancel()
    {
        LeanTween.cancelAll();
    }
}
