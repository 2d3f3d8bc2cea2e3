// The start's Joker prefab: the card seats, their row and column groups, chips, buttons, wheel,
// highlight, result card and history that GameJoker, ButtonJJ and GroupButtonJJ look up, count or
// click. The card board's builders serve 16 Cards too.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The chip marker Init puts on every seat and group: an Image with its Text.</summary>
    static GameObject ChipMarkerPrefab()
    {
        GameObject marker = Obj<Image>("ChipMarker", null).gameObject;
        Label("Value", marker.transform);
        return Engine.MakePrefab(marker);
    }

    /// <summary>A seat's or group's children 0-2; the chip marker Init adds becomes child 3.</summary>
    static Image CardParts(Transform card)
    {
        Obj<Image>("Face", card);
        Image back = Obj<Image>("Back", card);
        Label("Name", card, card.name);
        return back;
    }

    /// <summary>The card seats, named by their code: value digit, then suit digit (0-3).</summary>
    static Transform CardSeats(Transform parent, int values)
    {
        Transform cards = Obj("Cards", parent).transform;
        for (int value = 0; value < values; value++)
        {
            for (int suit = 0; suit < 4; suit++)
            {
                ButtonJJ seat = Obj<ButtonJJ>(value.ToString() + suit, cards);
                seat.gameObject.AddComponent<Image>();
                seat.gameObject.AddComponent<Button>().onClick.AddListener(seat.numberSelection);
                Image back = CardParts(seat.transform);
                back.gameObject.AddComponent<Animator>();
                back.gameObject.AddComponent<SpriteChangeJJ>();
            }
        }
        return cards;
    }

    /// <summary>
    /// Row groups hold a suit's cards and column groups a value's, in the order of the digit the
    /// undo code counts them by (a row's value digit, a column's suit digit).
    /// </summary>
    static Transform CardGroups(string name, Transform parent, bool row, string[] groups, int count)
    {
        Transform holder = Obj(name, parent).transform;
        for (int i = 0; i < groups.Length; i++)
        {
            GroupButtonJJ group = Obj<GroupButtonJJ>(groups[i], holder);
            group.row = row;
            group.ConnectButtons = new string[count];
            for (int j = 0; j < count; j++)
            {
                group.ConnectButtons[j] = row ? j.ToString() + i : i.ToString() + j;
            }
            group.gameObject.AddComponent<Button>();
            group.gameObject.AddComponent<Image>();
            CardParts(group.transform);
        }
        return holder;
    }

    static Button[] CardRandomButtons(Transform parent)
    {
        Transform holder = Obj("Random", parent).transform;
        Button[] buttons = new Button[4];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = Btn("Random" + i, holder, null);
        }
        return buttons;
    }

    static Transform CardResult(Transform parent)
    {
        Transform result = Obj("Result", parent).transform;
        Obj<Image>("Value", result);
        Obj<Image>("Suit", result);
        return result;
    }

    /// <summary>The wheel: its rings, and the centre whose Animator spins.</summary>
    static GameObject CardWheel(Transform parent)
    {
        WheelJJ wheel = Obj<WheelJJ>("Wheel", parent);
        wheel.centerWheel = Obj<Animator>("CenterWheel", wheel.transform).gameObject;
        wheel.powerValSprite = Sprites("PowerValue", 5);
        Obj<SpinWheelnew>("outerWheel", wheel.transform);
        Obj<SpinWheelnew>("midWheel", wheel.transform);
        return wheel.gameObject;
    }

    /// <summary>The wheel's highlight: a frame, and the drawn card's suit inside and value outside.</summary>
    static GameObject CardHighlight(Transform parent)
    {
        HighLightJJ highlight = Obj<HighLightJJ>("Highlight", parent);
        highlight.frame = Obj<Animator>("Frame", highlight.transform).gameObject;
        highlight.innerHighlight = Obj("Inner", highlight.transform);
        Obj<Image>("Suit", highlight.innerHighlight.transform);
        highlight.outerHighlight = Obj("Outer", highlight.transform);
        Obj<Image>("Value", highlight.outerHighlight.transform);
        return highlight.gameObject;
    }

    static GameObject Joker()
    {
        GameJoker game = Obj<GameJoker>("GameJJ", null);
        Transform root = game.transform;
        game.infoPanel = InfoPanel(root);
        game.chipVPrefab = ChipMarkerPrefab();
        Transform board = Obj("Board", root).transform;
        game.betButtonContainer = CardSeats(board, 3);
        game.rowButtonPanel = CardGroups("Rows", board, true, new[] { "AH", "AS", "AD", "AC" }, 3);
        game.columnButtonPanel = CardGroups("Columns", board, false, new[] { "AJ", "AQ", "AK" }, 4);
        game.secLeftRandom = CardRandomButtons(root);
        game.selectedChip = Chips(root, 1, 5, 10, 50, 100, 500);
        game.chipHighlight = Obj("ChipHighlight", root).transform;

        Transform buttons = Obj("Buttons", root).transform;
        game.clearBtn = Btn("Clear", buttons, null);
        game.rebetBtn = Btn("Repeat", buttons, null);
        game.infoBtn = Btn("Info", buttons, null);
        game.doubleUpBtn = Btn("Double", buttons, null);
        game.RemoveBtn = Btn("Remove", buttons, null);
        Btn("Quit", buttons, game.Quit);

        game.txtInPlay0 = Label("InPlay0", root);
        game.txtInPlay1 = Label("InPlay1", root);
        game.winTxt0 = Label("Win0", root);
        game.winTxt1 = Label("Win1", root);
        game.winNameTxt0 = Label("WinName0", root, "WIN");
        game.winNameTxt1 = Label("WinName1", root, "WIN");
        game.playWinWI0 = Obj<Image>("PlayWin0", root);
        game.playWinWI1 = Obj<Image>("PlayWin1", root);
        game.txtTimer = Label("Timer", root);
        game.timerBg = Obj<Image>("TimerRing", root);
        game.txtMsg = Label("Message", root);
        game.txtRoomID = Label("RoomID", root);
        game.ButtonBlocker = Obj<Image>("ButtonBlocker", root);
        game.ButtonBlocker2 = Obj<Image>("ButtonBlocker2", root);
        game.Result = CardResult(root);

        Transform history = Obj("History", root).transform;
        game.gamePlayHis = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            Transform entry = game.gamePlayHis[i] = Obj("Result" + i, history).transform;
            Transform card = Obj("Card", entry).transform;
            Obj<Image>("Value", card);
            Obj<Image>("Suit", card);
            Label("Time", card);
            Obj<Image>("Multiplier", Obj("Bonus", entry).transform);
        }
        game.powerValSprite = Sprites("PowerValue", 5);
        game.CardValueI = Sprites("CardValue", 3);
        game.CardSuiteI = Sprites("CardSuit", 4);

        game.wheel = CardWheel(root);
        game.highlight = CardHighlight(root);
        return Engine.MakePrefab(game.gameObject);
    }
}
