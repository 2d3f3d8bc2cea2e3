// The start's Roulette prefab: the table's number spots (BetButton) and group spots (ButtonConnecter),
// the chip markers they instantiate, the wheel panel with the wheel's pockets, ball and bet board (the
// WheelMarkers the spots find by name), chips, buttons, labels, history rows and the win dialog that
// GameR and its spots look up, count or click.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>A table button: GameR greys its first child when it is disabled.</summary>
    static Button TableButton(string name, Transform parent)
    {
        Button button = Btn(name, parent, null);
        Obj<Image>("Icon", button.transform);
        return button;
    }

    /// <summary>A group spot covering numbers (37 is 00), with its marker on the wheel's bet board.</summary>
    static void RouletteGroup(Transform groups, Transform board, string name, ButtonConnecter.GroupBetType type, params int[] numbers)
    {
        ButtonConnecter spot = Obj<ButtonConnecter>(name, groups);
        spot.gameObject.AddComponent<Image>();
        spot.ConnectButtons = numbers.Select(n => n.ToString()).ToArray();
        spot._groupBetTypes = type;
        Obj<WheelMarker>(name + "WP", board);
    }

    /// <summary>An inside group (split, street, corner, line, top line), named after its kind and numbers.</summary>
    static void RouletteInside(Transform groups, Transform board, string kind, params int[] numbers)
    {
        RouletteGroup(groups, board, kind + string.Join("-", numbers), ButtonConnecter.GroupBetType.Connecter, numbers);
    }

    static GameObject Roulette()
    {
        GameR game = Obj<GameR>("GameR", null);
        Transform root = game.transform;
        game.infoPanel = InfoPanel(root);

        GameObject chip = Obj<BetChip>("BetChip", null).gameObject;
        Label("Value", chip.transform);
        Btn("Undo", chip.transform, null);
        game.betChipPrefab = Engine.MakePrefab(chip);
        GameObject wheelChip = Obj("WheelBetChip", null);
        Label("Value", wheelChip.transform);
        game.wheelBetChipPrefab = Engine.MakePrefab(wheelChip);

        // The wheel panel waits off screen and transparent until a spin; it stays active, so that
        // the spots find their markers on its bet board.
        game.wheelPanel = Obj("WheelPanel", root);
        game.wheelPanel.AddComponent<CanvasGroup>().alpha = 0;
        game.wheelPanel.transform.localPosition = new Vector3(-3000, 0, 0);
        Transform board = Obj("Board", game.wheelPanel.transform).transform;

        // The wheel has the camera canvas's scale (about 1/100 of a world unit per canvas unit),
        // which WheelR1's 0.8 world units between ball and pocket assume. Its pockets lie in wheel
        // order on the ball's last orbit (350).
        WheelR1 wheel = Obj<WheelR1>("Wheel", game.wheelPanel.transform);
        game.wheel = wheel.gameObject;
        wheel.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        wheel.placeHolders = new Transform[wheel.numbers.Length];
        for (int i = 0; i < wheel.numbers.Length; i++)
        {
            double angle = 2 * Math.PI * i / wheel.numbers.Length;
            Transform pocket = Obj("Pocket" + wheel.numbers[i], wheel.transform).transform;
            pocket.localPosition = new Vector3((float)Math.Cos(angle) * 350, (float)Math.Sin(angle) * 350, 0);
            wheel.placeHolders[wheel.numbers[i]] = pocket;
        }
        wheel.ball = Obj<BallR>("Ball", wheel.transform);
        wheel.ballStartPos = Obj("BallStart", wheel.transform).transform;
        wheel.ballStartPos.localPosition = new Vector3(0, 450, 0);
        game.wheelResultImg = Obj<Image>("WheelResult", game.wheelPanel.transform);
        game.wheelResultTxt = Label("Number", game.wheelResultImg.transform);
        game.winText1 = Label("Win1", game.wheelPanel.transform);

        // The table: 0-36 and 00 (seat 37), then the groups.
        Transform table = Obj("Table", root).transform;
        Transform numbers = Obj<Image>("Numbers", table).transform;
        for (int n = 0; n <= 37; n++)
        {
            BetButton spot = Obj<BetButton>(n.ToString(), numbers);
            spot.gameObject.AddComponent<Button>();
            Label("Number", spot.transform, n == 37 ? "00" : n.ToString());
            spot.wheelPlaceHolder = Obj<WheelMarker>(spot.name + "WP", board).gameObject;
        }
        Transform groups = Obj("Groups", table).transform;
        for (int n = 1; n <= 36; n++)
        {
            if (n % 3 != 0) RouletteInside(groups, board, "Split", n, n + 1);
            if (n <= 33) RouletteInside(groups, board, "Split", n, n + 3);
            if (n % 3 == 1) RouletteInside(groups, board, "Street", n, n + 1, n + 2);
            if (n % 3 != 0 && n <= 32) RouletteInside(groups, board, "Corner", n, n + 1, n + 3, n + 4);
            if (n % 3 == 1 && n <= 31) RouletteInside(groups, board, "Line", n, n + 1, n + 2, n + 3, n + 4, n + 5);
        }
        RouletteInside(groups, board, "Split", 0, 37);
        RouletteInside(groups, board, "Split", 0, 1);
        RouletteInside(groups, board, "Split", 0, 2);
        RouletteInside(groups, board, "Split", 37, 2);
        RouletteInside(groups, board, "Split", 37, 3);
        RouletteInside(groups, board, "Street", 0, 1, 2);
        RouletteInside(groups, board, "Street", 0, 37, 2);
        RouletteInside(groups, board, "Street", 37, 2, 3);
        RouletteInside(groups, board, "TopLine", 0, 37, 1, 2, 3);
        int[] all = Enumerable.Range(1, 36).ToArray();
        for (int i = 0; i < 3; i++)
        {
            RouletteGroup(groups, board, "Dozen" + (i + 1), ButtonConnecter.GroupBetType.C1 + i, all.Skip(12 * i).Take(12).ToArray());
            RouletteGroup(groups, board, "Column" + (i + 1), ButtonConnecter.GroupBetType.R1 + i, all.Where(n => n % 3 == (i + 1) % 3).ToArray());
        }
        RouletteGroup(groups, board, "1to18", ButtonConnecter.GroupBetType.FH, all.Take(18).ToArray());
        RouletteGroup(groups, board, "19to36", ButtonConnecter.GroupBetType.SH, all.Skip(18).ToArray());
        RouletteGroup(groups, board, "Even", ButtonConnecter.GroupBetType.EVEN, all.Where(n => n % 2 == 0).ToArray());
        RouletteGroup(groups, board, "Odd", ButtonConnecter.GroupBetType.ODD, all.Where(n => n % 2 == 1).ToArray());
        RouletteGroup(groups, board, "Red", ButtonConnecter.GroupBetType.RED, game.redButtonID.Select(int.Parse).ToArray());
        RouletteGroup(groups, board, "Black", ButtonConnecter.GroupBetType.BLACK, game.blackButtonID.Select(int.Parse).ToArray());

        game.selectedChip = Chips(root, 1, 5, 10, 50, 100, 500);
        game.chipHightLight = Obj("ChipHighlight", game.selectedChip[0].transform.parent).transform;

        Transform buttons = Obj("Buttons", root).transform;
        game.clearBtn = TableButton("Clear", buttons);
        game.repeatBtn = TableButton("Repeat", buttons);
        game.doubleBtn = TableButton("Double", buttons);
        game.removeBtn = TableButton("Remove", buttons);
        game.infoBtn = Btn("Info", buttons, null);
        game.refreshBtn = Btn("Refresh", buttons, null);
        game.muteBtn = Btn("Mute", buttons, null);
        game.exitBtn = Btn("Quit", buttons, null);

        game.txtRoomID = Label("RoomID", root);
        game.TimerImage = Obj<Image>("TimerImage0", root);
        game.TimerImage1 = Obj<Image>("TimerImage1", root);
        game.TimerTxt0 = Label("Timer0", game.TimerImage.transform);
        game.TimerTxt1 = Label("Timer1", game.TimerImage1.transform);
        game.balanceTxt0 = Label("Balance0", root);
        game.balanceTxt1 = Label("Balance1", root);
        game.txtInPlay0 = Label("InPlay0", root);
        game.txtInPlay1 = Label("InPlay1", root);
        game.winText0 = Label("Win0", root);
        game.splitIndicator = Label("SplitIndicator", root);
        game.instructionPanel = Obj("Instruction", root);
        game.txtMsg = Label("Message", game.instructionPanel.transform);
        game.ButtonBlocker = Obj<Image>("ButtonBlocker", root, false);

        Transform history = Obj("History", root).transform;
        game.gamePlayHis = new Transform[10];
        for (int i = 0; i < game.gamePlayHis.Length; i++)
        {
            Transform row = game.gamePlayHis[i] = Obj("Row" + i, history).transform;
            Obj<Image>("Bonus", row);
            Label("Number", row);
            Label("Time", row);
        }
        game.powerSpinImages = Sprites("PowerSpin", 5);

        game.winDialog = Obj<WindialogR>("WinDialog", root);
        game.winDialog.winTxt = Label("Win", game.winDialog.transform);
        return Engine.MakePrefab(game.gameObject);
    }
}
