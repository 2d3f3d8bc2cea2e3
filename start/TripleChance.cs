// The start's Triple Chance prefab: the board, its slot prefabs, groups, chips, buttons, wheel,
// trays and dialogs that Game and its seats look up, count or click.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each sprite is a new object named after its index, so Sprites("PowerValue", 5) gives
    /// PowerValue0 to PowerValue4. A count of zero gives an empty array.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite { name = name + i };
        }
        return sprites;
    }

    /// <summary>
    /// Labels("Result", history, 10) gives Result0 to Result9 under one parent, in index order.
    /// </summary>
    static Text[] Labels(string name, Transform parent, int count)
    {
        Text[] labels = new Text[count];
        for (int i = 0; i < count; i++)
        {
            labels[i] = Label(name + i, parent);
        }
        return labels;
    }

    /// <summary>A seat slot: Image, the seat script wired to its button, the number and the bet.</summary>
    static GameObject SlotPrefab<T>(string name, System.Func<T, UnityEngine.Events.UnityAction> click) where T : Component
    {
        // The slot is built without a parent and then turned into a prefab. The click selector
        // receives the seat script just added, so the button's listener is bound to that
        // instance's handler, here UISetup.numberSelection.
        GameObject slot = Obj(name, null);
        slot.AddComponent<Image>();
        T seat = slot.AddComponent<T>();
        slot.AddComponent<Button>().onClick.AddListener(click(seat));
        // Only the Number label gets an Outline.
        Label("Number", slot.transform).gameObject.AddComponent<Outline>();
        Label("Bet", slot.transform);
        return Engine.MakePrefab(slot);
    }

    /// <summary>
    /// Builds twenty groups: ten under Rows with row true, then ten under Columns with row false.
    /// Each is named 0 to 9 and tagged with the given section and tab; Groups(pan, 3, 4), for
    /// example, gives groups of section 3, tab 4.
    /// </summary>
    static void Groups(Transform parent, int section, int tab)
    {
        foreach (bool row in new[] { true, false })
        {
            Transform holder = Obj(row ? "Rows" : "Columns", parent).transform;
            for (int i = 0; i < 10; i++)
            {
                GroupBtnScript group = Obj<GroupBtnScript>(i.ToString(), holder);
                group.row = row;
                group.section = section;
                group.tab = tab;
                // The Button is added before the Image, and its click calls the group's own
                // btnClick.
                group.gameObject.AddComponent<Button>().onClick.AddListener(group.btnClick);
                group.gameObject.AddComponent<Image>();
            }
        }
    }

    /// <summary>
    /// Seven random buttons, Random0 to Random6, in their own holder, none of them with a listener.
    /// </summary>
    static Button[] RandomButtons(string name, Transform parent)
    {
        Transform holder = Obj(name, parent).transform;
        Button[] buttons = new Button[7];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = Btn("Random" + i, holder, null);
        }
        return buttons;
    }

    /// <summary>
    /// Makes one chip per value, in the order passed, each named after its value and holding it; a
    /// value of 50 gives Chip50 with chips 50.
    /// </summary>
    static GameObject[] Chips(Transform parent, params int[] values)
    {
        Transform holder = Obj("Chips", parent).transform;
        GameObject[] chips = new GameObject[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            HoverButton chip = Obj<HoverButton>("Chip" + values[i], holder);
            chip.chips = values[i];
            chip.gameObject.AddComponent<Button>();
            chip.gameObject.AddComponent<Image>();
            chips[i] = chip.gameObject;
        }
        return chips;
    }

    /// <summary>A tab of the triple section: its button switches to its panel.</summary>
    static Button TabHeader(Transform tabs, tripleNumberPanelSwitch triple, int tab)
    {
        // The lambda captures this method's own parameter, so each header keeps its own tab
        // number. For tab 3 the button is Tab3, it calls panSwitcher(3), and its label reads
        // "300", because D3 pads to three digits.
        Button header = Btn("Tab" + tab, tabs, () => triple.panSwitcher(tab));
        header.gameObject.AddComponent<Tab>();
        Label("Label", header.transform, (tab * 100).ToString("D3")).gameObject.AddComponent<Shadow>();
        return header;
    }

    static GameObject TripleChance()
    {
        Game game = Obj<Game>("Game90", null);
        Transform root = game.transform;
        // The three slot prefabs differ only in their names; all use UISetup with numberSelection.
        game.singleBetSlotPrefab = SlotPrefab<UISetup>("SingleSlot", seat => seat.numberSelection);
        game.doubleBetSlotPrefab = SlotPrefab<UISetup>("DoubleSlot", seat => seat.numberSelection);
        game.tripleBetSlotPrefab = SlotPrefab<UISetup>("TripleSlot", seat => seat.numberSelection);

        // The seats come first, so that GameObject.Find finds a seat before a group of that name.
        Transform board = Obj("Board", root).transform;
        game.betSlotInfoLayer = Obj("BetSlotInfo", root);
        game.singleBetContainer = Obj("Singles", board);
        game.doubleBetContainer = Obj("Doubles", board);
        tripleNumberPanelSwitch triple = Obj<tripleNumberPanelSwitch>("Triple", board);
        // rightPanel and tripleBetContainer are the same object.
        game.rightPanel = game.tripleBetContainer = triple.gameObject;
        triple.tripleNumberPan = new GameObject[10];
        triple.tripleBetTabHeader = new Button[10];
        Transform tabs = Obj("Tabs", triple.transform).transform;
        // Builds ten panels, "000Pan" to "900Pan". Each gets an InnerFrame, twenty section 3
        // groups for its tab and a matching header, giving 200 triple groups in all.
        for (int i = 0; i < 10; i++)
        {
            GameObject pan = triple.tripleNumberPan[i] = Obj((i * 100).ToString("D3") + "Pan", triple.transform);
            Obj("InnerFrame", pan.transform);
            Groups(pan.transform, 3, i);
            triple.tripleBetTabHeader[i] = TabHeader(tabs, triple, i);
        }
        // The doubles get a single set of twenty groups, section 2, tab 0, under DoubleGroups.
        Groups(Obj("DoubleGroups", board).transform, 2, 0);

        game.secLeftRandom = RandomButtons("LeftRandom", root);
        game.secRightRandom = RandomButtons("RightRandom", root);
        game.selectedChip = Chips(root, 1, 5, 10, 50, 100, 500);

        Transform buttons = Obj("Buttons", root).transform;
        game.clearBtn = Btn("Clear", buttons, null);
        game.rebetBtn = Btn("Repeat", buttons, null);
        game.infoBtn = Btn("Info", buttons, null);
        game.doubleUpBtn = Btn("Double", buttons, null);
        game.RemoveBtn = Btn("Remove", buttons, null);
        game.muteButton = Btn("Mute", buttons, null);
        Btn("Quit", buttons, game.Quit);
        game.infoPanel = InfoPanel(root);

        game.txtInPlay = Label("InPlay", root);
        game.txtTimer = Label("Timer", root);
        game.txtMsg = Label("Message", root);
        game.txtRoomID = Label("RoomID", root);
        game.gameBalTxt = Label("Balance", root);
        game.winTxt = Label("Win", root);
        game.Result = Label("Result", root);
        game.ButtonBlocker = Obj<Image>("ButtonBlocker", root);
        game.ButtonBlocker2 = Obj<Image>("ButtonBlocker2", root);

        Transform history = Obj("History", root).transform;
        // Result0 to Result9, Time0 to Time9 and Bonus0 to Bonus9 all sit directly under one
        // History object.
        game.gamePlayHis = Labels("Result", history, 10);
        game.spinTimeTxt = Labels("Time", history, 10);
        game.bonusHisImg = new Image[10];
        for (int i = 0; i < 10; i++)
        {
            game.bonusHisImg[i] = Obj<Image>("Bonus" + i, history);
        }
        game.powerValSprite = Sprites("PowerValue", 5);

        // The wheel gets three ring children, outerWheel, midWheel and innerWheel, each with
        // SpinWheelnew. As in Spin to Win, the wheel holds its own sprite array, separate from the
        // game's.
        Wheel wheel = Obj<Wheel>("Wheel", root);
        game.wheel = wheel.gameObject;
        wheel.powerValSprite = Sprites("PowerValue", 5);
        foreach (string ring in new[] { "outerWheel", "midWheel", "innerWheel" })
        {
            Obj<SpinWheelnew>(ring, wheel.transform);
        }
        game.highlight = Obj<Highlight>("Highlight", root).gameObject;

        // Three trays, Tray1 to Tray3, named from 1 while the arrays count from 0. All start
        // hidden, and each holds its InPlay and Win labels at the same array index as the tray.
        ButtonControl trays = Obj<ButtonControl>("ButtonControl", root);
        game.buttonControl = trays.gameObject;
        trays.trays = new GameObject[3];
        trays.inplayTxt = new Text[3];
        trays.winTxt = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            trays.trays[i] = Obj("Tray" + (i + 1), trays.transform, false);
            trays.inplayTxt[i] = Label("InPlay", trays.trays[i].transform);
            trays.winTxt[i] = Label("Win", trays.trays[i].transform);
        }

        // Both dialogs are children of the root and stay active here, unlike the Spin to Win
        // dialog, which is hidden.
        game.winDialogPrefab = SectionWinDialog(root);
        game.windialog2X = WinDialog2X(root);
        return Engine.MakePrefab(game.gameObject);
    }

    /// <summary>The win dialog: the total, and the singles', doubles' and triples' wins.</summary>
    static GameObject SectionWinDialog(Transform parent)
    {
        // Four labels: the total and the singles', doubles' and triples' wins.
        WinDialog dialog = Obj<WinDialog>("WinDialog", parent);
        dialog.totalWinTxt = Label("Total", dialog.transform);
        dialog.singleWinTxt = Label("Single", dialog.transform);
        dialog.doubleWinTxt = Label("Double", dialog.transform);
        dialog.tripleWinTxt = Label("Triple", dialog.transform);
        return dialog.gameObject;
    }

    static GameObject WinDialog2X(Transform parent)
    {
        // Builds two panels, Normal and PowerSpin, each with a label named Win. PowerSpin also
        // holds the Total label, the Multiplier image and four Multiplier sprites.
        WindialogSTW dialog = Obj<WindialogSTW>("WinDialog2X", parent);
        dialog.winDialog1 = Obj("Normal", dialog.transform);
        dialog.winTxt = Label("Win", dialog.winDialog1.transform);
        dialog.winDialog2 = Obj("PowerSpin", dialog.transform);
        dialog.winAmout = Label("Win", dialog.winDialog2.transform);
        dialog.totalWinAmout = Label("Total", dialog.winDialog2.transform);
        dialog.powerSpinImage = Obj<Image>("Multiplier", dialog.winDialog2.transform);
        dialog.powerSpinImages = Sprites("Multiplier", 4);
        return dialog.gameObject;
    }
}
