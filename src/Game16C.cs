/*
 * Runs the betting-table screen of a card-wheel game. It wires the table buttons to sounds and
 * GameController requests, and puts a hidden chip-value marker under every bet target. It shows
 * draw results and history as card value and suit sprites, and plays the win or no-win sequence.
 * Init must run before the other members, because it caches the two wheel scripts and the chip
 * sprites and creates the markers; Start only hides the version label and sets FirstGame. In the
 * win sequence, HighlightWonNumber stores the amounts, ShowWinDialog runs three seconds later, and
 * CloseWinDialog runs seven seconds after that, each picking a dialog from powerSpinValue.
 */
using Aptitude;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game16C : MonoBehaviour
{
    public GameObject betSlotInfoLayer;
    /// <summary>
    /// Chip amounts given, by index, to the secLeftRandom buttons in initRandomBetUI. That loop
    /// reads one entry per button, so secLeftRandom can hold at most four buttons before the index
    /// runs past this array.
    /// </summary>
    private int[] sec2RandBetChips = { 4, 6, 8, 10 };

    public Button clearBtn;
    public Button rebetBtn;
    public Button infoBtn;
    public Button doubleUpBtn;
    public Button RemoveBtn;
    public Sprite BtnEnabled;

    public Button muteBtn;
    public Sprite muteOn;
    public Sprite muteOff;

    public GameObject wheel;
	public GameObject highlight;
	Animator infoAnimator;

	public Text txtInPlay0;
	public Text txtInPlay1;
    public Text winTxt0;
    public Text winTxt1;

    public Text winNameTxt0;
    public Text winNameTxt1;
    public Text txtTimer;
	public Text txtMsg;
	public Text txtRoomID;


    public Image ButtonBlocker;
    public Image ButtonBlocker2;
    public Transform Result;
    public GameObject scoreCadAnim;

    public Transform[] gamePlayHis;

    public Sprite[] CardSuiteI;
    public Sprite[] CardValueI;

    public Sprite normalSprite;
    public Sprite betSprite;
    public Sprite winSprite;
    public Sprite normalPlayWinBG;
    public Sprite wonPlayWinBG;
    public Image playWinWI0;
    public Image playWinWI1;

	public Text Balance0;
    public Text Balance1;

    public Transform chipHighlight;
    /// <summary>
    /// Filled in Init with each selectedChip's Image sprite, in the same index order as
    /// selectedChip.
    /// </summary>
    public Sprite[] chipSprite { get; set; }
    public GameObject[] selectedChip;
    /// <summary>
    /// Set true by RemoveBtnPressed; nothing in this class sets it back to false.
    /// </summary>
    public bool RemoveMode { get; set; }

    /// <summary>
    /// These three amounts are set in HighlightWonNumber and read later by ShowWinDialog, which
    /// runs on a delay, so they must hold until the dialog is built.
    /// </summary>
    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }

    public GameObject WheelPanel;
    public Transform[] wheelPanelButtons;
    public Transform rowWheelPanel;
    public Transform columnWheelPanel;
    public bool FirstGame;

    public GameObject chipVPrefab;
    public Transform rowButtonPanel;
    public Transform columnButtonPanel;
    public Transform betButtonContainer;

    /// <summary>
    /// Filled in Init from the wheel's children named "outerWheel" and "midWheel".
    /// </summary>
    [HideInInspector]
    public GameObject spinWheelCtrl0;
    [HideInInspector]
    public SpinWheelnew spinScriptCS0;
    [HideInInspector]
    public GameObject spinWheelCtrl1;
    [HideInInspector]
    public SpinWheelnew spinScriptCS1;

    public Image timerBg;
    public GameObject infoPanel;

    public GameObject betChipPrefab;
    public Text currentDateT;


    public GameObject winDialogPrefab;
    /// <summary>
    /// Init points this at winDialogPrefab itself, without instantiating it, so the referenced
    /// object is shown, hidden and reparented directly.
    /// </summary>
    public GameObject winDialog { get; set; }
    public GameObject windialog2X;

    public Button[] secLeftRandom;
    public Sprite randSpritesDisabled;

    public Text gameVersion;

    public void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }

	// Use this for initialization
	void Start () {
        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
        FirstGame = true;
	}
	
	// Update is called once per frame
	void Update () {
        // Rebuilt every frame as day-month-year followed by a 12-hour clock with an AM/PM marker.
        currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");

    }

    public void UpdateDrawTime(string data)
    {
    }

    /// <summary>
    /// Slides WheelPanel along local X over one second: to 0 when opening and to -3000 when
    /// closing. Cancelling first stops an earlier slide from fighting the new one.
    /// </summary>
    public void OpenPanel(bool open)
    {
        LeanTween.cancel(WheelPanel);
        if (open)
        {
            EnableWinLabel(false);
                  LeanTween.cancel(WheelPanel);
                  // The completion callback snaps the panel to the exact end position after the
                  // tween finishes.
                  LeanTween.moveLocalX(WheelPanel, 0, 1f).setOnComplete(() => { LeanTween.cancel(WheelPanel); WheelPanel.transform.localPosition = new Vector3(0, 0, 0); });
            LeanTween.moveLocalX(WheelPanel, 0, 1f);


        }
        else
        {
            LeanTween.cancel(WheelPanel);
            LeanTween.moveLocalX(WheelPanel, -3000, 1f).setOnComplete(() => { LeanTween.cancel(WheelPanel); WheelPanel.transform.localPosition = new Vector3(-3000, 0, 0); });


        }
    }

    /// <summary>
    /// One-time setup of the table. The markers it creates are what later code fills in, so it must
    /// run before any bet is shown.
    /// </summary>
    public void Init()
    {
        // Syncs the mute sprite with UIManager's stored state before the click listener is
        // attached.
        MuteBtnPressed(UIManager.Instance.muteB);
        Result.gameObject.SetActive(false);
        muteBtn.onClick.AddListener(GameManager.Instance.Mute);
        infoPanel.SetActive(false);
     
        // Each listener plays its click sound first and then forwards to the matching handler
        // below.
        clearBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_JJ); ClearBtnPressed();  });
        rebetBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ); RepeatBtnPressed();  });
        doubleUpBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ); DoubleBtnPressed(); });
        infoBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ); InfoBtnPressed(); });
        RemoveBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ); RemoveBtnPressed(); });
        playWinWI0.sprite = normalPlayWinBG;
        playWinWI1.sprite = normalPlayWinBG;
        // Clear, Double, Remove and Repeat start disabled; Info keeps its scene state.
        EnablePlayButton(UIManager.ButtonType.CLEAR, false);
        EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
        EnablePlayButton(UIManager.ButtonType.REMOVE, false);
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);



        SwitchDoubleBtn(true);
        // The first chip is the default stake. The selected flag and the highlight position below
        // point at the same chip.
        GameController.Instance.curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        // Every random-bet button is bound to section 5, each with its own chip amount.
        initRandomBetUI(secLeftRandom, sec2RandBetChips, 5);
        chipSprite = new Sprite[selectedChip.Length];

        for (int i = 0; i < selectedChip.Length; i++)
        {
            chipSprite[i] = selectedChip[i].GetComponent<Image>().sprite;
        }

        highlight.SetActive(false);
		infoAnimator = infoBtn.GetComponent<Animator>();
        // The panel starts off-screen at -3000, the same rest position that OpenPanel(false) uses.
        WheelPanel.transform.localPosition = new Vector3(-3000, 0, 0);

        selectedChip[0].GetComponent<HoverButton>().selected = true;

        chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
        // The wheel parts are looked up by child name, so renaming them in the scene leaves these
        // fields null.
        spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
        spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));

        spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
        spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));

        // Each wheel-panel button gets a hidden marker (Image disabled, empty text). No reference
        // to it is stored here, unlike the row, column and bet buttons below.
        for (int j = 0; j < wheelPanelButtons.Length; j++)
        {
            GameObject betChipg = Instantiate(chipVPrefab, wheelPanelButtons[j]);
            betChipg.transform.localPosition = new Vector3(0, -12, 0);
            betChipg.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
            betChipg.GetComponent<Image>().enabled = false;
            betChipg.transform.GetChild(0).GetComponent<Text>().text = "";
        }

        // Row and column wheel-panel markers get black text and their own offsets within the
        // parent.
        for (int p = 0; p < rowWheelPanel.childCount; p++)
        {
            GameObject betChipg = Instantiate(chipVPrefab, rowWheelPanel.GetChild(p));
            betChipg.transform.localPosition = new Vector3(35, -12, 0);
            betChipg.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
            betChipg.GetComponent<Image>().enabled = false;
            betChipg.transform.GetChild(0).GetComponent<Text>().text = "";
            betChipg.transform.GetChild(0).GetComponent<Text>().color = Color.black;
        }

        for (int p = 0; p < columnWheelPanel.childCount; p++)
        {
            GameObject betChipg = Instantiate(chipVPrefab, columnWheelPanel.GetChild(p));
            betChipg.transform.localPosition = new Vector3(31, -14, 0);
            betChipg.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
            betChipg.GetComponent<Image>().enabled = false;
            betChipg.transform.GetChild(0).GetComponent<Text>().text = "";
            betChipg.transform.GetChild(0).GetComponent<Text>().color = Color.black;

        }

        // Here the marker is also stored in GroupButtonJJ.valueChipG, so the group button can
        // display its own stake.
        for (int p = 0; p < rowButtonPanel.childCount; p++)
        {
            GameObject betChipg = Instantiate(chipVPrefab, rowButtonPanel.GetChild(p));
            betChipg.transform.localPosition = new Vector3(42, -15);
            betChipg.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);

            rowButtonPanel.GetChild(p).GetComponent<GroupButtonJJ>().valueChipG = betChipg;

            betChipg.GetComponent<Image>().enabled = false;
            betChipg.transform.GetChild(0).GetComponent<Text>().text = "";
            betChipg.transform.GetChild(0).GetComponent<Text>().color = Color.black;

        }

        for (int p = 0; p < columnButtonPanel.childCount; p++)
        {
            GameObject betChipg = Instantiate(chipVPrefab, columnButtonPanel.GetChild(p));
            betChipg.transform.localPosition = new Vector3(40, -14);
            betChipg.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);

            columnButtonPanel.GetChild(p).GetComponent<GroupButtonJJ>().valueChipG = betChipg;

            betChipg.GetComponent<Image>().enabled = false;
            betChipg.transform.GetChild(0).GetComponent<Text>().text = "";
            betChipg.transform.GetChild(0).GetComponent<Text>().color = Color.black;

        }
        // Single bet buttons keep their marker in ButtonJJ.valueChipG. Their text colour is left
        // as the prefab sets it.
        for (int p = 0; p < betButtonContainer.childCount; p++)
        {
            GameObject betChipg = Instantiate(chipVPrefab, betButtonContainer.GetChild(p));
            betChipg.transform.localPosition = new Vector3(0, -40);
            betChipg.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);

            betButtonContainer.GetChild(p).GetComponent<ButtonJJ>().valueChipG = betChipg;

            betChipg.GetComponent<Image>().enabled = false;
            betChipg.transform.GetChild(0).GetComponent<Text>().text = "";
        }

        // The dialog is hidden before it is reparented under betSlotInfoLayer.
        winDialog = winDialogPrefab;
        winDialog.GetComponent<WinDialog>().EnableDialog(false);
        winDialog.transform.SetParent(betSlotInfoLayer.transform);

        windialog2X.GetComponent<WindialogSTW>().EnableDialog(false);
      
        scoreCadAnim.SetActive(false);
    }

    /// <summary>
    /// Expects a two-digit code: the first digit indexes CardValueI and the second indexes
    /// CardSuiteI. For example, "52" shows CardValueI[5] with CardSuiteI[2]. An empty string hides
    /// both images. A non-empty string shorter than two characters, or one with non-digits, throws.
    /// </summary>
    public void UpdateResult(string number)
    {
        if (number != "")
        {
            Result.GetChild(0).GetComponent<Image>().enabled = true;
            Result.GetChild(1).GetComponent<Image>().enabled = true;

            int cardNumber = int.Parse(number.Substring(0, 1));
            int cardSuite = int.Parse(number.Substring(1, 1));
            Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[cardNumber];
            Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[cardSuite];

        }
        else
        {
            Result.GetChild(0).GetComponent<Image>().enabled = false;
            Result.GetChild(1).GetComponent<Image>().enabled = false;
        }

    }

    /// <summary>
    /// Copying the chip amount into randomChip on each pass gives every listener its own value
    /// instead of the loop variable. The section is the same for all buttons.
    /// </summary>
    private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            int randomChip = secRandBetChips[i];
            randButtons[i].onClick.AddListener(() => { RandBet(section, randomChip); });
        }

    }

    /// <summary>
    /// Searches the whole scene on each call. FindObjectsOfType returns only active objects, so
    /// inactive group buttons are not cleared.
    /// </summary>
    public void ClearGroupButtonValue()
    {
        foreach(GroupButtonJJ groupButton in GameObject.FindObjectsOfType<GroupButtonJJ>())
        {
            groupButton.clearV();
        }
    }
    public void UpdateTotalBalanceGroup()
    {
        foreach (GroupButtonJJ groupButton in GameObject.FindObjectsOfType<GroupButtonJJ>())
        {
            groupButton.UpdateTotalAmount();
        }
    }

    /// <summary>
    /// Both balance labels get the same string unchanged; formatting is the caller's job.
    /// </summary>
    public void UpdateBalance(string data)
    {
        Balance0.text = data;
        Balance1.text = data;

    }

    public void RandBet(int section, int randomChip)
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
        // GenRandomBet reports FULL, PARTIAL or NONE. OnError is passed along so that thrown
        // limits or shortages reach the alert handling below.
        GameController.RandomBet status = GameController.Instance.GenRandomBet(section, randomChip, OnError);
        bool placed = false;
        bool showWarning = false;

        switch (status)
        {
            case GameController.RandomBet.FULL:
                placed = true;
                break;
            case GameController.RandomBet.PARTIAL:
                placed = true;
                showWarning = true;
                break;
            case GameController.RandomBet.NONE:
                placed = false;
                break;
        }


        // The warning shows for NONE and PARTIAL and stays hidden only for FULL. A status outside
        // the three cases leaves placed false and also raises the warning.
        if (placed == false || showWarning == true)
        {
            Debug.Log("show warning");
            // The alert is raised only while UIManager has a game set; otherwise the warning only
            // goes to the log.
            if (UIManager.Instance.game != null)
            {
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
                UIManager.Instance.Blink();
            }
        }
    }

    /// <summary>
    /// Only swaps the sprite. The buttons stay interactable, so their RandBet listeners still fire.
    /// </summary>
    public void OnClearLeftRandom() {
        foreach (Button randButton in secLeftRandom)
        {
            randButton.GetComponent<UnityEngine.UI.Image>().sprite = randSpritesDisabled;
        }
    }

    /// <summary>
    /// MaxLimitReachedException gets its own message. Every other exception type shows the
    /// not-enough-points text.
    /// </summary>
    public void OnError(Exception e)
    {
        if(e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.Blink();
        }
        else
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            UIManager.Instance.Blink();
        }
    }

    /// <summary>
    /// Looks the seat up by GameObject name. GameObject.Find returns null when no active object has
    /// that name.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        return GameObject.Find(seatNo);
    }
     
    /// <summary>
    /// Takes a two-character result. The first character is matched against seatBetDict keys as the
    /// code and the second as the number. The balance label is refreshed only when something was
    /// won.
    /// </summary>
    public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        if (totalWin > 0)
        {
            UIManager.Instance.UpdateGameBalance(GameController.Instance.balance.ToString());
        }

        // The win dialog shows the total and the single and double wins passed in.
        singleBetWinChips = s;
        doubleBetWinChips = d;
        totalBetWinChips = 0;

        string code = number.Substring(0, 1);
        string cNumber = number.Substring(1, 1);
        bool single = false;
        bool dual = false;
        GameController gController = GameController.Instance;

        // After the loop, single is true if any bet key equals the first character and dual is
        // true if any equals the second.
        foreach (KeyValuePair<string, int> seatBetPair in gController.seatBetDict)
        {
            dual |= seatBetPair.Key.Equals(cNumber);
            single |= seatBetPair.Key.Equals(code);

        }

        totalBetWinChips = totalWin;

        AudioManager.Instance.wheelSpinSound.Stop();

        if (totalWin > 0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            SwitchSpritePlayWin(true);
            AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_JJ);
            UIManager.Instance.Blink();
            // The dialog is scheduled by method name after three seconds, so renaming
            // ShowWinDialog stops it from appearing, with no compile error.
            Invoke("ShowWinDialog", 3f);
        }
        else
        {
            AudioManager.Instance.wheelSpinSound.Stop();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_WIN_JJ);
            UpdateStatusMsg(Constants.PLACE_YOUR_BETS);
        }
        
        // Runs for both outcomes: removes the second blocker, re-enables Info and clears the
        // spinning flag so the next round can start.
        ButtonBlocker2.gameObject.SetActive(false);
        EnablePlayButton(UIManager.ButtonType.INFO, true);
        UIManager.Instance.isWheelSpinning = false;
    }

    /// <summary>
    /// True switches both play-win panels to the won background with green text and shows the win
    /// labels. False restores the normal look but leaves the labels visible; EnableWinLabel hides
    /// them.
    /// </summary>
    public void SwitchSpritePlayWin(bool b)
    {
        if (b)
        {
            playWinWI0.sprite = wonPlayWinBG;
            playWinWI1.sprite = wonPlayWinBG;
            playWinWI0.color = Color.black;
            playWinWI1.color = Color.black;
            winTxt0.color = Color.green;
            winTxt1.color = Color.green;
            winTxt0.gameObject.SetActive(true);
            winTxt1.gameObject.SetActive(true);

            winNameTxt0.color = Color.green;
            winNameTxt1.color = Color.green;
        }
        else
        {

            playWinWI0.color = Color.white;
            playWinWI1.color = Color.white;
            winTxt0.color = Color.black;
            winTxt1.color = Color.black;
            winNameTxt1.color = Color.black;
            playWinWI1.sprite = normalPlayWinBG;
            winNameTxt0.color = Color.black;
            playWinWI0.sprite = normalPlayWinBG;
        }
    }

    /// <summary>
    /// Waits three seconds and then shows the win dialog, the same delay HighlightWonNumber gets
    /// through Invoke.
    /// </summary>
    IEnumerator winHighLight()
    {
		yield return new WaitForSeconds(3f);
            ShowWinDialog();
    }

    /// <summary>
    /// A powerSpinValue above 1 uses the multiplier dialog with the total and the multiplier.
    /// Otherwise the standard dialog shows total, single and double wins, with an empty fourth
    /// field.
    /// </summary>
    public void ShowWinDialog()
    {
        if (GameController.Instance.powerSpinValue > 1)
        {
            WindialogSTW component = windialog2X.GetComponent<WindialogSTW>();
            component.SetWinData(totalBetWinChips + "", GameController.Instance.powerSpinValue);
            component.EnableDialog(true);
        }
        else
        {
            WinDialog component = winDialog.GetComponent<WinDialog>();
            component.SetWinData(totalBetWinChips + "", singleBetWinChips + "", doubleBetWinChips + "", "");
            component.EnableDialog(true);
        }

        // The dialog shown gets the pop scale, which also brings it back from CloseWinDialog's
        // shrink.
        GameObject shown = GameController.Instance.powerSpinValue > 1 ? windialog2X : winDialog;
        LeanTween.scale(shown, new Vector3(1.3f, 1.3f, 1f), 0.3f).setOnComplete(() =>
        {
            LeanTween.scale(shown, new Vector3(1f, 1f, 1f), 0.15f);
        });
        // Closing is scheduled seven seconds after showing, which is ten seconds after
        // HighlightWonNumber when the dialog comes from its Invoke.
        Invoke("CloseWinDialog", 7f);
    }

    /// <summary>
    /// Reads powerSpinValue again to decide which dialog to shrink, so it must still hold the value
    /// ShowWinDialog used. The dialog shrinks to 0.1 over 0.4 seconds before it is hidden.
    /// </summary>
    public void CloseWinDialog()
    {

        if (GameController.Instance.powerSpinValue > 1)
        {
            LeanTween.scale(windialog2X, new Vector3(0.1f, 0.1f, 1f), 0.4f).setOnComplete(() =>
            {
                windialog2X.GetComponent<WindialogSTW>().EnableDialog(false);
            });
        }
        else
        {
            LeanTween.scale(winDialog, new Vector3(0.1f, 0.1f, 1f), 0.4f).setOnComplete(() =>
            {
                winDialog.GetComponent<WinDialog>().EnableDialog(false);
            });

        }


    }

    /// <summary>
    /// Only the five listed button types change anything; any other ButtonType is ignored.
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
                rebetBtn.interactable = enable;
                break;
            case UIManager.ButtonType.REMOVE:
                RemoveBtn.interactable = enable;
                break;
        }
    }

    /// <summary>
    /// Disabling also empties both texts, so an old amount does not reappear when the labels are
    /// shown again. Enabling keeps whatever text is already there.
    /// </summary>
    public void EnableWinLabel(bool enable)
    {
        if (enable == false)
        {
            winTxt0.text = "";
            winTxt1.text = "";
        }
        winTxt0.gameObject.SetActive(enable);
        winTxt1.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Hides the first history slot's image and animator while the score animation plays. Nothing
    /// in this class turns them back on.
    /// </summary>
    public void EnableScoreAnim()
    {
        gamePlayHis[0].GetComponent<Image>().enabled = false;
        gamePlayHis[0].GetComponent<Animator>().enabled = false;      
        
        scoreCadAnim.SetActive(true);
    }

    /// <summary>
    /// Only exact two-character data is used; anything else leaves the slot unchanged. The first
    /// digit picks the card value and the second picks the suit. History is written only when
    /// gamePlayHis has more than one slot, and index is not range-checked.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus, string dTime)
    {

        if (data.Length == 2)
        {
            int suiteIndex = int.Parse(data.Substring(1, 1));
            int valIndex = int.Parse(data.Substring(0, 1));
            if (gamePlayHis.Length > 1)
            {
                gamePlayHis[index].GetChild(1).GetChild(0).GetComponent<Image>().sprite = CardValueI[valIndex];
                gamePlayHis[index].GetChild(1).GetChild(1).GetComponent<Image>().sprite = CardSuiteI[suiteIndex];
                gamePlayHis[index].GetChild(0).GetComponent<Text>().text = dTime;

                // Bonus 0 or 1 hides the badge. Any other bonus shows powerValSprite[bonus - 1];
                // for example, bonus 3 uses index 2.
                if (bonus != 1 && bonus != 0)
                {
                    gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(true);
                    gamePlayHis[index].transform.GetChild(2).GetComponent<Image>().sprite = wheel.GetComponent<WheelJJ>().powerValSprite[bonus == 0 ? 0 : bonus - 1];
                }
                else
                    gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Both copies of the in-play label always show the same string.
    /// </summary>
    public void UpdatePlayForChips(string chips)
    {
        txtInPlay0.text = chips;
        txtInPlay1.text = chips;
    }

    public void UpdateWonChips(string chips)
    {
        winTxt0.text = chips;
        winTxt1.text = chips;

    }
    /// <summary>
    /// Finds the GameController on the object named "Main Camera" on every press. Clear passes no
    /// error callback, while rebet and double send failures to OnError.
    /// </summary>
    public void ClearBtnPressed()
    {
       
        GameObject.Find("Main Camera").GetComponent<GameController>().SendClearRequest();
    }

    public void RepeatBtnPressed()
    {
       
        GameObject.Find("Main Camera").GetComponent<GameController>().SendRebetRequest(OnError);
    }

    public void InfoBtnPressed()
    {
        UIManager.Instance.OnInfoPressed();
    }

    public void DoubleBtnPressed()
    {
      
        GameObject.Find("Main Camera").GetComponent<GameController>().SendDoubleRequest(OnError);
    }

    /// <summary>
    /// Turns on remove mode, disables the Remove button and hides the chip highlight so no stake
    /// looks selected.
    /// </summary>
    public void RemoveBtnPressed()
    {
        RemoveMode = true;
        RemoveBtn.interactable = false;
        chipHighlight.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only swaps the icon. The actual muting is done by the GameManager.Mute listener added in
    /// Init.
    /// </summary>
    public void MuteBtnPressed(bool mute)
    {
        if (mute == true)
            muteBtn.GetComponent<Image>().sprite = muteOn;
        else
            muteBtn.GetComponent<Image>().sprite = muteOff;
    }

    public void SwitchDoubleBtn(bool switchs)
    {  

    }

    /// <summary>
    /// Fill is (160 - timer) / 160. Timer 40 gives 0.75, timer 160 gives 0 and timer 0 gives a full
    /// ring. Image.fillAmount clamps to the 0 to 1 range, so values outside 0 to 160 pin the ring
    /// at an end.
    /// </summary>
    public void UpdateImageTimer(float timer)
    {    
        float amount = 160 - timer;

        timerBg.fillAmount = amount / 160;
    }

    /// <summary>
    /// Cancelling the pending hide gives each new message a full three seconds. A message set at 0
    /// s and another at 2 s stays visible until 5 s.
    /// </summary>
    public void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;
        CancelInvoke("hideMsg");
        Invoke("hideMsg", 3);
    }

    void hideMsg()
    {
        txtMsg.text = "";
    }

    /// <summary>
    /// Only opens the exit popup; leaving the game is left to that popup.
    /// </summary>
    public void Quit()
    {
        UIManager.Instance.exitPopup.SetActive(true);
    }
}
