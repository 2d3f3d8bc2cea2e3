using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the winning card on the wheel: the inner highlight holds the suit image and the outer
/// highlight holds the value.
/// </summary>
public class HighLightJJ : MonoBehaviour
{
    public GameObject frame;
    Animator animator;
    public GameObject HighLightBG;
    public Animator diamondAnim;
    public GameObject outerHighlight, innerHighlight;

    void Start()
    {
        animator = frame.GetComponent<Animator>();
    }

    public void Reset()
    {
        frame.SetActive(false);
        outerHighlight.SetActive(false);
        innerHighlight.SetActive(false);
    }

    public void PlayHighlightAnim()
    {
        if (UIManager.Instance.gameType == UIManager.GameType.GameJJ52C)
        {
            diamondAnim.Play("DiamondAnim");
        }

        animator.enabled = true;
        animator.speed = 1f;
        animator.CrossFade("FrameAnim", 0f);
    }

    public void ShowHighlight(int index, string winNum)
    {
        frame.SetActive(true);
        Sprite cardValue = null, cardSpriteTxt = null;
        string cardValueTxt = "";
        // For the first two modes winNum is read as value digit then suit digit, so "23" selects
        // value 2 and suit 3.
        int value1 = int.Parse(winNum.Substring(0, 1));
        int value2 = int.Parse(winNum.Substring(1, 1));

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.GameJJ:
                cardSpriteTxt = UIManager.Instance.game.GetComponent<GameJoker>().CardValueI[value1];
                cardValue = UIManager.Instance.game.GetComponent<GameJoker>().CardSuiteI[value2];
                    break;
            
            case UIManager.GameType.GameJJ16C:
                cardSpriteTxt = UIManager.Instance.game.GetComponent<Game16C>().CardValueI[value1];
                cardValue = UIManager.Instance.game.GetComponent<Game16C>().CardSuiteI[value2];
                break;

            case UIManager.GameType.GameJJ52C:
                // In the 52-card mode the order is reversed, suit first then value, and a
                // three-character string carries a two-digit value: "312" gives suit 3, value 12.
                value2 = int.Parse(winNum.Substring(0, 1));
                value1 = int.Parse(winNum.Substring(1, 1));
                if (winNum.Length == 3)
                {
                    value1 = int.Parse(winNum.Substring(1, 2));
                }

                cardValueTxt = UIManager.Instance.game.GetComponent<Game52C>().CardValueI[value1];
                cardValue = UIManager.Instance.game.GetComponent<Game52C>().CardSuiteI[value2];
                break;
        }

        switch (index)
        {
            case 0:
                innerHighlight.SetActive(true);
                innerHighlight.transform.GetChild(0).GetComponent<Image>().sprite = cardValue;
                break;

            case 1:
                outerHighlight.SetActive(true);
                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.GameJJ:
                    case UIManager.GameType.GameJJ16C:
                    // Any mode not listed falls back to the sprite value display.
                    default:
                        outerHighlight.transform.GetChild(0).GetComponent<Image>().sprite = cardSpriteTxt;
                        break;

                    case UIManager.GameType.GameJJ52C:
                            outerHighlight.transform.GetChild(0).GetComponent<Text>().text = cardValueTxt;
                            break;
                }

                break;
        }
    }
}
