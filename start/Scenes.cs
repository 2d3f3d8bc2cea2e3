// The start's part of the engine: builds the two scenes and the game prefabs as the editor holds
// them, with the objects the code finds by name, counts or that must run by themselves. Every other
// serialized reference is left to the engine stand-in's placeholders.
using System;
using Aptitude;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The lobby tiles: the game rooms, named as the server names them.</summary>
    public static readonly string[] Games = { "TripleChance", "DoubleChance", "SpinToWin", "Joker", "Cards16", "Cards52", "Roulette" };

    public static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }

    /// <summary>
    /// Hands the two builders over as delegates without calling them, so no object is created here;
    /// "Loader" and "wheel" are the names they are registered under.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Loader", BuildLoader);
        Engine.RegisterScene("wheel", BuildWheel);
    }

    /// <summary>
    /// Every object in these scenes is made through this helper. SetParent with false keeps the new
    /// object's local position, rotation and scale instead of preserving its world placement. A
    /// null parent leaves the object at the root. The active flag is set before any component is
    /// added, so Obj&lt;T&gt; with active false adds its component to an object that is already
    /// inactive.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the added component rather than the object. Callers reach the object through
    /// .gameObject, as in ui.login = login.gameObject.
    /// </summary>
    static T Obj<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Without a text argument a label starts empty, and most labels here stay that way. Only fixed
    /// captions, such as the exit question or the tab titles, get their text at build time.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Obj<Text>(name, parent);
        label.text = text;
        return label;
    }

    static InputField Field(string name, Transform parent)
    {
        return Obj<InputField>(name, parent);
    }

    /// <summary>
    /// Each button also gets an Image. A null click adds no listener, which is how the game
    /// prefabs' Clear, Repeat and similar buttons are built. Only buttons given a handler here
    /// react to a click through this code.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction click)
    {
        Button button = Obj<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        if (click != null)
        {
            button.onClick.AddListener(click);
        }
        return button;
    }

    /// <summary>
    /// The alert is created inactive, and its CloseButton calls the alert's own OnClose. Both
    /// scenes build their alert through this helper, and the wheel scene also hands the same
    /// instance to the network error panel.
    /// </summary>
    static AlertDialog Alert(Transform canvas)
    {
        AlertDialog alert = Obj<AlertDialog>("AlertDialog", canvas, false);
        alert.messageTxt = Label("Message", alert.transform);
        Btn("CloseButton", alert.transform, alert.OnClose);
        return alert;
    }

    static GameObject Prefab<T>(string name) where T : Component
    {
        return Engine.MakePrefab(Obj<T>(name, null).gameObject);
    }

    /// <summary>
    /// Builds the Loader scene from a canvas and, as a separate root, the Loader. The Loader's
    /// fields point at a Status label, an active UpdateDialog with its own Message and CloseButton,
    /// and a hidden alert.
    /// </summary>
    static void BuildLoader()
    {
        Transform canvas = Obj("Canvas", null).transform;
        Loader loader = Obj<Loader>("Loader", null);
        loader.txt = Label("Status", canvas);
        loader.updateDialog = Obj<UpdateDialog>("UpdateDialog", canvas);
        loader.updateDialog.messageTxt = Label("Message", loader.updateDialog.transform);
        Btn("CloseButton", loader.updateDialog.transform, loader.updateDialog.OnClose);
        loader.alertDialog = Alert(canvas);
    }

    /// <summary>
    /// Builds the game scene in order: the connection and controllers on the camera, then the
    /// canvas panels, then the seven game prefabs, each stored in a UIManager field.
    /// </summary>
    static void BuildWheel()
    {
        GameObject camera = Obj("Main Camera", null);
        LoginController loginController = camera.AddComponent<LoginController>();
        camera.AddComponent<GameController>();
        SFSConnect connect = camera.AddComponent<SFSConnect>();
        connect.Host = Setting("GAMES_SFS_HOST", "127.0.0.1");
        // int.Parse throws when GAMES_SFS_PORT holds something that is not a whole number. A bad
        // port therefore stops the scene build instead of falling back to 9933.
        connect.TcpPort = int.Parse(Setting("GAMES_SFS_PORT", "9933"));
        Obj<EventSystem>("EventSystem", null);

        Transform canvas = Obj("Canvas", null).transform;
        // The four managers share one Managers object under the canvas. Only UIManager and
        // GameManager are kept in locals, because later steps assign their fields.
        GameObject managers = Obj("Managers", canvas);
        UIManager ui = managers.AddComponent<UIManager>();
        GameManager gameManager = managers.AddComponent<GameManager>();
        managers.AddComponent<AudioManager>();
        managers.AddComponent<GameUI>();

        // Login screen.
        Login login = Obj<Login>("Login", canvas);
        ui.login = login.gameObject;
        // The chained assignment gives the controller's nameInput and the Login's usernameField
        // the same InputField, so both read one field.
        loginController.nameInput = login.usernameField = Field("Username", login.transform);
        loginController.passInput = Field("Password", login.transform);
        loginController.passInput.gameObject.AddComponent<InputFieldFeature>();
        // As with the name field, the login panel and UIManager hold the same Toggle.
        login.rememberMe = ui.rememberMeT = Obj<Toggle>("RememberMe", login.transform);
        // The listener discards the toggle's new value and calls RemeberToggle on every change.
        login.rememberMe.onValueChanged.AddListener(on => ui.RemeberToggle());
        login.loginButton = Btn("LoginButton", login.transform, loginController.OnLoginButtonClick);
        Btn("SignUpButton", login.transform, login.OnSignUp);
        loginController.loginErrorTxt = Label("ErrorText", login.transform);
        ui.gameVersion = new[] { Label("Version", login.transform) };

        // Sign-up form.
        Signup signup = Obj<Signup>("Signup", canvas, false);
        ui.signupPanel = signup.gameObject;
        signup.userName = Field("UserName", signup.transform);
        signup.password = Field("Password", signup.transform);
        signup.password.gameObject.AddComponent<InputFieldFeature>();
        signup.dob = Field("DOB", signup.transform);
        signup.email = Field("Email", signup.transform);
        signup.msgTxt = Label("Message", signup.transform);
        Btn("SignupButton", signup.transform, signup.OnSignup);
        Btn("CancelButton", signup.transform, signup.OnCancel);

        // Header: the lobby's and the game's.
        Header header = Obj<Header>("Header", canvas);
        ui.header = header.gameObject;
        // The lobby header starts shown and the game header hidden. Each holds its own UserName
        // and Balance labels under the same names, and usernameTxt lists the lobby's label first.
        GameObject lobbyHeader = header.lobbyHeader = Obj("LobbyHeader", header.transform);
        GameObject gameHeader = header.headerObj = Obj("GameHeader", header.transform, false);
        header.usernameTxt = new[] { Label("UserName", lobbyHeader.transform), Label("UserName", gameHeader.transform) };
        header.lobbyBalChipTxt = Label("Balance", lobbyHeader.transform);
        header.balChipTxt = Label("Balance", gameHeader.transform);
        header.gameID = Label("GameID", gameHeader.transform);
        header.keyBtn = Btn("KeyButton", lobbyHeader.transform, header.OnPasswordChange);
        ui.keyBtn = header.keyBtn.gameObject;
        Btn("LogoutButton", lobbyHeader.transform, header.CloseLobby);

        // Lobby: one tab of game tiles, named after the rooms.
        LobbyCS lobby = Obj<LobbyCS>("Lobby", canvas, false);
        ui.lobby = lobby.gameObject;
        GameObject tab = Obj("Tab0", Obj("Tabs", lobby.transform).transform);
        lobby.tabs = new[] { tab };
        lobby.tabTitle = new[] { Label("Title0", Obj("Titles", lobby.transform).transform, "Games") };
        // The tiles follow the Games array, so tile i's object name and gameName are both
        // Games[i]; tile 6, for example, is "Roulette". Every tile gets the same index, 18.
        lobby.gameButtons = new GameObject[Games.Length];
        for (int i = 0; i < Games.Length; i++)
        {
            ImageHover tile = Obj<ImageHover>(Games[i], tab.transform);
            tile.gameObject.AddComponent<Image>();
            tile.gameName = Games[i];
            tile.index = 18;
            lobby.gameButtons[i] = tile.gameObject;
        }

        // The bulletin starts hidden and carries a CanvasGroup besides its script.
        BulletinBoard bulletin = Obj<BulletinBoard>("Bulletin", canvas, false);
        bulletin.gameObject.AddComponent<CanvasGroup>();
        bulletin.text = Label("Text", bulletin.transform);
        bulletin.url = "http://games.example/api/bulletin.php";
        ui.bulletinMessage = bulletin.gameObject;

        PasswordDialog password = Obj<PasswordDialog>("PasswordDialog", canvas);
        ui.passwordDialog = password.gameObject;
        password.curPassword = Field("CurPassword", password.transform);
        password.newPassword = Field("NewPassword", password.transform);
        password.confirmPassword = Field("ConfirmPassword", password.transform);
        password.ChangeButton = Btn("ChangeButton", password.transform, password.OnChange).gameObject;
        Btn("CancelButton", password.transform, password.OnCancel);

        Popup exit = Obj<Popup>("ExitPopup", canvas);
        ui.exitPopup = exit.gameObject;
        // The exit popup is one object referenced twice: as ui.exitPopup and as GameManager's
        // AlertBox. Its Yes button runs GameManager.Exit, and No only closes the popup.
        gameManager.AlertBox = exit.gameObject;
        Label("Message", exit.transform, "Do you want to exit?");
        Btn("YesButton", exit.transform, gameManager.Exit);
        Btn("NoButton", exit.transform, exit.OnClose);

        AlertDialog alert = Alert(canvas);
        ui.alertDialog = alert.gameObject;
        NetworkErrorPanel networkError = Obj<NetworkErrorPanel>("NetworkErrorPanel", canvas, false);
        networkError.alertDialog = alert;
        ui.networkErrorPanel = networkError.gameObject;

        // The icon, title and message under the pop-up are created but not stored in any field.
        GameObject popUp = ui.popUpMsg = Obj("PopUpMsg", canvas, false);
        Obj<Image>("Icon", popUp.transform);
        Label("Title", popUp.transform);
        Label("Message", popUp.transform);

        ui.gameLoader = Obj<GenericLoader>("GameLoader", canvas).gameObject;
        ui.endLoader = Obj("EndLoader", canvas);
        ui.s2wLoader = Obj("S2WLoader", canvas);
        ui.frontPanel = Obj("FrontPanel", canvas);
        // This UpdateDialog is a bare hidden object, unlike the Loader scene's, which carries the
        // UpdateDialog script.
        ui.updateDialog = Obj("UpdateDialog", canvas, false);

        // The game prefabs: kept out of the scene until UIManager instantiates one.
        ui.game90 = TripleChance();
        ui.gameDC1 = DoubleChance();
        ui.gameS2W = SpinToWin();
        ui.gameJJ = Joker();
        ui.game16C = Cards16();
        ui.game52C = Cards52();
        ui.gameR = Roulette();
    }
}
