/*
 * Drives the screen of a 52-card betting game: it builds the card bet buttons, shows results and
 * history, runs the win dialogs and passes button presses on to GameController. Init must run
 * first. It wires the action buttons, creates the 52 wheel buttons and then the 52 table buttons,
 * each table button linked to the wheel button named "<suit><rank>W52", and caches the two
 * SpinWheelnew scripts. Card codes are one suit digit followed by a rank index of one or two
 * digits, read against CardValueI and CardSuiteI. After a spin, HighlightWonNumber stores the win
 * amounts and, on a win, calls ShowWinDialog after 3 s, which calls CloseWinDialog after another 7
 * s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

public class Game52C : MonoBehaviour
{
    public GameObject betSlotInfoLayer;
    public Button clearBtn, rebetBtn, infoBtn, doubleUpBtn, RemoveBtn;
    public Sprite BtnEnabled;
    public Button muteBtn;
    public Sprite muteOn, muteOff;
    public GameObject wheel;
    public GameObject highlight;
    Animator infoAnimator;
    /// <summary>
    /// Static, so every Game52C shares one list. InitWheelBettingPanel refills it in suit-then-rank
    /// order, so a card's index is suit*13+rank, and getWheelBtn searches it by object name.
    /// </summary>
    public static List<WheelButton52C> wheelButtons = new List<WheelButton52C>();
    public Text txtInPlay0, txtInPlay1, winTxt0, winTxt1, winNameTxt0, winNameTxt1;
    public Text txtTimer;
    public Text txtMsg;
    public InstructionPanel instructionPanel;
    public Text txtRoomID;
    public Image ButtonBlocker;
    public Image ButtonBlocker2;
    public Transform Result;
    public GameObject scoreCadAnim;
    public Transform[] gamePlayHis;
    /// <summary>
    /// Indexed by rank index 0..12, the same mapping cardName produces: index 0 is "A" and index 9
    /// is "10".
    /// </summary>
    public string[] CardValueI = new string[13] { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
    public Sprite[] CardSuiteI;
    public Sprite normalPlayWinBG, wonPlayWinBG;
    public Image playWinWI0, playWinWI1;
    public Text Balance0, Balance1;
    /// <summary>
    /// Filled in Init from the Image sprite of each selectedChip entry, in the same index order.
    /// </summary>
    public Sprite[] chipSprite { get; set; }
    public Transform chipHighlight;
    public GameObject[] selectedChip;
    public GameObject WheelPanel;
    /// <summary>
    /// Set true only by RemoveBtnPressed; nothing in this class sets it back to false.
    /// </summary>
    public bool RemoveMode { get; set; }
    /// <summary>
    /// These three are written by HighlightWonNumber and read later by ShowWinDialog, so they carry
    /// a round's win into the delayed dialog.
    /// </summary>
    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }
    public GameObject winDialog { get; set; }
    public Transform wheelButtonsContainerPanel;
    public bool FirstGame = false;

    /// <summary>
    /// Puts "V " plus the application version into gameVersion. Start hides that label first, so
    /// the text is set but not shown.
    /// </summary>
    public void UpdateGameVersion()
    {
        
        gameVersion.text = "V " + Application.version;

    }

    public void UpdateDrawTime(string data)
    {

    }

    public Transform rowButtonPanel;
    public Transform columnButtonPanel;
    public Transform betButtonContainer;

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
    public GameObject buttonPrefab;
    public GameObject buttonWheelPrefab;
    /// <summary>
    /// FirstGame becomes true here, after the version label has been hidden and filled.
    /// </summary>
    void Start()
    {

        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
        FirstGame = true;
    }

    /// <summary>
    /// Rewrites the clock every frame as day-month-year followed by a 12-hour time with AM/PM.
    /// </summary>
    void Update()
    {

        currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
    }

    /// <summary>
    /// Slides WheelPanel to local x 0 to open it or to -3000 to close it, over 1 second. On
    /// completion it snaps the position exactly to the target.
    /// </summary>
    public void OpenPanel(bool open)
    {
        // Stops any tween still running on the panel, so an opening slide and a closing slide do
        // not run together.
        LeanTween.cancel(WheelPanel);
        if (open)
        {
            // Opening the panel clears and hides the win labels first.
            EnableWinLabel(false);
            LeanTween.cancel(WheelPanel);
            LeanTween.moveLocalX(WheelPanel, 0f,1f).setOnComplete(() => {
                LeanTween.cancel(WheelPanel);
                WheelPanel.transform.localPosition = new Vector3(0, 0, 0);

            });
            LeanTween.moveLocalX(WheelPanel, 0f,
                1f);
            return;

        }

        LeanTween.cancel(WheelPanel);
        LeanTween.moveLocalX(WheelPanel, -3000f,
            1f).setOnComplete(() => {
                LeanTween.cancel(WheelPanel);
                WheelPanel.transform.localPosition = new Vector3(-3000f, 0, 0);

            })
          ;
    }

    /// <summary>
    /// Must run before any other method here that uses the wheel scripts, the dialogs or
    /// wheelButtons, because it assigns them.
    /// </summary>
    public void Init()
    {
        // Shows the mute sprite that matches UIManager's current mute flag before the click
        // handler is attached.
        MuteBtnPressed (UIManager.Instance.muteB);
        Result.gameObject.SetActive(false);
        muteBtn.onClick.AddListener(GameManager.Instance.Mute);
        infoPanel.SetActive(false);
        clearBtn.onClick.AddListener(() =>
       {
           AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_JJ);
           ClearBtnPressed();
       });

        rebetBtn.onClick.AddListener(() =>
       {
           AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
           RepeatBtnPressed();
       });

        doubleUpBtn.onClick.AddListener(() =>
       {
           AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
           DoubleBtnPressed();
       });

        infoBtn.onClick.AddListener(() =>
       {
           AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
           InfoBtnPressed();
       });

        RemoveBtn.onClick.AddListener(() =>
       {
           AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
           RemoveBtnPressed();
       });

        playWinWI0.sprite = normalPlayWinBG;
        playWinWI1.sprite = normalPlayWinBG;

        // Clear, Double, Remove and Repeat start non-interactable. SwitchDoubleBtn(true) puts
        // Remove, not Rebet, in their shared slot.
        EnablePlayButton(UIManager.ButtonType.CLEAR, false);
        EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
        EnablePlayButton(UIManager.ButtonType.REMOVE, false);
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        SwitchDoubleBtn(true);

        // The first chip is the default stake. Lines further down mark it as selected and move the
        // highlight onto it to match.
        GameController.Instance.curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        // Wires the random-bet buttons to section 6, each with its own chip amount from
        // sec2RandBetChips.
        initRandomBetUI(secLeftRandom, sec2RandBetChips,6);

        chipSprite = new Sprite[selectedChip.Length];
        for (int i = 0; i < selectedChip.Length; i++)
        {
            chipSprite[i] = selectedChip[i].GetComponent<Image>().sprite;
        }

        highlight.SetActive(false);
        infoAnimator = infoBtn.GetComponent<Animator>();
        // Starts the panel off-screen, at the same position OpenPanel(false) ends on.
        WheelPanel.transform.localPosition = new Vector3(-3000f, 0, 0);
        selectedChip[0].GetComponent<HoverButton>().selected = true;
        chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
        // The wheel needs children named "outerWheel" and "midWheel". Transform.Find returns null
        // otherwise, and the .gameObject access then throws.
        spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
        spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));
        spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
        spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));
        // Order matters: InitBettingPanel links each table button through getWheelBtn, which only
        // finds wheel buttons already in wheelButtons.
        InitWheelBettingPanel();
        InitBettingPanel();
        // Assigned directly with no Instantiate, so the dialog that gets moved under
        // betSlotInfoLayer is the very object winDialogPrefab references.
        winDialog = winDialogPrefab;
        winDialog.GetComponent<WinDialog>().EnableDialog(false);
        winDialog.transform.SetParent(betSlotInfoLayer.transform);
        windialog2X.GetComponent<WindialogSTW>().EnableDialog(false);

        scoreCadAnim.SetActive(false);
    }

    /// <summary>
    /// Creates 52 table buttons, one pass per suit 0..3 with ranks 0..12. The name is the suit
    /// digit followed by the rank, so suit 2, rank 11 becomes "211" and links to wheel button
    /// "211W52". Bet chips start hidden.
    /// </summary>
    void InitBettingPanel()
    {
        for (int i = 0; i < 13; i++)
        {

            string objName = 0 + "" + i;
            GameObject goButton = Instantiate(buttonPrefab, betButtonContainer);
            goButton.name = objName;
            goButton.GetComponent<Button52C>().wheelButton = getWheelBtn(objName + "W52");
            goButton.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[0];
            goButton.GetComponent<Button52C>().valueTxt.text = cardName(i);
            goButton.GetComponent<Button52C>().betChip.gameObject.SetActive(false);
        }
        for (int i = 0; i < 13; i++)
        {

            string objName = 1 + "" + i;
            GameObject goButton = Instantiate(buttonPrefab, betButtonContainer);
            goButton.name = objName;
            goButton.GetComponent<Button52C>().wheelButton = getWheelBtn(objName + "W52");
            goButton.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[1];
            goButton.GetComponent<Button52C>().valueTxt.text = cardName(i);
            goButton.GetComponent<Button52C>().betChip.gameObject.SetActive(false);
        }
        for (int i = 0; i < 13; i++)
        {

            string objName = 2 + "" + i;
            GameObject goButton = Instantiate(buttonPrefab, betButtonContainer);
            goButton.name = objName;
            goButton.GetComponent<Button52C>().wheelButton = getWheelBtn(objName + "W52");
            goButton.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[2];
            goButton.GetComponent<Button52C>().valueTxt.text = cardName(i);
            goButton.GetComponent<Button52C>().betChip.gameObject.SetActive(false);
        }
        for (int i = 0; i < 13; i++)
        {

            string objName = 3 + "" + i;
            GameObject goButton = Instantiate(buttonPrefab, betButtonContainer);
            goButton.name = objName;
            goButton.GetComponent<Button52C>().wheelButton = getWheelBtn(objName + "W52");
            goButton.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[3];
            goButton.GetComponent<Button52C>().valueTxt.text = cardName(i);
            goButton.GetComponent<Button52C>().betChip.gameObject.SetActive(false);
        }


    }
    /// <summary>
    /// Scans every wheel button and keeps the last one whose name matches. It returns null when
    /// none match, leaving that table button's wheelButton unset.
    /// </summary>
    Transform getWheelBtn(string objName)
    {
        Transform t = null;
        foreach (WheelButton52C w in wheelButtons)
        {
            if (w.name == objName)
            {
                t = w.transform;
            }
        }
        return t;
    }
    /// <summary>
    /// Creates the 52 wheel buttons in the same suit and rank layout as the table, with the suffix
    /// "W52" (suit 0, rank 5 becomes "05W52"). Their WheelButton52C component is disabled, so its
    /// Unity callbacks such as Update do not run.
    /// </summary>
    void InitWheelBettingPanel()
    {
        // Clearing first keeps a second Init from leaving duplicate or destroyed entries in the
        // shared static list.
        wheelButtons.Clear();
        for (int i = 0; i < 13; i++)
        {

            string objName = 0 + "" + i + "W52";
            GameObject goButton = Instantiate(buttonWheelPrefab, wheelButtonsContainerPanel);
            goButton.name = objName;
            goButton.GetComponent<WheelButton52C>().suiteImg.sprite = CardSuiteI[0];
            goButton.GetComponent<WheelButton52C>().valueTxt.text = cardName(i);
            goButton.GetComponent<WheelButton52C>().betChip.gameObject.SetActive(false);
            goButton.GetComponent<WheelButton52C>().enabled = false;
            wheelButtons.Add(goButton.GetComponent<WheelButton52C>());
        }
        for (int i = 0; i < 13; i++)
        {

            string objName = 1 + "" + i + "W52";
            GameObject goButton = Instantiate(buttonWheelPrefab, wheelButtonsContainerPanel);
            goButton.name = objName;
            goButton.GetComponent<WheelButton52C>().suiteImg.sprite = CardSuiteI[1];
            goButton.GetComponent<WheelButton52C>().valueTxt.text = cardName(i);
            goButton.GetComponent<WheelButton52C>().betChip.gameObject.SetActive(false);
            goButton.GetComponent<WheelButton52C>().enabled = false;
            wheelButtons.Add(goButton.GetComponent<WheelButton52C>());
        }
        for (int i = 0; i < 13; i++)
        {

            string objName = 2 + "" + i + "W52";
            GameObject goButton = Instantiate(buttonWheelPrefab, wheelButtonsContainerPanel);
            goButton.name = objName;
            goButton.GetComponent<WheelButton52C>().suiteImg.sprite = CardSuiteI[2];
            goButton.GetComponent<WheelButton52C>().valueTxt.text = cardName(i);
            goButton.GetComponent<WheelButton52C>().betChip.gameObject.SetActive(false);
            goButton.GetComponent<WheelButton52C>().enabled = false;
            wheelButtons.Add(goButton.GetComponent<WheelButton52C>());
        }
        for (int i = 0; i < 13; i++)
        {

            string objName = 3 + "" + i + "W52";
            GameObject goButton = Instantiate(buttonWheelPrefab,  wheelButtonsContainerPanel);
            goButton.name = objName;
            goButton.GetComponent<WheelButton52C>().suiteImg.sprite = CardSuiteI[3];
            goButton.GetComponent<WheelButton52C>().valueTxt.text = cardName(i);
            goButton.GetComponent<WheelButton52C>().betChip.gameObject.SetActive(false);
            goButton.GetComponent<WheelButton52C>().enabled = false;
            wheelButtons.Add(goButton.GetComponent<WheelButton52C>());
        }
    }

    /// <summary>
    /// Turns a rank index into its label: 0 gives "A", 10, 11 and 12 give "J", "Q" and "K", and
    /// anything else gives i+1, so 9 gives "10".
    /// </summary>
    string cardName(int i)
    {
        string value = "";

        switch (i)
        {
            case 0: value = "A"; break;
            case 10: value = "J"; break;
            case 11: value = "Q"; break;
            case 12: value = "K"; break;
            default: value = (i + 1).ToString(); break;

        }

        return value;
    }
    /// <summary>
    /// Shows a card code in the Result panel. An empty string hides both the value text and the
    /// suit image instead.
    /// </summary>
    public void UpdateResult(string number)
    {
        if (number != "")
        {

            Result.GetChild(0).GetComponent<Text>().enabled = true;
            Result.GetChild(1).GetComponent<Image>().enabled = true;
            // Reads a one-digit rank first. A three-character code overwrites it with two digits:
            // "312" first gives rank 1, then rank 12 ("K") with suit 3.
            int i = int.Parse(number.Substring(1, 1));
            int s = int.Parse(number.Substring(0, 1));
            if (number.Length == 3)
            {
                i = int.Parse(number.Substring(1, 2));
                s = int.Parse(number.Substring(0, 1));
            }
            Result.GetChild(0).GetComponent<Text>().text = CardValueI[i];
            Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[s];
        }
        else
        {
            Result.GetChild(0).GetComponent<Text>().enabled = false;
            Result.GetChild(1).GetComponent<Image>().enabled = false;
        }
    }
    /// <summary>
    /// Chip amounts for the random-bet buttons, matched by button index, so secLeftRandom may hold
    /// at most four buttons.
    /// </summary>
    int[] sec2RandBetChips = new[] { 5, 10, 15, 20 };
    void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            // Copied into a local on each pass because a C# for loop shares one i across
            // iterations. A lambda capturing i would see its final value.
            int randomChip = secRandBetChips[i];
            randButtons[i].onClick.AddListener(() =>
            {
                RandBet(section, randomChip);
            });
        }
    }


    /// <summary>
    /// Calls clearV on every active GroupButtonJJ that FindObjectsOfType returns from the loaded
    /// scenes.
    /// </summary>
    public  void ClearGroupButtonValue()
    {
        foreach (GroupButtonJJ g in FindObjectsOfType<GroupButtonJJ>())
        {
            g.clearV();
        }
    }

    /// <summary>
    /// Asks every active GroupButtonJJ to recompute its total.
    /// </summary>
    public void UpdateTotalBalanceGroup()
    {
        foreach (GroupButtonJJ g in FindObjectsOfType<GroupButtonJJ>())
        {
            g.UpdateTotalAmount();
        }
    }


    public void UpdateBalance(string data)
    {
        Balance0.text = data;
        Balance1.text = data;
    }

    /// <summary>
    /// Asks GameController for a random bet in a section. Errors come back through OnError, and the
    /// returned outcome decides whether a warning is shown.
    /// </summary>
    public void RandBet(int section, int randomChip)
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
        var retval = GameController.Instance.GenRandomBet(section, randomChip, OnError);

        bool placed = false;
        bool partial = false;


        switch (retval)
        {
            case GameController.RandomBet.FULL: placed = true; break;
            case GameController.RandomBet.PARTIAL:
                placed = true;
                partial = true;
                break;
            case GameController.RandomBet.NONE: placed = false; break;
            default: break;
        }

        // FULL is the only outcome with no warning. PARTIAL, NONE and any other value all give the
        // not-enough-points message, alert and blink.
        if (!placed || partial)
        {
            Debug.Log("show warning");
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            UIManager.Instance.Blink();
        }
    }

    /// <summary>
    /// Only swaps each random button to the disabled sprite. It does not change whether the button
    /// is interactable.
    /// </summary>
    public void OnClearLeftRandom()
    {
        foreach (Button r in secLeftRandom)
        {
            r.GetComponent<Image>().sprite = randSpritesDisabled;
        }
    }

    /// <summary>
    /// Error callback for bet requests. MaxLimitReachedException shows the max-limit text, and any
    /// other exception shows the not-enough-points text.
    /// </summary>
    public void OnError(Exception e)
    {
        switch (e)
        {
            case MaxLimitReachedException a:

                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
                UIManager.Instance.Blink();
                break;

            default:

                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
                UIManager.Instance.Blink();
                break;
        }
    }

    /// <summary>
    /// A plain GameObject.Find by name, so it returns null when no active object has that name.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        return GameObject.Find(seatNo);
    }

    /// <summary>
    /// Shows the outcome of a spin. number uses the same suit-then-rank code as UpdateResult,
    /// totalWin is the payout, and s and d are the single-bet and double-bet wins.
    /// </summary>
    public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        if (totalWin > 0)
        {
            // The balance text is only refreshed from GameController when something was won.
            UIManager.Instance.UpdateGameBalance(GameController.Instance.balance.ToString());
        }

        singleBetWinChips = s;
        doubleBetWinChips = d;
        totalBetWinChips = 0;

        Debug.Log(number + " highlight ");
        // si is the suit digit and so the whole rank index, one or two digits ("312" gives "312W52").
        string si = number.Substring(0, 1);
        string so = number.Substring(1);
        GameController gameCtrl = GameController.Instance;

        bool doubleChance = false;
        bool singleChance = false;

        foreach (var seatBet in gameCtrl.seatBetDict)
        {
            singleChance |= seatBet.Key.Equals(so);
            doubleChance |= seatBet.Key.Equals(si);

        }
        // For "05" this finds "05W52", the suit 0, rank 5 wheel button. GameObject.Find returns
        // null for a missing or inactive object, and Play would then throw.
        GameObject winButton = GameObject.Find(si + so + "W52");
        winButton.GetComponent<Animator>().Play("winButton");
        // Stored before the delayed dialog reads it. The earlier reset to 0 does not survive this
        // method.
        totalBetWinChips = totalWin;

        AudioManager.Instance.wheelSpinSound.Stop();
        if (totalWin > 0)
        {
            
            UpdateStatusMsg(Constants.YOU_WIN);

            SwitchSpritePlayWin(true);
            AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_JJ);
            UIManager.Instance.Blink();
            // Invoked by method name, so renaming ShowWinDialog stops the dialog from appearing
            // without any compile error.
            Invoke("ShowWinDialog", 3.0f);
        }
        else
        {
            AudioManager.Instance.wheelSpinSound.Stop();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_WIN_JJ);
            UpdateStatusMsg(Constants.PLACE_YOUR_BETS);
        }

        // These run on both the win and the no-win path: betting is unblocked, Info is re-enabled
        // and the wheel is marked as stopped.
        ButtonBlocker2.gameObject.SetActive(false);
        EnablePlayButton(UIManager.ButtonType.INFO, true);
        UIManager.Instance.isWheelSpinning = false;
    }

    /// <summary>
    /// true gives both win frames the won sprite and shows the win texts. false restores the normal
    /// sprite but leaves the texts as they are. Colours are set to white in both cases.
    /// </summary>
    public void SwitchSpritePlayWin(bool b)
    {
        if (b)
        {
            playWinWI0.sprite = wonPlayWinBG;
            playWinWI1.sprite = wonPlayWinBG;
            playWinWI0.color = Color.white;
            playWinWI1.color = Color.white;
            winTxt0.color = Color.white;
            winTxt1.color = Color.white;

            winTxt0.gameObject.SetActive(true);
            winTxt1.gameObject.SetActive(true);

            winNameTxt0.color = Color.white;
            winNameTxt1.color = Color.white;
        }
        else
        {
            playWinWI0.color = Color.white;
            playWinWI1.color = Color.white;
            winTxt0.color = Color.white;
            winTxt1.color = Color.white;

            winNameTxt1.color = Color.white;
            playWinWI1.sprite = normalPlayWinBG;

            winNameTxt0.color = Color.white;
            playWinWI0.sprite = normalPlayWinBG;
        }
    }


    /// <summary>
    /// Waits 3 seconds of scaled time and then shows the win dialog. It only runs when started with
    /// StartCoroutine.
    /// </summary>
    IEnumerator winHighLight()
    {
        yield return new WaitForSeconds(3);
        ShowWinDialog();

    }

    /// <summary>
    /// A powerSpinValue above 1 picks the 2X dialog with that multiplier. Otherwise the standard
    /// dialog gets the total, single and double wins and an empty fourth value.
    /// </summary>
    public void ShowWinDialog()
    {
        if (GameController.Instance.powerSpinValue > 1)
        {
            WindialogSTW _windialog = windialog2X.GetComponent<WindialogSTW>();
            _windialog.SetWinData(totalBetWinChips.ToString(), GameController.Instance.powerSpinValue);
            _windialog.EnableDialog(true);
        }
        else
        {
            WinDialog _windialog = winDialog.GetComponent<WinDialog>();
            _windialog.SetWinData(totalBetWinChips.ToString(), singleBetWinChips.ToString(), doubleBetWinChips.ToString(), "");
            _windialog.EnableDialog(true);
        }
        // The dialog shown gets the pop, which also brings it back from CloseWinDialog's shrink.
        GameObject shown = GameController.Instance.powerSpinValue > 1 ? windialog2X : winDialog;
        LeanTween.scale(shown, new Vector3(1.3f, 1.3f, 1f), 0.3f).setOnComplete(() => {

            LeanTween.scale(shown, new Vector3(1f, 1f, 1f), 0.15f);
        });
        // Invoked by name, and about 7 seconds after the pop, the open dialog shrinks away.
        Invoke("CloseWinDialog", 7.0f);
    }

    /// <summary>
    /// Picks the dialog by powerSpinValue as it stands when called. It shrinks the dialog to 0.1
    /// over 0.4 s and only disables it once that finishes.
    /// </summary>
    public void CloseWinDialog()
    {
        if (GameController.Instance.powerSpinValue > 1)
        {
            LeanTween.scale(windialog2X, new Vector3(0.1f, 0.1f, 1f), 0.4f).setOnComplete(() => {
                windialog2X.GetComponent<WindialogSTW>().EnableDialog(false);
            });
        }
        else
        {
            LeanTween.scale(winDialog, new Vector3(0.1f, 0.1f, 1f), 0.4f).setOnComplete(() => {
                winDialog.GetComponent<WinDialog>().EnableDialog(false);
            });
        }
    }

    /// <summary>
    /// Enabling a button also gives it the BtnEnabled sprite, while disabling only clears
    /// interactable and keeps whatever sprite it has. Enabling Repeat shows Rebet in the shared
    /// slot, and enabling Remove shows Remove. Other button types are ignored.
    /// </summary>
    public void EnablePlayButton(UIManager.ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            case UIManager.ButtonType.CLEAR:
                if (enable) {
                    clearBtn.GetComponent<Image>().sprite = BtnEnabled;
                }
                clearBtn.interactable = enable;
                break;
            case UIManager.ButtonType.DOUBLE:
                if (enable) {
                    doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
                }
                doubleUpBtn.interactable = enable;
                break;
            case UIManager.ButtonType.INFO:
                infoBtn.interactable = enable;

                break;
            case UIManager.ButtonType.REPEAT:

                if (enable)
                {
                    rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
                    SwitchDoubleBtn(false);
                }
                rebetBtn.interactable = enable;
                break;
            case UIManager.ButtonType.REMOVE:
                if (enable)
                {
                    
                    RemoveBtn.GetComponent<Image>().sprite = BtnEnabled;
                    SwitchDoubleBtn(true);
                }
                RemoveBtn.interactable = enable;
                break;
            default:
                break;
        }

    }


    public void EnableWinLabel(bool enable)
    {
       
        // The text is emptied when the labels are hidden, so a previous win is not shown the next
        // time they are turned on.
        if (!enable)
        {
            winTxt0.text = "";
            winTxt1.text = "";
        }

        winTxt0.gameObject.SetActive(enable);
        winTxt1.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Hides the image and animator of the first history slot and shows the score animation object
    /// in its place.
    /// </summary>
    public void EnableScoreAnim()
    {
        gamePlayHis[0].GetComponent<Image>().enabled = false;
        gamePlayHis[0].GetComponent<Animator>().enabled = false;
        scoreCadAnim.SetActive(true);

    }
    /// <summary>
    /// Writes one history slot: the card value and suit go under child 0, the bonus badge is child
    /// 1 and the time text is child 2. Nothing is written for an empty code or when gamePlayHis has
    /// fewer than two entries.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus, string dTime)
    {
        if (data != "")
        {
            int s = int.Parse(data.Substring(0, 1));
            int i = int.Parse(data.Substring(1, 1));
            if (data.Length == 3)
            {
                i = int.Parse(data.Substring(1, 2));
            }

            if (gamePlayHis.Length > 1)
            {
                gamePlayHis[index].GetChild(0).GetChild(0).GetComponent<Text>().text = CardValueI[i];
                gamePlayHis[index].GetChild(0).GetChild(1).GetComponent<Image>().sprite = CardSuiteI[s];
                gamePlayHis[index].GetChild(2).GetComponent<Text>().text = dTime;

                // A bonus of 0 or 1 hides the badge. Any other value picks powerValSprite[bonus -
                // 1], so bonus 2 uses sprite 1.
                if (bonus != 1 && bonus != 0)
                {


                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                    gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.GetComponent<WheelJJ>().powerValSprite[bonus == 0?0:bonus -1];
                }
                else
                {
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);
                    
                }
    
            }
        }
    }
    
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
    /// Reaches GameController through the object named "Main Camera" instead of
    /// GameController.Instance, so that object must exist and carry the component.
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
    /// Enters remove mode and hides the chip highlight. The Remove button stays non-interactable
    /// until EnablePlayButton(REMOVE, true) is called.
    /// </summary>
    public void RemoveBtnPressed()
    {
        RemoveMode = true;
        RemoveBtn.interactable = false;
        chipHighlight.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only changes the icon. The mute itself is handled by GameManager.Mute, which Init wires to
    /// the same button.
    /// </summary>
    public void MuteBtnPressed(bool mute)
    {
        if(mute)
            muteBtn.GetComponent<Image>().sprite = muteOn;
        else
            muteBtn.GetComponent<Image>().sprite =muteOff;
        
    }

    /// <summary>
    /// Remove and Rebet take turns in one slot: true shows Remove and hides Rebet, and false does
    /// the reverse.
    /// </summary>
    public void SwitchDoubleBtn(bool switchs)
    {
        if (switchs)
        {
            RemoveBtn.gameObject.SetActive(true);
            rebetBtn.gameObject.SetActive(false);
        }
        else
        {
            RemoveBtn.gameObject.SetActive(false);
            rebetBtn.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Fill is (160 - timer) / 160, so timer 40 gives 0.75, timer 0 a full ring and timer 160 an
    /// empty one.
    /// </summary>
    public void UpdateImageTimer(float timer)
    {
        var s = 160f - timer;
        
        timerBg.fillAmount = s / 160f ;
    }
    public void UpdateStatusMsg(string msg)
    {

        // An empty message is ignored and leaves any current message in place.
        if (msg != "")
        {
            instructionPanel.gameObject.SetActive(true);
            txtMsg.text = msg;
            // Each message schedules its own hide and drops an earlier pending one, so a newer
            // message stays its full 3 seconds.
            CancelInvoke("hideMsg");
            Invoke("hideMsg", 3.0f);
        }

    }
    /// <summary>
    /// Called only by name through Invoke, so renaming it breaks the auto-hide without a compile
    /// error.
    /// </summary>
    void hideMsg()
    {
        instructionPanel.gameObject.SetActive(false);
        txtMsg.text = "";
    }

    /// <summary>
    /// Only opens the exit popup. Leaving the game is left to whatever that popup does.
    /// </summary>
    public void Quit()
    {
        UIManager.Instance.exitPopup.SetActive(true);
    }

    public Text currentDateT, gameVersion;
    public GameObject winDialogPrefab;
    public GameObject windialog2X;
    /// <summary>
    /// Wired in Init to RandBet with the amounts in sec2RandBetChips. OnClearLeftRandom gives them
    /// randSpritesDisabled.
    /// </summary>
    public Button[] secLeftRandom;
    public Sprite randSpritesDisabled;
}
