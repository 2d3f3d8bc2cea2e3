/*
 * Drives one seat on the betting board. A click asks the game controller to place a bet on this
 * seat or, in remove mode or on right-click, to clear the seat's latest increment. betHistory
 * holds the per-bet increments and lastBet the seat's current total, which is shown on a chip
 * child and an optional wheel marker. valueUpdates, OnUndo, Undo and clear keep these in step and
 * toggle the shared play buttons. Start adds the seat to GameManager.betButtonsR and OnDestroy
 * removes it.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using System;

public class BetButton : MonoBehaviour, IPointerClickHandler
{

    [HideInInspector] public string seat;
    public bool red;
    GameController gameController;

    public LinkedList<int> betHistory { get; set; }

    int lastBet = 0;
    public GameObject chipV;
    public GameObject wheelPlaceHolder;

    public int ChipValue { get; set; }
    void Start()
    {
        // Only objects with a Button become seats; the parent's Image is hidden in every case.
        if (GetComponent<Button>())
        {
            gameController = GameController.Instance;

            betHistory = new LinkedList<int>();
            transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

            // The object's name is the seat key, sent with bet requests and used in seatBetDict.
            seat = gameObject.name;
            // Registration pairs with the removal in OnDestroy, so that clear all reaches this spot.
            GameManager.betButtonsR.Add(this);

            if (UIManager.Instance.game)
            {
                chipV = Instantiate(UIManager.Instance.game.GetComponent<GameR>().betChipPrefab);
                chipV.transform.GetComponent<BetChip>().seatNo = seat;
                chipV.transform.GetComponent<BetChip>().seat = true;
                // As the last child the chip draws above the button's label; it stays hidden until
                // a bet is shown.
                chipV.transform.SetParent(this.transform);
                chipV.transform.SetAsLastSibling();
                chipV.transform.localScale = new Vector3(1, 1, 1);
                chipV.transform.localPosition = new Vector3(0, 0, 0);
                chipV.gameObject.SetActive(false);
            }
            GetComponent<Button>().onClick.AddListener(numberSelection);
        }
        transform.parent.GetComponent<Image>().enabled = false;
    }


    #region updateChip
    /// <summary>
    /// Rebuilds the chip display the same way Start does, for when chipV is missing or destroyed,
    /// which Unity's boolean check reports as false.
    /// </summary>
    void updateChip()
    {
        chipV = Instantiate(UIManager.Instance.game.GetComponent<GameR>().betChipPrefab);
        chipV.transform.GetComponent<BetChip>().seatNo = seat;
        chipV.transform.GetComponent<BetChip>().seat = true;
        chipV.transform.parent = this.transform;
        chipV.transform.SetAsLastSibling();
        chipV.transform.localScale = new Vector3(1, 1, 1);
        chipV.transform.localPosition = new Vector3(0, 0, 0);
        chipV.gameObject.SetActive(false);
    }
    #endregion

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (betHistory.Count > 0)
            {
                // Only the latest increment is asked back; with no history nothing is sent, though
                // the undo sound still plays.
                gameController.SendClearSingleBetRequest(betHistory.LastOrDefault(), seat);
            }

            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_RT);
        }
    }

    public void numberSelection()
    {
        if (UIManager.Instance.RemoveMode)
        {
            if (betHistory.Count > 0)
            {
                gameController.SendClearSingleBetRequest(betHistory.LastOrDefault(), seat);
            }
			AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_RT);
        }
        else
        {
            // OnError is passed as the failure callback.
            gameController.SendBetRequest(gameObject.name, OnError);
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_RT);
        }
    }

    public void OnError(Exception e)
    {
        // Any other exception type leaves msg empty; with no game screen open nothing is shown.
        string msg = "";
        if (UIManager.Instance.game != null)
        {
            if (e is NotEnoughCoinsException)
            {
                msg = Constants.NOT_ENOUGH_POINTS;
            }
            else if (e is MaxLimitReachedException)
            {
                msg = Constants.MAX_LIMIT_REACHED;
            }
            UIManager.Instance.UpdateStatusMsg(msg);
        }
    }
    /// <summary>
    /// Resets the seat: removes it from seatBetDict, hides and blanks the chip and resets the wheel
    /// marker to 0. When nothing is in play it also disables double, remove and clear, leaves
    /// remove mode, and offers repeat only if a previous single or group bet exists.
    /// </summary>
    public void clear()
    {
        gameController.seatBetDict.Remove(seat);
        ChipValue = 0;
        if (chipV)
        {
            chipV.SetActive(false);
            chipV.transform.GetChild(0).GetComponent<Text>().text = "";
        }
        else
        {
            // A missing chip is rebuilt hidden so later updates can show it.
            updateChip();
        }
        if (wheelPlaceHolder)
        {
            wheelPlaceHolder.GetComponent<WheelMarker>().chip.gameObject.SetActive(false);
            wheelPlaceHolder.GetComponent<WheelMarker>().chip.transform.GetChild(0).GetComponent<Text>().text = "0";
        }
        if (gameController.inPlay <= 0)
        {
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
            UIManager.Instance.RemoveMode = false;
          
           UIManager.Instance.game.GetComponent<GameR>().chipHightLight.gameObject.SetActive(true);
            if (gameController.previousBet.Count > 0 || gameController.previousGroupBet.Count > 0)
            {
                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, true);
                UIManager.Instance.SwitchDouble(false);
            }
            else
            {
                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
                UIManager.Instance.SwitchDouble(true);
            }
        }
        betHistory.Clear();
        lastBet = 0;
    }

    public void Undo()
    {
        // The increments sum to the seat's stake, e.g. history [10, 20] gives 30, so lastBet drops
        // from 30 to 0.
        int totalBet = 0;
        foreach (var i in betHistory)
        {
            totalBet += i;
        }

        lastBet -= totalBet;
            valueUpdates(totalBet, true);
        // Taken off before clear, which resets the play buttons only when nothing is in play.
        gameController.inPlay -= totalBet;

        clear();
        GameUI.Instance.UpdateInPlayChips(gameController.inPlay);
    }
    /// <summary>
    /// Requires a non-empty betHistory, as RemoveLast throws on an empty list. chip is the total to
    /// show afterwards; removing the last increment keeps lastBet in step, e.g. [10, 20] with
    /// lastBet 30 becomes [10] with 10.
    /// </summary>
    public void OnUndo(int chip)
    {
        int lastBetSeat = betHistory.LastOrDefault();
        betHistory.RemoveLast();
        lastBet -= lastBetSeat;
        valueUpdates(chip, true);
        if (betHistory.Count <= 0)
        {
            clear();
          
            gameController.seatBetDict.Remove(seat);
        }
    }



    /// <summary>
    /// chip is the seat's new total, not the amount added, so the increment chip - lastBet is
    /// recorded: totals 10 then 30 store [10, 20]. With undo set nothing is recorded and only
    /// displays and buttons refresh; a chip of zero or less resets the seat through clear.
    /// </summary>
    public void valueUpdates(int chip, bool undo = false)
    {
        if (chip > 0)
        {
            if (!undo)
            {
                betHistory.AddLast(chip - lastBet);
                lastBet = chip;
            }

            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
            UIManager.Instance.SwitchDouble(true);

            if (wheelPlaceHolder)
            {
                wheelPlaceHolder.transform.GetComponent<WheelMarker>().chip.gameObject.SetActive(true);
                wheelPlaceHolder.transform.GetComponent<WheelMarker>().chip.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
            }
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, true);

            if (!chipV)
            {
                updateChip();
            }
            chipV.SetActive(true);
            chipV.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
        }
        else
        {
            clear();

        }

    }

    void OnDestroy()
    {
        // betHistory stays null when Start found no Button.
        if (betHistory != null)
        {
            betHistory.Clear();
        }
        GameManager.betButtonsR.Remove(this);
    }
}
