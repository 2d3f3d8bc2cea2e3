/*
 * Holds the roulette table's scene references and drives its screen state. Init wires the clear,
 * repeat, double, info, refresh, exit, mute and remove buttons. Other methods update the result,
 * history, balance, timer, win and status displays. Result numbers arrive as strings, with "37"
 * shown as "00", and are coloured by membership in the red, black and green ID arrays. Clear,
 * repeat and double requests go to the GameController on the object named "Main Camera". Timed
 * hides use Invoke with method names as strings, so those names must match the methods.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static ButtonConnecter;
using Aptitude;
using System.Linq;

public class GameR : MonoBehaviour
{
    public bool wheelSpinning = false;

    /// <summary>
    /// Membership in these arrays sets display colours. Red numbers show red, black numbers show
    /// yellow, and 0 or 00 show green.
    /// </summary>
    public string[] redButtonID = { "1", "3", "5", "7", "9", "12", "14", "16", "18", "19", "21", "23", "25", "27", "30", "32", "34", "36" };
    public string[] blackButtonID = { "2", "4", "6", "8", "10", "11", "13", "15", "17", "20", "22", "24", "26", "28", "29", "31", "33", "35" };
    public string[] greenButtonID = { "0", "00" };
    public Sprite[] powerSpinImages;
    public Image powerspinImage;
    public Image powerspinImageW;
    
    public Sprite[] winImages;
    public Image winNumberI;

    public Text version;
    public Button[] BetButtons;
    public GameObject[] selectedChip;
    public GameObject betChipPrefab;
    public GameObject wheelBetChipPrefab;
    public Text WinNumber;
    public Text txtRoomID;
    public Text TimerTxt0;
    public Text TimerTxt1;
    public Text txtMsg;
    public Text txtInPlay0;
    public Text txtInPlay1;
    public float SpinTime = 15f;
    public Text Result;
    public Text balanceTxt0;
    public Text balanceTxt1;

    public Text splitIndicator;

    [Header("Bet Button Container")]
    public Transform leftButtonContainer;
    public Transform midButtonContainer;
    public Transform rightButtonContainer;

    [Space]
    public Button clearBtn;
    public Button repeatBtn;
    public Button doubleBtn;
    public Button infoBtn;
    public Button refreshBtn;
    public Button exitBtn;
    public Button muteBtn;
    public Button removeBtn;
    public Sprite muteEnabled;
    public Sprite muteDisabled;


    public Transform chipHightLight;


    public bool RemoveMode { get; set; }

    public bool startG { get; set; }

    public bool MuteB = false;
    /// <summary>
    /// Each history row expects child 0 to be the bonus image, child 1 the number text and child 2
    /// the time text.
    /// </summary>
    public Transform[] gamePlayHis;
    public Text[] gamePlayHisW;
    public Image TimerImage;
    public Image TimerImage1;
    public Sprite red;
    public Sprite green;
    public Sprite yellow;
    


    public GameObject wheel;

    public GameObject infoPanel;
    public GameObject winMarker;
    public GameObject instructionPanel;
    public Image ButtonBlocker;


    public Text winText0;
    public Text winText1;


    public float GameTimer;

    public Transform targetPos;

    public GameObject wheelPanel;
    

    public WindialogR winDialog;
    public GameObject starAnimPanel;

    public Image wheelResultImg;
    public Text wheelResultTxt;

    public void OpenPanel(bool open)
    {
        Debug.Log("Wheell panel " + open);
        // Any running tween on the panel is cancelled first, so an open and a close never move it
        // at the same time.
        LeanTween.cancel(wheelPanel);
        if (open)
        {
            DisableWheelResult();
            HidePowerImg();
            EnableWinLabel(false);
            wheelPanel.GetComponent<CanvasGroup>().alpha = 1;
            LeanTween.cancel(wheelPanel);
            // Opening slides the panel to local x 0 and makes it visible. Closing slides it to
            // -3000 and sets alpha to 0 only once the slide completes. Both paths then snap the
            // exact end position.
            LeanTween.moveLocalX(wheelPanel, 0, 1f).setOnComplete(() => {
                LeanTween.cancel(wheelPanel);
                wheelPanel.transform.localPosition = new Vector3(0, 0, 0);
                

            });
            LeanTween.moveLocalX(wheelPanel, 0, 1);
        }
        else
        {
            LeanTween.cancel(wheelPanel);
            LeanTween.moveLocalX(wheelPanel, -3000, 1f).setOnComplete(() => {
                wheelPanel.GetComponent<CanvasGroup>().alpha = 0;
                LeanTween.cancel(wheelPanel);
                wheelPanel.transform.localPosition = new Vector3(-3000, 0, 0);
            });
        }


    }

    public void UpdateDrawTime(string data)
    {
        if(data!=null && data!="" && data.Contains(" "))
        {
            string[] dataArray = data.Split(' ');
            string[] time = data.Split(':');

        }
        
    }

    public void Quit()
    {
        GameManager.Instance.closeGameRequest();
    }

    
    

    /// <summary>
    /// Zeroes the in-play amount, wires every button listener and starts with the first chip in
    /// selectedChip as the current chip. Double, clear, repeat and remove begin disabled because no
    /// bets exist yet.
    /// </summary>
    public void Init()
    {
        HidePowerImg();
        GameController.Instance.inPlay = 0;
        winMarker.SetActive(false);
        version.text = "V " + Application.version;
        clearBtn.onClick.AddListener(()=> {
            ClearBtnPressed();
            
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_RT);

        });
        repeatBtn.onClick.AddListener(() => { RepeatBtnPressed();
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_RT);
        });
        doubleBtn.onClick.AddListener(() => { DoubleBtnPressed();
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_RT);
        });
        infoBtn.onClick.AddListener(() => { InfoBtnPressed();
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_RT);
        });
        refreshBtn.onClick.AddListener(() => { RefreshBtnPressed();
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_RT);
        });
        exitBtn.onClick.AddListener(Quit);
        // The mute sprite is set from UIManager's flag before the mute listener is added, so the
        // icon matches the saved state.
        MuteButtonPressed(UIManager.Instance.muteB);
        muteBtn.onClick.AddListener(GameManager.Instance.Mute);
        removeBtn.onClick.AddListener(()=> { 
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_RT);
            RemoveBtnPressed(); });
        instructionPanel.SetActive(false);
        GameController.Instance.curChip = selectedChip[0].GetComponent<HoverButton>().chips;
        EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
        EnablePlayButton(UIManager.ButtonType.CLEAR, false);
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        EnablePlayButton(UIManager.ButtonType.REMOVE, false);
        MuteB = true;
        infoPanel.SetActive(false);
        wheel.GetComponent<WheelR1>().ball.gameObject.SetActive(false);
        winDialog.gameObject.SetActive(false);



    }


    public void ClearBtnPressed()
    {
        GameObject.Find("Main Camera").GetComponent<GameController>().SendClearRequest();
    }

    public void RefreshBtnPressed()
    {
    }

    /// <summary>
    /// A muted state shows the muteDisabled sprite, and an unmuted state shows muteEnabled.
    /// </summary>
    public void MuteButtonPressed(bool mute)
    {
        if (mute)
        {
            muteBtn.GetComponent<Image>().sprite = muteDisabled;
        }
        else
        {
            muteBtn.GetComponent<Image>().sprite = muteEnabled;
        }

    }

    /// <summary>
    /// Double and repeat share one slot, and each call leaves exactly one of them active.
    /// </summary>
    public void SwitchDoubleBtn(bool switchs)
    {
        if (switchs)
        {
            doubleBtn.gameObject.SetActive(true);
            repeatBtn.gameObject.SetActive(false);
        }
        else
        {
            doubleBtn.gameObject.SetActive(false);
            repeatBtn.gameObject.SetActive(true);
        }
    }

    public void SplitIndicatorTxtUpdate(string data)
    {
        splitIndicator.text = data;
    }

    public void InfoBtnPressed()
    {
        UIManager.Instance.OnInfoPressed();
    }



    public void RepeatBtnPressed()
    {
        GameObject.Find("Main Camera").GetComponent<GameController>().SendRebetRequest(OnError);
    }

    public void DoubleBtnPressed()
    {
        GameObject.Find("Main Camera").GetComponent<GameController>().SendDoubleRequest(OnError);
    }

    /// <summary>
    /// A disabled button also has its first child's image tinted grey at 178/255, about 0.7 of
    /// white. INFO only toggles interactable, and types not listed are ignored.
    /// </summary>
    public void EnablePlayButton(UIManager.ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            case UIManager.ButtonType.CLEAR:
                clearBtn.interactable = enable;
                clearBtn.transform.GetChild(0).GetComponent<Image>().color = enable ? Color.white : new Color(178f / 255f, 178f / 255f, 178f / 255f); ;
                break;

            case UIManager.ButtonType.DOUBLE:
                doubleBtn.interactable = enable;
                doubleBtn.transform.GetChild(0).GetComponent<Image>().color = enable ? Color.white : new Color(178f / 255f, 178f / 255f, 178f / 255f);
                break;

            case UIManager.ButtonType.REPEAT:
                repeatBtn.interactable = enable;
                repeatBtn.transform.GetChild(0).GetComponent<Image>().color = enable ? Color.white : new Color(178f / 255f, 178f / 255f, 178f / 255f);
                break;
            case UIManager.ButtonType.INFO:
                infoBtn.interactable = enable;
                break;
            case UIManager.ButtonType.REMOVE:
                removeBtn.interactable = enable;
                removeBtn.transform.GetChild(0).GetComponent<Image>().color = enable ? Color.white : new Color(178f / 255f, 178f / 255f, 178f / 255f);
                break;

        }
    }

    /// <summary>
    /// The remove button disables itself while remove mode is on, and the chip-selection highlight
    /// is hidden.
    /// </summary>
    public void RemoveBtnPressed()
    {

        RemoveMode = true;
        removeBtn.interactable = false;
        chipHightLight.gameObject.SetActive(false);
    }




    /// <summary>
    /// Every failure from repeat or double shows the not-enough-points message, whatever the
    /// exception type.
    /// </summary>
    private void OnError(Exception obj)
    {
        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
    }






    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int tripleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }

    /// <summary>
    /// Ends the spin state and stops the spin sound. The number is only logged. A positive total
    /// win is written to both win labels and triggers the win sound, the blink and the star
    /// animation. A zero or negative win blanks the labels and plays the no-win sound.
    /// </summary>
    public void HighLightWonNumber(string number,int totalWin)
    {
        wheelSpinning = false;
        totalBetWinChips = 0;
        Debug.Log(number);
        AudioManager.Instance.wheelSpinSound.Stop();

        totalBetWinChips = totalWin;
        EnablePlayButton(UIManager.ButtonType.INFO, true);
        if (totalBetWinChips > 0)
        {
            winText0.text = totalBetWinChips.ToString();
            winText1.text = totalBetWinChips.ToString();
            
            AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_RT);
              UIManager.Instance.Blink();
            ShowStartAnimPanel();
        }
        else
        {
            winText0.text ="";
            winText1.text = "";
            AudioManager.Instance.wheelSpinSound.Stop();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_WIN_RT);
        }

    }




    /// <summary>
    /// Maps the count of numbers a bet covers to its payout multiple. For example, 4 numbers give 8
    /// and 18 give 1. Counts not listed give 0.
    /// </summary>
    int winPrizes(int length)
    {
        int prize = 0;
        switch (length)
        {
            case 1:
                prize = 35;
                break;
            case 2:
                prize = 17;
                break;
            case 3:
                prize = 11;
                break;
            case 4:
                prize = 8;
                break;
            case 5:
                prize = 6;
                break;
            case 6:
                prize = 5;
                break;
            case 12:
                prize = 2;
                break;
            case 18:
                prize = 1;
                break;

        }

        return prize;
    }



    internal void UpdatePowerSpinImg(int powerBonus)
    {

        // Only bonuses above 1 show the images, using sprite index bonus - 1. For example, bonus 3
        // uses powerSpinImages[2]. Bonus 0 or 1 leaves both images unchanged.
        if (powerBonus > 1)
        {
            powerspinImage.gameObject.SetActive(true);
            powerspinImageW.gameObject.SetActive(true);
            powerspinImage.sprite = powerSpinImages[powerBonus == 0 ? 0 : powerBonus - 1];
            powerspinImageW.sprite = powerSpinImages[powerBonus == 0 ? 0 : powerBonus - 1];
        }
        
    }

    public void HidePowerImg()
    {
        powerspinImage.gameObject.SetActive(false);
        powerspinImageW.gameObject.SetActive(false);
    }

    public void UpdateResultWheel(string data)
    {
        wheelResultImg.gameObject.SetActive(true);
        if (data == "37")
        {
           data = "00";
        }
        // The checks run in order: black, then red, then green. A value in none of the arrays
        // keeps the image's previous colour.
        for (int i = 0; i < blackButtonID.Length; i++)
        {
            if (data == blackButtonID[i])
            {
                wheelResultImg.color = Color.yellow;
            }
        }

        for (int i = 0; i < redButtonID.Length; i++)
        {
            if (data == redButtonID[i])
            {
                wheelResultImg.color = Color.red;
            }
        }
        if (data == "0" || data == "00")
        {
            wheelResultImg.color = Color.green;
        }
        wheelResultTxt.color = Color.black;
        wheelResultTxt.text = data;


    }

    public void DisableWheelResult()
    {
        wheelResultImg.gameObject.SetActive(false);
    }

    /// <summary>
    /// index selects the row in gamePlayHis. Bonus 0 and bonus 1 both map to sprite 0, and bonus n
    /// above 1 maps to sprite n - 1.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data,int bonus,string dTime)
    {
        if (data == "37")
        {
            data = "00";
        }
        for (int i = 0; i < blackButtonID.Length; i++)
        {
            if (data == blackButtonID[i])
            {
                gamePlayHis[index].GetChild(1).GetComponent<Text>().color = Color.yellow;
            }
        }

        for (int i = 0; i < redButtonID.Length; i++)
        {
            if (data == redButtonID[i])
            {
                gamePlayHis[index].GetChild(1).GetComponent<Text>().color = Color.red;
            }
        }
        if (data == "0" || data == "00")
        {
            gamePlayHis[index].GetChild(1).GetComponent<Text>().color = Color.green;
        }
        gamePlayHis[index].GetChild(1).GetComponent<Text>().text = data;
        gamePlayHis[index].GetChild(2).GetComponent<Text>().text = dTime;
        gamePlayHis[index].GetChild(0).GetComponent<Image>().sprite=powerSpinImages[bonus == 0 ? 0 : bonus - 1];
    }

    public void UpdateBalance(string balance)
    {
        balanceTxt0.text = balance;
        balanceTxt1.text = balance;
    }


    public void EnableWinLabel(bool enable)
    {
        winText0.enabled = enable;
        winText1.enabled = enable;
    }

    /// <summary>
    /// Takes the codes "g", "r" and "y" and sets the same sprite on both timer images. Any other
    /// code leaves them unchanged.
    /// </summary>
    public void TimerProgress(string col)
    {
        switch (col)
        {
            case "g":
                TimerImage.sprite = green;
                TimerImage1.sprite = green;
                break;

            case "r":
                TimerImage.sprite = red;
                TimerImage1.sprite = red;
                break;
            case "y":
                TimerImage.sprite = yellow;
                TimerImage1.sprite = yellow;
                break;
        }
    }

    /// <summary>
    /// Every status message also shows the instruction panel, which closes by itself after three
    /// seconds.
    /// </summary>
    public void UpdateStatusMsg(string data)
    {
        txtMsg.text = data;
        ShowInstructionPanel();

    }

    

    void ShowStartAnimPanel()
    {
        starAnimPanel.SetActive(true);
        starAnimPanel.GetComponent<Animator>().Play("StartPanelAnim");
        // The star panel hides five seconds after a win starts it.
        Invoke("DisableStartAnimPanel", 5f);
    }

    void DisableStartAnimPanel()
    {
        starAnimPanel.SetActive(false);
    }

    public void ShowWindialog(string win)
    {
    }

    void DisableWinD()
    {
        winDialog.gameObject.SetActive(false);
    }
    void ShowInstructionPanel()
    {
        instructionPanel.SetActive(true);
        // Cancelling the pending hide restarts the three-second window, so a new message gets the
        // full time. For example, messages at 0 s and 2 s keep the panel open until 5 s.
        CancelInvoke("hideIns");
        Invoke("hideIns", 3f);
    }



    void hideIns()
    {
        instructionPanel.SetActive(false);
    }

    /// <summary>
    /// Moving the highlight under the chip's parent and copying the chip's local position places it
    /// over the chip in the same coordinate space.
    /// </summary>
    public void SetChipHighLightPos(Transform chip)
    {
        chipHightLight.SetParent(chip.parent);
        chipHightLight.localPosition = chip.localPosition;
    }

}
