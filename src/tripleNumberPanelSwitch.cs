/*
 * Manages the ten triple-number panels, one per hundreds digit, and their tab headers; index i of
 * tripleNumberPan and tripleBetTabHeader stands for seats i00 to i99. Switching hides every panel,
 * shows the chosen one and redraws each header as SELECTED, as BET when IsBetExists finds a
 * positive amount in that hundred, or as UNSELECTED, then stores the index in
 * GameController.tripleBetTabIndex. ChangeTabSprite also sets the isSelected and isBet flags that
 * Tab reads for hover. Both arrays need at least ten entries.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Aptitude;

public class tripleNumberPanelSwitch : MonoBehaviour
{
    /// <summary>
    /// ChangeTabSprite draws only BET, SELECTED and UNSELECTED; HIGHLIGHTED leaves the header
    /// unchanged.
    /// </summary>
    public enum TabState
    {
        HIGHLIGHTED,
        SELECTED,
        UNSELECTED,
        BET
    }
    public GameObject[] tripleNumberPan;
    public UnityEngine.UI.Button[] tripleBetTabHeader;
    public Sprite enableSprite;
    public Sprite disableSprite;
    public Sprite betSprite;
    public Sprite highlightedSprite;

    public void Switch(int panNo)
    {
        for (int i = 0; i < 10; i++)
        {
            tripleNumberPan[i].SetActive(false);
            if (i == panNo)
            {
                ChangeTabSprite(i, TabState.SELECTED);
                tripleNumberPan[panNo].SetActive(true);
            }
            else if (IsBetExists(i))
            {
                ChangeTabSprite(i, TabState.BET);
            }
            else
            {
                ChangeTabSprite(i, TabState.UNSELECTED);
            }
        }
        GameController.Instance.tripleBetTabIndex = panNo;
    }
    /// <summary>
    /// Same as Switch, plus the button sound and a reset of the chosen panel's scale to 1.
    /// </summary>
    public void panSwitcher(int panNo)
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_TC);
        for (int i = 0; i < 10; i++)
        {
            tripleNumberPan[i].SetActive(false);
            if (i == panNo)
            {
                ChangeTabSprite(i, TabState.SELECTED);
                tripleNumberPan[panNo].SetActive(true);
            }
            else if (IsBetExists(i))
            {
                ChangeTabSprite(i, TabState.BET);
            }
            else
            {
                ChangeTabSprite(i, TabState.UNSELECTED);
            }
        }
        GetTabById(panNo).transform.localScale = new Vector3(0.1f, 1f, 1f);
        GetTabById(panNo).transform.localScale = new Vector3(1f, 1f, 1f);
        GameController.Instance.tripleBetTabIndex = panNo;
    }

    /// <summary>
    /// Returns the panel object (not the header) for indexes 0 to 9, and null for any other index.
    /// </summary>
    public GameObject GetTabById(int panelIndex)
    {
        for (int i = 0; i < 10; i++)
        {
            if (i == panelIndex)
            {
                return tripleNumberPan[i];
            }
        }
        return null;
    }

    public bool IsBetExists(int panelIndex)
    {
        // Panel 4 checks seats "400" to "499"; the search stops at the first seat whose stored
        // amount is above 0, and entries of 0 or less do not count.
        int begSeat = panelIndex * 100;
        int endSeat = begSeat + 100;
        bool exists = false;
        GameController gameController = GameController.Instance;
        for (int i = begSeat; i < endSeat; i++)
        {
            string seat = i.ToString("D3");
            if (gameController.seatBetDict.ContainsKey(seat))
            {
                if (gameController.seatBetDict[seat] > 0)
                {
                    exists = true;
                    break;
                }
            }
        }
        return exists;
    }

    public void ChangeTabSprite(int tabIndex, TabState tabState)
    {
        RectTransform tabRect = tripleBetTabHeader[tabIndex].GetComponent<RectTransform>();
        Image tabImg = tripleBetTabHeader[tabIndex].GetComponent<Image>();
        Tab tab = tripleBetTabHeader[tabIndex].GetComponent<Tab>();
        switch (tabState)
        {
            // The text colours are left as they were for a bet header.
            case TabState.BET:
                tabImg.sprite = betSprite;
                // Selected and bet headers sit at local y 1 and unselected ones at y 2; the x
                // position is kept.
                tabRect.localPosition = new Vector2(tabRect.localPosition.x, 1f);
                tab.isSelected = false;
                tab.isBet = true;
                break;
            case TabState.SELECTED:
                tabImg.sprite = enableSprite;
                tripleBetTabHeader[tabIndex].transform.GetChild(0).GetComponent<Text>().color = Color.black;
                tripleBetTabHeader[tabIndex].transform.GetChild(0).GetComponent<Shadow>().effectColor = Color.white;
                tab.isSelected = true;
                tab.isBet = false;
                tabRect.localPosition = new Vector2(tabRect.localPosition.x, 1f);
                break;
            case TabState.UNSELECTED:
                tabImg.sprite = disableSprite;
                tabRect.localPosition = new Vector2(tabRect.localPosition.x, 2f);
                tripleBetTabHeader[tabIndex].transform.GetChild(0).GetComponent<Text>().color = Color.white;
                tripleBetTabHeader[tabIndex].transform.GetChild(0).GetComponent<Shadow>().effectColor = Color.black;
                tab.isSelected = false;
                tab.isBet = false;
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Redraws the headers from the stored tripleBetTabIndex alone, ignoring bets, and leaves the
    /// panels' visibility unchanged.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < 10; i++)
        {
            if (GameController.Instance.tripleBetTabIndex == i)
            {
                ChangeTabSprite(i, TabState.SELECTED);
            }
            else
            {
                ChangeTabSprite(i, TabState.UNSELECTED);
            }
        }
    }

    /// <summary>
    /// Only rewrites each header's tabState field, with tab 0 selected and the rest unselected;
    /// sprites, flags and panels are not touched.
    /// </summary>
    public void ResetTabs()
    {
        for (int i = 0; i < 10; i++)
        {
            if (i == 0)
            {
                tripleBetTabHeader[i].GetComponent<Tab>().tabState = TabState.SELECTED;
            }
            else
            {
                tripleBetTabHeader[i].GetComponent<Tab>().tabState = TabState.UNSELECTED;
            }
        }
    }
}
