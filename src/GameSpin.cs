/*
 * Drives the main betting screen. Init wires each button to a handler that plays a sound and
 * forwards the action to GameController, passing OnError as the failure callback, and it caches
 * the chip sprites and the inner wheel's spin script. Calls made during a round refresh the
 * labels, rebuild the ten number slots, fill the history cards and report the winning number,
 * which unlocks the info button and clears the spinning flag. Status text set through
 * UpdateStatusMsg clears itself after five seconds, and the date label refreshes every frame.
 */
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSpin : MonoBehaviour
{
    public GameObject singleBetSlotPrefab;
    public GameObject betSlotInfoLayer;
    public GameObject singleBetContainer;
    public Button clearBtn;
    public Button rebetBtn;
    public Button infoBtn;
    public Button doubleUpBtn;
    public Button oddsBtn;
    public Button evensBtn;
    public Button removeBtn;
    public Sprite enabledBtn;

    public GameObject wheel;
    public Text winTxt;
    public GameObject highlight;

    public Text txtInPlay;
    public Text txtTimer;
    public Text txtMsg;

    public InstructionPanel InstructionPanel;

    public Image ButtonBlocker;
    public Image ButtonBlocker2;

    public Text Result;
    public GameObject[] gamePlayHis;
    /// <summary>
    /// Filled by Init with one sprite per entry of selectedChip, in the same order.
    /// </summary>
    public Sprite[] chipSprite { get; set; }
    public Sprite[] powerValSprite;
    public Sprite[] scoreCardColors;
    public GameObject[] selectedChip;
    public GameObject chipHighLight;
    [HideInInspector]
    public GameObject spinWheelCtrl3;
    [HideInInspector]
    public SpinWheelnew spinScriptCS3;

    public GameObject infoPanel;
    public GameObject winDialogPrefab;
    public GameObject winDialog { get; set; }
    public Text userNameTxt;
    public Text balanceTxt;


    public Text gameID;
    public Image LoadingBatrBg;
    public Button muteButton;
    public Sprite muteon;
    public Sprite muteoff;
    public Text currentDate;
    public Sprite randSpritesDisabled;
    public Button[] secLeftRandom;

    /// <summary>
    /// Set true by RemoveBtnPressed; nothing in this class sets it back to false.
    /// </summary>
    public bool RemoveMode = false;
    /// <summary>
    /// Chips won on single bets in the latest result; HighlightWonNumber sets it and plays the win
    /// feedback only when it is above zero.
    /// </summary>
    public int singleBetWinChips { get; set; }
    public Text drawTimeTxt;
    public Text gameVersion;
    public GameObject starAnimPanel;

    private void Start()
    {
        // The version label starts hidden, but its text is still filled so it can be shown later.
        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
        UIManager.Instance.FirstGame = true;
    }


    public void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }


    void Update()
    {
        // Rewritten every frame as day-month-year followed by a 12-hour clock with an AM or PM
        // marker.
        currentDate.text = System.DateTime.Now.ToString("dd-MM-yyyy") + " " + System.DateTime.Now.ToString("hh:mm:ss tt");
    }


    /// <summary>
    /// Run once per screen: AddListener appends rather than replaces, so a second call would fire
    /// every handler twice per click.
    /// </summary>
    public void Init(UIManager.GameType gameType)
    {
        // Matches the mute icon to the stored mute state before any button is used.
        MuteButtonPressed(UIManager.Instance.muteB);
        infoPanel.SetActive(false);
        clearBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_SW); ClearBtnPressed(); });
        muteButton.onClick.AddListener(() => { GameManager.Instance.Mute(); });
        rebetBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_SW); RepeatBtnPressed(); });
        doubleUpBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_SW); DoubleBtnPressed(); });
        infoBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_SW); InfoBtnPressed(); });
        oddsBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_SW); OddsPressed(); });
        evensBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_SW); EvensPressed(); });


        removeBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS_SW); RemoveBtnPressed(); });

        userNameTxt.text = GameController.Instance.userName;

        EnablePlayButton(UIManager.ButtonType.CLEAR, false);
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
        EnablePlayButton(UIManager.ButtonType.REMOVE, false);

        // Gives each random-bet button its chip count from sec2RandBetChips, all in section 1.
        initRandomBetUI(secLeftRandom, sec2RandBetChips, 1);

        highlight.SetActive(false);

        // The first chip starts selected and slightly enlarged, and its value becomes the current
        // chip further down.
        selectedChip[0].GetComponent<HoverButton>().selected = true;
        selectedChip[0].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

        SwitchDoubleBtn(true);

        chipSprite = new Sprite[selectedChip.Length];

        for (int i = 0; i < selectedChip.Length; i++)
        {
            chipSprite[i] = selectedChip[i].GetComponent<Image>().sprite;
        }


        GameController.Instance.curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        UpdateWonChips("");
        // Find returns null when no child is named innerWheel, and .gameObject then throws, so the
        // wheel must keep a child with that exact name.
        spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
        spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));
    }

    void ShowStartAnimPanel()
    {
        starAnimPanel.SetActive(true);
        starAnimPanel.GetComponent<Animator>().Play("StartPanelAnim");
        // Invoke calls the method by name, so renaming DisableStartAnimPanel would stop the
        // five-second hide.
        Invoke("DisableStartAnimPanel", 5.0f);
    }

    void DisableStartAnimPanel()
    {
        starAnimPanel.SetActive(false);
    }

    /// <summary>
    /// Chip counts for the random-bet buttons by position: the first button bets 2, the fourth bets
    /// 8.
    /// </summary>
    int[] sec2RandBetChips = new int[4] { 2, 4, 6, 8 };
    void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        // The button array must not be longer than the chip array, or secRandBetChips[i] throws.
        for (int i = 0; i < randButtons.Length; i++)
        {
            // Copied into locals so each listener keeps its own chip count and button instead of
            // sharing the loop variable.
            int randomChip = secRandBetChips[i];
            var randButton = randButtons[i];
            randButtons[i].onClick.AddListener(() => { RandBet(section, randomChip, randButton); });
        }
    }

    public void UpdateDrawTime(string data)
    {

        if (data != null && data != "")
        {
            Debug.Log(data);
            // With a space, hours and minutes are kept and the text after the first space is
            // appended, e.g. "10:30:00 AM" splits into "10", "30", "00 AM" and becomes "10:30 AM".
            if (data.Contains(" "))
            {
                string[] time = data.Split(' ');
                // Assumes at least one ':' when a space is present; "10 AM" has no ':' and
                // timeParts[1] throws.
                string[] timeParts = data.Split(':');
                drawTimeTxt.text = timeParts[0] + ":" + timeParts[1] + " " + time[1];
            }
            else
            {
                drawTimeTxt.text = data;
            }
        }
        else
        {
            // Null or empty input is assigned unchanged.
            drawTimeTxt.text = data;
        }
    }

    public void UpdateLoadingBG(float progress)
    {
        // Progress counts up toward 120: 0 gives a full bar, 30 gives (120-30)/120 = 0.75, and 120
        // empties it.
        float val = 120 - progress;

        LoadingBatrBg.fillAmount = val / 120;

    }
    public void UpdateGameID(string data)
    {
        gameID.text = data;
    }

    public void RandBet(int section, int randomChip, Button button)
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_SW);
        // Exceptions come back through OnError; the returned value only picks the feedback below.
        GameController.RandomBet result = GameController.Instance.GenRandomBet(section, randomChip, OnError);
        bool isBetSuccess = false;
        bool isPartial = false;
        switch (result)
        {
            case GameController.RandomBet.FULL:
                isBetSuccess = true;
                break;
            case GameController.RandomBet.PARTIAL:
                isBetSuccess = true;
                isPartial = true;
                break;
            case GameController.RandomBet.NONE:
                isBetSuccess = false;
                break;
        }
        // A partial result still counts as placed, yet shows the same not-enough-points message as
        // a failed one.
        if (!isBetSuccess || isPartial)
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.Blink();
        }
    }

    public void Quit()
    {
        GameManager.Instance.closeGameRequest();
    }


    public void OnError(System.Exception e)
    {
        // A max-limit error gets its own message; every other exception is shown as not enough
        // points.
        if (e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.Blink();
            return;
        }
        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        UIManager.Instance.Blink();
    }
    public void OnClearLeftRandom()
    {
        foreach (var item in secLeftRandom)
        {
            item.GetComponent<Image>().sprite = randSpritesDisabled;
        }
    }

    public void InitSingleBetContainer() //Creates a game matrix in the main scene
    {
        // Old slots are removed first so repeated calls don't stack duplicates; Destroy takes
        // effect at the end of the frame, so the old children still exist while the new ones are
        // added.
        foreach (Transform child in singleBetContainer.transform)
        {
            Destroy(child.gameObject);
        }
        var color = "";
        //Creating 9 bet slots
        for (var i = 1; i < 10; i++)
        {
            if (i % 2 == 0)
            {
                color = color == "" ? "red" : "";
            }
            // Slots are named 1 to 9 in order and the 0 slot is appended last, so the child order
            // is 1..9 then 0; HighlightWonNumber looks slots up by these names.
            var singleBet = Instantiate(singleBetSlotPrefab);
            singleBet.GetComponent<Animator>().enabled = false;
            singleBet.GetComponent<Outline>().enabled = false;
            singleBet.transform.SetParent(singleBetContainer.transform);
            singleBet.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            singleBet.transform.GetChild(0).GetComponent<Text>().text = i.ToString(); //Renaming individual bet slots from 1 to 9
            singleBet.transform.GetChild(0).GetComponent<Outline>().enabled = false;
            singleBet.name = i.ToString();
        }

        //Creating and setting up remaining positions
        var zero = Instantiate(singleBetSlotPrefab);
        zero.transform.SetParent(singleBetContainer.transform);
        zero.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        zero.GetComponent<Animator>().enabled = false;
        zero.GetComponent<Outline>().enabled = false;
        zero.transform.GetChild(0).GetComponent<Text>().text = 0.ToString();
        zero.transform.GetChild(0).GetComponent<Outline>().enabled = false;
        zero.name = 0.ToString();
    }

    public GameObject GetSeatBySeatNo(string seatNo)
    {
        // Searches every active object in the scene, not just the slot container, so another
        // object with the same name can be returned.
        return GameObject.Find(seatNo);
    }

    public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        singleBetWinChips = 0;
        // Only the first character picks the slot, e.g. "7" maps to the slot named 7; an empty
        // string throws in Substring, and an unknown name makes Find return null so .gameObject
        // throws.
        string obj = number.Substring(0, 1);

        var winningSlot = singleBetContainer.transform.Find(obj).gameObject;
        // Only s decides between the win and the no-win feedback.
        singleBetWinChips = s;
        AudioManager.Instance.wheelSpinSound.Stop();
        if (singleBetWinChips > 0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            UIManager.Instance.Blink();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_SW);
            // A win also plays the star panel animation, which hides itself after five seconds.
            ShowStartAnimPanel();
        }
        else
        {
            AudioManager.Instance.wheelSpinSound.Stop();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_WIN_SW);
            UpdateStatusMsg(Constants.PLACE_YOUR_BETS);
        }

        // Whatever the result, the second blocker is lifted, info is re-enabled and the spinning
        // flag is cleared, so the controls come back for the next round.
        ButtonBlocker2.gameObject.SetActive(false);
        EnablePlayButton(UIManager.ButtonType.INFO, true);
        UIManager.Instance.isWheelSpinning = false;
    }

    /// <summary>
    /// Waits three seconds, then plays the win sound only for a bet under 900.
    /// </summary>
    IEnumerator winHighLight(int seat, int bet)
    {


        yield return new WaitForSeconds(3.0f);
        if (bet < 900)
        {
            AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_SW);
        }

    }

    public void ShowWinDialog()
    {

    }

    public void CloseWinDialog()
    {

    }

    /// <summary>
    /// Each type maps to exactly one button; a type with no case changes nothing.
    /// </summary>
    public void EnablePlayButton(UIManager.ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            case UIManager.ButtonType.CLEAR:
                clearBtn.interactable = enable;
                break;

            case UIManager.ButtonType.DOUBLE:
                doubleUpBtn.interactable = enable;
                break;

            case UIManager.ButtonType.INFO:
                infoBtn.interactable = enable;
                break;

            case UIManager.ButtonType.REPEAT:
                Debug.Log("enable repeat " + enable);
                rebetBtn.interactable = enable;
                break;

            case UIManager.ButtonType.ODDS:
                oddsBtn.interactable = enable;
                break;

            case UIManager.ButtonType.EVENS:
                evensBtn.interactable = enable;
                break;

            case UIManager.ButtonType.REMOVE:
                removeBtn.interactable = enable;
                break;

        }
    }

    public void EnableWinLabel(bool enable)
    {
        winTxt.gameObject.SetActive(enable);
    }
    public void SwitchDoubleBtn(bool switchs)
    {
    }

    /// <summary>
    /// Index picks the history card and must lie within gamePlayHis. Child 0 is the bonus badge,
    /// child 1 the number text and child 2 the time text.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus, string dTime)
    {
        if (gamePlayHis.Length != 0)
        {
            gamePlayHis[index].transform.GetChild(1).GetComponent<Text>().text = data;
            gamePlayHis[index].transform.GetChild(2).GetComponent<Text>().text = dTime;
            int number;
            // Non-numeric data leaves number at 0, so the card takes scoreCardColors[0]; parsed
            // numbers must stay below scoreCardColors.Length.
            int.TryParse(data, out number);
            gamePlayHis[index].GetComponent<Image>().sprite = scoreCardColors[number];

            // The badge shows only for a bonus above 1; its sprite index is bonus minus 1 with 0
            // mapped to 0, e.g. bonus 3 uses powerValSprite[2].
            gamePlayHis[index].transform.GetChild(0).gameObject.SetActive(bonus > 1);
            gamePlayHis[index].transform.GetChild(0).GetComponent<Image>().sprite = powerValSprite[bonus == 0 ? 0 : (bonus - 1)];
        }
    }
    public void UpdatePowerImage(int index, string data)
    {
        if (gamePlayHis.Length != 0)
        {
            var bonusRect = gamePlayHis[index].transform.GetChild(0).GetComponent<RectTransform>();
            // Sets the badge's top-right offset to 20 units above its anchors.
            bonusRect.offsetMax = new Vector2(0, 20);
            gamePlayHis[index].transform.GetChild(1).GetComponent<Text>().text = data;
            int number;
            int.TryParse(data, out number);
            gamePlayHis[index].GetComponent<Image>().sprite = scoreCardColors[number];
        }
    }

    public void UpdatePlayForChips(string chips)
    {
        // A stake of "0" shows an empty label rather than a zero.
        txtInPlay.text = chips == "0" ? "" : chips;
    }
    public void UpdateWonChips(string chips)
    {
        winTxt.text = chips;
    }

    public void ClearBtnPressed()
    {
        // GameController is fetched here from the object named Main Camera, while other handlers
        // use GameController.Instance.
        GameObject.Find("Main Camera").GetComponent<GameController>().SendClearRequest();
        // After a clear, repeat becomes available again, but only if a previous bet was recorded.
        if (GameController.Instance.previousBet.Count > 0)
            UIManager.Instance.game.GetComponent<GameSpin>().EnablePlayButton(UIManager.ButtonType.REPEAT, true);
    }

    public void RepeatBtnPressed()
    {
        GameController GC = GameObject.Find("Main Camera").GetComponent<GameController>();
        // Repeat is disabled before the request goes out, so another press can't send it twice.
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        GC.SendRebetRequest(OnError);
    }
    public void RemoveBtnPressed()
    {
        RemoveMode = true;
        chipHighLight.SetActive(false);
    }

    public void MuteButtonPressed(bool mute)
    {
        if (mute)
        {
            muteButton.GetComponent<Image>().sprite = muteon;
        }
        else
        {
            muteButton.GetComponent<Image>().sprite = muteoff;
        }
    }
    public void InfoBtnPressed()
    {
        UIManager.Instance.OnInfoPressed();
    }

    public void DoubleBtnPressed()
    {
        GameObject.Find("Main Camera").GetComponent<GameController>().SendDoubleRequest(OnError);
    }

    public void OddsPressed()
    {
        // Odds and evens send the same request and differ only in the O or E code; each disables
        // repeat.
        GameController.Instance.SendBetArrayRequest(1, true, 1, "O", OnError);
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);
    }

    public void EvensPressed()
    {
        GameController.Instance.SendBetArrayRequest(1, true, 1, "E", OnError);
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);
    }

    /// <summary>
    /// Each message starts its own five-second timer and cancels the older one, so a newer message
    /// stays its full five seconds.
    /// </summary>
    public void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;
        CancelInvoke("HideMsg");
        Invoke("HideMsg", 5f);
    }

    /// <summary>
    /// Called by name from the timer that UpdateStatusMsg starts.
    /// </summary>
    void HideMsg()
    {
        txtMsg.text = "";
    }

    void ShowInstructionpanel()
    {
        InstructionPanel.gameObject.SetActive(true);
        // Hidden again after three seconds through a name-based Invoke.
        Invoke("hideInstruction", 3f);
    }
    void hideInstruction()
    {
        InstructionPanel.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Destroys the win dialog held in winDialog together with this screen.
        Destroy(winDialog);
    }
}
