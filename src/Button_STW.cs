/*
 * Acts as one bet spot on the table, keyed by its GameObject name. A click sends a bet request for
 * that name, or takes back the latest bet when remove mode is on. valueUpdates then takes the
 * spot's new total, redraws its label and chip stack, and records the increase in betHistory.
 * OnUndo pops that history, and clear resets the spot and removes it from the controller's
 * seatBetDict. Start adds each instance to GameManager.betButtonsSTW, and OnDestroy removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Aptitude;

public class Button_STW : MonoBehaviour, IPointerClickHandler
{
    [HideInInspector]
    public int chipValue { get; set; }
    [HideInInspector]
    public string seat;
    /// <summary>
    /// Holds each bet increase rather than running totals, so the last entry is the amount an undo
    /// takes back.
    /// </summary>
    public LinkedList<int> betHistory { get; set; }
    private Aptitude.GameController gameController;
    private bool onMouseOver;
    /// <summary>
    /// Total at the last recorded bet; valueUpdates subtracts it from a new total to get the
    /// increase.
    /// </summary>
    private int lastBet;
    public GameObject ChipContainer, chipImage;
    private int remainingValue;
    void Start()
    {
        // Child 2 stays hidden until the spot holds a bet above zero.
        transform.GetChild(2).gameObject.SetActive(false);
        gameController = GameController.Instance;
        GameManager.betButtonsSTW.Add(this);

        seat = name;
        betHistory = new LinkedList<int>();
        GetComponent<Button>().onClick.AddListener(numberSelection);
        gameObject.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
    }

    private void OnDestroy()
    {
        if (betHistory != null)
        {
            betHistory.Clear();
        }
        GameManager.betButtonsSTW.Remove(this);
    }
    public void numberSelection()
    {
        // In remove mode a click takes back this spot's latest bet instead of placing a new one.
        if (UIManager.Instance.game.GetComponent<GameSpin>().RemoveMode)
        {
            UndoBet();
            return;
        }
        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_SW);
        gameController.SendBetRequest(gameObject.name, OnError);
    }


    public void UndoBet()
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_SW);
        if (betHistory.Count > 0)
        {
            // Sends the most recent increment with the seat; nothing is sent while the history is
            // empty.
            gameController.SendClearSingleBetRequest(betHistory.LastOrDefault(), seat);
        }
    }

    public void OnError(Exception e)
    {
        // Any other exception type gets no message, only the blink.
        if (e is NotEnoughCoinsException)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
        else if (e is MaxLimitReachedException)
        {
            UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }
        UIManager.Instance.Blink();
    }

    /// <summary>
    /// Example: with lastBet 20 and a new total of 50, 30 is appended and lastBet becomes 50. With
    /// undo set the history is left alone, because OnUndo has already removed the entry. A total of
    /// zero or less resets the spot through clear.
    /// </summary>
    public void valueUpdates(int chip, bool undo = false)
    {
        gameObject.transform.GetChild(0).GetComponent<Text>().text = name;

        gameObject.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = chip.ToString();
        chipValue = chip;

        BetButtonChipUpdate();

        if (chip > 0)
        {
            transform.GetChild(2).gameObject.SetActive(true);
            UIManager.Instance.SwitchDouble(true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, true);
            if (!undo)
            {
                betHistory.AddLast(chip - lastBet);
                lastBet = chip;

            }

        }
        else
        {
            clear();
        }

    }

    void BetButtonChipUpdate()
    {
        remainingValue = chipValue;

        // Walks selectedChip from the last entry to the first and takes at most one of each chip
        // that still fits. Example: with chip values 10, 50 and 100 and a total of 160, it takes
        // 100, then 50, then 10, leaving 0.
        int[] chipCounts = new int[UIManager.Instance.selectedChip.Length];
        for (int i = UIManager.Instance.selectedChip.Length - 1; i > -1; i--)
        {
            if (remainingValue >= UIManager.Instance.selectedChip[i].GetComponent<HoverButton>().chips)
            {
                chipCounts[i]++;
                remainingValue = remainingValue - UIManager.Instance.selectedChip[i].GetComponent<HoverButton>().chips;
            }
        }

        // Destroy takes effect at the end of the frame, so childCount does not shrink during the
        // loop and every old chip goes.
        for (int h = 0; h < ChipContainer.transform.childCount; h++)
        {
            Destroy(ChipContainer.transform.GetChild(h).gameObject);
        }

        for (int i = 0; i < chipCounts.Length; i++)
        {
            for (int j = 0; j < chipCounts[i]; j++)
            {
                GameObject chip = Instantiate(chipImage, new Vector3(-50, -40, 0f), Quaternion.identity, ChipContainer.transform);
                chip.GetComponent<Image>().sprite = UIManager.Instance.selectedChip[i].GetComponent<Image>().sprite;
                chip.transform.localPosition = new Vector3(-40, -40, 0f);
            }
        }
    }

    public void clear()
    {
        transform.GetChild(2).gameObject.SetActive(false);
        gameObject.transform.GetChild(0).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        gameObject.transform.GetChild(0).GetComponent<Text>().text = name;
        gameObject.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        gameObject.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        gameObject.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "";


        for (int h = 0; h < ChipContainer.transform.childCount; h++)
        {
            Destroy(ChipContainer.transform.GetChild(h).gameObject);
        }
        chipValue = 0;
        gameController.seatBetDict.Remove(seat);
        betHistory.Clear();
        lastBet = 0;
        // Once no seat holds a bet, the buttons that need one are disabled and remove mode is
        // switched off.
        if (gameController.seatBetDict.Count <= 0)
        {
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
            UIManager.Instance.game.GetComponent<GameSpin>().chipHighLight.SetActive(true);
            UIManager.Instance.RemoveMode = false;
        }
    }

    /// <summary>
    /// chip is the spot's total after the undo. Example: history 20, 30 with lastBet 50 becomes
    /// history 20 with lastBet 20.
    /// </summary>
    public void OnUndo(int chip)
    {
        int revertBet = betHistory.LastOrDefault();
        betHistory.RemoveLast();


        lastBet -= revertBet;



        this.valueUpdates(chip, true);
        // An empty history means the spot has no bet left, so it is cleared.
        if (betHistory.Count <= 0)
        {
            this.clear();
            gameController.seatBetDict.Remove(seat);
        }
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

            // A right click does the same as UndoBet; left and middle clicks do nothing here.
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_SW);
            if (betHistory.Count > 0)
            {
                gameController.SendClearSingleBetRequest(betHistory.LastOrDefault(), seat);
            }



        }
    }
}
