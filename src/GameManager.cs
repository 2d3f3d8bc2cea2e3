/*
 * Holds static lists of bet and group buttons for each game type, and exposes handlers for the
 * shared table controls. clrAction picks the list for UIManager's current game type and clears
 * each button. It then sums the stakes GameController.seatBetDict still holds for those seats, and
 * disables the clear, double and remove buttons when nothing remains. Mute, closeGameRequest and
 * Exit coordinate audio, logout and quitting through the UIManager, AudioManager, SFSConnect and
 * GameController singletons. The closingLoader coroutine steps a progress bar through randomised
 * stages.
 */
using System.Collections.Generic;
using UnityEngine;
using Aptitude;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static, so every GameManager and every caller shares one copy of each list; clrAction reads
    /// only the list or lists matching the active game type.
    /// </summary>
    public static List<UISetup> betButtonsTC = new List<UISetup>();
    public static List<Button_STW> betButtonsSTW = new List<Button_STW>();
    public static List<ButtonDC> betButtonsDC = new List<ButtonDC>();
    public static List<ButtonJJ> betButtonsJJ = new List<ButtonJJ>();
    public static List<GroupButtonJJ> groupButtonsJJ = new List<GroupButtonJJ>();
    public static List<Button52C> betButtons52C = new List<Button52C>();

    /// <summary>
    /// Within clrAction these two lists are read only in the RT1 branch, where single and group
    /// buttons are cleared together.
    /// </summary>
    public static List<BetButton> betButtonsR = new List<BetButton>();
    public static List<ButtonConnecter> groupButtonsR = new List<ButtonConnecter>();
    private static GameManager instance;
    public GameObject AlertBox;
    public Text AlertMsg;

    /// <summary>
    /// Resolves the scene's GameManager on first access and caches it; FindObjectOfType returns
    /// null when none is loaded, so callers then get null.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }

    void Start()
    {
        // The alert dialog starts hidden; Exit hides it again before logging out.
        AlertBox.SetActive(false);
    }

    public void clrAction()
    {
        // Stakes are summed after each item.clear() call, so the total reflects what
        // GameController still records for each seat once its button has cleared; zero or less
        // means the table is empty.
        int total = 0;
        GameController gameController = GameController.Instance;
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TRIPLE_CHANCE:
                foreach (var item in betButtonsTC)
                {
                    item.clear();
                    if (gameController.seatBetDict.ContainsKey(item.seat))
                    {
                        total += gameController.seatBetDict[item.seat];
                    }
                }
                // Only the two chance games also reset both random-pick sides.
                UIManager.Instance.OnClearLeftRandom();
                UIManager.Instance.OnClearRightRandom();
                // With no stake left, clear, double and remove are disabled and remove mode is
                // turned off. SwitchDouble then receives the value of FirstGame: true before the
                // first round, false afterwards.
                if (total <= 0)
                {
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);

                    UIManager.Instance.RemoveMode = false;

                    if (UIManager.Instance.FirstGame)
                    {
                        UIManager.Instance.SwitchDouble(true);
                    }
                    else
                    {
                        UIManager.Instance.SwitchDouble(false);
                    }
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, true);
                }
                break;
            // Same steps as triple chance, applied to the double-chance buttons.
            case UIManager.GameType.DOUBLE_CHANCE:
                foreach (var item in betButtonsDC)
                {
                    item.clear();
                    if (gameController.seatBetDict.ContainsKey(item.seat))
                    {
                        total += gameController.seatBetDict[item.seat];
                    }
                }
                UIManager.Instance.OnClearLeftRandom();
                UIManager.Instance.OnClearRightRandom();
                if (total <= 0)
                {
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);

                    UIManager.Instance.RemoveMode = false;

                    if (UIManager.Instance.FirstGame)
                    {
                        UIManager.Instance.SwitchDouble(true);
                    }
                    else
                    {
                        UIManager.Instance.SwitchDouble(false);
                    }
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, true);
                }
                break;

            case UIManager.GameType.GameS2W:
                foreach (var item in betButtonsSTW)
                {
                    item.clear();
                    if (gameController.seatBetDict.ContainsKey(item.seat))
                    {
                        total += gameController.seatBetDict[item.seat];
                    }
                }
                // When a previous bet exists, SwitchDouble(false) runs even if stakes remain; on
                // an empty table it is then set again from FirstGame below.
                if(gameController.previousBet.Count > 0)
                {
                    UIManager.Instance.SwitchDouble(false);
                }

                if (total <= 0)
                {
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);

                    UIManager.Instance.RemoveMode = false;

                    if (UIManager.Instance.FirstGame)
                    {
                        UIManager.Instance.SwitchDouble(true);
                    }
                    else
                    {
                        UIManager.Instance.SwitchDouble(false);
                    }
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, true);
                }
                break;
              
            // Both JJ variants share one set of single and group buttons, and remove mode is
            // turned off before clearing whatever the total turns out to be.
            case UIManager.GameType.GameJJ:
            case UIManager.GameType.GameJJ16C:
                
                    UIManager.Instance.RemoveMode = false;
                    foreach (var item in betButtonsJJ)
                    {
                        item.clear();
                        if (gameController.seatBetDict.ContainsKey(item.seat))
                        {
                            total += gameController.seatBetDict[item.seat];
                        }
                    }
                    foreach (var item in groupButtonsJJ)
                    {
                        item.clear();
                        if (gameController.seatBetDict.ContainsKey(item.seat))
                        {
                            total += gameController.seatBetDict[item.seat];
                        }
                    }
                   
                    if (total <= 0)
                    {
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
                    }
                    // Info is re-enabled whether or not stakes remain, unlike the first three
                    // cases, where this happens only on an empty table.
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, true);
              

                break;
            // Same handling as the JJ case, over betButtons52C alone with no group list.
            case UIManager.GameType.GameJJ52C:
                UIManager.Instance.RemoveMode = false;
                foreach (var item in betButtons52C)
                {
                    item.clear();
                    if (gameController.seatBetDict.ContainsKey(item.seat))
                    {
                        total += gameController.seatBetDict[item.seat];
                    }
                }
                if (total <= 0)
                {
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
                }
                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, true);

                break;
            case UIManager.GameType.RT1:
                
                    foreach (var item in betButtonsR)
                    {
                        item.clear();
                        if (gameController.seatBetDict.ContainsKey(item.seat))
                        {
                           total += gameController.seatBetDict[item.seat];
                        }
                    }
                    foreach (var item in groupButtonsR)
                    {
                        item.clear();
                        if (gameController.seatBetDict.ContainsKey(item.seat))
                        {
                            total += gameController.seatBetDict[item.seat];
                        }
                    }

                    // Repeat is offered when any previous single or group bet is stored, and
                    // SwitchDouble gets the opposite flag: false with a previous bet, true without
                    // one.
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
                    // Remove mode is turned off here only while UIManager.game is set.
                    if (UIManager.Instance.game)
                    { 
                        UIManager.Instance.RemoveMode = false;                 
                    }
                    if (total <= 0)
                    {
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                    }
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, true);
              

                break;
        }
    }

    /// <summary>
    /// Passes enable unchanged to clearPlay on every JJ single and group button; the other game
    /// types' lists are not touched.
    /// </summary>
    public void DisablePlay(bool enable)
    {
        foreach (var item in betButtonsJJ)
        {
            item.clearPlay(enable);
        }
        foreach (var item in groupButtonsJJ)
        {
            item.clearPlay(enable);
        }

    }


    /// <summary>
    /// Works as a toggle. Each AudioSource is first enabled according to the current muteB, then
    /// muteB is flipped and sent to UIManager.Mute, with its inverse going to AudioManager.
    /// Example: with muteB false, all sources are disabled, muteB becomes true, and
    /// UIManager.Mute(true) and AudioManager.Mute(false) run.
    /// </summary>
    public void Mute()
    {
        // FindObjectsOfType returns only active objects, so inactive sources and sources created
        // later keep their own enabled state.
        AudioSource[] aud = FindObjectsOfType<AudioSource>();
        foreach (AudioSource a in aud)
        {
            a.enabled = UIManager.Instance.muteB;
        }

        UIManager.Instance.muteB = !UIManager.Instance.muteB;
        UIManager.Instance.Mute(UIManager.Instance.muteB);
        AudioManager.Instance.Mute(!UIManager.Instance.muteB);
    }

    /// <summary>
    /// Inside a game this only asks the server to close it and clears the login error text. Outside
    /// a game it logs out, clears history and listeners, shuts the connection and quits.
    /// </summary>
    public void closeGameRequest()
    {
        if (UIManager.Instance.GameActive)
        {
            Header.Instance.CloseGame();
            // Depends on a GameObject named "Main Camera" carrying LoginController; if Find
            // returns null, this line throws.
            GameObject.Find("Main Camera").GetComponent<LoginController>().loginErrorTxt.text = "";
        }
        else
        {
            SFSConnect.Instance.SendLogoutRequest();
            GameObject.Find("Main Camera").GetComponent<GameController>().ClearHistory();
            GameObject.Find("Main Camera").GetComponent<GameController>().RemoveListener();
            GameObject.Find("Main Camera").GetComponent<LoginController>().loginErrorTxt.text = "";
            SFSConnect.Instance.OnApplicationQuit();

            // Application.Quit is ignored in the Unity editor, so there the session is closed but
            // the program keeps running.
            Application.Quit();
        }
    }

    /// <summary>
    /// Steps the game loader's bar through random values in rising bands (0.25–0.45, 0.45–0.75,
    /// 0.75–0.95) over 0.5 + 1 + 1 = 2.5 seconds. It then shows endLoader for half a second. It
    /// runs only when started with StartCoroutine.
    /// </summary>
    IEnumerator closingLoader()
    {
        UIManager.Instance.s2wLoader.SetActive(false);
        UIManager.Instance.gameLoader.SetActive(true);
        float timer = 1f;
       
        UIManager.Instance.gameLoader.GetComponent<GenericLoader>().SetProgress(UnityEngine.Random.Range(0.25f, 0.45f));
        yield return new WaitForSeconds(timer / 2);

        UIManager.Instance.gameLoader.GetComponent<GenericLoader>().SetProgress(UnityEngine.Random.Range(0.45f, 0.75f));
        yield return new WaitForSeconds(timer);

        UIManager.Instance.gameLoader.GetComponent<GenericLoader>().UpdateText("LOADING...");
        UIManager.Instance.gameLoader.GetComponent<GenericLoader>().SetProgress(UnityEngine.Random.Range(0.75f, 0.95f));
        // endLoader stays hidden through the last stage and appears only once gameLoader closes.
        UIManager.Instance.endLoader.SetActive(false);
        yield return new WaitForSeconds(timer);
        UIManager.Instance.gameLoader.SetActive(false);
        UIManager.Instance.endLoader.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        UIManager.Instance.endLoader.SetActive(false);
    }

    /// <summary>
    /// Hides the passed object, so one button callback can close any panel given as its argument.
    /// </summary>
    public void closeGO(GameObject other)
    {
        other.SetActive(false);
    }

    /// <summary>
    /// On the login screen Exit shuts everything down as closeGameRequest does outside a game;
    /// anywhere else it only sends a logout and the application keeps running.
    /// </summary>
    public void Exit()
    {
        AlertBox.SetActive(false);

        if (UIManager.Instance.login.activeSelf)
        {
            SFSConnect.Instance.SendLogoutRequest();
            GameObject.Find("Main Camera").GetComponent<GameController>().ClearHistory();
            GameObject.Find("Main Camera").GetComponent<GameController>().RemoveListener();
            GameObject.Find("Main Camera").GetComponent<LoginController>().loginErrorTxt.text = "";
            SFSConnect.Instance.OnApplicationQuit();

            Application.Quit();
        }
        else
        {
            SFSConnect.Instance.SendLogoutRequest();
        }
    }
}
