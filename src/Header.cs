/*
 * Drives the top bar: it shows balance, username and game ID, switches between lobby and in-game
 * headers, and sends close-game and logout requests through SFSConnect. Instance is set in Awake,
 * so it is null until this object has awoken, and it points to the last Header to wake if several
 * exist.
 */
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class Header : MonoBehaviour
{
    public Button keyBtn;
    public Image welcomeImg;
    public GameObject balance;
    public Text balTxt, balChipTxt, lobbyBalChipTxt, gameID;
    public Text[] usernameTxt;
    public Text amuseTxt;
    public GameObject lobbyHeader, headerObj;

    public static Header Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Marks the game inactive before sending the close_game extension request, so
    /// GameManager.closeGameRequest takes its logout path on the next call. Sound is stopped
    /// locally without waiting for a reply.
    /// </summary>
    public void CloseGame()
    {
        UIManager.Instance.GameActive = false;

        SFSObject sfso = new SFSObject();
        sfso.PutUtfString("cmd", "close_game");
        SFSConnect.Instance.SendExtensionRequest("close_game", sfso);

        AudioManager.Instance.StopSound();
    }

    public void CloseLobby()
    {
        SFSConnect.Instance.SendLogoutRequest();
    }

    public void OnPasswordChange()
    {
        UIManager.Instance.passwordDialog.SetActive(true);
    }

    internal void UpdateBalChip(int v)
    {
        // The in-game label gets two decimals and the lobby label a plain integer: 150 shows as
        // "150.00" and "150".
        balChipTxt.text = v.ToString("F2");
        lobbyBalChipTxt.text = v.ToString();
    }

    internal void UpdateUsername(string v)
    {
        // Every username label, in game and in lobby, receives the same text.
        foreach(Text username in usernameTxt)
        {
            username.text = v;
        }
    }

    internal void UpdateGameID(string data)
    {
        gameID.text = data;
    }

    public void SwitchGame(UIManager.GameType gameType)
    {
        // S2W and JJ switch to the in-game header and hide the bulletin, and the two chance games
        // only lock the key button. Any other type, such as JJ16C or JJ52C, changes nothing here.
        switch (gameType)
        {

            case UIManager.GameType.GameS2W:
                headerObj.SetActive(true);
                lobbyHeader.SetActive(false);
                UIManager.Instance.bulletinMessage.SetActive(false);
                break;
            case UIManager.GameType.GameJJ:
                headerObj.SetActive(true);
                lobbyHeader.SetActive(false);
                UIManager.Instance.bulletinMessage.SetActive(false);
                break;
            case UIManager.GameType.TRIPLE_CHANCE:
                keyBtn.GetComponent<Button>().interactable = false;
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                keyBtn.GetComponent<Button>().interactable = false;
                break;
        }
    }

    /// <summary>
    /// Reverses every SwitchGame case at once and resets GameController.inPlay to 0.
    /// </summary>
    public void SwitchToLobby()
    {
        UIManager.Instance.bulletinMessage.SetActive(true);
        headerObj.SetActive(false);
        lobbyHeader.SetActive(true);
        keyBtn.GetComponent<Button>().interactable = true;
        GameController.Instance.inPlay = 0;
    }
}
