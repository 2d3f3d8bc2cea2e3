// The start's 16 Cards prefab: Joker's card board with four values (Joker.cs), the wheel panel that
// slides in, the score card history and the win dialogs that Game16C looks up, counts or shows.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject Cards16()
    {
        Game16C game = Obj<Game16C>("Game16C", null);
        Transform root = game.transform;
        game.infoPanel = InfoPanel(root);
        // 16 Cards' bet details put the seat's text on the line's child 0, not in a seat image.
        game.infoPanel.GetComponent<global::InfoPanel>().BetDetailsItem = CardDetailRow();
        game.chipVPrefab = ChipMarkerPrefab();
        game.betSlotInfoLayer = Obj("BetSlotInfo", root);
        Transform board = Obj("Board", root).transform;
        game.betButtonContainer = CardSeats(board, 4);
        game.rowButtonPanel = CardGroups("Rows", board, true, new[] { "AH", "AS", "AD", "AC" }, 4);
        game.columnButtonPanel = CardGroups("Columns", board, false, new[] { "AA", "AJ", "AQ", "AK" }, 4);
        game.secLeftRandom = CardRandomButtons(root);
        game.selectedChip = Chips(root, 1, 5, 10, 50, 100, 500);
        game.chipHighlight = Obj("ChipHighlight", root).transform;

        Transform buttons = Obj("Buttons", root).transform;
        game.clearBtn = Btn("Clear", buttons, null);
        game.rebetBtn = Btn("Repeat", buttons, null);
        game.infoBtn = Btn("Info", buttons, null);
        game.doubleUpBtn = Btn("Double", buttons, null);
        game.RemoveBtn = Btn("Remove", buttons, null);
        game.muteBtn = Btn("Mute", buttons, null);
        Btn("Quit", buttons, game.Quit);

        game.txtInPlay0 = Label("InPlay0", root);
        game.txtInPlay1 = Label("InPlay1", root);
        game.winTxt0 = Label("Win0", root);
        game.winTxt1 = Label("Win1", root);
        game.winNameTxt0 = Label("WinName0", root, "WIN");
        game.winNameTxt1 = Label("WinName1", root, "WIN");
        game.playWinWI0 = Obj<Image>("PlayWin0", root);
        game.playWinWI1 = Obj<Image>("PlayWin1", root);
        game.Balance0 = Label("Balance0", root);
        game.Balance1 = Label("Balance1", root);
        game.txtTimer = Label("Timer", root);
        game.timerBg = Obj<Image>("TimerRing", root);
        game.txtMsg = Label("Message", root);
        game.txtRoomID = Label("RoomID", root);
        game.ButtonBlocker = Obj<Image>("ButtonBlocker", root);
        game.ButtonBlocker2 = Obj<Image>("ButtonBlocker2", root);

        // The panel with the wheel and the drawn card, parked off screen between spins.
        game.WheelPanel = Obj("WheelPanel", root);
        game.wheel = CardWheel(game.WheelPanel.transform);
        game.highlight = CardHighlight(game.WheelPanel.transform);
        game.Result = CardResult(game.WheelPanel.transform);

        // The score card: the newest result first, and the overlay its animation plays on.
        Transform history = Obj("History", root).transform;
        game.gamePlayHis = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            Transform entry = game.gamePlayHis[i] = Obj<Image>("Result" + i, history).transform;
            entry.gameObject.AddComponent<Animator>();
            Label("Time", entry);
            Transform card = Obj("Card", entry).transform;
            Obj<Image>("Value", card);
            Obj<Image>("Suit", card);
            Obj<Image>("Multiplier", entry);
        }
        HistoryScoreCardJJ scoreCard = Obj<HistoryScoreCardJJ>("ScoreCardAnim", history);
        scoreCard.scoreCard1 = game.gamePlayHis[0].GetComponent<Animator>();
        game.scoreCadAnim = scoreCard.gameObject;
        game.CardValueI = Sprites("CardValue", 4);
        game.CardSuiteI = Sprites("CardSuit", 4);

        game.winDialogPrefab = SectionWinDialog(root);
        game.windialog2X = WinDialog2X(root);
        return Engine.MakePrefab(game.gameObject);
    }

    static GameObject CardDetailRow()
    {
        GameObject row = Obj("DetailRow", null);
        Label("Seat", row.transform);
        Label("Text", Obj("Chips", row.transform).transform);
        Label("Prize", row.transform);
        return Engine.MakePrefab(row);
    }
}
