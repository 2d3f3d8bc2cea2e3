// The start's 52 Cards prefab: the card spots and the wheel's card cells (slot prefabs that Game52C
// clones 52 times each), chips, random buttons, play buttons, wheel, highlight, result, history and
// dialogs that Game52C and Button52C look up, count or click.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>A card slot: value, the chip holder (child 1) with its chip and amount, and the suit.</summary>
    static GameObject CardSlot(string name, out Text value, out Image chip, out Image suit)
    {
        // The calls below add Value, Chip and Suit in that order, which puts the chip holder at
        // child 1; BetChip sits one level deeper, inside Chip.
        GameObject slot = Obj(name, null);
        slot.AddComponent<Image>();
        value = Label("Value", slot.transform);
        chip = Obj<Image>("BetChip", Obj("Chip", slot.transform).transform);
        // The amount label is a child of the chip image, so hiding or moving the chip takes its
        // amount with it.
        Label("Amount", chip.transform);
        suit = Obj<Image>("Suit", slot.transform);
        return slot;
    }

    static GameObject Card52Prefab()
    {
        // The board spot stores its chip as a Transform and gets a Button whose click calls
        // Button52C.ButtonClick.
        GameObject slot = CardSlot("Card", out Text value, out Image chip, out Image suit);
        Button52C card = slot.AddComponent<Button52C>();
        (card.valueTxt, card.betChip, card.suiteImg) = (value, chip.transform, suit);
        slot.AddComponent<Button>().onClick.AddListener(card.ButtonClick);
        return Engine.MakePrefab(slot);
    }

    static GameObject WheelCell52Prefab()
    {
        GameObject slot = CardSlot("Cell", out Text value, out Image chip, out Image suit);
        // The wheel cell keeps its chip as an Image and gets an Animator but no Button, so it is
        // shown and animated but not clicked.
        WheelButton52C cell = slot.AddComponent<WheelButton52C>();
        (cell.valueTxt, cell.betChip, cell.suiteImg) = (value, chip, suit);
        slot.AddComponent<Animator>();
        return Engine.MakePrefab(slot);
    }

    static GameObject Cards52()
    {
        Game52C game = Obj<Game52C>("Game52C", null);
        Transform root = game.transform;
        game.infoPanel = InfoPanel(root);
        game.buttonPrefab = Card52Prefab();
        game.buttonWheelPrefab = WheelCell52Prefab();
        // Four sprites, one for each suit.
        game.CardSuiteI = Sprites("Suit", 4);

        game.betButtonContainer = Obj("Board", root).transform;
        game.betSlotInfoLayer = Obj("BetSlotInfo", root);
        game.WheelPanel = Obj("WheelPanel", root);
        // The wheel cells are children of WheelPanel, so they move with the panel.
        game.wheelButtonsContainerPanel = Obj("Cells", game.WheelPanel.transform).transform;
        WheelJJ wheel = Obj<WheelJJ>("Wheel", game.WheelPanel.transform);
        game.wheel = wheel.gameObject;
        wheel.powerValSprite = Sprites("PowerValue", 5);
        // Two SpinWheelnew markers under the wheel, one named for the outer ring and one for the
        // middle ring.
        foreach (string ring in new[] { "outerWheel", "midWheel" })
        {
            Obj<SpinWheelnew>(ring, wheel.transform);
        }

        HighLightJJ highlight = Obj<HighLightJJ>("Highlight", game.WheelPanel.transform);
        game.highlight = highlight.gameObject;
        // The frame carries an Animator, and the outer and inner parts each hold a value label or
        // a suit image.
        highlight.frame = Obj<Animator>("Frame", highlight.transform).gameObject;
        highlight.outerHighlight = Obj("Outer", highlight.transform);
        Label("Value", highlight.outerHighlight.transform);
        highlight.innerHighlight = Obj("Inner", highlight.transform);
        Obj<Image>("Suit", highlight.innerHighlight.transform);
        game.Result = Obj("Result", game.WheelPanel.transform).transform;
        Label("Value", game.Result);
        Obj<Image>("Suit", game.Result);

        Transform random = Obj("Random", root).transform;
        // Four random buttons are created here with no click handler.
        game.secLeftRandom = new Button[4];
        for (int i = 0; i < game.secLeftRandom.Length; i++)
        {
            game.secLeftRandom[i] = Btn("Random" + i, random, null);
        }
        // Six chips, valued from 1 to 500.
        game.selectedChip = Chips(root, 1, 5, 10, 50, 100, 500);
        game.chipHighlight = Obj("ChipHighlight", root).transform;

        Transform buttons = Obj("Buttons", root).transform;
        game.clearBtn = Btn("Clear", buttons, null);
        game.rebetBtn = Btn("Repeat", buttons, null);
        game.infoBtn = Btn("Info", buttons, null);
        game.doubleUpBtn = Btn("Double", buttons, null);
        game.RemoveBtn = Btn("Remove", buttons, null);
        game.muteBtn = Btn("Mute", buttons, null);
        // Only Quit is given a handler here; every other button is passed null.
        Btn("Quit", buttons, game.Quit);

        game.txtInPlay0 = Label("InPlay", root);
        game.winTxt0 = Label("Win", root);
        game.txtTimer = Label("Timer", root);
        game.timerBg = Obj<Image>("TimerBar", root);
        game.instructionPanel = Obj<InstructionPanel>("Instruction", root);
        // The message label is placed inside the instruction panel rather than on the root.
        game.txtMsg = Label("Message", game.instructionPanel.transform);
        game.txtRoomID = Label("RoomID", root);
        game.Balance0 = Label("Balance", root);
        game.ButtonBlocker = Obj<Image>("ButtonBlocker", root);
        game.ButtonBlocker2 = Obj<Image>("ButtonBlocker2", root);

        Transform history = Obj("History", root).transform;
        game.gamePlayHis = new Transform[10];
        // Ten history entries, Result0 to Result9, each with a card holding a value and a suit, a
        // bonus image and a time label.
        for (int i = 0; i < 10; i++)
        {
            Transform item = game.gamePlayHis[i] = Obj("Result" + i, history).transform;
            Transform card = Obj("Card", item).transform;
            Label("Value", card);
            Obj<Image>("Suit", card);
            Obj<Image>("Bonus", item, false);
            Label("Time", item);
        }

        game.winDialogPrefab = SectionWinDialog(root);
        game.windialog2X = WinDialog2X(root);
        return Engine.MakePrefab(game.gameObject);
    }
}
