/*
 * Coordinates the login and lobby panels with whichever game screen is loaded, and exposes one
 * scene-wide UIManager through the lazily cached Instance. Most members switch on gameType and
 * forward the call to the matching component on the shared game object: Game, GameSpin,
 * GameDCPrint, GameJoker, Game16C, Game52C or GameR. SwitchGame destroys the old game and runs
 * WaitForSceneLoad, which sets gameType, instantiates the prefab under the Canvas, initialises it
 * and asks the GameController to listen and request a spawn. Awake and Start reset panels, restore
 * the remembered login from PlayerPrefs and pass the Android activity to a Java class, and Update
 * polls keys each frame.
 */
using System.Collections;


using System.Collections.Generic;


using System.Runtime.InteropServices;


using UnityEngine;


using UnityEngine.SceneManagement;


using UnityEngine.UI;


/// <summary>
/// Expects one instance in the scene, because Instance returns whichever one FindObjectOfType
/// finds. Awake and Init call SetActive and GetComponent on several of the Inspector fields below
/// without null checks, so each of those fields must be assigned.
/// </summary>
public class UIManager : MonoBehaviour
{
		/// <summary>
		/// Selects which component type the dispatchers look up on game. NO_GAME is the zero value,
		/// so the gameType property starts as NO_GAME. Until WaitForSceneLoad assigns a real type,
		/// every switch below matches no case: getters return null or false, and void methods do
		/// nothing.
		/// </summary>
		public enum GameType
		{
				NO_GAME,
				RT1,
				TRIPLE_CHANCE,
				GameS2W,
				GameJJ,
				DOUBLE_CHANCE,
				GameJJ16C,
				GameJJ52C
		}

		/// <summary>
		/// Cache behind Instance. It stays null until a lookup finds a UIManager.
		/// </summary>
		private static UIManager uiManager;

		public bool calculateReportFromGameHistory;

		/// <summary>
		/// The first access searches the scene and caches the result. If no UIManager exists, this
		/// returns null and searches again on the next access. Unity's overloaded == also reports a
		/// destroyed object as null, so a destroyed cached instance triggers a fresh search.
		/// </summary>
		public static UIManager Instance {
				get
				{
						if (uiManager == null) {
								uiManager = FindObjectOfType<UIManager> ();
						}

						return uiManager;
				}
		}

		public GameObject frontPanel;

		public GameObject header;

		public GameObject login;

		public GameObject lobby;

		public GameObject gameLoader;

		public GameObject endLoader;

		public GameObject s2wLoader;

		public GameObject bulletinMessage;

		public GameObject passwordDialog;

		public GameObject keyBtn;

		public GameObject retryConPanel;

		public GameObject networkErrorPanel;

		public GameObject signupPanel;

		public GameObject exitPopup;

		public GameObject game90;

		public GameObject gameS2W;

		public GameObject gameJJ;

		public GameObject game16C;

		public GameObject game52C;

		public GameObject gameDC1;

		public GameObject gameR;

		/// <summary>
		/// These three particle objects are driven by PlayWinPS for sections 1 to 3. They are
		/// hidden from the Inspector, so they must be assigned in code before PlayWinPS runs.
		/// </summary>
		[HideInInspector]
		public GameObject section1WinPS;

		[HideInInspector]
		public GameObject section2WinPS;

		[HideInInspector]
		public GameObject section3WinPS;

		/// <summary>
		/// The instance of the currently loaded game prefab, created in WaitForSceneLoad and
		/// destroyed by SwitchGame. Nearly every dispatcher reads it together with gameType, so the
		/// two must describe the same game.
		/// </summary>
		[HideInInspector]
		public GameObject game;

		/// <summary>
		/// UpdateGameVersion fills each of these labels with "V " followed by Application.version.
		/// </summary>
		public Text[] gameVersion;

		public Toggle rememberMeT;

		public GameObject popUpMsg;

		/// <summary>
		/// WaitForSceneLoad sets this before it initialises the new prefab, so that InitGame,
		/// HighLightReset and the wheel and highlight getters dispatch to the new game.
		/// </summary>
		[HideInInspector]
		public GameType gameType { get; set; }

		/// <summary>
		/// While this is true, Update ignores Escape, so the exit popup cannot open mid-spin. Init
		/// resets it to false.
		/// </summary>
		public bool isWheelSpinning { get; set; }

		/// <summary>
		/// Only TRIPLE_CHANCE and DOUBLE_CHANCE carry these colour sprites. For any other game
		/// type, or with no game, the result is null; greenImg follows the same rule.
		/// </summary>
		public Sprite redImg {
				get
				{
						Sprite result = null;
						if (game != null) {
								switch (gameType) {
								case GameType.TRIPLE_CHANCE:
										result = game.GetComponent<Game> ().redImg;
										break;
								case GameType.DOUBLE_CHANCE:
										result = game.GetComponent<GameDCPrint> ().redImg;
										break;
								}
						}
						return result;
				}
		}

		public Sprite greenImg {
				get
				{
						Sprite result = null;
						if (game != null) {
								switch (gameType) {
								case GameType.TRIPLE_CHANCE:
										result = game.GetComponent<Game> ().greenImg;
										break;
								case GameType.DOUBLE_CHANCE:
										result = game.GetComponent<GameDCPrint> ().greenImg;
										break;
								}
						}
						return result;
				}
		}

		/// <summary>
		/// Unlike redImg, this getter does not test game first. When TRIPLE_CHANCE or DOUBLE_CHANCE
		/// is selected, game must already exist.
		/// </summary>
		public Sprite redSelectedImg {
				get
				{
						Sprite result = null;
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								result = game.GetComponent<Game> ().redSelectedImg;
								break;
						case GameType.DOUBLE_CHANCE:
								result = game.GetComponent<GameDCPrint> ().redSelectedImg;
								break;
						}
						return result;
				}
		}

		public Sprite greenSelectedImg {
				get
				{
						Sprite result = null;
						if (game != null) {
								switch (gameType) {
								case GameType.TRIPLE_CHANCE:
										result = game.GetComponent<Game> ().greenSelectedImg;
										break;
								case GameType.DOUBLE_CHANCE:
										result = game.GetComponent<GameDCPrint> ().greenSelectedImg;
										break;
								}
						}
						return result;
				}
		}

		/// <summary>
		/// Reads and writes the remove-mode flag on the current game's component, and covers every
		/// type except NO_GAME. With NO_GAME a read returns false and a write is ignored. For any
		/// other type, game must be set.
		/// </summary>
		public bool RemoveMode {
				get
				{
						bool result = false;
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								result = game.GetComponent<Game> ().RemoveMode;
								break;
						case GameType.GameS2W:
								result = game.GetComponent<GameSpin> ().RemoveMode;
								break;
						case GameType.DOUBLE_CHANCE:
								result = game.GetComponent<GameDCPrint> ().RemoveMode;
								break;
						case GameType.GameJJ:
								result = game.GetComponent<GameJoker> ().RemoveMode;
								break;
						case GameType.GameJJ16C:
								result = game.GetComponent<Game16C> ().RemoveMode;
								break;
						case GameType.GameJJ52C:
								result = game.GetComponent<Game52C> ().RemoveMode;
								break;
						case GameType.RT1:
								result = game.GetComponent<GameR> ().RemoveMode;
								break;
						}
						return result;
				}
				set
				{
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().RemoveMode = value;
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().RemoveMode = value;
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().RemoveMode = value;
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().RemoveMode = value;
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().RemoveMode = value;
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().RemoveMode = value;
								break;
						case GameType.RT1:
								game.GetComponent<GameR> ().RemoveMode = value;
								break;
						}
				}
		}

		/// <summary>
		/// Forwards the draw-time text unchanged to the current game component. Every real game
		/// type has a case, and NO_GAME does nothing.
		/// </summary>
		internal void UpdateDrawTime(string v)
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						game.GetComponent<Game> ().UpdateDrawTime (v);
						break;
				case GameType.GameS2W:
						game.GetComponent<GameSpin> ().UpdateDrawTime (v);
						break;
				case GameType.GameJJ:
						game.GetComponent<GameJoker> ().UpdateDrawTime (v);
						break;
				case GameType.GameJJ16C:
						game.GetComponent<Game16C> ().UpdateDrawTime (v);
						break;
				case GameType.GameJJ52C:
						game.GetComponent<Game52C> ().UpdateDrawTime (v);
						break;
				case GameType.DOUBLE_CHANCE:
						game.GetComponent<GameDCPrint> ().UpdateDrawTime (v);
						break;
				case GameType.RT1:
						game.GetComponent<GameR> ().UpdateDrawTime (v);
						break;
				}
		}

		/// <summary>
		/// Resolves the wheel object exposed by the current game component, or null with no game.
		/// CancelTweens, SwitchTab and the power-mode methods then look up a wheel script on it
		/// whose type differs per game: Wheel, WheelSTW, WheelDC or WheelJJ.
		/// </summary>
		public GameObject wheel {
				get
				{
						GameObject result = null;
						if (game != null) {
								switch (gameType) {
								case GameType.TRIPLE_CHANCE:
										result = game.GetComponent<Game> ().wheel;
										break;
								case GameType.GameS2W:
										result = game.GetComponent<GameSpin> ().wheel;
										break;
								case GameType.GameJJ:
										result = game.GetComponent<GameJoker> ().wheel;
										break;
								case GameType.GameJJ16C:
										result = game.GetComponent<Game16C> ().wheel;
										break;
								case GameType.GameJJ52C:
										result = game.GetComponent<Game52C> ().wheel;
										break;
								case GameType.DOUBLE_CHANCE:
										result = game.GetComponent<GameDCPrint> ().wheel;
										break;
								case GameType.RT1:
										result = game.GetComponent<GameR> ().wheel;
										break;
								}
						}
						return result;
				}
		}

		/// <summary>
		/// Single-label games get the text in one label. The three JJ types and RT1 write the same
		/// text into both of their two labels.
		/// </summary>
		public void winTxt(string data)
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().winTxt.text = data;
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().winTxt.text = data;
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().winTxt0.text = data;
								game.GetComponent<GameJoker> ().winTxt1.text = data;
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().winTxt0.text = data;
								game.GetComponent<Game16C> ().winTxt1.text = data;
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().winTxt0.text = data;
								game.GetComponent<Game52C> ().winTxt1.text = data;
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().winTxt.text = data;
								break;
						case GameType.RT1:
								game.GetComponent<GameR> ().winText0.text = data;
								game.GetComponent<GameR> ().winText1.text = data;
								break;
						}
				}
		}

		/// <summary>
		/// OnRulesPressed, OnPayCheckPressed and OnHistoryPressed reach their InfoPanel through
		/// this getter. It covers every real game type and returns null when no game is loaded.
		/// </summary>
		public GameObject infoPanel {
				get
				{
						GameObject result = null;
						if (game != null) {
								switch (gameType) {
								case GameType.TRIPLE_CHANCE:
										result = game.GetComponent<Game> ().infoPanel;
										break;
								case GameType.GameS2W:
										result = game.GetComponent<GameSpin> ().infoPanel;
										break;
								case GameType.GameJJ:
										result = game.GetComponent<GameJoker> ().infoPanel;
										break;
								case GameType.GameJJ16C:
										result = game.GetComponent<Game16C> ().infoPanel;
										break;
								case GameType.GameJJ52C:
										result = game.GetComponent<Game52C> ().infoPanel;
										break;
								case GameType.DOUBLE_CHANCE:
										result = game.GetComponent<GameDCPrint> ().infoPanel;
										break;
								case GameType.RT1:
										result = game.GetComponent<GameR> ().infoPanel;
										break;
								}
						}
						return result;
				}
		}

		/// <summary>
		/// The three JJ types share the WheelJJ script. RT1 and NO_GAME have no case, so nothing is
		/// cancelled for them.
		/// </summary>
		internal void CancelTweens()
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						wheel.GetComponent<Wheel> ().CancelTweens ();
						break;
				case GameType.GameS2W:
						wheel.GetComponent<WheelSTW> ().CancelTweens ();
						break;
				case GameType.GameJJ:
						wheel.GetComponent<WheelJJ> ().CancelTweens ();
						break;
				case GameType.GameJJ16C:
						wheel.GetComponent<WheelJJ> ().CancelTweens ();
						break;
				case GameType.GameJJ52C:
						wheel.GetComponent<WheelJJ> ().CancelTweens ();
						break;
				case GameType.DOUBLE_CHANCE:
						wheel.GetComponent<WheelDC> ().CancelTweens ();
						break;

				}
		}

		/// <summary>
		/// Acts for the three JJ-family types only; every other type ignores the call.
		/// </summary>
		internal void SwitchSpritePlayWinJJ(bool v)
		{
				switch (gameType) {
				case GameType.GameJJ:
						game.GetComponent<GameJoker> ().SwitchSpritePlayWin (v);
						break;
				case GameType.GameJJ16C:
						game.GetComponent<Game16C> ().SwitchSpritePlayWin (v);
						break;
				case GameType.GameJJ52C:
						game.GetComponent<Game52C> ().SwitchSpritePlayWin (v);
						break;
				}
		}

		public bool FirstGame { get; set; }

		/// <summary>
		/// Tests game with Unity's implicit bool, which is false for both a missing and a destroyed
		/// object. The JJ family exposes MuteBtnPressed and the other games MuteButtonPressed, so
		/// the switch picks the matching name.
		/// </summary>
		public void Mute(bool mute)
		{
				if (game) {
						switch (gameType) {
						default:
								return;
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().MuteButtonPressed (mute);
								return;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().MuteButtonPressed (mute);
								return;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().MuteBtnPressed (mute);
								return;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().MuteBtnPressed (mute);
								return;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().MuteBtnPressed (mute);
								return;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().MuteButtonPressed (mute);
								return;
						case GameType.RT1:
								game.GetComponent<GameR> ().MuteButtonPressed (mute);
								return;
						}
				}
		}

		/// <summary>
		/// Returns the chip array exposed by the current game component. It is null with no game or
		/// with NO_GAME.
		/// </summary>
		public GameObject[] selectedChip {
				get
				{
						GameObject[] result = null;
						if (game != null) {
								switch (gameType) {
								case GameType.TRIPLE_CHANCE:
										result = game.GetComponent<Game> ().selectedChip;
										break;
								case GameType.DOUBLE_CHANCE:
										result = game.GetComponent<GameDCPrint> ().selectedChip;
										break;
								case GameType.GameS2W:
										result = game.GetComponent<GameSpin> ().selectedChip;
										break;
								case GameType.GameJJ:
										result = game.GetComponent<GameJoker> ().selectedChip;
										break;
								case GameType.GameJJ16C:
										result = game.GetComponent<Game16C> ().selectedChip;
										break;
								case GameType.GameJJ52C:
										result = game.GetComponent<Game52C> ().selectedChip;
										break;
								case GameType.RT1:
										result = game.GetComponent<GameR> ().selectedChip;
										break;
								}
						}
						return result;
				}
		}

		/// <summary>
		/// This getter and the members after it, down to SplitIndicatorTxtUpdate, read GameR
		/// without checking gameType, so they assume RT1 is loaded. On any other game,
		/// GetComponent&lt;GameR&gt; returns null and the member access throws.
		/// </summary>
		public GameObject betChipPrefab {
				get
				{
						return game.GetComponent<GameR> ().betChipPrefab;
				}
		}

		public bool startG {
				get
				{
						return game.GetComponent<GameR> ().startG;
				}
				set
				{
						game.GetComponent<GameR> ().startG = value;
				}
		}

		public Transform leftButtonContainer {
				get
				{
						return game.GetComponent<GameR> ().leftButtonContainer;
				}
		}

		public Transform midButtonContainer {
				get
				{
						return game.GetComponent<GameR> ().midButtonContainer;
				}
		}

		public Transform rightButtonContainer {
				get
				{
						return game.GetComponent<GameR> ().rightButtonContainer;
				}
		}

		public GameObject winMarker {
				get
				{
						return game.GetComponent<GameR> ().winMarker;
				}
		}

		/// <summary>
		/// Returns the parent object of GameR's winNumberI, which is the container around the win
		/// number image rather than the image itself.
		/// </summary>
		public GameObject GetWinImageTray {
				get
				{
						return game.GetComponent<GameR> ().winNumberI.transform.parent.gameObject;
				}
		}

		/// <summary>
		/// Checks only that a game exists, not that it is RT1.
		/// </summary>
		public void SplitIndicatorTxtUpdate(string splitText)
		{
				if (game) {
						game.GetComponent<GameR> ().SplitIndicatorTxtUpdate (splitText);
				}
		}

		/// <summary>
		/// RT1 has no case here, so the getter returns null for it. HighLightReset and
		/// HighlightLastWinNumber work on the object this returns.
		/// </summary>
		public GameObject highlight {
				get
				{
						GameObject result = null;
						if (game != null) {
								switch (gameType) {
								case GameType.TRIPLE_CHANCE:
										result = game.GetComponent<Game> ().highlight;
										break;
								case GameType.GameS2W:
										result = game.GetComponent<GameSpin> ().highlight;
										break;
								case GameType.DOUBLE_CHANCE:
										result = game.GetComponent<GameDCPrint> ().highlight;
										break;
								case GameType.GameJJ:
										result = game.GetComponent<GameJoker> ().highlight;
										break;
								case GameType.GameJJ16C:
										result = game.GetComponent<Game16C> ().highlight;
										break;
								case GameType.GameJJ52C:
										result = game.GetComponent<Game52C> ().highlight;
										break;
								}
						}
						return result;
				}
		}

		/// <summary>
		/// Each WaitForSceneLoad branch sets this to true after it has sent the spawn request.
		/// </summary>
		public bool GameActive;

		/// <summary>
		/// Holds the remember-me choice that SaveUser writes as a trailing "1" or "0".
		/// RemeberToggle flips it and Init clears it.
		/// </summary>
		public bool rememberMe;

		/// <summary>
		/// Update calls this on every frame that Home is held down.
		/// </summary>
		public void OnMinimizeButtonClick()
		{
		}

		/// <summary>
		/// Hides the exit popup before Init. Init then resets the remaining panels and loads the
		/// saved login.
		/// </summary>
		private void Awake()
		{
				exitPopup.SetActive (false);
				Init ();
		}

		/// <summary>
		/// Returns the UI to its pre-login state: loaders, header and password dialog hidden,
		/// remember-me off in both the login toggle and the rememberMe field. LoadUser runs last,
		/// so a saved entry whose flag is "1" can switch rememberMeT back on.
		/// </summary>
		public void Init()
		{
				isWheelSpinning = false;
				header.SetActive (false);
				passwordDialog.SetActive (false);
				gameLoader.SetActive (false);
				endLoader.SetActive (false);
				s2wLoader.SetActive (false);
				// The signup panel's Signup script is reset on every Init, as well as on the first
				// one.
				signupPanel.GetComponent<Signup> ().Init ();
				login.GetComponent<Login> ().rememberMe.isOn = false;
				rememberMe = false;
				LoadUser ();
		}

		public void UpdateGameVersion() {
			foreach(var version in gameVersion) {
				version.text = "V " + Application.version;
			}
		}

		/// <summary>
		/// sendActivityReference must run before startService, because it assigns customClass,
		/// which startService calls into.
		/// </summary>
		void Start ()
		{
				UpdateGameVersion();
				sendActivityReference("com.as.PJM");
				startService ();
		}

		/// <summary>
		/// Takes the current Android activity from UnityPlayer.currentActivity and passes it to the
		/// static receiveActivityInstance method of the Java class named by packageName. All three
		/// handles are kept in fields.
		/// </summary>
		private void sendActivityReference(string packageName) {
				unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
	
				customClass = new AndroidJavaClass(packageName);
				customClass.CallStatic("receiveActivityInstance", unityActivity);
		}

		/// <summary>
		/// Calls the static StartCheckerService method on the class loaded by
		/// sendActivityReference. customClass is null if that method has not run.
		/// </summary>
		private void startService() {
				customClass.CallStatic("StartCheckerService");
		}

		/// <summary>
		/// int.Parse runs first, so a balance that is not a whole number throws before any game
		/// label changes. The header receives the parsed number, while the game screen receives the
		/// original string, either written into a label or passed to UpdateBalance. For example,
		/// "1500" gives the header 1500 and the label "1500".
		/// </summary>
		public void UpdateGameBalance(string balance)
		{
				header.GetComponent<Header> ().UpdateBalChip (int.Parse (balance));

				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().gameBalTxt.text = balance;
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().balanceTxt.text = balance;
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().gameBalTxt.text = balance;
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().UpdateBalance (balance);
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().UpdateBalance (balance);
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().UpdateBalance (balance);
								break;
						case GameType.RT1:
								game.GetComponent<GameR> ().UpdateBalance (balance);
								break;
						}
				}
		}

		/// <summary>
		/// Finds LoginController on the object named "Main Camera", which must exist. It stores
		/// "name,,flag" under a key built from the app identifier and version, with the middle
		/// field left empty. For example, name player1 with rememberMe true saves "player1,,1".
		/// </summary>
		public void SaveUser()
		{
				Aptitude.LoginController logic = GameObject.Find ("Main Camera").GetComponent<Aptitude.LoginController> ();
				string values = logic.nameInput.text + ",," + (rememberMe ? "1" : "0");

				Debug.Log ("Saving Data : " + logic.nameInput.text);

				PlayerPrefs.SetString (Application.identifier + Application.version, values);
		}

		/// <summary>
		/// The key includes Application.version, so a new version looks up a different key than the
		/// one an earlier version saved under.
		/// </summary>
		public void LoadUser()
		{
				Debug.Log (Application.identifier + Application.version);
				if (PlayerPrefs.HasKey (Application.identifier + Application.version)) {
						Aptitude.LoginController logic = GameObject.Find ("Main Camera").GetComponent<Aptitude.LoginController> ();
						string data = PlayerPrefs.GetString (Application.identifier + Application.version);
						// The last field is the flag and the field before it is the password; all
						// earlier fields are joined back together with commas to form the name, so
						// commas inside a name survive. For example, "a,b,,1" splits into four
						// fields, giving name "a,b", an empty password and the toggle on.
						string[] values = data.Split (new[] { ',' });
						if (values [values.Length - 1] == "1") {
								logic.nameInput.text = string.Join (",", values, 0, values.Length - 2);
								logic.passInput.text = values [values.Length - 2];
								rememberMeT.isOn = true;
						} else {
								// A flag other than "1" clears both inputs, even though a name was
								// stored.
								logic.nameInput.text = "";
								logic.passInput.text = "";
								rememberMeT.isOn = false;
						}
				} else {
						// With no entry under the current key, the toggle goes off and every
						// PlayerPrefs entry is deleted, including entries an earlier version saved
						// under its own key.
						rememberMeT.isOn = false;
						PlayerPrefs.DeleteAll ();
				}
		}

		/// <summary>
		/// Flips rememberMe and copies the new value into the login screen's toggle. It does not
		/// write PlayerPrefs; SaveUser does that.
		/// </summary>
		public void RemeberToggle()
		{
				if (rememberMe) {
						login.GetComponent<Login> ().rememberMe.isOn = false;
						rememberMe = false;
				} else {
						login.GetComponent<Login> ().rememberMe.isOn = true;
						rememberMe = true;
				}
		}

		void Update ()
		{
				// Holding C, L and F10 together deletes the saved-login key. The check uses
				// GetKey, so it repeats on every frame the keys stay down.
				if (Input.GetKey (KeyCode.C) && Input.GetKey (KeyCode.L) && Input.GetKey (KeyCode.F10)) {
						PlayerPrefs.DeleteKey (Application.identifier + Application.version);
				}
		
				// Escape toggles the exit popup, but only when no wheel is spinning and neither
				// gameLoader nor endLoader is active. On Android, Unity reports the back button as
				// Escape.
				if (Input.GetKeyDown (KeyCode.Escape) && !isWheelSpinning) {
						if (!gameLoader.activeInHierarchy && !endLoader.activeInHierarchy) {
								if (exitPopup.activeInHierarchy) {
										exitPopup.SetActive (false);
								} else {
										exitPopup.SetActive (true);
								}
						}
				}
				if (Input.GetKey (KeyCode.Home)) {
						OnMinimizeButtonClick ();
				}
				if (sceneLoadAsync != null) {
						if (!sceneLoadAsync.isDone) {
								// Unity's async load progress stops at 0.9 until the scene
								// activates, so dividing by 0.9 stretches the bar over the full
								// range. A progress of 0.45 becomes 0.5, 0.9 becomes 1, and the
								// clamp keeps the result at or below 1.
								float progress = Mathf.Clamp (sceneLoadAsync.progress / 0.9f, 0, 1);
								gameLoader.GetComponent<GenericLoader> ().SetProgress (progress);
						}
				}
		}

		/// <summary>
		/// TRIPLE_CHANCE and DOUBLE_CHANCE share the Highlight script, and the JJ family shares
		/// HighLightJJ. RT1 and NO_GAME fall through without a reset.
		/// </summary>
		public void HighLightReset()
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						highlight.GetComponent<Highlight> ().Reset ();
						break;
				case GameType.GameS2W:
						highlight.GetComponent<HighlightSTW> ().Reset ();
						break;
				case GameType.DOUBLE_CHANCE:
						highlight.GetComponent<Highlight> ().Reset ();
						break;
				case GameType.GameJJ:
				case GameType.GameJJ16C:
				case GameType.GameJJ52C:
						highlight.GetComponent<HighLightJJ> ().Reset ();
						break;
				}
		}

		#region RAND BET
		/// <summary>
		/// Pairs the button at each index with the chip value at the same index, so secRandBetChips
		/// needs at least as many entries as randButtons. The chip value is read into a local while
		/// the listener is registered, so each listener keeps its own value. With chips {10, 20,
		/// 50}, the second button always sends 20.
		/// </summary>
		private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
		{
				for (int index = 0; index < randButtons.Length; ++index) {
						int item = secRandBetChips [index];
						Button button = randButtons [index];
						randButtons [index].onClick.AddListener (() =>
						{ RandBet (section, item, button); });
				}
		}

		/// <summary>
		/// Only TRIPLE_CHANCE and DOUBLE_CHANCE handle random bets; other types ignore the click.
		/// The section and chip values come from the closure built in initRandomBetUI.
		/// </summary>
		private void RandBet(int section, int randomChip, Button button)
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().RandBet (section, randomChip, button);
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().RandBet (section, randomChip, button);
								break;
						}
				}
		}

		/// <summary>
		/// Every game type except RT1 and NO_GAME forwards this call.
		/// </summary>
		public void OnClearLeftRandom()
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().OnClearLeftRandom ();
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().OnClearLeftRandom ();
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().OnClearLeftRandom ();
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().OnClearLeftRandom ();
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().OnClearLeftRandom ();
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().OnClearLeftRandom ();
								break;
						}
				}
		}

		/// <summary>
		/// Only TRIPLE_CHANCE has a case here; every other type ignores the call.
		/// </summary>
		public void OnClearRightRandom()
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().OnClearRightRandom ();
								break;
						}
				}
		}
		#endregion

		/// <summary>
		/// Sets both panels and the login button background in one call. The two flags are
		/// independent, so both panels can be on at once, or both off.
		/// </summary>
		public void ResetLoginAndLobby(bool enableLogin, bool enableLobby)
		{
				EnableLogin (enableLogin);
				EnableLobby (enableLobby);
				login.GetComponent<Login> ().EnableBtnHolderBg (enableLogin);
		}

		public void EnableLogin(bool enable)
		{
				login.SetActive (enable);
		}

		public void EnableLobby(bool enable)
		{
				lobby.SetActive (enable);
		}

		public void EnableHeader(bool enable)
		{
				header.SetActive (enable);
		}

		/// <summary>
		/// The gameType parameter shadows the property. The switch uses the argument, but the wheel
		/// getter inside the TRIPLE_CHANCE and DOUBLE_CHANCE cases reads the property, so callers
		/// should pass the type that is currently loaded.
		/// </summary>
		public void SwitchTab(bool lobby, GameType gameType)
		{
				// In the lobby, the win label is hidden and the password key button becomes usable
				// again.
				if (lobby) {
						EnableWinLabel (false);
						EnablePasswordButton (true);
				} else {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								// The triple-chance right panel is reset to index 0 each time the
								// game tab opens.
								game.GetComponent<Game> ().rightPanel.GetComponent<tripleNumberPanelSwitch> ().Switch (0);
								game.GetComponent<Game> ().centreImage.SetActive (true);
								// Sets alpha to 0 on the Image of the centre wheel's child 1. The
								// object stays active but becomes fully transparent.
								wheel.GetComponent<Wheel> ().centerWheel.transform.GetChild (1).GetComponent<Image> ().color = new Color (255, 255, 255, 0);
								game.GetComponent<Game> ().Result.text = "";
								EnablePasswordButton (false);
								header.GetComponent<Header> ().SwitchGame (gameType);
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().Result.text = "";
								EnablePasswordButton (false);
								header.GetComponent<Header> ().SwitchGame (gameType);
								break;
						case GameType.GameJJ:
						case GameType.GameJJ16C:
						case GameType.GameJJ52C:
								EnablePasswordButton (false);
								header.GetComponent<Header> ().SwitchGame (gameType);
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().centreImage.SetActive (true);
								wheel.GetComponent<WheelDC> ().centerWheel.transform.GetChild (1).GetComponent<Image> ().color = new Color (255, 255, 255, 0);
								game.GetComponent<GameDCPrint> ().Result.text = "";
								EnablePasswordButton (false);
								header.GetComponent<Header> ().SwitchGame (gameType);
								break;
						case GameType.RT1:
								EnablePasswordButton (false);
								header.GetComponent<Header> ().SwitchGame (gameType);
								break;
						}


				}
		}

		/// <summary>
		/// This handler and the next two reach InfoPanel through the infoPanel getter, which covers
		/// every real game type.
		/// </summary>
		public void OnRulesPressed()
		{
				if (game != null) {
						infoPanel.GetComponent<InfoPanel> ().OnRulesPressed ();
				}
		}

		public void OnPayCheckPressed()
		{
				if (game != null) {
						infoPanel.GetComponent<InfoPanel> ().OnPayCheckPressed ();
				}
		}

		public void OnHistoryPressed()
		{
				if (game != null) {
						infoPanel.GetComponent<InfoPanel> ().OnHistoryPressed ();
				}
		}

		/// <summary>
		/// Each case reads its component's infoPanel directly, so the result matches what the
		/// infoPanel getter would give for the same type.
		/// </summary>
		public void OnInfoPressed()
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().infoPanel.GetComponent<InfoPanel> ().OnInfoPressed ();
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().infoPanel.GetComponent<InfoPanel> ().OnInfoPressed ();
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().infoPanel.GetComponent<InfoPanel> ().OnInfoPressed ();
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().infoPanel.GetComponent<InfoPanel> ().OnInfoPressed ();
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().infoPanel.GetComponent<InfoPanel> ().OnInfoPressed ();
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().infoPanel.GetComponent<InfoPanel> ().OnInfoPressed ();
								break;
						case GameType.RT1:
								game.GetComponent<GameR> ().infoPanel.GetComponent<InfoPanel> ().OnInfoPressed ();
								break;
						}
				}
		}

		/// <summary>
		/// TRIPLE_CHANCE and DOUBLE_CHANCE build single and double bet containers.
		/// InitTripleBetContainer uses the Game component whatever gameType is.
		/// </summary>
		void InitSingleBetContainer()
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().InitSingleBetContainer ();
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().InitSingleBetContainer ();
								break;
						}
				}
		}

		void InitDoubleBetContainer()
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().InitDoubleBetContainer ();
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().InitDoubleBetContainer ();
								break;
						}
				}
		}

		void InitTripleBetContainer()
		{
				if (game != null) {
						game.GetComponent<Game> ().InitTripleBetContainer ();
				}
		}

		/// <summary>
		/// TRIPLE_CHANCE, GameS2W and DOUBLE_CHANCE accept the call and do nothing. The JJ family
		/// and RT1 pass the flag to their own OpenPanel.
		/// </summary>
		public void OpenPanel(bool b)
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
				case GameType.GameS2W:
				case GameType.DOUBLE_CHANCE:
						break;
				case GameType.GameJJ:
						game.GetComponent<GameJoker> ().OpenPanel (b);
						break;
				case GameType.GameJJ16C:
						game.GetComponent<Game16C> ().OpenPanel (b);
						break;
				case GameType.GameJJ52C:
						game.GetComponent<Game52C> ().OpenPanel (b);
						break;
				case GameType.RT1:
						game.GetComponent<GameR> ().OpenPanel (b);
						break;
				}
		}

		/// <summary>
		/// Returns null unless the loaded game is TRIPLE_CHANCE or DOUBLE_CHANCE. Those two look up
		/// the seat by its number string.
		/// </summary>
		public GameObject GetSeatBySeatNo(string seatNo)
		{
				GameObject result = null;
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								result = game.GetComponent<Game> ().GetSeatBySeatNo (seatNo);
								break;
						case GameType.DOUBLE_CHANCE:
								result = game.GetComponent<GameDCPrint> ().GetSeatBySeatNo (seatNo);
								break;
						}
				}
				return result;
		}

		public void PopulatePaySlip(Sfs2X.Entities.Data.ISFSArray betPaySlips,int section)
		{
		}

		/// <summary>
		/// Most games receive all five values. RT1 calls HighLightWonNumber with only number and
		/// totalWin, so s, d and t do not reach it.
		/// </summary>
		public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().HighlightWonNumber (number, totalWin, s, d, t);
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().HighlightWonNumber (number, totalWin, s, d, t);
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().HighlightWonNumber (number, totalWin, s, d, t);
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().HighlightWonNumber (number, totalWin, s, d, t);
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().HighlightWonNumber (number, totalWin, s, d, t);
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().HighlightWonNumber (number, totalWin, s, d, t);
								break;
						case GameType.RT1:
								game.GetComponent<GameR> ().HighLightWonNumber (number, totalWin);
								break;
						}
				}
		}

		/// <summary>
		/// Changes whether the key button is interactable, not whether it is visible. SwitchTab
		/// turns it on in the lobby and off inside a game.
		/// </summary>
		public void EnablePasswordButton(bool enable)
		{
				keyBtn.GetComponent<Button> ().interactable = enable;
		}

		/// <summary>
		/// GameJJ has an explicit empty case, and GameJJ16C, GameJJ52C and NO_GAME have no case, so
		/// all four ignore the call.
		/// </summary>
		public void SwitchDouble(bool s)
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						game.GetComponent<Game> ().SwitchDoubleBtn (s);
						break;
				case GameType.GameS2W:
						game.GetComponent<GameSpin> ().SwitchDoubleBtn (s);
						break;
				case GameType.DOUBLE_CHANCE:
						game.GetComponent<GameDCPrint> ().SwitchDoubleBtn (s);
						break;
				case GameType.GameJJ:
						break;
				case GameType.RT1:
						game.GetComponent<GameR> ().SwitchDoubleBtn (s);
						break;
				}
		}

		/// <summary>
		/// Passes the ButtonType through unchanged to the current game component, for every real
		/// game type.
		/// </summary>
		public void EnablePlayButton(ButtonType buttonType, bool enable)
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().EnablePlayButton (buttonType, enable);
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().EnablePlayButton (buttonType, enable);
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().EnablePlayButton (buttonType, enable);
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().EnablePlayButton (buttonType, enable);
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().EnablePlayButton (buttonType, enable);
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().EnablePlayButton (buttonType, enable);
								break;
						case GameType.RT1:
								game.GetComponent<GameR> ().EnablePlayButton (buttonType, enable);
								break;
						}
				}
		}

		/// <summary>
		/// The argument EnablePlayButton forwards to the game components to name which play-area
		/// button to enable or disable.
		/// </summary>
		public enum ButtonType
		{
				CLEAR,
				INFO,
				REPEAT,
				DOUBLE,
				REMOVE,
				ODDS,
				EVENS
		}

		public void EnableWinLabel(bool enable)
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().EnableWinLabel (enable);
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().EnableWinLabel (enable);
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().EnableWinLabel (enable);
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().EnableWinLabel (enable);
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().EnableWinLabel (enable);
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().EnableWinLabel (enable);
								break;
						case GameType.RT1:
								game.GetComponent<GameR> ().EnableWinLabel (enable);
								break;
						}
				}
		}

		/// <summary>
		/// Forwards all four values unchanged to the current game component.
		/// </summary>
		public void UpdateGamePlayHistory(int index, string data, int bonus, string drawTime)
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().UpdateGamePlayHistory (index, data, bonus, drawTime);
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().UpdateGamePlayHistory (index, data, bonus, drawTime);
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().UpdateGamePlayHistory (index, data, bonus, drawTime);
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().UpdateGamePlayHistory (index, data, bonus, drawTime);
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().UpdateGamePlayHistory (index, data, bonus, drawTime);
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().UpdateGamePlayHistory (index, data, bonus, drawTime);
								break;
						case GameType.RT1:
								game.GetComponent<GameR> ().UpdateGamePlayHistory (index, data, bonus, drawTime);
								break;
						}
				}
		}

		/// <summary>
		/// Shows the loader and destroys the current game, then starts WaitForSceneLoad. Unity
		/// destroys objects at the end of the frame while the coroutine replaces the game field at
		/// once, so the old and new instances briefly exist together under the Canvas.
		/// </summary>
		public void SwitchGame(GameType gameType)
		{
				gameLoader.SetActive (true);
				if (game != null) {
						Destroy (game);
				}

				StartCoroutine (WaitForSceneLoad (gameType));
		}

		/// <summary>
		/// Runs synchronously up to its single yield at the end, so the whole setup, including
		/// showing and hiding the loader, happens inside the StartCoroutine call. Each branch
		/// follows roughly the same order: choose the wheel sound, set gameType, instantiate under
		/// the object named "Canvas", reset the transform, initialise, move to first sibling, hide
		/// the loader, reset the highlight, switch the tab, then register listeners and request a
		/// spawn.
		/// </summary>
		public IEnumerator WaitForSceneLoad(GameType gameType)
		{
				gameLoader.GetComponent<GenericLoader> ().UpdateText ("Connecting to server...");

				// The progress value is a random number in a fixed range, not measured load
				// progress.
				gameLoader.GetComponent<GenericLoader> ().SetProgress (Random.Range (0.2f, 0.35f));

				// The GameController is found on "Main Camera", so that object must exist before
				// any branch reaches AddListener.
				Aptitude.GameController gameController = GameObject.Find ("Main Camera").GetComponent<Aptitude.GameController> ();

				gameLoader.SetActive (true);
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipTC;
						// Set before Init and the later calls so that the wheel, highlight and
						// HighLightReset dispatch to the new game.
						this.gameType = GameType.TRIPLE_CHANCE;
						game = Instantiate (game90, new Vector3 (0, 0, 0), Quaternion.identity);
						game.transform.SetParent (GameObject.Find ("Canvas").transform);
						// SetParent keeps the world position by default, so position and local
						// scale are reset afterwards to place the game at the origin at unit
						// scale.
						game.transform.GetComponent<RectTransform> ().transform.position = new Vector3 (0, 0, 0);
						game.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						game.GetComponent<Game> ().Init ();
						game.SetActive (true);

						// As first sibling it renders first under the Canvas, so any later sibling
						// panels draw on top of it.
						game.transform.SetAsFirstSibling ();

						gameLoader.GetComponent<GenericLoader> ().UpdateText ("Getting Graphics...");
						gameLoader.GetComponent<GenericLoader> ().SetProgress (Random.Range (0.36f, 0.75f));

						gameLoader.SetActive (false);
						frontPanel.SetActive (false);

						HighLightReset ();
						SwitchTab (false, gameType);
						// The controller's listener is registered before the spawn request is
						// sent.
						gameController.AddListener ();
						gameController.SendSpawnRequest ();
						GameActive = true;
						break;
				// This branch resets HighlightSTW directly instead of calling HighLightReset, and
				// it leaves frontPanel unchanged.
				case GameType.GameS2W:
						AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipSW;

						gameLoader.GetComponent<GenericLoader> ().UpdateText ("Getting Graphics...");

						this.gameType = GameType.GameS2W;
						game = Instantiate (gameS2W, new Vector3 (0, 0, 0), Quaternion.identity);
						game.transform.SetParent (GameObject.Find ("Canvas").transform);
						game.transform.GetComponent<RectTransform> ().transform.position = new Vector3 (0, 0, 0);
						game.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						game.GetComponent<GameSpin> ().Init (gameType);
						game.SetActive (true);

						game.transform.SetAsFirstSibling ();
						gameLoader.GetComponent<GenericLoader> ().SetProgress (Random.Range (0.36f, 0.75f));

						gameLoader.SetActive (false);

						highlight.GetComponent<HighlightSTW> ().Reset ();
						SwitchTab (false, gameType);
						gameController.AddListener ();
						gameController.SendSpawnRequest ();
						GameActive = true;
						break;
				case GameType.DOUBLE_CHANCE:
						this.gameType = gameType;
						AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipTC;

						game = Instantiate (gameDC1, new Vector3 (0, 0, 0), Quaternion.identity);
						game.transform.SetParent (GameObject.Find ("Canvas").transform);
						game.transform.GetComponent<RectTransform> ().transform.position = new Vector3 (0, 0, 0);
						game.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						game.GetComponent<GameDCPrint> ().Init (gameType);
						game.SetActive (true);

						game.transform.SetAsFirstSibling ();

						gameLoader.GetComponent<GenericLoader> ().UpdateText ("Getting Graphics...");
						gameLoader.GetComponent<GenericLoader> ().SetProgress (Random.Range (0.36f, 0.75f));
						gameLoader.SetActive (false);

						// Instance resolves to this same object when it is the one in the scene,
						// so this matches frontPanel.SetActive on the current instance.
						Instance.frontPanel.SetActive (false);

						HighLightReset ();
						Instance.SwitchTab (false, gameType);
						gameController.AddListener ();
						gameController.SendSpawnRequest ();
						GameActive = true;
						break;
				// The JJ branches initialise through InitGame, which reads gameType, so the
				// assignment above must come first. This branch leaves frontPanel unchanged.
				case GameType.GameJJ:
						this.gameType = gameType;
						AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;

						game = Instantiate (gameJJ, new Vector3 (0, 0, 0), Quaternion.identity);
						game.transform.SetParent (GameObject.Find ("Canvas").transform);
						game.transform.GetComponent<RectTransform> ().transform.position = new Vector3 (0, 0, 0);
						game.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						InitGame ();
						game.SetActive (true);

						game.transform.SetAsFirstSibling ();
						gameLoader.GetComponent<GenericLoader> ().SetProgress (Random.Range (0.36f, 0.75f));

						gameLoader.SetActive (false);

						HighLightReset ();
						Instance.SwitchTab (false, gameType);
						gameController.AddListener ();
						gameController.SendSpawnRequest ();
						GameActive = true;
						break;
				case GameType.GameJJ16C:
						this.gameType = gameType;
						AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;

						game = Instantiate (game16C, new Vector3 (0, 0, 0), Quaternion.identity);
						game.transform.SetParent (GameObject.Find ("Canvas").transform);
						game.transform.GetComponent<RectTransform> ().transform.position = new Vector3 (0, 0, 0);
						game.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						// Zero offsets make the RectTransform fill its anchors, so with stretch
						// anchors this screen covers the whole parent Canvas.
						game.transform.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
						game.transform.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
						InitGame ();
						game.SetActive (true);

						game.transform.SetAsFirstSibling ();

						gameLoader.GetComponent<GenericLoader> ().SetProgress (Random.Range (0.36f, 0.75f));

						gameLoader.SetActive (false);
						Instance.frontPanel.SetActive (false);

						HighLightReset ();
						Instance.SwitchTab (false, gameType);
						gameController.AddListener ();
						gameController.SendSpawnRequest ();
						GameActive = true;
						break;
				case GameType.GameJJ52C:
						this.gameType = gameType;
						AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;

						game = Instantiate (game52C, new Vector3 (0, 0, 0), Quaternion.identity);
						game.transform.SetParent (GameObject.Find ("Canvas").transform);
						game.transform.GetComponent<RectTransform> ().transform.position = new Vector3 (0, 0, 0);
						game.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						game.transform.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
						game.transform.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
						InitGame ();
						game.SetActive (true);

						game.transform.SetAsFirstSibling ();
						gameLoader.GetComponent<GenericLoader> ().SetProgress (Random.Range (0.36f, 0.75f));

						gameLoader.SetActive (false);

						frontPanel.SetActive (false);

						HighLightReset ();
						SwitchTab (false, gameType);
						gameController.AddListener ();
						gameController.SendSpawnRequest ();
						GameActive = true;
						break;
				// HighLightReset has no RT1 case, so the call in this branch changes nothing.
				case GameType.RT1:
						AudioManager.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelClipRT;
						this.gameType = GameType.RT1;
						game = Instantiate (gameR, new Vector3 (0, 0, 0), Quaternion.identity);
						game.transform.SetParent (GameObject.Find ("Canvas").transform);
						game.transform.GetComponent<RectTransform> ().transform.position = new Vector3 (0, 0, 0);
						game.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						game.GetComponent<GameR> ().Init ();
						game.SetActive (true);

						game.transform.SetAsFirstSibling ();

						gameLoader.GetComponent<GenericLoader> ().UpdateText ("Getting Graphics...");
						gameLoader.GetComponent<GenericLoader> ().SetProgress (Random.Range (0.36f, 0.75f));

						gameLoader.SetActive (false);
						frontPanel.SetActive (false);

						HighLightReset ();
						SwitchTab (false, gameType);
						gameController.AddListener ();
						gameController.SendSpawnRequest ();
						GameActive = true;
						break;
				}
				// The only yield; the coroutine finishes on the next frame.
				yield return null;
		}

		/// <summary>
		/// Does nothing if no loaded scene has this name. Otherwise game is moved under each root
		/// object that carries a Canvas, ending under the last one found, and the scene is then
		/// unloaded asynchronously. game must be set if such a root exists.
		/// </summary>
		public void UnloadGameScene(string sceneName)
		{
				Scene scene = SceneManager.GetSceneByName (sceneName);

				if (scene.isLoaded) {
						GameObject[] objectList = scene.GetRootGameObjects ();
						foreach (GameObject rootObject in objectList) {
								var canvas = rootObject.GetComponent<Canvas> ();

								if (canvas != null) {
										game.transform.SetParent (canvas.transform);
								}
						}

						SceneManager.UnloadSceneAsync (scene);
				}
		}

		public bool muteB;

		/// <summary>
		/// Forwards the status text to every real game type's component when a game is loaded.
		/// </summary>
		public void UpdateStatusMsg(string msg)
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().UpdateStatusMsg (msg);
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().UpdateStatusMsg (msg);
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().UpdateStatusMsg (msg);
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().UpdateStatusMsg (msg);
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().UpdateStatusMsg (msg);
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().UpdateStatusMsg (msg);
								break;
						case GameType.RT1:
								game.GetComponent<GameR> ().UpdateStatusMsg (msg);
								break;
						}
				}
		}

		/// <summary>
		/// Applies to the three JJ-family types only.
		/// </summary>
		internal void UpdateTotalBalanceGroupJJ()
		{
				switch (gameType) {
				case GameType.GameJJ:
						game.GetComponent<GameJoker> ().UpdateTotalBalanceGroup ();
						break;
				case GameType.GameJJ16C:
						game.GetComponent<Game16C> ().UpdateTotalBalanceGroup ();
						break;
				case GameType.GameJJ52C:
						game.GetComponent<Game52C> ().UpdateTotalBalanceGroup ();
						break;
				}
		}

		/// <summary>
		/// Set by sendActivityReference during Start; startService reuses customClass.
		/// </summary>
		private AndroidJavaClass unityClass;
		private AndroidJavaObject unityActivity;
		private AndroidJavaClass customClass;

		/// <summary>
		/// TRIPLE_CHANCE shows the id in txtRoomID and DOUBLE_CHANCE shows it in HandIDTxt; other
		/// types ignore it.
		/// </summary>
		public void UpdateHID(string id)
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						game.GetComponent<Game> ().txtRoomID.text = id;
						break;
				case GameType.DOUBLE_CHANCE:
						game.GetComponent<GameDCPrint> ().HandIDTxt.text = id;
						break;
				}
		}

		/// <summary>
		/// Only TRIPLE_CHANCE, GameS2W and DOUBLE_CHANCE display play-for chips; other types ignore
		/// the call.
		/// </summary>
		public void UpdatePlayForChips(string chips)
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						game.GetComponent<Game> ().UpdatePlayForChips (chips);
						break;
				case GameType.GameS2W:
						game.GetComponent<GameSpin> ().UpdatePlayForChips (chips);
						break;
				case GameType.DOUBLE_CHANCE:
						game.GetComponent<GameDCPrint> ().UpdatePlayForChips (chips);
						break;
				}
		}

		/// <summary>
		/// RT1 and NO_GAME have no case, so they ignore won-chip updates.
		/// </summary>
		public void UpdateWonChips(string chips)
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						game.GetComponent<Game> ().UpdateWonChips (chips);
						break;
				case GameType.GameS2W:
						game.GetComponent<GameSpin> ().UpdateWonChips (chips);
						break;
				case GameType.DOUBLE_CHANCE:
						game.GetComponent<GameDCPrint> ().UpdateWonChips (chips);
						break;
				case GameType.GameJJ:
						game.GetComponent<GameJoker> ().UpdateWonChips (chips);
						break;
				case GameType.GameJJ16C:
						game.GetComponent<Game16C> ().UpdateWonChips (chips);
						break;
				case GameType.GameJJ52C:
						game.GetComponent<Game52C> ().UpdateWonChips (chips);
						break;
				}
		}

		/// <summary>
		/// Passes the result number to the JJ-family component; other types ignore it.
		/// </summary>
		public void UpdateJokerResult(string number)
		{
				switch (gameType) {
				case GameType.GameJJ:
						game.GetComponent<GameJoker> ().UpdateResult (number);
						break;
				case GameType.GameJJ16C:
						game.GetComponent<Game16C> ().UpdateResult (number);
						break;
				case GameType.GameJJ52C:
						game.GetComponent<Game52C> ().UpdateResult (number);
						break;
				}
		}

		/// <summary>
		/// Calls Init on the component that matches gameType; GameSpin and GameDCPrint also receive
		/// the type. WaitForSceneLoad calls this from the JJ branches, after it has set gameType.
		/// </summary>
		void InitGame()
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						game.GetComponent<Game> ().Init ();
						break;
				case GameType.GameS2W:
						game.GetComponent<GameSpin> ().Init (gameType);
						break;

				case GameType.DOUBLE_CHANCE:
						game.GetComponent<GameDCPrint> ().Init (gameType);
						break;
				case GameType.GameJJ:
						game.GetComponent<GameJoker> ().Init ();
						break;
				case GameType.GameJJ16C:
						game.GetComponent<Game16C> ().Init ();
						break;
				case GameType.GameJJ52C:
						game.GetComponent<Game52C> ().Init ();
						break;
				case GameType.RT1:
						game.GetComponent<GameR> ().Init ();
						break;
				}
		}

		/// <summary>
		/// Returns the Text result label. The JJ family is left out because its Result is a
		/// Transform, which ResultJJ returns instead.
		/// </summary>
		public Text GetResultTxt()
		{
				Text result = null;
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						result = game.GetComponent<Game> ().Result;
						break;
				case GameType.GameS2W:
						result = game.GetComponent<GameSpin> ().Result;
						break;
				case GameType.DOUBLE_CHANCE:
						result = game.GetComponent<GameDCPrint> ().Result;
						break;
				case GameType.RT1:
						result = game.GetComponent<GameR> ().Result;
						break;
				}
				return result;
		}

		/// <summary>
		/// Returns an object for TRIPLE_CHANCE only, even though GameDCPrint also exposes a
		/// centreImage.
		/// </summary>
		public GameObject CentreImage()
		{
				if (gameType == GameType.TRIPLE_CHANCE) {
						return game.GetComponent<Game> ().centreImage;
				}
				return null;
		}

		/// <summary>
		/// The text is set before the dialog is activated, so it opens showing the new message.
		/// </summary>
		public void ShowAlertDialog(string message)
		{
				alertDialog.GetComponent<AlertDialog> ().SetText (message);
				alertDialog.SetActive (true);
		}

		/// <summary>
		/// Uses the Highlight script whatever gameType is, so the highlight object must carry
		/// Highlight; per HighLightReset, that holds for TRIPLE_CHANCE and DOUBLE_CHANCE. The first
		/// three children of HighlightG receive outer, mid and inner in that order.
		/// </summary>
		public void HighlightLastWinNumber(string outer, string mid, string inner)
		{
				highlight.SetActive (true);
				highlight.GetComponent<Highlight> ().HighlightG.SetActive (true);
				highlight.GetComponent<Highlight> ().HighlightG.transform.GetChild (0).GetComponent<Text> ().text = outer;
				highlight.GetComponent<Highlight> ().HighlightG.transform.GetChild (1).GetComponent<Text> ().text = mid;
				highlight.GetComponent<Highlight> ().HighlightG.transform.GetChild (2).GetComponent<Text> ().text = inner;
				highlight.GetComponent<Highlight> ().frame.SetActive (true);
				highlight.GetComponent<Highlight> ().HighLightBG.SetActive (true);
		}

		/// <summary>
		/// Activates the animator's object before Play, because an animator on an inactive object
		/// does not play. The two games use different animation state names.
		/// </summary>
		public void Blink()
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().blinkAnimator.gameObject.SetActive (true);
								game.GetComponent<Game> ().blinkAnimator.Play ("Blink");
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().blinkAnimator.gameObject.SetActive (true);
								game.GetComponent<GameDCPrint> ().blinkAnimator.Play ("blinkanim");
								break;
						}
				}
		}

		/// <summary>
		/// An index of 1, 2 or 3 selects the particle object; any other index does nothing. The
		/// chosen object is activated, moved to parent's world position and played.
		/// </summary>
		public void PlayWinPS(Transform parent, int index)
		{
				switch (index) {
				case 1:
						section1WinPS.SetActive (true);
						section1WinPS.transform.position = parent.transform.position;
						section1WinPS.GetComponent<ParticleSystem> ().Play ();
						break;
				case 2:
						section2WinPS.SetActive (true);
						section2WinPS.transform.position = parent.transform.position;
						section2WinPS.GetComponent<ParticleSystem> ().Play ();
						break;
				case 3:
						section3WinPS.SetActive (true);
						section3WinPS.transform.position = parent.transform.position;
						section3WinPS.GetComponent<ParticleSystem> ().Play ();
						break;
				}
		}

		/// <summary>
		/// Calls the Game component whatever gameType is, so it works only while TRIPLE_CHANCE is
		/// loaded.
		/// </summary>
		public void ShowWinDialog()
		{
				if (game != null) {
						game.GetComponent<Game> ().ShowWinDialog ();
				}
		}

		/// <summary>
		/// Only TRIPLE_CHANCE and DOUBLE_CHANCE update their in-play buttons; other types ignore
		/// the call.
		/// </summary>
		public void UpdateButtonControl(int section, int curbet, bool enable)
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						game.GetComponent<Game> ().UpdateButtonControlInplay (section, curbet, enable);
						break;
				case GameType.DOUBLE_CHANCE:
						game.GetComponent<GameDCPrint> ().UpdateButtonControlInplay (section, curbet, enable);
						break;
				}
		}

		/// <summary>
		/// Only TRIPLE_CHANCE and DOUBLE_CHANCE keep in-play bets to reset.
		/// </summary>
		public void ResetInplayBets()
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						game.GetComponent<Game> ().ResetInplayBets ();
						break;
				case GameType.DOUBLE_CHANCE:
						game.GetComponent<GameDCPrint> ().ResetInplayBets ();
						break;
				}
		}

		public void CloseActiveTrays()
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						game.GetComponent<Game> ().CloseActiveTrays ();
						break;
				case GameType.DOUBLE_CHANCE:
						game.GetComponent<GameDCPrint> ().CloseActiveTrays ();
						break;
				}
		}

		/// <summary>
		/// DOUBLE_CHANCE has an empty case, and RT1 has none, so neither closes a win dialog here.
		/// </summary>
		public void CloseWinDialog()
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().CloseWinDialog ();
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().CloseWinDialog ();
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().CloseWinDialog ();
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().CloseWinDialog ();
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().CloseWinDialog ();
								break;
						case GameType.DOUBLE_CHANCE:
								break;
						}
				}
		}

		/// <summary>
		/// Tweens the image colour to the target over 0.3 seconds with LeanTween. A null image is
		/// skipped.
		/// </summary>
		public void UpdateTxtColor(Image image, Color32 color)
		{
				if (image != null) {
						LeanTween.color (image.GetComponent<RectTransform> (), color, 0.3f);
				}
		}

		/// <summary>
		/// The wheel methods take the value first and the mode second, the reverse of this method's
		/// parameter order. Unlike the After and OnReset variants, this method does not check game
		/// before reading wheel.
		/// </summary>
		public void UpdatePowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
		{
				switch (gameType) {
				case GameType.TRIPLE_CHANCE:
						wheel.GetComponent<Wheel> ().ShowPowerModeBeforeSpin (powerSpinValue, powerSpinMode);
						break;
				case GameType.GameS2W:
						wheel.GetComponent<WheelSTW> ().ShowPowerModeBeforeSpin (powerSpinValue, powerSpinMode);
						break;
				case GameType.DOUBLE_CHANCE:
						wheel.GetComponent<WheelDC> ().ShowPowerModeBeforeSpin (powerSpinValue, powerSpinMode);
						break;
				case GameType.GameJJ:
						wheel.GetComponent<WheelJJ> ().ShowPowerModeBeforeSpin (powerSpinValue, powerSpinMode);
						break;
				case GameType.GameJJ16C:
						wheel.GetComponent<WheelJJ> ().ShowPowerModeBeforeSpin (powerSpinValue, powerSpinMode);
						break;
				case GameType.GameJJ52C:
						wheel.GetComponent<WheelJJ> ().ShowPowerModeBeforeSpin (powerSpinValue, powerSpinMode);
						break;
				}
		}

		/// <summary>
		/// RT1 and NO_GAME have no case, so their wheels get no power-mode display.
		/// </summary>
		public void UpdatePowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								wheel.GetComponent<Wheel> ().ShowPowerModeAfterSpin (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameS2W:
								wheel.GetComponent<WheelSTW> ().ShowPowerModeAfterSpin (powerSpinValue, powerSpinMode);
								break;
						case GameType.DOUBLE_CHANCE:
								wheel.GetComponent<WheelDC> ().ShowPowerModeAfterSpin (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameJJ:
								wheel.GetComponent<WheelJJ> ().ShowPowerModeAfterSpin (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameJJ16C:
								wheel.GetComponent<WheelJJ> ().ShowPowerModeAfterSpin (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameJJ52C:
								wheel.GetComponent<WheelJJ> ().ShowPowerModeAfterSpin (powerSpinValue, powerSpinMode);
								break;
						}
				}
		}

		public void UpdatePowerModeOnReset(bool powerSpinMode, int powerSpinValue)
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								wheel.GetComponent<Wheel> ().ShowPowerModeOnReset (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameS2W:
								wheel.GetComponent<WheelSTW> ().ShowPowerModeOnReset (powerSpinValue, powerSpinMode);
								break;
						case GameType.DOUBLE_CHANCE:
								wheel.GetComponent<WheelDC> ().ShowPowerModeOnReset (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameJJ:
								wheel.GetComponent<WheelJJ> ().ShowPowerModeOnReset (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameJJ16C:
								wheel.GetComponent<WheelJJ> ().ShowPowerModeOnReset (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameJJ52C:
								wheel.GetComponent<WheelJJ> ().ShowPowerModeOnReset (powerSpinValue, powerSpinMode);
								break;
						}
				}
		}

		/// <summary>
		/// Unlike the other three power-mode methods, this one takes the value before the mode. It
		/// calls ScalePowerModeOnSpin on the wheel script.
		/// </summary>
		public void UpdatePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								wheel.GetComponent<Wheel> ().ScalePowerModeOnSpin (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameS2W:
								wheel.GetComponent<WheelSTW> ().ScalePowerModeOnSpin (powerSpinValue, powerSpinMode);
								break;
						case GameType.DOUBLE_CHANCE:
								wheel.GetComponent<WheelDC> ().ScalePowerModeOnSpin (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameJJ:
								wheel.GetComponent<WheelJJ> ().ScalePowerModeOnSpin (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameJJ16C:
								wheel.GetComponent<WheelJJ> ().ScalePowerModeOnSpin (powerSpinValue, powerSpinMode);
								break;
						case GameType.GameJJ52C:
								wheel.GetComponent<WheelJJ> ().ScalePowerModeOnSpin (powerSpinValue, powerSpinMode);
								break;
						}
				}
		}

		/// <summary>
		/// Forwards the close to the current game's InfoPanel for every real game type.
		/// </summary>
		public void OnCloseInfoDialog()
		{
				if (game != null) {
						switch (gameType) {
						case GameType.TRIPLE_CHANCE:
								game.GetComponent<Game> ().infoPanel.GetComponent<InfoPanel> ().OnCloseInfoDialog ();
								break;
						case GameType.GameS2W:
								game.GetComponent<GameSpin> ().infoPanel.GetComponent<InfoPanel> ().OnCloseInfoDialog ();
								break;
						case GameType.GameJJ:
								game.GetComponent<GameJoker> ().infoPanel.GetComponent<InfoPanel> ().OnCloseInfoDialog ();
								break;
						case GameType.GameJJ16C:
								game.GetComponent<Game16C> ().infoPanel.GetComponent<InfoPanel> ().OnCloseInfoDialog ();
								break;
						case GameType.GameJJ52C:
								game.GetComponent<Game52C> ().infoPanel.GetComponent<InfoPanel> ().OnCloseInfoDialog ();
								break;
						case GameType.DOUBLE_CHANCE:
								game.GetComponent<GameDCPrint> ().infoPanel.GetComponent<InfoPanel> ().OnCloseInfoDialog ();
								break;
						case GameType.RT1:
								game.GetComponent<GameR> ().infoPanel.GetComponent<InfoPanel> ().OnCloseInfoDialog ();
								break;
						}
				}
		}

		/// <summary>
		/// Only GameJJ and GameJJ16C supply this sprite and betSprite; GameJJ52C and every other
		/// type get null.
		/// </summary>
		internal Sprite normalSprite {
				get
				{
						Sprite result = null;
						switch (gameType) {
						case GameType.GameJJ:
								result = game.GetComponent<GameJoker> ().normalSprite;
								break;
						case GameType.GameJJ16C:
								result = game.GetComponent<Game16C> ().normalSprite;
								break;
						}
						return result;
				}
		}

		internal Sprite betSprite {
				get
				{
						Sprite result = null;
						switch (gameType) {
						case GameType.GameJJ:
								result = game.GetComponent<GameJoker> ().betSprite;
								break;
						case GameType.GameJJ16C:
								result = game.GetComponent<Game16C> ().betSprite;
								break;
						}
						return result;
				}
		}

		/// <summary>
		/// All three JJ-family types supply a chip highlight; other types get null.
		/// </summary>
		internal Transform chipHighlight {
				get
				{
						Transform result = null;
						switch (gameType) {
						case GameType.GameJJ:
								result = game.GetComponent<GameJoker> ().chipHighlight;
								break;
						case GameType.GameJJ16C:
								result = game.GetComponent<Game16C> ().chipHighlight;
								break;
						case GameType.GameJJ52C:
								result = game.GetComponent<Game52C> ().chipHighlight;
								break;
						}
						return result;
				}
		}

		/// <summary>
		/// Returns the Transform-typed Result from the JJ family, which GetResultTxt leaves out.
		/// </summary>
		public Transform ResultJJ {
				get
				{
						Transform result = null;
						switch (gameType) {
						case GameType.GameJJ:
								result = game.GetComponent<GameJoker> ().Result;
								break;
						case GameType.GameJJ16C:
								result = game.GetComponent<Game16C> ().Result;
								break;
						case GameType.GameJJ52C:
								result = game.GetComponent<Game52C> ().Result;
								break;
						}
						return result;
				}
		}

		/// <summary>
		/// The message goes into the Text on the popup's third child. Any pending hide is cancelled
		/// before a new one is scheduled, so the popup stays up for 2 seconds after the latest
		/// message: messages at 0 s and 1.5 s hide it at 3.5 s.
		/// </summary>
		public void ShowMsgPopUp(string data)
		{
				popUpMsg.SetActive (true);
				popUpMsg.transform.GetChild (2).GetComponent<Text> ().text = data;
				CancelInvoke ("hideMsgPopUp");
				Invoke ("hideMsgPopUp", 2f);
		}

		/// <summary>
		/// Invoked by name from ShowMsgPopUp, so renaming this method requires changing both string
		/// arguments there.
		/// </summary>
		void hideMsgPopUp()
		{
				popUpMsg.SetActive (false);
		}

		public GameObject updateDialog;

		public void ShowUpdateDialog()
		{
				updateDialog.SetActive (true);
		}

		/// <summary>
		/// Clears group button values on the JJ-family types. DOUBLE_CHANCE has an empty case, and
		/// the other types have none.
		/// </summary>
		internal void ClearGroupButtonValueJJ()
		{
				switch (gameType) {
				case GameType.GameJJ:
						game.GetComponent<GameJoker> ().ClearGroupButtonValue ();
						break;
				case GameType.GameJJ16C:
						game.GetComponent<Game16C> ().ClearGroupButtonValue ();
						break;
				case GameType.GameJJ52C:
						game.GetComponent<Game52C> ().ClearGroupButtonValue ();
						break;
				case GameType.DOUBLE_CHANCE:
						break;
				}
		}

		/// <summary>
		/// Update reads this each frame and drives the loader bar while the load is not done. Null
		/// means no load is being tracked.
		/// </summary>
		private AsyncOperation sceneLoadAsync;


		public GameObject alertDialog;

		/// <summary>
		/// Callback shape for the Win32 EnumWindows call: it receives each top-level window handle
		/// and the extra data, and returning false stops the enumeration.
		/// </summary>
		private delegate bool EnumWindowsProc(System.IntPtr hWnd, System.IntPtr lParam);

		/// <summary>
		/// Win32 call that returns the id of the thread that created a window and writes the owning
		/// process id into processId.
		/// </summary>
		[DllImport ("user32.dll", EntryPoint = "GetWindowThreadProcessId", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern int GetWindowThreadProcessId(HandleRef handle, out int processId);

		/// <summary>
		/// Win32 call that invokes the callback once per top-level window, passing extraData
		/// through to each call.
		/// </summary>
		[DllImport ("user32.dll", EntryPoint = "EnumWindows", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool EnumWindows(EnumWindowsProc callback, System.IntPtr extraData);

		/// <summary>
		/// Win32 call that changes a window's show state according to nCmdShow.
		/// </summary>
		[DllImport ("user32.dll", EntryPoint = "ShowWindow")]
		private static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);

		/// <summary>
		/// Win32 call that returns the active window attached to the calling thread's message
		/// queue.
		/// </summary>
		[DllImport ("user32.dll", EntryPoint = "GetActiveWindow")]
		private static extern System.IntPtr GetActiveWindow();
}
