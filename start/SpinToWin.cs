// The start's Spin to Win prefab: the spots 0-9, chips, buttons, random bets, wheel, highlight,
// history and win popup that GameSpin and Button_STW look up, count or click.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>A spot: its button (Button_STW wires it in Start), number, bet and chip stack.</summary>
    static void Spot(int number, Transform parent, GameObject chipImage)
    {
        // Each spot is named after its number, so the ten spots are "0" to "9", and its Number
        // label shows the same text.
        Button_STW spot = Obj<Button_STW>(number.ToString(), parent);
        spot.gameObject.AddComponent<Image>();
        spot.gameObject.AddComponent<Button>();
        Label("Number", spot.transform, number.ToString());
        // The bet's Value label sits one level down, under a Bet child, rather than directly under
        // the spot.
        Label("Value", Obj("Bet", spot.transform).transform);
        spot.ChipContainer = Obj("Chips", spot.transform);
        spot.chipImage = chipImage;
    }

    static GameObject SpinToWin()
    {
        // The game root has no parent. Every part below hangs from it, and the whole tree becomes
        // one prefab at the end.
        GameSpin game = Obj<GameSpin>("GameS2W", null);
        Transform root = game.transform;
        game.infoPanel = InfoPanel(root);

        game.singleBetContainer = Obj("Spots", Obj("Board", root).transform);
        // The chip image is made into a prefab once, and the same prefab is handed to all ten
        // spots.
        GameObject chipImage = Engine.MakePrefab(Obj<Image>("ChipImage", null).gameObject);
        for (int i = 0; i < 10; i++)
        {
            Spot(i, game.singleBetContainer.transform, chipImage);
        }
        // Six chips, Chip1 to Chip500, built by the same Chips helper that Triple Chance uses.
        game.selectedChip = Chips(root, 1, 5, 10, 50, 100, 500);
        game.chipHighLight = Obj("ChipHighlight", root);
        Transform random = Obj("Random", root).transform;
        // Four random buttons, Random0 to Random3, none of them with a listener.
        game.secLeftRandom = new Button[4];
        for (int i = 0; i < game.secLeftRandom.Length; i++)
        {
            game.secLeftRandom[i] = Btn("Random" + i, random, null);
        }

        Transform buttons = Obj("Buttons", root).transform;
        game.clearBtn = Btn("Clear", buttons, null);
        game.rebetBtn = Btn("Repeat", buttons, null);
        game.infoBtn = Btn("Info", buttons, null);
        game.doubleUpBtn = Btn("Double", buttons, null);
        game.oddsBtn = Btn("Odds", buttons, null);
        game.evensBtn = Btn("Evens", buttons, null);
        game.removeBtn = Btn("Remove", buttons, null);
        game.muteButton = Btn("Mute", buttons, null);
        // Quit is the only button in this holder that gets a listener.
        Btn("Quit", buttons, game.Quit);

        game.userNameTxt = Label("UserName", root);
        game.gameID = Label("RoomID", root);
        game.balanceTxt = Label("Balance", root);
        game.txtInPlay = Label("InPlay", root);
        game.txtTimer = Label("Timer", root);
        game.LoadingBatrBg = Obj<Image>("TimerBar", root);
        game.drawTimeTxt = Label("DrawTime", root);
        game.txtMsg = Label("Message", root);
        game.winTxt = Label("Win", root);
        game.Result = Label("Result", root);
        game.ButtonBlocker = Obj<Image>("ButtonBlocker", root);
        game.ButtonBlocker2 = Obj<Image>("ButtonBlocker2", root);

        Transform history = Obj("History", root).transform;
        // Each of the ten history entries is an Image holding a hidden Bonus image plus Number and
        // Time labels.
        game.gamePlayHis = new GameObject[10];
        for (int i = 0; i < game.gamePlayHis.Length; i++)
        {
            GameObject entry = game.gamePlayHis[i] = Obj<Image>("Result" + i, history).gameObject;
            Obj<Image>("Bonus", entry.transform, false);
            Label("Number", entry.transform);
            Label("Time", entry.transform);
        }
        game.scoreCardColors = Sprites("ScoreCard", 10);
        game.powerValSprite = Sprites("PowerValue", 5);

        WheelSTW wheel = Obj<WheelSTW>("Wheel", root);
        game.wheel = wheel.gameObject;
        wheel.centerWheel = Obj("CenterWheel", wheel.transform);
        // The spin clip ends in an animation event for InnerWheel.
        Obj<Animator>("Spin", wheel.centerWheel.transform).gameObject.AddComponent<InnerWheel>();
        wheel.powerSpinImg = Obj<Image>("PowerSpin", wheel.transform, false);
        // This call builds a second set of five PowerValue sprites, so the wheel and the game hold
        // separate arrays with the same names.
        wheel.powerValSprite = Sprites("PowerValue", 5);
        Obj<SpinWheelnew>("innerWheel", wheel.transform);

        HighlightSTW highlight = Obj<HighlightSTW>("Highlight", root);
        game.highlight = highlight.gameObject;
        highlight.frame = Obj<Animator>("Frame", highlight.transform).gameObject;
        highlight.frame.AddComponent<Image>();
        highlight.HighLightBG = Obj("HighLightBG", highlight.transform, false);

        // The win popup starts hidden; its close button is wired as in the scene.
        GameObject dialog = game.winDialogPrefab = WinDialog2X(root);
        dialog.name = "WinDialog";
        Btn("Close", dialog.transform, dialog.GetComponent<WindialogSTW>().DisableDia);
        dialog.SetActive(false);
        return Engine.MakePrefab(game.gameObject);
    }
}
