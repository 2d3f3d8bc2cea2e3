/*
 * Runs the lobby screen. It shows only the game buttons whose names appear in the controller's
 * assigned game list, switches between tabs of game icons with a staggered pop-in animation, and
 * reacts to server extension replies for password changes and refused room joins. OnLobbyJoined
 * moves the UI from login to lobby and opens the first tab; extension replies are received only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Aptitude;
public class LobbyCS : MonoBehaviour
{
    public GameObject bannerDialog;
    Button tab1Btn;
    Button tab2Btn;
    Button tab3Btn;
    Button tab4Btn;
    Button tab5Btn;
    public GameObject[] gameButtons;
    public GameObject[] tabs;public Text[] tabTitle;
    void Start()
    {
        // Everything is hidden first, so a repeated Start leaves only the current assignment
        // visible; matching is by exact GameObject name.
        foreach (GameObject game in gameButtons)
        {
            game.gameObject.SetActive(false);
        }

        foreach (string gameName in Aptitude.GameController.Instance.assginedGames){
             
            for(int j = 0; j < gameButtons.Length; j++){
                if(gameButtons [j].name == gameName)
                {
                    gameButtons[j].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Activates the tab at index and its title and deactivates all others; tabTitle needs at least
    /// as many entries as tabs.
    /// </summary>
    void EnableTabAt(int index,bool enable){
        int i = 0;
        
        foreach (GameObject tab in tabs) {
            if (i == index) {
                tab.SetActive (true);
                tabTitle [i].gameObject.SetActive (true);
                for (int j = 0; j < tab.transform.childCount; j++) {
                    Image img = tab.transform.GetChild (j).GetComponent<Image> ();
                
                    // Icons start at zero scale with their normal sprite, so the tween below grows
                    // them from nothing.
                    tab.transform.GetChild (j).localScale = new Vector3 (0, 0, 0);

                    Sprite normalSprite=tab.transform.GetChild(j).GetComponent<ImageHover>().normalSprite;
                    if(normalSprite!=null){
                        img.sprite=normalSprite;
                    }
                }
            #region
                for (int j = 0; j < tab.transform.childCount; j++) {
                    // Removing before adding keeps exactly one OnClickGame subscription however
                    // often the tab is reopened.
                    tab.transform.GetChild (j).GetComponent<ImageHover> ().onClick -= OnClickGame;
                    tab.transform.GetChild (j).GetComponent<ImageHover> ().onClick += OnClickGame;
                    // Each icon starts j/(2·childCount) seconds later; with 4 icons the delays are
                    // 0, 0.125, 0.25 and 0.375.
                    LeanTween.scale (tab.transform.GetChild (j).GetComponent<RectTransform> (), new Vector3 (1, 1, 1),0.3f)
                        .setDelay ((float)(j)/(tab.transform.childCount*2))
                        .setEaseInOutBack();
                }
                  #endregion
            } else {
                for (int j = 0; j < tab.transform.childCount; j++) {
                    tabTitle[i].gameObject.SetActive (false);
                    // Hidden tabs drop their click handler, so their icons no longer trigger
                    // OnClickGame.
                    tab.transform.GetChild (j).GetComponent<ImageHover> ().onClick -= OnClickGame;
                }
                tab.SetActive (false);
            }
            i++;
        }
    }

    /// <summary>
    /// Only clicks reporting index 18 join the room named gameName; every other index is ignored.
    /// </summary>
    void OnClickGame(string gameName,int index){
        if (index == 18) {
            Aptitude.SFSConnect.Instance.JoinRoom (gameName);
        }
    }

    public void OnLobbyJoined(){
        // Another account may have logged in since the lobby first started.
        Start();
		UIManager ui=UIManager.Instance;
		ui.login.SetActive(false);
        ui.EnableHeader(true);
        // The login controller is reached through the object named Main Camera, which must exist.
        GameObject.Find("Main Camera").GetComponent<Aptitude.LoginController>().loginErrorTxt.text="";
		ui.lobby.SetActive(true);
		ui.login.GetComponent<Login>().EnableBtnHolderBg(false);
        UIManager.Instance.header.GetComponent<Header>().SwitchToLobby();
        EnableTabAt(0,true);
    }

    
    void OnEnable()
    {
        SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
    }

    void OnDisable()
    {
        SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
    }
    public void gamePlayBtnPressed(string roomName){
        SFSConnect.Instance.JoinRoom (roomName);
    }
    /// <summary>
    /// Unmatched commands are ignored, and exceptions from the UI calls are logged instead of
    /// reaching the onExtensionResponse caller.
    /// </summary>
    void OnExtensionResponse(string cmd, Sfs2X.Entities.Data.ISFSObject dt)
    {
        try
        {
            switch (cmd)
            {
                case "password_change_invalid" :
                    UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_INVALID);
                    break;
                case "password_change_success" :
                    UIManager.Instance.passwordDialog.SetActive(false);
                    UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_MSG);                    
                    break;
                // A join_room reply is treated as a refused join and shown as an alert.
                case "join_room" :
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("You are not authorized to join this room...");
                    UIManager.Instance.alertDialog.SetActive(true);
                    Debug.Log("room join failed");
                    break;
            }

        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }

    }

}
