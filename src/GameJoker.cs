/*
 * Drives the on-screen table for a card-result betting round. Init wires the buttons, marks the
 * first chip as the default, finds the two wheel scripts, and puts a hidden "Play" value chip
 * under every row, column and single bet cell. Button presses go to GameController, which gets
 * OnError as its failure callback, so limit or balance problems come back here as alert dialogs.
 * Results arrive as two-digit strings: the first digit picks a card value sprite and the second a
 * suit sprite, both for the result display and for history rows. Status text and the start panel
 * hide themselves through name-based Invoke timers. Update rewrites the clock label every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Aptitude;
using UnityEngine.UI;

public class GameJoker : MonoBehaviour
{
    public GameObject betSlotInfoLayer;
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

    /// <summary>
    /// Filled by Init with one sprite per selectedChip entry, in the same index order. It stays
    /// null until Init runs.
    /// </summary>
    public Sprite[] chipSprite { get; set; }

    private Animator infoAnimator;

    /// <summary>
    /// Set to true by RemoveBtnPressed. No code in this class sets it back to false.
    /// </summary>
    public bool RemoveMode { get; set;}

    public Text txtInPlay0;
    public Text txtInPlay1;
    public Text winTxt0;
    public Text winTxt1;
    public Text winNameTxt0;
    public Text winNameTxt1;
    public Text txtTimer;
    public Text txtMsg;
    public Text txtRoomID;
    /// <summary>
    /// HighlightWonNumber resets singleBetWinChips and totalBetWinChips to 0 at the start of each
    /// result, then copies the round's total win into totalBetWinChips.
    /// </summary>
    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }
    public Image ButtonBlocker;
    public Image ButtonBlocker2;
    public Transform Result;
    public GameObject scoreCadAnim;

    public Transform[] gamePlayHis;
    public Sprite[] powerValSprite;
    public Sprite[] CardSuiteI;
    public Sprite[] CardValueI;

    public Sprite normalSprite;
    public Sprite betSprite;
    public Sprite winSprite;

    public Sprite normalPlayWinBG;
    public Sprite wonPlayWinBG;
    public Image playWinWI0;
    public Image playWinWI1;

    public Transform chipHighlight;

    public GameObject[] selectedChip;
    public bool FirstGame;
    public GameObject chipVPrefab;

    public Transform rowButtonPanel;
    public Transform columnButtonPanel;
    public Transform betButtonContainer;

    /// <summary>
    /// Init fills these by finding the "outerWheel" and "midWheel" children of wheel. The children
    /// must keep those exact names, or Find returns null and the GetComponent call throws.
    /// </summary>
    [HideInInspector] public GameObject spinWheelCtrl0;
    [HideInInspector] public SpinWheelnew spinScriptCS0;
    [HideInInspector] public GameObject spinWheelCtrl1;
    [HideInInspector] public SpinWheelnew spinScriptCS1;
    public Image timerBg;
    public GameObject infoPanel;
    public GameObject betChipPrefab;

    /// <summary>
    /// Holds one chip value per secLeftRandom button, matched by index in initRandomBetUI. Button i
    /// sends sec2RandBetChips[i]. There are only four values, so a fifth button would make that
    /// loop throw IndexOutOfRangeException.
    /// </summary>
    int[] sec2RandBetChips = { 4, 6, 8, 10 };
    public Text currentDateT;
    public GameObject winDialogPrefab;
    public GameObject winDialog { get; set; }
    public GameObject windialog2X;
    public Button[] secLeftRandom;
    public Sprite randSpritesDisabled;

    public Text gameVersion;
    public GameObject starAnimPanel;
    public void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }

    /// <summary>
    /// The version label gets its text even though it starts hidden, so turning it on later shows
    /// the current version straight away.
    /// </summary>
    void Start()
    {
        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
        FirstGame = true;
    }

    public void UpdateDrawTime(string data)
    {
    }

    /// <summary>
    /// Runs every frame and formats the local time as day-month-year, followed by a 12-hour clock
    /// with an AM/PM designator.
    /// </summary>
    void Update()
    {
        currentDateT.text = System.DateTime.Now.ToString("dd-MM-yyyy") + " " + System.DateTime.Now.ToString("hh:mm:ss tt");
    }

    public void OpenPanel(bool open)
    {
    }

    /// <summary>
    /// Every call adds another listener to each button, so a second call would make each button run
    /// its action twice. The first chip becomes the default bet: its chips value goes into
    /// GameController.curChip, it is marked selected, and chipHighlight moves onto it.
    /// </summary>
    public void Init()
    {
        Result.gameObject.SetActive(false);
        ShowStartAnimPanel();
        infoPanel.SetActive(false);

        // add game button listeners
        clearBtn.onClick.AddListener(delegate ()
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_JJ);
            ClearBtnPressed();
        });
        rebetBtn.onClick.AddListener(delegate ()
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
            RepeatBtnPressed();
        });
        doubleUpBtn.onClick.AddListener(delegate ()
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
            DoubleBtnPressed();
        });
        infoBtn.onClick.AddListener(delegate ()
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
            InfoBtnPressed();
        });
        RemoveBtn.onClick.AddListener(delegate ()
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_JJ);
            RemoveBtnPressed();
        });

        playWinWI0.sprite = normalPlayWinBG;
        playWinWI1.sprite = normalPlayWinBG;

        // All play buttons start non-interactable. SwitchDoubleBtn(true) leaves Remove visible and
        // Rebet hidden, because the two buttons share one slot.
        EnablePlayButton(UIManager.ButtonType.CLEAR, false);
        EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
        EnablePlayButton(UIManager.ButtonType.REMOVE, false);
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        SwitchDoubleBtn(true);
        GameController.Instance.curChip = selectedChip[0].GetComponent<HoverButton>().chips;

        // Every random-bet button passes section 4. Only the chip amount differs between buttons.
        initRandomBetUI(secLeftRandom, sec2RandBetChips,4);
        chipSprite = new Sprite[selectedChip.Length];
        for (int i = 0; i < selectedChip.Length; i++)
        {
            chipSprite[i] = selectedChip[i].GetComponent<Image>().sprite;
        }
        highlight.SetActive(false);
        infoAnimator = infoBtn.GetComponent<Animator>();

        selectedChip[0].GetComponent<HoverButton>().selected = true;
        chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;

        spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
        spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));

        spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
        spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));

        // Each row cell gets its own value chip, stored in GroupButtonJJ.valueChipG. The chip
        // image is hidden and only the white "Play" label shows.
        for (var i = 0; i < rowButtonPanel.childCount; i++)
        {

            var betButton = Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));
            betButton.transform.localPosition = new Vector3(0, 0);
            betButton.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
            rowButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = betButton;
            betButton.GetComponent<Image>().enabled = false;
            betButton.transform.GetChild(0).GetComponent<Text>().text = "Play";
            betButton.transform.GetChild(0).GetComponent<Text>().color = Color.white;
        }

        // Column chips use the same setup, but sit at a (35, -10) offset inside their cell.
        for (var i = 0; i < columnButtonPanel.childCount; i++)
        {
            var betButton = Instantiate(chipVPrefab, columnButtonPanel.GetChild(i));
            betButton.transform.localPosition = new Vector3(35, -10);
            betButton.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
            columnButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = betButton;
            betButton.GetComponent<Image>().enabled = false;
            betButton.transform.GetChild(0).GetComponent<Text>().text = "Play";
            betButton.transform.GetChild(0).GetComponent<Text>().color = Color.white;
        }

        // Single-bet cells keep their chip at (0, -27). They do not force the label to white, so
        // the prefab's own text colour stays.
        for (var i = 0; i < betButtonContainer.childCount; i++)
        {
            var betButton = Instantiate(chipVPrefab, betButtonContainer.GetChild(i));
            betButton.transform.localPosition = new Vector3(0, -27);
            betButton.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
            betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().valueChipG = betButton;
            betButton.GetComponent<Image>().enabled = false;
            betButton.transform.GetChild(0).GetComponent<Text>().text = "Play";
        }
    }

    /// <summary>
    /// Expects two digits, such as "23": '2' picks CardValueI[2] and '3' picks CardSuiteI[3]. An
    /// empty string hides both images. A one-character string makes Substring throw, and a
    /// non-digit makes int.Parse throw FormatException.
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
    /// randomChip is copied into a fresh local on each pass, so each delegate captures its own
    /// value. A delegate that read i would see the shared loop variable, which equals the array
    /// length once the loop ends.
    /// </summary>
    void initRandomBetUI(Button[] randButtons, int[] secRandBetChips,int section)
    {
        for (int i = 0; i < randButtons.Length; i++)
        {
            int randomChip = secRandBetChips[i];
            randButtons[i].onClick.AddListener(delegate ()
            {
                RandBet(section,randomChip);
            });
        }
    }

    public void ClearGroupButtonValue()
    {
        // FindObjectsOfType returns only active objects, so group buttons on inactive objects are
        // not cleared.
        foreach (GroupButtonJJ groupButton in FindObjectsOfType<GroupButtonJJ>())
        {
            groupButton.clearV();
        }
    }

    /// <summary>
    /// Like ClearGroupButtonValue, this reaches only active GroupButtonJJ objects.
    /// </summary>
    public void UpdateTotalBalanceGroup()
    {
        foreach (GroupButtonJJ groupButton in FindObjectsOfType<GroupButtonJJ>())
        {
            groupButton.UpdateTotalAmount();
        }
    }

    public void UpdateBalance(string data)
    {
    }

    public void RandBet(int section,int randomChip)
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_JJ);
        // GenRandomBet reports failures through OnError. Its returned enum decides below whether
        // the insufficient-points warning appears.
        GameController.RandomBet isRandPossible = GameController.Instance.GenRandomBet(section,randomChip, OnError);
        bool placed = false, dialogPopup = false;
        switch (isRandPossible)
        {
            case GameController.RandomBet.FULL:
                {
                    placed = true;
                    break;
                }
            case GameController.RandomBet.PARTIAL:
                {
                    placed = true;
                        dialogPopup = true;
                    break;
                }
            case GameController.RandomBet.NONE:
                    {
                        dialogPopup = false;
                        placed = false;
                        break;
                    }
        }

        // The warning shows for NONE (not placed) and for PARTIAL (dialogPopup), but not for FULL, so
        // a partly placed random bet still tells the player points ran out.
        if (!placed || dialogPopup)
        {
            Debug.Log("show warning");
            // The alert appears only while UIManager has a game reference. Otherwise the warning
            // is just logged.
            if (UIManager.Instance.game != null)
            {
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
                UIManager.Instance.Blink();
            }
        }
    }

    public void OnClearLeftRandom()
    {
        foreach (Button randButton in secLeftRandom)
        {
            randButton.GetComponent<Image>().sprite = randSpritesDisabled;
        }
    }

    /// <summary>
    /// MaxLimitReachedException gets its own message. Every other exception type, whatever its
    /// cause, is shown as not enough points.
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
    /// Seat objects are looked up by their GameObject name. GameObject.Find returns null when no
    /// active object has that name.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        return GameObject.Find(seatNo);
    }

    /// <summary>
    /// Takes the first two characters of number, as in "23", and finds the seat object named "23".
    /// It gives that seat's second child the winSprite and plays its animation. If no active seat
    /// has that name, seat is null and the next line throws. Both the win and the no-win paths end
    /// the spin: ButtonBlocker2 is hidden, Info is enabled again, and isWheelSpinning is cleared.
    /// </summary>
    public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        singleBetWinChips = 0;
        totalBetWinChips = 0;

        string num1 = number.Substring(0, 1);
        string num2 = number.Substring(1, 1);

        GameController gc = GameController.Instance;
        bool single = false, doubles = false;
        foreach (KeyValuePair<string, int> seatNum in gc.seatBetDict)
        {
            doubles |= (seatNum.Key.Equals(num2));
            single |= (seatNum.Key.Equals(num1));
        }

        GameObject seat = GameObject.Find(num1 + num2);
        seat.transform.GetChild(1).GetComponent<Image>().sprite = winSprite;
        seat.transform.GetChild(1).GetComponent<SpriteChangeJJ>().PlayAnimation();
        totalBetWinChips = totalWin;
        AudioManager.Instance.wheelSpinSound.Stop();
        // A positive total win shows YOU_WIN, applies the win styling and replays the start panel
        // animation. Zero or a negative value shows PLACE_YOUR_BETS instead.
        if (totalWin>0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            SwitchSpritePlayWin(true);
            AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_JJ);
            UIManager.Instance.Blink();
            ShowStartAnimPanel();
        }
        else
        {
            AudioManager.Instance.wheelSpinSound.Stop();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_WIN_JJ);
            UpdateStatusMsg(Constants.PLACE_YOUR_BETS);
        }
        ButtonBlocker2.gameObject.SetActive(false);
        EnablePlayButton(UIManager.ButtonType.INFO, true);
        UIManager.Instance.isWheelSpinning = false;
    }

    /// <summary>
    /// true swaps in the won background with a black tint and green text, and shows both win
    /// labels. false restores the normal look but leaves the labels visible; EnableWinLabel hides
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
    /// Must be started with StartCoroutine. It waits three seconds of scaled time before calling
    /// ShowWinDialog.
    /// </summary>
    IEnumerator winHighLight()
    {
        yield return new WaitForSeconds(3);
        ShowWinDialog();
    }

    public void ShowWinDialog()
    {

    }

    public void CloseWinDialog()
    {

    }

    void ShowStartAnimPanel()
    {
        starAnimPanel.SetActive(true);
        starAnimPanel.GetComponent<Animator>().Play("StartPanelAnim");
        // Called both at startup and on every win; the panel hides 5 seconds after the latest call.
        CancelInvoke("DisableStartAnimPanel");
        Invoke("DisableStartAnimPanel", 5f);
    }

    /// <summary>
    /// Called only by name through Invoke in ShowStartAnimPanel, so renaming it means changing that
    /// string too.
    /// </summary>
    void DisableStartAnimPanel()
    {
        starAnimPanel.SetActive(false);
    }

    /// <summary>
    /// Enabling a button swaps in BtnEnabled, but disabling only clears interactable and keeps the
    /// current sprite. Repeat and Remove share one slot: enabling Repeat hides Remove, and enabling
    /// Remove hides Repeat. Info never has its sprite changed.
    /// </summary>
    public void EnablePlayButton(UIManager.ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            case UIManager.ButtonType.CLEAR:
                {
                    if (enable)
                    {
                        clearBtn.GetComponent<Image>().sprite = BtnEnabled;
                    }
                    clearBtn.interactable = enable;
                    break;
                }
            case UIManager.ButtonType.DOUBLE:
                {
                    if (enable)
                    {
                        doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
                    }
                    doubleUpBtn.interactable = enable;
                    break;
                }
            case UIManager.ButtonType.INFO:
                {
                    infoBtn.interactable = enable;
                    break;
                }
            case UIManager.ButtonType.REPEAT:
                {
                    if (enable)
                    {
                        rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
                        SwitchDoubleBtn(false);
                    }
                    rebetBtn.interactable = enable;
                    break;
                }
            case UIManager.ButtonType.REMOVE:
                {
                    if (enable)
                    {
                        RemoveBtn.GetComponent<Image>().sprite = BtnEnabled;
                        SwitchDoubleBtn(true);
                    }
                    RemoveBtn.interactable = enable;
                    break;
                }
        }
    }

    /// <summary>
    /// Hiding also blanks both texts, so an old amount cannot flash up when the labels are shown
    /// again.
    /// </summary>
    public void EnableWinLabel(bool enable)
    {
        if (!enable)
        {
            winTxt0.text = "";
            winTxt1.text = "";
        }
        winTxt0.gameObject.SetActive(enable);
        winTxt1.gameObject.SetActive(enable);
    }

    public void EnableScoreAnim()
    {

    }

    /// <summary>
    /// Only two-character data is drawn, and only when there is more than one history row. index is
    /// not checked against gamePlayHis. Bonus 0 and bonus 1 both use powerValSprite[0], and any
    /// higher bonus n uses n - 1, so bonus 3 uses index 2.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus, string dTime)
    {
        if (data.Length == 2)
        {
            int cardNumber = int.Parse(data.Substring(0, 1));
            int cardSuite = int.Parse(data.Substring(1, 1));
            if (gamePlayHis.Length > 1)
            {
                gamePlayHis[index].GetChild(0).GetChild(0).GetComponent<Image>().sprite = CardValueI[cardNumber];
                gamePlayHis[index].GetChild(0).GetChild(1).GetComponent<Image>().sprite = CardSuiteI[cardSuite];
                gamePlayHis[index].GetChild(0).GetChild(2).GetComponent<Text>().text = dTime;
                gamePlayHis[index].transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = powerValSprite[bonus == 0 ? 0 : bonus - 1];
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
    /// Finds GameController on the object named "Main Camera" instead of using
    /// GameController.Instance. Unlike rebet and double, clear passes no error callback.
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
    /// Turning off the chip highlight shows that no chip is selected while remove mode is on.
    /// </summary>
    public void RemoveBtnPressed()
    {
        RemoveMode = true;
        RemoveBtn.interactable = false;
        chipHighlight.gameObject.SetActive(false);
    }
    public void MuteBtnPressed(bool mute)
    {
    }
    /// <summary>
    /// true shows Remove and false shows Rebet. Exactly one of the two is visible after each call.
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
    /// Fills the dial for a 90-second round as (90 - timer) / 90. For example, timer 30 gives 60 /
    /// 90 ≈ 0.67, timer 0 gives a full dial, and timer 90 gives an empty one. Image.fillAmount
    /// clamps values outside the 0 to 1 range.
    /// </summary>
    public void UpdateImageTimer(float timer)
    {
        var value = 90 - timer;
        timerBg.fillAmount = value / 90;
    }

    public void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;
        // The latest message hides after its full 3 seconds; an earlier pending hide is dropped.
        CancelInvoke("hideMsg");
        Invoke("hideMsg", 3f);
    }

    /// <summary>
    /// Called only by name through Invoke in UpdateStatusMsg, so the string must change with any
    /// rename.
    /// </summary>
    void hideMsg()
    {
        txtMsg.text = "";
    }

    /// <summary>
    /// Hands game closing to GameManager. Nothing in this class is torn down here.
    /// </summary>
    public void Quit()
    {
        GameManager.Instance.closeGameRequest();
    }

}
