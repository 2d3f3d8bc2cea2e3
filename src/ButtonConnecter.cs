/*
 * A clickable bet spot on the roulette table. At start it takes its own object name as its seat,
 * finds the wheel marker named seat + "WP", registers with GameManager.groupButtonsR and places a
 * hidden chip built from GameR's prefab on itself. Left clicks send a group bet request through
 * GameController. Right clicks, and left clicks in remove mode, ask to clear the newest increment.
 * valueUpdates receives the spot's new total and records each increment in betHistory. OnUndo,
 * Undo and clear walk that history back and reset the chip, the wheel marker and the play buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonConnecter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// When true, Start disables the spot's Image. When false, the Image stays enabled but its
    /// colour is set with zero alpha.
    /// </summary>
    public bool isButtonGroup;

    [Header("Buttons")]
    public string[] ConnectButtons;
    


    [Space]
    private Aptitude.GameController gameController;

    /// <summary>
    /// Only clear touches this here, resetting it to 0.
    /// </summary>
    public int ChipValue { get; set; }
    public GameObject chipV;

    public GroupBetType _groupBetTypes;


    /// <summary>
    /// The total most recently passed to valueUpdates. It turns each new total into the increment
    /// stored in betHistory.
    /// </summary>
    private int lastBet;

    public string seat;
    public GameObject wheelPlaceHolder;

    public enum GroupBetType
    {
        Connecter,
        R1,
        R2,
        R3,
        C1,
        C2,
        C3,
        FH,
        SH,
        EVEN,
        ODD,
        RED,
        BLACK,
        BetButton
    }

    /// <summary>
    /// Increments in the order they were placed, newest last. For example, totals of 10 and then 25
    /// leave [10, 15], so the sum is the spot's stake.
    /// </summary>
    public LinkedList<int> betHistory { get; set; }

    // Use this for initialization
    void Start()
    {
        // The seat comes from the object's name, so renaming the object changes both the wheel
        // marker lookup and the chip's seatNo.
        seat = name;

        /**
         * Get a reference of its wheel marker
         */
        WheelMarker[] markers = FindObjectsOfType(typeof(WheelMarker)) as WheelMarker[];
        // If several markers match, the last one found wins. If none match, wheelPlaceHolder keeps
        // its inspector value.
        for (int i = 0; i < markers.Length; i++)
        {
            if(markers[i].transform.name == seat + "WP")
            {
                wheelPlaceHolder = markers[i].gameObject;
            }
        }

        gameController = GameController.Instance;
        betHistory = new LinkedList<int>();
        // Registration pairs with the removal in OnDestroy, so that clear all reaches this spot.
        GameManager.groupButtonsR.Add(this);
        
        // Create a chip on the button 
        if (UIManager.Instance != null)
        {
            // The chip is only built here when UIManager and its game object exist. Otherwise
            // clear or valueUpdates builds it later through updateChipV.
            if (UIManager.Instance.game)
            {
                
                chipV = Instantiate(UIManager.Instance.game.GetComponent<GameR>().betChipPrefab);
                chipV.name =name + "CV";
                chipV.transform.parent =transform;
                // Reparenting, then resetting local scale to 1 and local position to 0, centres
                // the chip on the spot at the prefab's own size.
                chipV.transform.SetAsLastSibling();
                chipV.transform.localScale = new Vector3(1, 1, 1);
                chipV.transform.localPosition = new Vector3(0, 0, 0);
                chipV.SetActive(false);
                chipV.transform.GetComponent<BetChip>().seat = false;
                chipV.transform.GetComponent<BetChip>().seatNo = seat;


            }
        }

        if (isButtonGroup)
        {
            GetComponent<Image>().enabled = false;
            
        }
        else
        {
            GetComponent<Image>().color = new Color(255,255,255,0);
        }
        
    }



    public void OnPointerEnter(PointerEventData eventData)
    {
        // The odds line of this spot's bet, by the count of numbers it covers.
        switch (ConnectButtons.Length)
        {
            case 2:
                UIManager.Instance.SplitIndicatorTxtUpdate(ButtonSplits.Split2);
                break;
            case 3:
                UIManager.Instance.SplitIndicatorTxtUpdate(ButtonSplits.Street3);
                break;
            case 4:
                UIManager.Instance.SplitIndicatorTxtUpdate(ButtonSplits.Corner4);
                break;
            case 5:
                UIManager.Instance.SplitIndicatorTxtUpdate(ButtonSplits.TopLine5);
                break;
            case 6:
                UIManager.Instance.SplitIndicatorTxtUpdate(ButtonSplits.Line6);
                break;
            case 12:
                UIManager.Instance.SplitIndicatorTxtUpdate(ButtonSplits.Split12);
                break;
            case 18:
                UIManager.Instance.SplitIndicatorTxtUpdate(ButtonSplits.Split18);
                break;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    /// <summary>
    /// A right click with an empty history does nothing. Buttons other than left and right are
    /// ignored.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {

        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (betHistory.Count > 0)
            {
                // The newest increment is sent, so each undo removes one placement rather than the
                // whole stake.
                gameController.SendClearSingleBetRequest(betHistory.LastOrDefault(), name, true);
                AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_RT);
            }
        }
        else if (eventData.button == PointerEventData.InputButton.Left)
        {
            ClickBtn();
            
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_RT);

            return;
        }
    }

    /// <summary>
    /// Repeats Start's chip construction. It needs UIManager.Instance.game to be set, or the prefab
    /// lookup fails.
    /// </summary>
    void updateChipV()
    {
        chipV = Instantiate(UIManager.Instance.game.GetComponent<GameR>().betChipPrefab);
        chipV.name = name + "CV";
        chipV.transform.parent = transform;
        chipV.transform.SetAsLastSibling();
        chipV.transform.localScale = new Vector3(1, 1, 1);
        chipV.transform.localPosition = new Vector3(0, 0, 0);
        chipV.SetActive(false);
        chipV.transform.GetComponent<BetChip>().seat = false;
        chipV.transform.GetComponent<BetChip>().seatNo = seat;
    }

    /// <summary>
    /// Remove mode turns a left click into the same single-increment clear as a right click.
    /// Otherwise the spot's name is passed as both bet identifiers.
    /// </summary>
    private void ClickBtn()
    {
        if (UIManager.Instance.RemoveMode)
        {
            if (betHistory.Count > 0)
            {
                gameController.SendClearSingleBetRequest(betHistory.LastOrDefault(), name, true);
                AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_RT);
            }
        }
        else
        {
            gameController.SendGroupBetRequest(gameObject.name, gameObject.name, OnError);
        }
    }

    /// <summary>
    /// Exception types other than the two listed pass an empty message.
    /// </summary>
    private void OnError(Exception e)
    {
        string message = "";
        if (e is NotEnoughCoinsException)
        {
            message = Constants.NOT_ENOUGH_POINTS;
        }
        else if (e is MaxLimitReachedException)
        {
            message = Constants.MAX_LIMIT_REACHED;
        }
        UIManager.Instance.UpdateStatusMsg(message);
    }

    /// <summary>
    /// Drops this spot's entry from groupBetDict, which is keyed by the object name. It also hides
    /// the chip text and resets the wheel marker's label to "0". If the chip was never built, the
    /// chip is created here instead of hidden.
    /// </summary>
    public void clear()
    {
        gameController.groupBetDict.Remove(name);

        ChipValue = 0;


        if (chipV)
        {
            chipV.SetActive(false);
            chipV.transform.GetChild(0).GetComponent<Text>().text = "";
        }
        else
        {
            updateChipV();
        }
        if (wheelPlaceHolder)
        {
            wheelPlaceHolder.GetComponent<WheelMarker>().chip.gameObject.SetActive(false);
            wheelPlaceHolder.GetComponent<WheelMarker>().chip.transform.GetChild(0).GetComponent<Text>().text = "0";
        }

        // When nothing is in play, the table is empty. Double, clear and remove are disabled,
        // remove mode ends and the chip highlight returns. Repeat is allowed only if a previous
        // round left single or group bets.
        if (gameController.inPlay <= 0)
        {
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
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
        
        // Resetting lastBet to 0 makes the next valueUpdates record its full total as the first
        // increment.
        betHistory.Clear();
        lastBet = 0;
    }

    public void Undo()
    {
        // The history sum is the whole stake on the spot. For example, [10, 15] gives val 25, so
        // lastBet drops from 25 to 0 and inPlay drops by 25.
        int val = 0;
        foreach (int b in betHistory)
        {

            val = val + b;
        }

        lastBet = lastBet - val;
        valueUpdates(val, true);
        // Taken off before clear, which resets the play buttons only when nothing is in play.
        gameController.inPlay -= val;
        clear();
        GameUI.Instance.UpdateInPlayChips(gameController.inPlay);
    }

    /// <summary>
    /// chip is the spot's total after the removal. For example, history [10, 15] with lastBet 25
    /// and chip 10 removes 15, sets lastBet to 10 and shows 10. The history must not be empty,
    /// because LinkedList.RemoveLast throws on an empty list.
    /// </summary>
    public void OnUndo(int chip)
    {
        int removeChip = betHistory.LastOrDefault();
        betHistory.RemoveLast();
        lastBet -= removeChip;
        valueUpdates(chip, true);
        if (betHistory.Count <= 0)
        {
            clear();
            gameController.groupBetDict.Remove(gameObject.name);
        }
    }

    /// <summary>
    /// chip is the spot's new total, not the amount just added. A value of zero or less clears the
    /// spot. With undo true, the total is only displayed and the history is left unchanged.
    /// </summary>
    public void valueUpdates(int chip, bool undo = false)
    {
        // Update the chip value 
        if (chip > 0)
        {
            if (!undo)
            {
                betHistory.AddLast(chip - lastBet);
                lastBet = chip;
            }
            if (chipV != null)
            {
                chipV.SetActive(true);
                chipV.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
            }
            else
            {
                updateChipV();
                chipV.SetActive(true);
                chipV.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
            }

            if (wheelPlaceHolder)
            {
                wheelPlaceHolder.GetComponent<WheelMarker>().chip.gameObject.SetActive(true);
                wheelPlaceHolder.GetComponent<WheelMarker>().chip.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
            }
            
            // A spot with a stake makes double, remove and clear available and turns repeat off.
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
            UIManager.Instance.SwitchDouble(true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, true);

        }
        else
        {
            clear();
        }

    }
    
    void OnDestroy()
    {
        // The null check covers a spot destroyed before Start created its history.
        if (betHistory != null)
        {
            betHistory.Clear();
        }

        // Leaves GameManager.groupButtonsR so that list holds no destroyed spots.
        GameManager.groupButtonsR.Remove(this);
    }
}
