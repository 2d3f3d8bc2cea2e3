/*
 * Places, undoes or totals bets on ten seats of the double (two-digit) or triple (three-digit)
 * grid at once. Each method rebuilds the seat keys from the object's name, row, section and tab,
 * then looks them up in GameController's shared seatBetDict. A left click goes to btnClick, which
 * sends one group bet request or, in remove mode, calls Undo. A right click and Undo both gather
 * the latest bet increment of each seat in the group that has a bet, and send them together in one
 * undo request. The static gameController is assigned in Start, so the other methods rely on Start
 * having run on at least one instance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;
using Aptitude;

public class GroupBtnScript : MonoBehaviour, IPointerClickHandler
{

    public GameObject[] groupBtn;
    public Text BalanceChip;
    public bool DoubleNo = false;
    /// <summary>
    /// True builds seats that share this object's name as the tens digit (name "3" gives 30 to 39);
    /// false builds seats that share it as the units digit (03, 13, ... 93).
    /// </summary>
    public bool row;
    /// <summary>
    /// Only 2 (two-digit seats) and 3 (three-digit seats) produce seat keys; any other value leaves
    /// the key null.
    /// </summary>
    public int section;
    /// <summary>
    /// Hundreds digit added to triple seats; tab 0 adds nothing, and the D3 format supplies the
    /// leading zero.
    /// </summary>
    public int tab;
    /// <summary>
    /// Shared by every instance and reassigned in each instance's Start.
    /// </summary>
    static GameController gameController;
    static int instanceCount;


    // Use this for initialization
    void Start()
    {
        gameController = GameController.Instance;
        instanceCount++;
    }

    public void btnClick()
    {
        // In remove mode the same click removes the group's latest bets instead of placing a new
        // one.
        if (UIManager.Instance.RemoveMode)
        {
            Undo();
            return;
        }

        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_TC);
        // The request goes through the GameController component found on "Main Camera".
        GameObject.Find("Main Camera").GetComponent<GameController>().SendBetArrayRequest(this.section, this.row, this.tab, this.name, OnError);

    }

    /// <summary>
    /// Callback passed with the bet request; each of the two known exception types sets a status
    /// message and opens the alert dialog with a text, and every exception, known or not, ends in
    /// Blink.
    /// </summary>
    public void OnError(Exception e)
    {
        if (e is NotEnoughCoinsException)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
        }
        if (e is MaxLimitReachedException)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.alertDialog.SetActive(true);

            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("MAXIMUN BET LIMIT REACHED");
        }
        UIManager.Instance.Blink();
    }

    public static void RefreshInfoUI()
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
        }
        else if (eventData.button == PointerEventData.InputButton.Middle)
        {
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            // Right click undoes the group directly, whether or not remove mode is on, using the
            // same seat rules as Undo.
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_TC);
            ISFSArray clearBetSeatArray = new SFSArray();
            string seat = null;
            tripleNumberPanelSwitch tabs = GameObject.Find("Triple").GetComponent<tripleNumberPanelSwitch>();
            for (int i = 0; i < 10; i++)
            {
                if (row) //L1
                {
                    if (section == 2) // double
                    {
                        // Row seat, two digits: i + name*10, so name "3" with i = 5 gives "35".
                        seat = (i + Convert.ToInt32(name) * 10).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        // Row seat, three digits: tab 4, name "3", i = 5 gives 400 + 5 + 30 =
                        // "435"; tab 0 gives "035".
                        seat = ((tab == 0 ? 0 : tab * 100) + i + Convert.ToInt32(name) * 10).ToString("D3");
                    }
                }
                else// L2
                {
                    if (section == 2) // double
                    {
                        // Column seat: i*10 + name, so name "3" with i = 5 gives "53".
                        seat = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        seat = ((tab == 0 ? 0 : tab * 100) + i * 10 + Convert.ToInt32(name)).ToString("D3");
                    }
                }

                // Seats without an entry in seatBetDict are skipped, so only seats carrying a bet
                // enter the undo array.
                if (gameController.seatBetDict.ContainsKey(seat))
                {
                    UISetup tabBtn = null;

                    if (GameObject.Find(seat).GetComponent<UISetup>())
                    {

                        tabBtn = GameObject.Find(seat).GetComponent<UISetup>();
                    }
                    // Three-digit seats are looked up inside the triple panel named by their first
                    // digit instead, so "435" goes to panel 4 and child "InnerFrame/435"; this
                    // replaces the result of the global name search.
                    if (seat.Length == 3)
                    {
                        int panelIndex = Convert.ToInt32(seat.Substring(0, 1));
                        tabBtn = tabs.GetTabById(panelIndex).transform.Find("InnerFrame/" + seat).GetComponent<UISetup>();
                    }
                    // The last entry of betHistory is this seat's most recent increment (0 if the
                    // history is empty), so each seat is undone by one step rather than cleared.
                    int bet = tabBtn.betHistory.LastOrDefault();

                    ISFSObject data = new SFSObject();
                    data.PutText("seat", seat);
                    data.PutInt("bet", bet);
                    clearBetSeatArray.AddSFSObject(data);
                }
            }
            // The array is sent even when no seat matched, in which case it is empty.
            gameController.SendUndoGroupBetRequest(clearBetSeatArray);
        }
    }

    /// <summary>
    /// Collects seats the same way as the right-click path, but looks up the triple panel switch
    /// inside the loop for each three-digit seat.
    /// </summary>
    void Undo()
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_TC);
        ISFSArray clearBetSeatArray = new SFSArray();
        for (int i = 0; i < 10; i++)
        {
            string seat = null;
            if (row) //L1
            {
                if (section == 2) // double
                {
                    seat = (i + Convert.ToInt32(name) * 10).ToString("D2");
                }
                else if (section == 3)
                {

                    seat = ((tab == 0 ? 0 : tab * 100) + i + Convert.ToInt32(name) * 10).ToString("D3");
                }
            }
            else// L2
            {
                if (section == 2) // double
                {
                    seat = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                }
                else if (section == 3)
                {
                    seat = ((tab == 0 ? 0 : tab * 100) + i * 10 + Convert.ToInt32(name)).ToString("D3");
                }
            }

            if (gameController.seatBetDict.ContainsKey(seat))
            {
                UISetup tabBtn = null;
                if (GameObject.Find(seat).GetComponent<UISetup>())
                {
                    tabBtn = GameObject.Find(seat).GetComponent<UISetup>();
                }
                if (seat.Length == 3)
                {
                    tripleNumberPanelSwitch tabs = GameObject.Find("Triple").GetComponent<tripleNumberPanelSwitch>();
                    int panelIndex = Convert.ToInt32(seat.Substring(0, 1));
                    tabBtn = tabs.GetTabById(panelIndex).transform.Find("InnerFrame/" + seat).GetComponent<UISetup>();
                }
                int bet = tabBtn.betHistory.LastOrDefault();

                ISFSObject data = new SFSObject();
                data.PutText("seat", seat);
                data.PutInt("bet", bet);

                clearBetSeatArray.AddSFSObject(data);
            }


        }
        gameController.SendUndoGroupBetRequest(clearBetSeatArray);
    }

    /// <summary>
    /// Sums the stored amounts in seatBetDict for the group's ten seats; with "30" at 10, "35" at
    /// 20 and no others, the result is 30.
    /// </summary>
    public int GetTotalWinAmt()
    {
        int total = 0;
        string seat = null;
        for (int i = 0; i < 10; i++)
        {
            if (row) //L1
            {
                if (section == 2) // double
                {
                    seat = (i + Convert.ToInt32(name) * 10).ToString("D2");
                }
                else if (section == 3)
                {
                    seat = ((tab == 0 ? 0 : tab * 100) + i + Convert.ToInt32(name) * 10).ToString("D3");
                }
            }
            else// L2
            {
                if (section == 2) // double
                {
                    seat = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                }
                else if (section == 3)
                {
                    seat = ((tab == 0 ? 0 : tab * 100) + i * 10 + Convert.ToInt32(name)).ToString("D3");
                }
            }

            if (gameController.seatBetDict.ContainsKey(seat))
            {
                total += gameController.seatBetDict[seat];
            }
        }
        return total;
    }
}
