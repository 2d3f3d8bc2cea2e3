/*
 * Lets one row or column button act on its ten seats at once: a left click bets on the whole
 * group, and a right click, or a left click while remove mode is on, sends one undo request
 * listing each of those seats that holds a bet. Seat numbers come from the object's own name plus
 * row, section and tab, and the same formula is repeated in OnPointerClick, Undo and
 * GetTotalWinAmt. All instances share one GameController reference set in Start, so these handlers
 * need Start to have run first.
 */
using Aptitude;
using Sfs2X.Entities.Data;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GroupBtnDC : MonoBehaviour, IPointerClickHandler
{
    public GameObject[] groupBtn;
    public Text BalanceChip;
    public bool DoubleNo;
    public bool row;
    public int section;
    public int tab;

    /// <summary>
    /// Static, so every instance shares it; each Start assigns the same singleton again, and
    /// instanceCount counts how many instances have started.
    /// </summary>
    private static Aptitude.GameController gameController;
    private static int instanceCount;

    private void Start()
    {
        gameController = Aptitude.GameController.Instance;
        instanceCount++;
    }

    public void btnClick()
    {
        if (UIManager.Instance.RemoveMode)
        {
            Undo();
        }
        else
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_DC);
            // The group is described to the controller by section, row, tab and this object's
            // name; errors return through OnError.
            GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>().SendBetArrayRequest(section, row, tab, name, OnError);
        }
    }

    public void OnError(System.Exception e)
    {
        // The two checks are independent and Blink runs for any exception, so an unmatched
        // exception type only blinks without a message.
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
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_DC);
            ISFSArray clearBetSeatArray = new SFSArray();
            string seat = null;
            for (int i = 0; i < 10; i++)
            {
                // Row buttons take ten consecutive seats and column buttons every tenth: for name
                // 3 in section 2 a row gives 30 to 39 and a column 03, 13 up to 93; in section 3,
                // tab 4 adds 400, so a row gives 430 to 439, and tab 0 gives 030 to 039.
                if (row)
                {
                    if (section == 2)
                    {

                        seat = (i + Convert.ToInt32(name) * 10).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        seat = ((tab == 0 ? 0 : tab * 100) + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                    }
                }
                else
                {
                    if (section == 2)
                    {

                        seat = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        seat = ((tab == 0 ? 0 : tab * 100) + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                    }
                }
                // Only seats with an entry in seatBetDict join the undo list, each with its last
                // recorded bet, or 0 when its bet history is empty.
                if (gameController.seatBetDict.ContainsKey(seat))
                {
                    ButtonDC seatButton = null;
                    if (GameObject.Find(seat).GetComponent<ButtonDC>())
                    {
                        seatButton = GameObject.Find(seat).GetComponent<ButtonDC>();
                    }
                    int bet = seatButton.betHistory.LastOrDefault();

                    ISFSObject item = new SFSObject();
                    item.PutText("seat", seat);
                    item.PutInt("bet", bet);


                    clearBetSeatArray.AddSFSObject(item);
                }

            }
            // All the seats go in one request, and an empty array is still sent when none of them
            // has a bet.
            gameController.SendUndoGroupBetRequest(clearBetSeatArray);
        }
    }

    /// <summary>
    /// Builds the same per-seat undo list as a right click, used when a left click arrives in
    /// remove mode.
    /// </summary>
    private void Undo()
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_DC);
        ISFSArray clearBetSeatArray = new SFSArray();
        for (int i = 0; i < 10; i++)
        {
            // section must be 2 or 3; any other value leaves seat null for the lookup below.
            string seat = null;
            if (row)
            {
                if (section == 2)
                {

                    seat = (i + Convert.ToInt32(name) * 10).ToString("D2");
                }
                else if (section == 3)
                {
                    seat = ((tab == 0 ? 0 : tab * 100) + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                }
            }
            else
            {
                if (section == 2)
                {
                    seat = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                }
                else if (section == 3)
                {
                    seat = ((tab == 0 ? 0 : tab * 100) + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                }
            }
            if (gameController.seatBetDict.ContainsKey(seat))
            {
                ButtonDC seatButton = null;
                if (GameObject.Find(seat).GetComponent<ButtonDC>())
                {
                    seatButton = GameObject.Find(seat).GetComponent<ButtonDC>();
                }
                int bet = seatButton.betHistory.LastOrDefault();

                ISFSObject item = new SFSObject();
                item.PutText("seat", seat);
                item.PutInt("bet", bet);
                clearBetSeatArray.AddSFSObject(item);
            }
        }
        gameController.SendUndoGroupBetRequest(clearBetSeatArray);
    }

    /// <summary>
    /// Adds the amounts in seatBetDict for the group's ten seats (section 3's in the tab).
    /// </summary>
    public int GetTotalWinAmt()
    {
        int wonAmt = 0;
        string seat = null;
        // Uses the same seat formula as Undo, so for row button 3 in section 2 it adds the amounts
        // of seats 30 to 39, with missing seats adding nothing.
        for (int i = 0; i < 10; i++)
        {
            if (row)
            {
                if (section == 2)
                {

                    seat = (i + Convert.ToInt32(name) * 10).ToString("D2");
                }
                else if (section == 3)
                {
                    seat = ((tab == 0 ? 0 : tab * 100) + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                }
            }
            else
            {
                if (section == 2)
                {

                    seat = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                }
                else if (section == 3)
                {
                    seat = ((tab == 0 ? 0 : tab * 100) + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                }
            }
            if (gameController.seatBetDict.ContainsKey(seat))
            {
                wonAmt += gameController.seatBetDict[seat];
            }
        }
        return wonAmt;
    }
}
