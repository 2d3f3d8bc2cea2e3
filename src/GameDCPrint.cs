/*
 * Drives the betting screen for a number game with a ten-slot single-digit board and a
 * hundred-slot two-digit board. It wires the play buttons, rebuilds both boards and reacts to
 * results pushed in from outside. Init must run before the other methods: it creates the slots,
 * hooks the buttons to handlers, finds the two wheel parts and hides the win dialogs. Bet actions
 * go to Aptitude.GameController, which reports failures back through OnError, while UIManager and
 * the ButtonControlDC on buttonControl receive status and in-play updates. After a spin,
 * HighlightWonNumber stores the win amounts, plays sounds, schedules delayed win text and the star
 * panel, then releases the controls.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class GameDCPrint : MonoBehaviour
{
    public Sprite redImg;
    public Sprite greenImg;
    public Sprite redSelectedImg;
    public Sprite greenSelectedImg;

    public GameObject singleBetSlotPrefab;
    public GameObject doubleBetSlotPrefab;
    public GameObject betSlotInfoLayer;

    public GameObject singleBetContainer;
    public GameObject doubleBetContainer;

    public Sprite randSpritesDisabled;
    public Sprite randSpritesEnabled;

    public Button clearBtn;
    public Button rebetBtn;
    public Button infoBtn;
    public Button doubleUpBtn;
    public Button removeBtn;

    public Sprite ButtonEnabledSprite;
    public Sprite btnEnabled;

    public Button[] secLeftRandom;

    public GameObject wheel;
    public Text winTxt;
    public GameObject highlight;

    private Animator infoAnimator;

    public Text txtInPlay;
    public Text txtTimer;
    public Text txtMsg;
    public Text txtRoomID;

    public Image ButtonBlocker;
    public Image ButtonBlocker2;

    public Text gameBalTxt;

    public GameObject centreImage;
    /// <summary>
    /// Chip amounts for the left random-bet buttons, matched by index: secLeftRandom[i] bets
    /// sec2RandBetChips[i], so there must be no more buttons than these seven values.
    /// </summary>
    private int[] sec2RandBetChips = { 5, 10, 15, 20, 25, 50, 75 };

    public Text nextSpin;
    public Text Result;

    /// <summary>
    /// Init sets this to the winDialogPrefab object itself, not a copy; it is reparented under
    /// betSlotInfoLayer and destroyed with this component in OnDestroy.
    /// </summary>
    public GameObject winDialog { get; set; }

    public Text[] gamePlayHis;
    public Text[] spinTime;
    public Image[] hisBonusImg;

    public Sprite[] powerValSprite;

    /// <summary>
    /// Win amounts from the last result, reset to zero and then set by HighlightWonNumber;
    /// totalBetWinChips decides whether the win branch runs.
    /// </summary>
    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }

    public int totalBetWinChips { get; set; }

    public Text HandIDTxt;
    public GameObject[] selectedChip;
    public GameObject chipHighLight;

    [HideInInspector]
    public GameObject spinWheelCtrl2;

    [HideInInspector]
    public SpinWheelnew spinScriptCS2;

    [HideInInspector]
    public GameObject spinWheelCtrl3;

    [HideInInspector]
    public SpinWheelnew spinScriptCS3;

    public Animator blinkAnimator;
    public Animator frameSparkle;
    public Animator highlightAnimator;
    public GameObject infoPanel;
    public GameObject winDialogPrefab;
    public GameObject windialog2X;
    public GameObject buttonControl;

    public Button muteButton;
    public Sprite muteOn;
    public Sprite muteOff;

    public Text currentDate;
    public Text currentTime;
    public Image timerBg;

    public Text gameVersion;

    public void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }

    void Start()
    {
        // The version text is filled in even though its label starts hidden, so showing the object
        // later needs no further call.
        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
        UIManager.Instance.FirstGame = true;
        EnableWinLabel(false);
    }

    void Update()
    {
        // Refreshed every frame from the local clock; "hh" with "tt" gives a 12-hour time such as
        // 09:05:30 PM.
        currentDate.text = System.DateTime.Now.ToString("dd-MM-yyyy");
        currentTime.text = System.DateTime.Now.ToString("hh:mm:ss tt");
    }

    public void UpdateTimerBar(float f)
    {
        // The value is the filled fraction of the timer image; Unity clamps it to the range 0 to
        // 1.
        timerBg.fillAmount = f;
    }

    public void Init(UIManager.GameType gameType)
    {

        // Init adds listeners with AddListener, which stacks a new handler on each call, so it
        // should run once per screen; the boards themselves are rebuilt from scratch each time.
        InitSingleBetContainer();
        InitDoubleBetContainer();

        infoPanel.SetActive(false);
        MuteButtonPressed(UIManager.Instance.muteB);

        clearBtn.onClick.AddListener(
        () =>
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_DC);
            ClearBtnPressed();
        }
    );
        rebetBtn.onClick.AddListener(
    () =>
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_DC);
        RepeatBtnPressed();
    }
);
        doubleUpBtn.onClick.AddListener(
        () =>
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_DC);
            DoubleBtnPressed();
        }
    );
        muteButton.onClick.AddListener(GameManager.Instance.Mute);
        infoBtn.onClick.AddListener(
        () =>
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_DC);
            InfoBtnPressed();
        }
    );
        removeBtn.onClick.AddListener(
        () =>
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_DC);
            RemoveBtnPressed();
        }
    );

        // All four play buttons start non-interactable and stay that way until a caller enables
        // them through EnablePlayButton.
        EnablePlayButton(UIManager.ButtonType.CLEAR, false);
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
        EnablePlayButton(UIManager.ButtonType.REMOVE, false);

        highlight.SetActive(false);

        infoAnimator = infoBtn.GetComponent<Animator>();

        initRandomBetUI(secLeftRandom, sec2RandBetChips, 2);

        // The first chip starts selected and its value becomes the controller's current chip, so a
        // bet placed before any chip is picked uses that amount.
        selectedChip[0].GetComponent<HoverButton>().selected = true;
        frameSparkle.Play("FrameWinIdle");
        highlightAnimator.Play("HighLightSparkleIdle");


        Aptitude.GameController.Instance.curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        // The wheel parts are looked up by child name, so renaming midWheel or innerWheel under
        // wheel makes Find return null and the following .gameObject throw.
        spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
        spinScriptCS2 = (SpinWheelnew)spinWheelCtrl2.GetComponent(typeof(SpinWheelnew));

        spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
        spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));


        // The scene's win dialog is used directly and hidden; SwitchDoubleBtn(true) then shows the
        // double button in the slot it shares with rebet.
        winDialog = winDialogPrefab;
        winDialog.GetComponent<WinDialog>().EnableDialog(false);
        winDialog.transform.SetParent(betSlotInfoLayer.transform);
        SwitchDoubleBtn(true);
        windialog2X.GetComponent<WindialogSTW>().EnableDialog(false);
    }

    private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {

        // randomChip and randButton are copied into locals inside the loop so each lambda captures
        // its own button and amount rather than the shared loop counter.
        for (int i = 0; i < randButtons.Length; i++)
        {
            int randomChip = secRandBetChips[i];
            Button randButton = randButtons[i];
            randButtons[i].onClick.AddListener(() => RandBet(section, randomChip, randButton));
        }
    }

    public void RandBet(int section, int randomChip, Button button)
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_DC);
        Aptitude.GameController.RandomBet response = Aptitude.GameController.Instance.GenRandomBet(section, randomChip, OnError);
        bool placed = false;
        bool partial = false;
        // GenRandomBet reports FULL, PARTIAL or NONE; PARTIAL counts as placed but still raises
        // the low-points alert below.
        switch (response)
        {
            /// Full success	
            case Aptitude.GameController.RandomBet.FULL:
                placed = true;
                break;
            /// Partial success	
            case Aptitude.GameController.RandomBet.PARTIAL:
                placed = true;
                partial = true;
                break;
            /// Full fail	
            case Aptitude.GameController.RandomBet.NONE:
                placed = false;
                break;
        }
        if (placed)
        {
            // For section 2 every left random button is first reset to the disabled sprite, so
            // once this button takes the enabled sprite it is the only one lit.
            if (section == 2)
            {
                OnClearLeftRandom();
            }
            button.GetComponent<Image>().sprite = randSpritesEnabled;
        }
        /// Show pop-up
        if (!placed || partial)
        {
            Debug.Log("show warning");
            // Both the status text and the alert are skipped when UIManager has no game set.
            if (UIManager.Instance.game != null)
            {
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
                UIManager.Instance.Blink();
            }
        }
    }

    public void OnError(System.Exception e)
    {
        // MaxLimitReachedException gets its own message; every other exception is reported as a
        // lack of points.
        if (e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.Blink();
            return;
        }
        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        UIManager.Instance.alertDialog.SetActive(true);
        UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
        UIManager.Instance.Blink();
    }

    public void OnClearLeftRandom()
    {
        foreach (Button btn in secLeftRandom)
        {
            btn.GetComponent<Image>().sprite = randSpritesDisabled;
        }
    }

    public void InitSingleBetContainer()
    {
        // Destroy is deferred to the end of the frame, so the old slots sit beside the new ones
        // until then, and a name lookup in the same frame can hit either.
        foreach (Transform child in singleBetContainer.transform)
        {
            Destroy(child.gameObject);
        }
        string colorChoose = "";

        // Colours go in pairs because colorChoose flips on each even index, giving green, red,
        // red, green, green, red, red, green, green, red for slots 0 to 9; red slots also get
        // redBtn set.
        for (int i = 0; i < 10; i++)
        {
            if (i % 2 == 0)
            {
                colorChoose = colorChoose == "" ? "red" : "";
            }
            GameObject goPer = Instantiate(singleBetSlotPrefab);
            goPer.transform.SetParent(singleBetContainer.transform);

            goPer.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            if (colorChoose == "")
            {

                if (i % 2 == 0)
                {
                    goPer.GetComponent<ButtonDC>().redBtn = true;
                    goPer.GetComponent<Image>().sprite = redImg;
                }
                else
                {
                    goPer.GetComponent<Image>().sprite = greenImg;
                }
            }
            else
            {
                if (i % 2 == 0)
                {
                    goPer.GetComponent<Image>().sprite = greenImg;

                }
                else
                {
                    goPer.GetComponent<ButtonDC>().redBtn = true;
                    goPer.GetComponent<Image>().sprite = redImg;
                }
            }
            goPer.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
           goPer.transform.GetChild(0).GetComponent<Outline>().enabled = false;

            // Single slots are named 0 to 9 while double slots use two digits, so GameObject.Find
            // can tell a single 7 from a double 07.
            goPer.name = i.ToString();

        }
    }

    public void InitDoubleBetContainer()
    {
        foreach (Transform child in doubleBetContainer.transform)
        {
            Destroy(child.gameObject);
        }
        string colorChoose = "";
        // colorChoose flips every ten slots, so rows alternate: in 00 to 09 even numbers are green
        // and odd red, in 10 to 19 even are red and odd green, giving a checkerboard.
        for (int i = 0; i < 100; i++)
        {
            if (i % 10 == 0)
            {
                colorChoose = colorChoose == "" ? "red" : "";
            }
            GameObject go = Instantiate(doubleBetSlotPrefab);
            go.transform.SetParent(doubleBetContainer.transform);

            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            if (colorChoose == "")
            {

                if (i % 2 == 0)
                {
                    go.GetComponent<ButtonDC>().redBtn = true;
                    go.GetComponent<Image>().sprite = redImg;
                }
                else
                {
                    go.GetComponent<Image>().sprite = greenImg;
                }
            }
            else
            {
                if (i % 2 == 0)
                {
                    go.GetComponent<Image>().sprite = greenImg;

                }
                else
                {
                    go.GetComponent<ButtonDC>().redBtn = true;
                    go.GetComponent<Image>().sprite = redImg;
                }
            }
            go.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
            go.transform.GetChild(0).GetComponent<Outline>().enabled = false;


            // The name is padded to two digits, 00 to 99, while the label shows the plain number,
            // so slot 7 reads 7 but is found as 07.
            go.name = i.ToString("D2");

        }
    }

    public GameObject GetSeatBySeatNo(string seatNo)
    {
        // GameObject.Find searches the whole scene by name and only returns active objects, so
        // seat numbers must match the slot names set above.
        return GameObject.Find(seatNo);
    }

    public void HighlightWonNumber(string number, int totalwin, int s, int d, int t)
    {
        singleBetWinChips = 0;
        doubleBetWinChips = 0;
        totalBetWinChips = 0;

        // number must be a two-digit string naming a double slot, and its second character names
        // the single slot, so 47 selects double 47 and single 7. Shorter input makes Substring
        // throw, and a name with no slot makes Find return null and .gameObject throw.
        string num2Digit = number;
        string num1Digit = number.Substring(1, 1);

        GameObject hightLightImgDouble = doubleBetContainer.transform.Find(num2Digit).gameObject;

        GameObject hightLightImgSingle = singleBetContainer.transform.Find(num1Digit).gameObject;

        totalBetWinChips = totalwin;
        singleBetWinChips = s;
        doubleBetWinChips = d;

        AudioManager.Instance.wheelSpinSound.Stop();

        // A positive total runs the win path: the status blinks, both win texts appear after three
        // seconds through winHighLight (seat 1 single, seat 2 double), and the star panel shows
        // for five seconds.
        if (totalBetWinChips > 0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            UIManager.Instance.Blink();
            StartCoroutine(winHighLight(1, singleBetWinChips.ToString()));
            StartCoroutine(winHighLight(2, doubleBetWinChips.ToString()));

            AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_DC);

            ShowStartAnimPanel();
        }
        else
        {
            AudioManager.Instance.wheelSpinSound.Stop();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_WIN_DC);
            UpdateStatusMsg(Constants.PLACE_YOUR_BETS);
        }



        // These run on both paths, releasing the second button blocker, the info button and the
        // spinning flag once a result has been handled.
        ButtonBlocker2.gameObject.SetActive(false);
        EnablePlayButton(UIManager.ButtonType.INFO, true);

        UIManager.Instance.isWheelSpinning = false;
    }

    IEnumerator winHighLight(int seat, string bet)
    {
        // Waits three seconds of scaled game time before passing the amount to ButtonControlDC for
        // that seat.
        yield return new WaitForSeconds(3);
        buttonControl.GetComponent<ButtonControlDC>().UpdateWinText(seat, bet);


    }

    void ShowStartAnimPanel()
    {
        starAnimPanel.SetActive(true);
        starAnimPanel.GetComponent<Animator>().Play("StartPanelAnim");
        // Invoke looks the method up by its string name, so renaming DisableStartAnimPanel stops
        // the panel from hiding without any compile error.
        Invoke("DisableStartAnimPanel", 5.0f);
    }


    void DisableStartAnimPanel()
    {
        starAnimPanel.SetActive(false);
    }

    public void Quit()
    {
        GameManager.Instance.closeGameRequest();
    }

    public void ShowWinDialog()
    {

    }
    public void CloseWinDialog()
    {
        // A power spin value above 1 selects the 2X dialog; the chosen dialog shrinks to a tenth
        // of its size over 0.4 seconds and is disabled when the tween completes.
        if (Aptitude.GameController.Instance.powerSpinValue > 1)
        {
            LeanTween.scale(windialog2X, new Vector3(0.1f, 0.1f, 1), 0.4f)
               .setOnComplete(() =>
               {
                   windialog2X.GetComponent<WindialogSTW>().EnableDialog(false);
               });
        }
        else
        {
            LeanTween.scale(winDialog, new Vector3(0.1f, 0.1f, 1), 0.4f)
               .setOnComplete(() =>
               {
                   winDialog.GetComponent<WinDialog>().EnableDialog(false);
               });
        }
    }
    public void EnablePlayButton(UIManager.ButtonType buttonType, bool enable)
    {
        // Enabling swaps in ButtonEnabledSprite, while disabling only clears interactable and
        // leaves the sprite as it was; a ButtonType with no case here does nothing.
        switch (buttonType)
        {
            case UIManager.ButtonType.CLEAR:
                if (enable)
                    clearBtn.GetComponent<Image>().sprite = ButtonEnabledSprite;
                clearBtn.interactable = enable;
                break;
            case UIManager.ButtonType.DOUBLE:
                if (enable)
                    doubleUpBtn.GetComponent<Image>().sprite = ButtonEnabledSprite;
                doubleUpBtn.interactable = enable;
                break;
            case UIManager.ButtonType.INFO:
                if (enable)
                    infoBtn.GetComponent<Image>().sprite = ButtonEnabledSprite;
                infoBtn.interactable = enable;
                break;
            case UIManager.ButtonType.REPEAT:
                if (enable)
                    rebetBtn.GetComponent<Image>().sprite = ButtonEnabledSprite;

                rebetBtn.interactable = enable;
                break;
            case UIManager.ButtonType.REMOVE:
                if (enable)
                    removeBtn.GetComponent<Image>().sprite = ButtonEnabledSprite;
                removeBtn.interactable = enable;
                break;

        }
    }


    public void EnableInfoAnimation(bool enable)
    {
        // CrossFade with zero duration switches the info button's animator state at once.
        if (enable)
            infoAnimator.CrossFade("InfoBtnAnimation", 0f);
        else
            infoAnimator.CrossFade("InfoIdleAnimation", 0f);
    }

    public void EnableWinLabel(bool enable)
    {
        winTxt.gameObject.SetActive(enable);
    }

    public void UpdateGamePlayHistory(int index, string data, int bonus, string time)
    {
        // index must be valid for gamePlayHis, which is not range-checked, while spinTime and
        // hisBonusImg are checked and skipped when too short.
        gamePlayHis[index].text = data;

        // A null or blank time leaves the previous time text in place.
        if (time != null && time.Trim().Length > 0)
        {
            if (index < spinTime.Length)
            {
                spinTime[index].text = time;
            }
        }

        if (index < hisBonusImg.Length)
        {
            // The bonus badge shows only for bonus above 1; bonus 3 picks powerValSprite[2], and 0
            // maps to index 0 rather than -1.
            hisBonusImg[index].gameObject.SetActive(bonus > 1);
            hisBonusImg[index].sprite = powerValSprite[bonus == 0 ? 0 : bonus - 1];
        }


    }

    public void UpdatePlayForChips(string chips)
    {

        txtInPlay.text = chips;
    }

    public void UpdateWonChips(string chips)
    {
        winTxt.text = chips;
    }

    public void ClearBtnPressed()
    {
        // The request goes through the GameController on the object named Main Camera, which must
        // exist in the scene.
        GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>().SendClearRequest();
        UIManager.Instance.CloseActiveTrays();
        // After clearing, a remembered previous bet puts the rebet button in the shared slot
        // instead of double.
        if (Aptitude.GameController.Instance.previousBet.Count > 0)
        {
            EnablePlayButton(UIManager.ButtonType.REPEAT, true);
            SwitchDoubleBtn(false);
        }
    }
    public void RepeatBtnPressed()
    {
        // Rebet hands the slot back to the double button before sending the request; failures come
        // back through OnError.
        EnablePlayButton(UIManager.ButtonType.DOUBLE, true);
        SwitchDoubleBtn(true);
        GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>().SendRebetRequest(OnError);
    }

    public void InfoBtnPressed()
    {
        UIManager.Instance.CloseActiveTrays();
        UIManager.Instance.OnInfoPressed();
    }

    public void DoubleBtnPressed()
    {
        GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>().SendDoubleRequest(OnError);
    }

    public void RemoveBtnPressed()
    {
        // The remove button stays non-interactable until something calls EnablePlayButton for
        // REMOVE.
        RemoveMode = true;
        removeBtn.interactable = false;
        chipHighLight.SetActive(false);
    }

    public void MuteButtonPressed(bool mute)
    {
        if (mute)
        {
            muteButton.GetComponent<Image>().sprite = muteOn;

        }
        else
        {
            muteButton.GetComponent<Image>().sprite = muteOff;

        }
    }

    public void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;
        // Each call drops the hide an earlier call queued, so a newer message stays its five seconds.
        CancelInvoke("HideMsg");
        // HideMsg is invoked by name, so renaming it silently breaks the timeout.
        Invoke("HideMsg", 5.0f);
    }
    private void HideMsg()
    {
        txtMsg.text = "";
    }

    public void UpdateButtonControlInplay(int Seat, int curbet, bool enable)
    {
        buttonControl.GetComponent<ButtonControlDC>().Inplay(Seat, curbet, enable);
    }

    public void ResetInplayBets()
    {
        buttonControl.GetComponent<ButtonControlDC>().ResetInplayBets();
    }

    public void CloseActiveTrays()
    {
        buttonControl.GetComponent<ButtonControlDC>().CloseActiveTrays();
    }

    /// <summary>
    /// Double and rebet share one slot: true shows double and hides rebet, false does the reverse.
    /// </summary>
    public void SwitchDoubleBtn(bool switchs)
    {
        if (switchs)
        {
            doubleUpBtn.gameObject.SetActive(true);
            rebetBtn.gameObject.SetActive(false);
        }
        else
        {
            doubleUpBtn.gameObject.SetActive(false);
            rebetBtn.gameObject.SetActive(true);
        }

    }
    private void OnDestroy()
    {
        // winDialog was moved under betSlotInfoLayer in Init, so it is destroyed here together
        // with this screen.
        Destroy(winDialog);
    }

    public GameObject starAnimPanel;
    public Text drawTimeTxt;
    public bool RemoveMode;

    public void UpdateDrawTime(string data)
    {
        // Input such as 10:30:00 PM splits on the space for PM and on colons for 10 and 30, giving
        // 10:30 PM. Text with a space needs at least one colon and a second word, text without a
        // space is shown as is, and null or empty leaves the old text.
        if (null != data && "" != data)
        {
            if (data.Contains(" "))
            {
                string[] value = data.Split(' ');
                string[] times = data.Split(':');
                drawTimeTxt.text = times[0] + ":" + times[1] + " " + value[1];
            }
            else
            {
                drawTimeTxt.text = data;
            }
        }
    }
}
