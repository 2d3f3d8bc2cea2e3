/*
 * Shows the win highlight for one card slot: a frame, an inner element with the suit and an outer
 * element with the value. ShowHighlight decodes the winning number per game type into indexes into
 * the current game's sprite or text tables. PlayHighlightAnim restarts the frame animation and
 * Reset hides the parts again. Start must run before PlayHighlightAnim, because the frame Animator
 * is cached there.
 */
using UnityEngine;
using UnityEngine.UI;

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

    /// <summary>
    /// HighLightBG and the diamond animation are left untouched.
    /// </summary>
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

        // A 0-second cross-fade switches to FrameAnim at normal speed with no blend.
        animator.enabled = true;
        animator.speed = 1f;
        animator.CrossFade("FrameAnim", 0f);
    }

    /// <summary>
    /// winNum needs at least two digit characters: int.Parse throws FormatException on other text,
    /// and Substring throws on shorter strings. For GameJJ and GameJJ16C the first digit is the
    /// value and the second the suit. Index 0 fills the inner highlight with the suit and 1 the
    /// outer with the value; other indexes only show the frame.
    /// </summary>
    public void ShowHighlight(int index, string winNum)
    {
        frame.SetActive(true);
        Sprite cardSuitSprite = null, cardValueSprite = null;
        string cardValueTxt = "";
        int valueIndex = int.Parse(winNum.Substring(0, 1));
        int suitIndex = int.Parse(winNum.Substring(1, 1));

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.GameJJ:
                cardValueSprite = UIManager.Instance.game.GetComponent<GameJoker>().CardValueI[valueIndex];
                cardSuitSprite = UIManager.Instance.game.GetComponent<GameJoker>().CardSuiteI[suitIndex];
                    break;
            
            case UIManager.GameType.GameJJ16C:
                cardValueSprite = UIManager.Instance.game.GetComponent<Game16C>().CardValueI[valueIndex];
                cardSuitSprite = UIManager.Instance.game.GetComponent<Game16C>().CardSuiteI[suitIndex];
                break;

            case UIManager.GameType.GameJJ52C:
                // 52C reverses the order, suit first, then a one- or two-digit value: "312" gives
                // suit 3 and value 12, and "25" gives suit 2 and value 5.
                suitIndex = int.Parse(winNum.Substring(0, 1));
                valueIndex = int.Parse(winNum.Substring(1, 1));
                if (winNum.Length == 3)
                {
                    valueIndex = int.Parse(winNum.Substring(1, 2));
                }

                cardValueTxt = UIManager.Instance.game.GetComponent<Game52C>().CardValueI[valueIndex];
                cardSuitSprite = UIManager.Instance.game.GetComponent<Game52C>().CardSuiteI[suitIndex];
                break;
        }

        switch (index)
        {
            case 0:
                innerHighlight.SetActive(true);
                innerHighlight.transform.GetChild(0).GetComponent<Image>().sprite = cardSuitSprite;
                break;

            case 1:
                outerHighlight.SetActive(true);
                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.GameJJ:
                    case UIManager.GameType.GameJJ16C:
                    // Every type other than GameJJ52C uses the value sprite; 52C writes text,
                    // because its value table holds strings.
                    default:
                        outerHighlight.transform.GetChild(0).GetComponent<Image>().sprite = cardValueSprite;
                        break;

                    case UIManager.GameType.GameJJ52C:
                            outerHighlight.transform.GetChild(0).GetComponent<Text>().text = cardValueTxt;
                            break;
                }

                break;
        }
    }
}
