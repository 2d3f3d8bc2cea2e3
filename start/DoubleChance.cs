// The start's Double Chance prefab: the board, its slot prefabs, groups, chips, buttons, wheel,
// trays and dialogs that GameDCPrint and its seats look up, count or click.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The rows and columns of the double section.</summary>
    static void GroupsDC(Transform parent)
    {
        // Each pass of this loop builds one holder, "Rows" first and then "Columns", with ten
        // GroupBtnDC children named 0 to 9. The same ten names therefore appear under both
        // holders, and row tells the two sets apart.
        foreach (bool row in new[] { true, false })
        {
            Transform holder = Obj(row ? "Rows" : "Columns", parent).transform;
            for (int i = 0; i < 10; i++)
            {
                GroupBtnDC group = Obj<GroupBtnDC>(i.ToString(), holder);
                group.row = row;
                group.section = 2;
                // The click listener is attached to the Button created on this same line, so a
                // click on either holder's group calls that group's btnClick.
                group.gameObject.AddComponent<Button>().onClick.AddListener(group.btnClick);
                group.gameObject.AddComponent<Image>();
            }
        }
    }

    /// <summary>
    /// Creates GameDCPrint with no parent, fills its fields one part at a time, and hands the
    /// finished object to Engine.MakePrefab at the end.
    /// </summary>
    static GameObject DoubleChance()
    {
        GameDCPrint game = Obj<GameDCPrint>("GameDC", null);
        Transform root = game.transform;
        game.infoPanel = InfoPanel(root);
        // Both slot prefabs use ButtonDC with numberSelection as the seat's handler, so they
        // differ here only by name.
        game.singleBetSlotPrefab = SlotPrefab<ButtonDC>("SingleSlot", seat => seat.numberSelection);
        game.doubleBetSlotPrefab = SlotPrefab<ButtonDC>("DoubleSlot", seat => seat.numberSelection);

        // The seats come first, so that GameObject.Find finds a seat before a group of that name.
        Transform board = Obj("Board", root).transform;
        // BetSlotInfo hangs from root rather than from Board, so it sits outside the board's seat
        // and group containers.
        game.betSlotInfoLayer = Obj("BetSlotInfo", root);
        game.singleBetContainer = Obj("Singles", board);
        game.doubleBetContainer = Obj("Doubles", board);
        GroupsDC(Obj("DoubleGroups", board).transform);

        game.secLeftRandom = RandomButtons("LeftRandom", root);
        // The chip values are passed in ascending order: 1, 5, 10, 50, 100 and 500.
        game.selectedChip = Chips(root, 1, 5, 10, 50, 100, 500);

        Transform buttons = Obj("Buttons", root).transform;
        // These six buttons get no action from this builder; Quit on the next line is the only one
        // given a handler here.
        game.clearBtn = Btn("Clear", buttons, null);
        game.rebetBtn = Btn("Repeat", buttons, null);
        game.infoBtn = Btn("Info", buttons, null);
        game.doubleUpBtn = Btn("Double", buttons, null);
        game.removeBtn = Btn("Remove", buttons, null);
        game.muteButton = Btn("Mute", buttons, null);
        // The Quit button is not kept in a field; it is reached by its name or through its
        // listener.
        Btn("Quit", buttons, game.Quit);

        game.txtInPlay = Label("InPlay", root);
        game.txtTimer = Label("Timer", root);
        game.timerBg = Obj<Image>("TimerBar", root);
        game.txtMsg = Label("Message", root);
        game.txtRoomID = Label("RoomID", root);
        game.HandIDTxt = Label("HandID", root);
        game.drawTimeTxt = Label("DrawTime", root);
        game.gameBalTxt = Label("Balance", root);
        game.winTxt = Label("Win", root);
        game.Result = Label("Result", root);
        game.ButtonBlocker = Obj<Image>("ButtonBlocker", root);
        game.ButtonBlocker2 = Obj<Image>("ButtonBlocker2", root);

        Transform history = Obj("History", root).transform;
        // Results, times and bonus images each get ten entries, so index i of all three arrays
        // belongs to the same history slot.
        game.gamePlayHis = Labels("Result", history, 10);
        game.spinTime = Labels("Time", history, 10);
        game.hisBonusImg = new Image[10];
        for (int i = 0; i < 10; i++)
        {
            game.hisBonusImg[i] = Obj<Image>("Bonus" + i, history);
        }
        game.powerValSprite = Sprites("PowerValue", 5);

        WheelDC wheel = Obj<WheelDC>("Wheel", root);
        game.wheel = wheel.gameObject;
        // The wheel asks Sprites for its own five PowerValue sprites rather than sharing the array
        // already given to game.
        wheel.powerValSprite = Sprites("PowerValue", 5);
        foreach (string ring in new[] { "midWheel", "innerWheel" })
        {
            // The rings are named so that the Find on the next statement can reach "innerWheel" by
            // that exact name.
            Obj<SpinWheelnew>(ring, wheel.transform);
        }
        // The inner ring's spin clip ends in an animation event for InnerWheel.
        wheel.transform.Find("innerWheel").gameObject.AddComponent<InnerWheel>();
        Highlight highlight = Obj<Highlight>("Highlight", root);
        game.highlight = highlight.gameObject;
        highlight.midHighlight = Obj("Mid", highlight.transform);
        // Each highlight part, Mid and Inner, gets its own Digit label.
        Label("Digit", highlight.midHighlight.transform);
        highlight.innerHighlight = Obj("Inner", highlight.transform);
        Label("Digit", highlight.innerHighlight.transform);

        ButtonControlDC trays = Obj<ButtonControlDC>("ButtonControl", root);
        game.buttonControl = trays.gameObject;
        trays.trays = new GameObject[2];
        trays.inplayTxt = new Text[2];
        trays.winTxt = new Text[2];
        for (int i = 0; i < 2; i++)
        {
            // Tray names are 1-based while the array indexes are 0-based: at i = 0 the object is
            // "Tray1" and it fills trays[0], inplayTxt[0] and winTxt[0].
            trays.trays[i] = Obj("Tray" + (i + 1), trays.transform, false);
            trays.inplayTxt[i] = Label("InPlay", trays.trays[i].transform);
            trays.winTxt[i] = Label("Win", trays.trays[i].transform);
        }

        WinDialog winDialog = Obj<WinDialog>("WinDialog", root);
        game.winDialogPrefab = winDialog.gameObject;
        winDialog.totalWinTxt = Label("Total", winDialog.transform);
        winDialog.singleWinTxt = Label("Single", winDialog.transform);
        winDialog.doubleWinTxt = Label("Double", winDialog.transform);
        // Both win dialogs have a Close button bound to the same game.CloseWinDialog.
        Btn("Close", winDialog.transform, game.CloseWinDialog);
        game.windialog2X = WinDialog2X(root);
        Btn("Close", game.windialog2X.transform, game.CloseWinDialog);
        // MakePrefab is called only after every field above has been set, so whatever it produces
        // holds all of these references.
        return Engine.MakePrefab(game.gameObject);
    }
}
