/*
 * Turns a score card's Animator and Image back on, then hides the object this component sits on.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryScoreCardJJ : MonoBehaviour
{
    public Animator scoreCard1;

    public void DisableObject()
    {
            scoreCard1.enabled = true;
            scoreCard1.GetComponent<Image>().enabled = true;
            this.gameObject.SetActive(false);
    }
}
