/*
 * Runs a betting screen with three wheels. Init builds the single, double and triple grids of bet
 * slots, wires the play buttons and random-bet buttons, and looks up the three wheel controllers.
 * Player actions go to GameController, and any errors come back through OnError to the status line
 * and alert dialog. After a spin, HighlightWonNumber stores the win for each section, plays win or
 * no-win feedback, and unlocks the info button. All status messages share one timed clear, and
 * PayslipSlot is a serializable record of a seat, its chip amount and its prize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start does not call Init. The slot grids, button listeners, wheel references and winDialog
/// therefore exist only after Init has run.
/// </summary>
public class Game : MonoBehaviour
{
    /// <summary>
    /// redImg and greenImg are the two colours laid out by the three Init*Container methods.
    /// </summary>
    public Sprite redImg, greenImg, redSelectedImg, greenSelectedImg;
    public GameObject singleBetSlotPrefab;
    public GameObject doubleBetSlotPrefab;
    public GameObject tripleBetSlotPrefab;
    public GameObject rightPanel;

    public GameObject betSlotInfoLayer;

    public GameObject singleBetContainer;
    public GameObject doubleBetContainer;
    public GameObject tripleBetContainer;

    public Sprite randSpritesDisabled;
    public Sprite randSpritesEnabled;

    public Button clearBtn;
    public Button rebetBtn;
    public Button infoBtn;

    public Button doubleUpBtn;
    public Button RemoveBtn;

    public Sprite clearBtnEnabled;
    public Sprite rebetBtnEnabled;
    public Sprite infoBtnEnabled;
    public Sprite doubleUpBtnEnabled;

    public Sprite removeEnabled;


    /// <summary>
    /// Button i in this array places a random bet of sec2RandBetChips[i] in section 2. The array
    /// must be no longer than that table, or initRandomBetUI throws IndexOutOfRangeException.
    /// </summary>
    public Button[] secLeftRandom;
    public Button[] secRightRandom;
    private int[] sec2RandBetChips = { 5, 10, 15, 20, 25, 50, 75 };

    /// <summary>
    /// This is the chip table for secRightRandom and section 3, matched to the buttons by index in
    /// the same way.
    /// </summary>
    private int[] sec3RandBetChips = { 5, 10, 15, 20, 25, 50, 100 };

    public GameObject wheel;

    /// <summary>
    /// Init assigns the same object as winDialogPrefab here, and OnDestroy destroys it.
    /// </summary>
    public GameObject winDialog { get; set; }

    public Text winTxt;
    public GameObject highlight;

    public Text txtInPlay;
    public Text txtTimer;
    public Text txtMsg;
    public Text txtRoomID;
    public Image ButtonBlocker;
    public Image ButtonBlocker2;
    public Text gameBalTxt;

    public GameObject centreImage;
    public Text Result;
    public Text[] gamePlayHis;
    public Text[] spinTimeTxt;
    public Image[] bonusHisImg;
    public Sprite[] powerValSprite;

    public GameObject[] selectedChip;
    public GameObject chipHighLight;

    [HideInInspector]
    public GameObject spinWheelCtrl;
    [HideInInspector]
    public SpinWheelnew spinScriptCS;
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
    public Text gameVersion;

    public GameObject starAnimPanel;

    public GameObject coinAnim;

    /// <summary>
    /// RemoveBtnPressed sets this to true, and nothing in this class sets it back to false.
    /// </summary>
    public bool RemoveMode;

    public void UpdateGameVersion()
    {
       
        gameVersion.text = "V " + Application.version;
        
    }

    void Start()
    {
        // The version label is hidden, but its text is still filled in, so showing it later
        // displays the right version.
        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
        UIManager.Instance.FirstGame = true;
        EnableWinLabel(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Both texts are rebuilt every frame from the local clock. The time uses a 12-hour format
        // with an AM/PM marker.
        currentDate.text = System.DateTime.Now.ToString("dd-MM-yyyy");
        currentTime.text = System.DateTime.Now.ToString("hh:mm:ss tt");

    }

    /// <summary>
    /// Each call adds one more listener to every button. Calling it twice would make every click
    /// run its action twice, so it should run once per screen.
    /// </summary>
    public void Init()
    {
        coinAnim.SetActive(false);
        InitSingleBetContainer();
        InitDoubleBetContainer();
        InitTripleBetContainer();

        // This syncs the mute icon with the stored mute state before the button gets its listener.
        MuteButtonPressed(UIManager.Instance.muteB);
        muteButton.onClick.AddListener(() =>
        {
            GameManager.Instance.Mute();
        });
        infoPanel.SetActive(false);

        clearBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_TC);
            ClearBtnPressed();
        });

        rebetBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_TC);
            RepeatBtnPressed();
        });

        doubleUpBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_TC);
            DoubleBtnPressed();
        });

        infoBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_TC);
            InfoBtnPressed();
        });

        RemoveBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_TC);
            RemoveBtnPressed();
        });

        // All four action buttons start locked. Only EnablePlayButton turns them on again, with
        // their enabled sprites.
        clearBtn.interactable = false;
        rebetBtn.interactable = false;
        doubleUpBtn.interactable = false;
        RemoveBtn.interactable = false;
        highlight.SetActive(false);

        // The left random buttons bet in section 2 and the right ones in section 3. The section
        // number decides which row RandBet resets.
        initRandomBetUI(secLeftRandom, sec2RandBetChips, 2);
        initRandomBetUI(secRightRandom, sec3RandBetChips, 3);

        // The first chip starts selected and enlarged by 1.2, and its chip value becomes
        // GameController's current chip.
        selectedChip[0].GetComponent<HoverButton>().selected = true;
        selectedChip[0].transform.localScale = new Vector3(1.2f, 1.2f, 1f);

        GameController.Instance.curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        frameSparkle.Play("FrameWinIdle");
        highlightAnimator.Play("HighLightSparkleIdle");

        // Transform.Find matches on child names. If a wheel child is renamed, .gameObject throws
        // NullReferenceException here.
        spinWheelCtrl = wheel.transform.Find("outerWheel").gameObject;
        spinScriptCS = (SpinWheelnew)spinWheelCtrl.GetComponent(typeof(SpinWheelnew));
        spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
        spinScriptCS2 = (SpinWheelnew)spinWheelCtrl2.GetComponent(typeof(SpinWheelnew));
        spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
        spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

        // The dialog is moved under betSlotInfoLayer and hidden. The 2X dialog is hidden as well,
        // so neither shows before a win.
        winDialog = winDialogPrefab;
        winDialog.GetComponent<WinDialog>().EnableDialog(false);
        winDialog.transform.SetParent(betSlotInfoLayer.transform);

        // At start the double-up button is shown and the rebet button is hidden.
        SwitchDoubleBtn(true);

        windialog2X.GetComponent<WindialogSTW>().EnableDialog(false);

    }



   
    /// <summary>
    /// i, the chip and the button are copied into locals inside the loop. Each lambda then captures
    /// its own values; capturing the shared loop variable would make every button read its final
    /// value.
    /// </summary>
    private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int i = 0; i < (randButtons.Length); i++)
        {
            int randomChip = secRandBetChips[i];
            Button randButton = randButtons[i];
            randButtons[i].onClick.AddListener(() =>
            {
                RandBet(section, randomChip, randButton);
            });
        }
    }

    public void UpdateDrawTime(String data)
    {
        if (data != null && data != "")
        {

        }

    }

    /// <summary>
    /// GameController gives back one of three results. FULL highlights the pressed button after
    /// resetting its row. PARTIAL does the same and also shows the warning. NONE shows only the
    /// warning. Errors raised during the bet arrive through OnError.
    /// </summary>
    public void RandBet(int section, int randomChip, Button button)
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_TC);

        GameController.RandomBet generated = GameController.Instance.GenRandomBet(section, randomChip, OnError);
        bool ok = false;
        bool areTokensRemaining = false;
        switch (generated)
        {
            case GameController.RandomBet.FULL:
                ok = true;
                break;
            case GameController.RandomBet.PARTIAL:
                ok = true;
                areTokensRemaining = true;
                break;
            case GameController.RandomBet.NONE:
                ok = false;
                break;
        }
        if (ok)
        {
            // The section number picks the row to reset. For example, section 2 resets every left
            // button, and then only the pressed one gets the enabled sprite.
            if (section == 2)
            {
                OnClearLeftRandom();
            }
            else
            {
                OnClearRightRandom();
            }
            button.GetComponent<Image>().sprite = randSpritesEnabled;
        }
        // The warning shows for NONE (ok is false) and for PARTIAL (tokens remain).
        if (!ok | areTokensRemaining)
        {
            Debug.Log("show warning");
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            UIManager.Instance.Blink();
        }
    }

    /// <summary>
    /// This handler is given to GameController for random, rebet and double requests.
    /// MaxLimitReachedException shows the limit message, and every other exception is reported as
    /// not enough points.
    /// </summary>
    public void OnError(Exception e)
    {
        if (e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.Blink();
        }else
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.SetActive(true);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            UIManager.Instance.Blink();
        }
       
        
      
    }


    /// <summary>
    /// Sets every button in the section-2 row back to the disabled sprite.
    /// </summary>
    public void OnClearLeftRandom()
    {
        foreach (Button button in secLeftRandom)
        {
            button.GetComponent<Image>().sprite = randSpritesDisabled;
        }
    }

    /// <summary>
    /// Sets every button in the section-3 row back to the disabled sprite.
    /// </summary>
    public void OnClearRightRandom()
    {
        int i = 0;
        foreach (Button button in secRightRandom)
        {
            button.GetComponent<Image>().sprite = randSpritesDisabled;
            if (i == 6)
            {
                button.GetComponent<Image>().sprite = randSpritesDisabled;
            }
            i++;
        }
    }

    /// <summary>
    /// Replaces the grid with ten slots named "0" to "9". Unity's Destroy takes effect at the end
    /// of the frame, so the old slots stay findable by name until then.
    /// </summary>
    public void InitSingleBetContainer()
    {
        foreach (Transform child in singleBetContainer.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        string colour = "";
        for (int i = 0; i < 10; ++i)
        {
            // The colour flag flips every two slots, so each pair swaps its order. Tracing it
            // gives 0 green, 1 red, 2 red, 3 green, 4 green, 5 red, 6 red, 7 green, 8 green, 9
            // red.
            if ((i % 2) == 0)
            {
                colour = (colour == "") ? "red" : "";
            }

            GameObject instObj = GameObject.Instantiate(singleBetSlotPrefab);
            instObj.transform.SetParent(singleBetContainer.transform);
            instObj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            if (colour == "")
            {
                if ((i % 2) == 0)
                {
                    instObj.GetComponent<UISetup>().redBtn = true;
                    instObj.GetComponent<Image>().sprite = redImg;
                }
                else
                {
                    instObj.GetComponent<Image>().sprite = greenImg;
                }
            }
            else if ((i % 2) == 0)
            {
                instObj.GetComponent<Image>().sprite = greenImg;
            }
            else
            {
                instObj.GetComponent<UISetup>().redBtn = true;
                instObj.GetComponent<Image>().sprite = redImg;
            }
            instObj.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
            instObj.transform.GetChild(0).GetComponent<Outline>().enabled = false;
            instObj.name = i.ToString();
        }

    }

    /// <summary>
    /// Builds 100 slots. Their labels read "0" to "99", but their names are two-digit, so 5 becomes
    /// "05"; HighlightWonNumber relies on this when it looks up the last two digits.
    /// </summary>
    public void InitDoubleBetContainer()
    {
        foreach (Transform child in doubleBetContainer.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        string colour = "";
        for (int i = 0; i < 100; ++i)
        {
            // The flag flips every ten slots, which gives a checkerboard by rows. Row 0–9 has even
            // slots green and odd slots red, row 10–19 has them the other way round, and so on.
            if ((i % 10) == 0)
            {
                colour = (colour == "") ? "red" : "";
            }

            GameObject instObj = GameObject.Instantiate(doubleBetSlotPrefab);
            instObj.transform.SetParent(doubleBetContainer.transform);
            instObj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            if (colour == "")
            {
                if ((i % 2) == 0)
                {
                    instObj.GetComponent<UISetup>().redBtn = true;
                    instObj.GetComponent<Image>().sprite = redImg;
                }
                else
                {
                    instObj.GetComponent<Image>().sprite = greenImg;
                }
            }
            else if ((i % 2) == 0)
            {
                instObj.GetComponent<Image>().sprite = greenImg;
            }
            else
            {
                instObj.GetComponent<UISetup>().redBtn = true;
                instObj.GetComponent<Image>().sprite = redImg;
            }
            instObj.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
            instObj.transform.GetChild(0).GetComponent<Outline>().enabled = false;
            instObj.name = i.ToString("D2");
        }
    }

    

    /// <summary>
    /// Fills ten tabs with 100 slots each, 1000 in all. Each tab's frame is found as "000Pan" for
    /// tab 0 and "100Pan" to "900Pan" for the rest.
    /// </summary>
    public void InitTripleBetContainer()
    {
        for (int tabNo = 0; tabNo < 10; tabNo++)
        {
            string strTabNo = (tabNo == 0) ? "000" : (tabNo * 100).ToString();
            GameObject panelTab = tripleBetContainer.transform.Find(strTabNo+"Pan/InnerFrame").gameObject;

            // The colour flag is reset for each tab, so every tab starts with the same
            // checkerboard as the double grid.
            string colour = "";
            foreach (Transform child in panelTab.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            for (int i = 0; i < 100; ++i)
            {
                if ((i % 10) == 0)
                {
                    colour = (colour == "") ? "red" : "";
                }

                GameObject instObj = GameObject.Instantiate(tripleBetSlotPrefab);
                instObj.transform.SetParent(panelTab.transform);
                instObj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

                if (colour == "")
                {
                    if ((i % 2) == 0)
                    {
                        instObj.GetComponent<UISetup>().redBtn = true;
                        instObj.GetComponent<Image>().sprite = redImg;
                    }
                    else
                    {
                        instObj.GetComponent<Image>().sprite = greenImg;
                    }
                }
                else if ((i % 2) == 0)
                {
                    instObj.GetComponent<Image>().sprite = greenImg;
                }
                else
                {
                    instObj.GetComponent<UISetup>().redBtn = true;
                    instObj.GetComponent<Image>().sprite = redImg;
                }
                // The label shows only the last two digits, 0 to 99, while the slot name carries
                // the full three-digit seat.
                instObj.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                instObj.transform.GetChild(0).GetComponent<Outline>().enabled = false;
                // Triple slots are named by their seat, "000" to "999": tab 4 holds "400" to "499",
                // which GetSeatBySeatNo finds in the tab of the first digit.
                instObj.name = (tabNo * 100 + i).ToString("D3");
            }
        }
    }

    /// <summary>
    /// A three-character seat number uses its first digit to pick a tab and searches only that tab.
    /// For "472" that is tab 4 and "InnerFrame/472". Any other length falls back to a scene-wide
    /// GameObject.Find by name, such as "7" or "42". A non-digit first character makes
    /// Convert.ToInt32 throw FormatException.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        if (seatNo.Length == 3)
        {
            int panelId = Convert.ToInt32(seatNo.Substring(0, 1));
            return rightPanel.GetComponent<tripleNumberPanelSwitch>().GetTabById(panelId).transform.Find("InnerFrame/" + seatNo).gameObject;
        }
        return GameObject.Find(seatNo);
    }

    /// <summary>
    /// number must be at least three characters long. The three win values and the total are stored
    /// as given, and only totalWin decides between the win and no-win branches.
    /// </summary>
    public void HighlightWonNumber(String number, int totalWin,int s, int d, int t)
    {
        singleBetWinChips = 0;
        doubleBetWinChips = 0;
        tripleBetWinChips = 0;
        totalBetWinChips = 0;

        // For "472", remainPartNo is "72" and remainHundredNo is "2", which match the slot names
        // of the double and single grids.
        string remainPartNo = number.Substring(1, 2);
        string remainHundredNo = number.Substring(2, 1);

        GameObject doubleCell = doubleBetContainer.transform.Find(remainPartNo).gameObject;
        GameObject hundredsCell = singleBetContainer.transform.Find(remainHundredNo).gameObject;

        singleBetWinChips = s;
        doubleBetWinChips = d;
        tripleBetWinChips = t;
        totalBetWinChips = totalWin;

        AudioManager.Instance.wheelSpinSound.Stop();
        if (totalBetWinChips > 0)
        {
            coinAnim.SetActive(true);
            UpdateStatusMsg(Constants.YOU_WIN);
            UIManager.Instance.Blink();

            AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_TC);
            // All three coroutines start together. After a 3-second wait each one writes its
            // section's win into ButtonControl.
            StartCoroutine(winHighLight(1, singleBetWinChips.ToString()));
            StartCoroutine(winHighLight(2, doubleBetWinChips.ToString()));
            StartCoroutine(winHighLight(3, tripleBetWinChips.ToString()));
            ShowStartAnimPanel();
        }
        else
        {
            AudioManager.Instance.wheelSpinSound.Stop();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_WIN_TC);
            UpdateStatusMsg(Constants.PLACE_YOUR_BETS);
        }
        

        // Whichever branch ran, the second blocker is hidden, info is unlocked and the spinning
        // flag is cleared, so bets can be placed again.
        ButtonBlocker2.gameObject.SetActive(false);
        EnablePlayButton(UIManager.ButtonType.INFO, true);
        UIManager.Instance.isWheelSpinning = false;
    }

    /// <summary>
    /// The first wait delays the win text until the win effects have started.
    /// </summary>
    IEnumerator winHighLight(int seat, string bet)
    {
        yield return new WaitForSeconds(3f);
        buttonControl.GetComponent<ButtonControl>().UpdateWinText(seat, bet);
        yield return new WaitForSeconds(1f);



    }

    /// <summary>
    /// Invoke calls the method by its string name. Renaming DisableStartAnimPanel would leave the
    /// panel on screen with no compile error.
    /// </summary>
    void ShowStartAnimPanel()
    {
        starAnimPanel.SetActive(true);
        starAnimPanel.GetComponent<Animator>().Play("StartPanelAnim");
        Invoke("DisableStartAnimPanel", 5f);
    }

    void DisableStartAnimPanel()
    {
        starAnimPanel.SetActive(false);
    }

    /// <summary>
    /// This only schedules the close 7 seconds later; it does not show a dialog itself.
    /// </summary>
    public void ShowWinDialog()
    {
        Invoke("CloseWinDialog", 7f);


    }

    public void CloseWinDialog()
    {
        // When the power-spin value is above 1, the 2X dialog is closed instead of the normal one.
        // Either dialog shrinks to 0.1 scale over 0.4 seconds and is then disabled.
        if (Aptitude.GameController.Instance.powerSpinValue > 1)
        {
            LeanTween.scale(windialog2X, new Vector3(0.1f, 0.1f, 1.0f), 0.4f).setOnComplete(()=> {
                windialog2X.GetComponent<WindialogSTW>().EnableDialog(false);
            });
        }
        else
        {
            LeanTween.scale(winDialog, new Vector3(0.1f, 0.1f, 1.0f), 0.4f).setOnComplete(()=> {
                winDialog.GetComponent<WinDialog>().EnableDialog(false);
            });
        }

    }


    /// <summary>
    /// Enabling a button also sets its enabled sprite. Disabling only clears interactable and
    /// leaves the sprite as it is. Unknown types change nothing.
    /// </summary>
    public void EnablePlayButton(UIManager.ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            case UIManager.ButtonType.CLEAR:
               
                if (enable)
                {
                    clearBtn.GetComponent<Image>().sprite = clearBtnEnabled;
                }
                clearBtn.interactable = enable;
                
                break;
            case UIManager.ButtonType.DOUBLE:
                
                if (enable)
                {
                    doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
                }
                doubleUpBtn.interactable = enable;
                
                break;
            case UIManager.ButtonType.INFO:
                
                if (enable)
                {
                    infoBtn.GetComponent<Image>().sprite = infoBtnEnabled;
                }
                infoBtn.interactable = enable;
                
                break;
            case UIManager.ButtonType.REPEAT:
                
                if (enable)
                {
                    rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                }
                rebetBtn.interactable = enable;
                
                break;
            case UIManager.ButtonType.REMOVE:
                
                if (enable)
                {
                    RemoveBtn.GetComponent<Image>().sprite = removeEnabled;
                }
                RemoveBtn.interactable = enable;
                
                break;
            default:return;
        }

    }

    public void EnableWinLabel(bool enable)
    {
        winTxt.gameObject.SetActive(enable);
    }

    /// <summary>
    /// gamePlayHis may hold more entries than the other arrays. Only indexes 0 to 9 also get a spin
    /// time and bonus icon.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus, string dTime)
    {
        gamePlayHis[index].text = data;
        if (index < 10)
        {
            spinTimeTxt[index].text = dTime;
            // The icon shows only when bonus is above 1, and sprite index is bonus minus 1. For
            // example, bonus 3 uses powerValSprite[2]. Bonus 0 and 1 both map to index 0 but stay
            // hidden.
            bonusHisImg[index].gameObject.SetActive((bonus > 1));
            bonusHisImg[index].sprite = powerValSprite[bonus == 0 ? 0 : bonus - 1];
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

    /// <summary>
    /// Asks the GameController on the object named "Main Camera" to clear the bets. The chip
    /// highlight is shown again, which undoes RemoveBtnPressed hiding it. Rebet is offered only if
    /// an earlier bet is stored.
    /// </summary>
    public void ClearBtnPressed()
    {
        GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>().SendClearRequest();
        
        chipHighLight.SetActive(true);
        
        if(Aptitude.GameController.Instance.previousBet.Count > 0)
        {
            UIManager.Instance.game.GetComponent<Game>().EnablePlayButton(UIManager.ButtonType.REPEAT, true);
        }
    }

    public void RepeatBtnPressed()
    {
        GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>().SendRebetRequest(OnError);
    }

    public void InfoBtnPressed()
    {
        UIManager.Instance.OnInfoPressed();
    }

    public void DoubleBtnPressed()
    {
        GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>().SendDoubleRequest(OnError);
    }

    /// <summary>
    /// Enters remove mode, locks the Remove button so it cannot be pressed again, and hides the
    /// chip highlight.
    /// </summary>
    public void RemoveBtnPressed()
    {
        RemoveMode = true;
        EnablePlayButton(UIManager.ButtonType.REMOVE,false);
        chipHighLight.SetActive(false);
        
    }

  
    /// <summary>
    /// true shows the muteOff sprite and false shows muteOn.
    /// </summary>
    public void MuteButtonPressed(bool mute)
    {
        if (mute == true)
        {
            muteButton.GetComponent<Image>().sprite = muteOff;
        }
        else
        {
            muteButton.GetComponent<Image>().sprite = muteOn;
        }
    }

    /// <summary>
    /// This method and the next two pass the call straight to the ButtonControl component on
    /// buttonControl.
    /// </summary>
    public void UpdateButtonControlInplay(int Seat, int curbet, bool enable)
    {
        buttonControl.GetComponent<ButtonControl>().Inplay(Seat, curbet, enable);
    }

    public void ResetInplayBets()
    {
        buttonControl.GetComponent<ButtonControl>().ResetInplayBets();
    }

    public void CloseActiveTrays()
    {
        buttonControl.GetComponent<ButtonControl>().CloseActiveTrays();
    }

    /// <summary>
    /// Exactly one of double-up and rebet is visible: true shows double-up and false shows rebet.
    /// </summary>
    public void SwitchDoubleBtn(bool switchs)
    {
        if(switchs)
        {
            doubleUpBtn.gameObject.SetActive(true);
            rebetBtn.gameObject.SetActive(false);
        }else
        {
            doubleUpBtn.gameObject.SetActive(false);
            rebetBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// HighlightWonNumber first sets these four to zero and then to the values passed in for the
    /// latest spin.
    /// </summary>
    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int tripleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }

    /// <summary>
    /// Each call schedules its own clear after 3 seconds and cancels the earlier schedule, so a new
    /// message stays its full 3 seconds.
    /// </summary>
    public void UpdateStatusMsg(String msg)
    {
        txtMsg.text = msg;
        CancelInvoke("hideMsg");
        Invoke("hideMsg", 3.0f);
    }

    public void Quit()
    {
        GameManager.Instance.closeGameRequest();
      
    }

    /// <summary>
    /// This runs only from the delayed Invoke in UpdateStatusMsg, which calls it by its string
    /// name.
    /// </summary>
    void hideMsg()
    {
        txtMsg.text = "";
    }

    /// <summary>
    /// Destroys the dialog object that Init took from winDialogPrefab and moved under
    /// betSlotInfoLayer.
    /// </summary>
    void OnDestroy()
    {
        Destroy(winDialog);
    }

}

/// <summary>
/// Marked Serializable so Unity can serialize its public fields. The constructor only stores the
/// seat, chip amount and prize it is given.
/// </summary>
[Serializable]
public class PayslipSlot
{
    public string seat;
    public int chip;
    public int winPrize;

    public PayslipSlot(string seat, int chip, int winPrize)
    {
        this.winPrize = winPrize;
        this.chip = chip;
        this.seat = seat;
    }
}
