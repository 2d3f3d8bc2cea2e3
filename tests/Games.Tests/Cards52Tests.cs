/*
 * Drives the 52-card game through its UI against an in-process server; the base class fails any
 * test whose scripts wrote to stderr. Helpers open the game with round timing and a seed, map card
 * codes to board spots and wheel cells, and wait on the server's clock. A card code is the suit
 * digit followed by the rank index 0–12, so "312" is suit 3, rank 12. Tests place bets with chips
 * and random buttons, use remove, double, clear and repeat, play seeded rounds, and check spots,
 * cells, balances, history and win dialogs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Client;

/// <summary>Issue 9: 52 Cards through Game52C, Button52C and GameController, against the server stand-in.</summary>
public class Cards52Tests : FailsOnThrow
{
    const string G = "Canvas/Game52C(Clone)/";
    /// <summary>
    /// Six seconds of betting leaves room for Betting's four-second margin plus a click or two.
    /// </summary>
    const int BetSeconds = 6;
    // The room's first draws: seed 2 gives 31 (the 2 of clubs), seed 3 311 (the queen of clubs),
    // seed 10 14 x3, 011, 24 x3; no multiplier where none is given.
    const int Seed = 3;

    /// <summary>Logs in and opens 52 Cards from the lobby; runs until its spawn reply shows.</summary>
    static Client Open(Action<Settings> configure = null, string name = "demo", string password = "demo123")
    {
        // configure runs after the defaults, so callers can override any of them, including the
        // seed.
        var c = new Client(s => { s.BetSeconds = BetSeconds; s.SpinSeconds = 1; s.ResultSeconds = 1; s.Seed = Seed; configure?.Invoke(s); });
        c.ToLogin().LogIn(name, password);
        Click("Canvas/Lobby/Tabs/Tab0/Cards52");
        Until(() => Active(G + "Board") && Text(G + "RoomID") != "");
        Engine.Frame(0.02f); // the spots' Start
        return c;
    }

    /// <summary>Runs frames for up to about 20 s of real time (rounds run on the server's clock).</summary>
    static void Wait(Func<bool> done) => Client.Wait(done, 20);

    /// <summary>Runs until betting is open with at least four seconds of it left.</summary>
    static void Betting() => Wait(() => !Active(G + "ButtonBlocker") && int.Parse(Text(G + "Timer").Split(':')[1]) >= 4);

    /// <summary>
    /// Opens the game in a room whose rounds start again from a fresh one of BetSeconds, so that its
    /// draw is the seed's first however long the opening took.
    /// </summary>
    static Client OpenFirstDraw(int seed)
    {
        // Sixty seconds of betting keeps the first round from closing while the lobby and game
        // load.
        var c = Open(s => { s.Seed = seed; s.BetSeconds = 60; });
        lock (c.Server.Sync)
        {
            // Holding the lock from Stop through Start keeps the server from moving the room
            // between the two calls. The shorter BetSeconds is set in between, so the fresh round
            // uses 6 s.
            Room(c).Stop();
            c.Server.Settings.BetSeconds = BetSeconds;
            Room(c).Start();
        }
        Betting();
        return c;
    }

    static string Spot(string card) => G + "Board/" + card;
    static string SpotBet(string card) => Text(Spot(card) + "/Chip/BetChip/Amount");
    /// <summary>
    /// A wheel cell is named after its card with "W52" appended.
    /// </summary>
    static string Cell(string card) => G + "WheelPanel/Cells/" + card + "W52";
    static string CellBet(string card) => Text(Cell(card) + "/Chip/BetChip/Amount");
    /// <summary>
    /// Yields the 52 codes in suit order: i = 25 gives "1" + "12" = "112".
    /// </summary>
    static IEnumerable<string> Cards => Enumerable.Range(0, 52).Select(i => i / 13 + "" + i % 13);
    static void Chip(int value) => Click(G + "Chips/Chip" + value);
    static void Press(string button) => Click(G + "Buttons/" + button);
    static bool Interactable(string button) => Find(G + "Buttons/" + button).GetComponent<Button>().interactable;
    static GameRoom Room(Client c) => (GameRoom)c.Server.FindRoom("Cards52");

    /// <summary>Clicks the spot and runs until its total shows.</summary>
    static void Bet(string card, string total)
    {
        Click(Spot(card));
        // The click counts as done only when the spot's total label shows the expected amount.
        Until(() => SpotBet(card) == total);
    }

    [Fact]
    public void Open_ShowsRoomBalanceTimerAndLastResults()
    {
        using var c = new Client(s => { s.BetSeconds = 1; s.SpinSeconds = 0; s.ResultSeconds = 1; s.Seed = 10; });
        c.ToLogin().LogIn();
        Wait(() => Room(c).Draws.Count >= 2);
        // The next round bets for a minute, so the room stands still while the test looks.
        c.Server.Settings.BetSeconds = 60;
        string last = Room(c).RoundId;
        // Waiting for a new round in the Bet phase ensures the 60-second setting is in force.
        Wait(() => Room(c).Phase == RoundPhase.Bet && Room(c).RoundId != last);
        Click("Canvas/Lobby/Tabs/Tab0/Cards52");
        Until(() => Engine.FindPath(G + "RoomID") != null && Text(G + "RoomID") != "");

        string id = Room(c).RoundId;
        // Here "FC" goes after the id's first two characters.
        Assert.Equal(id.Substring(0, 2) + "FC" + id.Substring(2), Text(G + "RoomID"));
        Assert.Equal("5000", Text(G + "Balance"));
        Assert.Matches(@"^(01:00|00:5\d)$", Text(G + "Timer"));
        int[] timer = Text(G + "Timer").Split(':').Select(int.Parse).ToArray();
        // The same (160 − left) / 160 fill as the ring: "00:58" gives 102/160.
        Assert.Equal((160 - timer[0] * 60 - timer[1]) / 160f, Find(G + "TimerBar").GetComponent<Image>().fillAmount);
        var draws = Room(c).Draws.Reverse().ToList();
        // Seed 10 drew 14 and then 011; reversed, the newest comes first.
        Assert.Equal(new[] { "011", "14" }, draws.Take(2).Select(d => d.Result));
        Assert.Equal(new[] { "Q", "5" }, new[] { 0, 1 }.Select(i => Text(G + "History/Result" + i + "/Card/Value")));
        Assert.Equal(new[] { "Suit0", "Suit1" }, new[] { 0, 1 }.Select(i => Find(G + "History/Result" + i + "/Card/Suit").GetComponent<Image>().sprite.name));
        // Only 14 was drawn ×3, and its badge uses PowerValue2.
        Assert.Equal(new[] { false, true }, new[] { 0, 1 }.Select(i => Active(G + "History/Result" + i + "/Bonus")));
        Assert.Equal("PowerValue2", Find(G + "History/Result1/Bonus").GetComponent<Image>().sprite.name);
        Assert.Equal(draws[0].DrawTime, Text(G + "History/Result0/Time"));
    }

    [Fact]
    public void BetsOnCardsAndRandom_ShowOnSpotsAndWheelCells()
    {
        using var c = Open();
        Betting();
        Chip(10);
        Bet("05", "10");
        Bet("312", "10");
        Bet("312", "20");
        Bet("010", "10");
        Assert.Equal(new[] { "6", "K", "J" }, new[] { "05", "312", "010" }.Select(card => Text(Spot(card) + "/Value")));
        // Each wheel cell mirrors its board spot's total.
        Assert.Equal(new[] { "10", "20", "10" }, new[] { "05", "312", "010" }.Select(CellBet));
        Assert.Equal("40", Text(G + "InPlay"));
        Assert.Equal("4960", Text(G + "Balance"));

        Click(G + "Random/Random0"); // five cards at random
        Until(() => Text(G + "InPlay") == "90");
        // Random0 adds five 10s, so the board sums to 40 + 50 = 90 in play.
        Assert.Equal(90, Cards.Sum(card => SpotBet(card) == "" ? 0 : int.Parse(SpotBet(card))));
        Assert.Equal(Cards.Select(SpotBet), Cards.Select(CellBet));
        Assert.Equal("4910", Text(G + "Balance"));
        Assert.Equal(4910, c.Account("demo").Balance);
        Assert.False(Active(Alert));
    }

    [Theory]
    [InlineData(1, 1, 5)]  // ten cards asked, the balance of 5 covers five
    [InlineData(10, 0, 0)] // five cards asked, the balance covers none
    public void RandomBetsWithTooLowBalance_SayNotEnoughPoints(int chip, int button, int placed)
    {
        using var c = Open(null, "broke", "broke123");
        Betting();
        Chip(chip);
        Click(G + "Random/Random" + button);
        // The message shows as soon as the click is handled, before any server reply.
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Text(G + "Instruction/Message"));
        Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR", Text(AlertText));
        Engine.RunUntil(() => false, 1);
        // With chip 1 and a balance of 5, five of the ten cards are placed. With chip 10, none
        // are.
        Assert.Equal(placed, Cards.Count(card => SpotBet(card) == "1"));
        Assert.Equal(5 - placed, c.Account("broke").Balance);
    }

    [Fact]
    public void RemoveRightClickDoubleClearAndRepeatAfterARound()
    {
        using var c = Open();
        Betting();
        Chip(10);
        Bet("05", "10");
        Chip(5);
        Bet("05", "15");
        Bet("312", "5");
        Engine.Click(Find(Spot("05")), true); // a right click takes the newest chip back
        Until(() => SpotBet("05") == "10");

        Press("Remove");
        // The Remove button is disabled while remove mode is on.
        Assert.False(Interactable("Remove"));
        Click(Spot("312")); // in remove mode a click takes a chip back
        Until(() => SpotBet("312") == "");
        Assert.Equal("", CellBet("312"));
        Chip(10); // leaves remove mode

        Press("Double");
        Until(() => SpotBet("05") == "20");
        Assert.Equal("20", CellBet("05"));
        // Doubling 05 from 10 to 20 leaves 5000 − 20 = 4980.
        Assert.Equal(("20", "4980"), (Text(G + "InPlay"), Text(G + "Balance")));

        Press("Clear");
        Until(() => SpotBet("05") == "");
        Assert.Equal("", CellBet("05"));
        Assert.Equal(("0", "5000"), (Text(G + "InPlay"), Text(G + "Balance")));
        Assert.False(Interactable("Clear") || Interactable("Double") || Interactable("Remove"));

        Bet("05", "10");
        Wait(() => Active(G + "Buttons/Repeat")); // after the result Repeat takes Remove's place
        Assert.False(Active(G + "Buttons/Remove"));
        Assert.Equal("", SpotBet("05"));
        // Waits for the next round's betting before pressing Repeat.
        Betting();
        Press("Repeat");
        Until(() => SpotBet("05") == "10");
        Assert.True(Active(G + "Buttons/Remove") && Interactable("Remove"));
        Assert.False(Active(G + "Buttons/Repeat"));
        // The first round's 10 on 05 lost to seed 3's 311, and the repeated 10 is in play: 5000 −
        // 10 − 10 = 4980.
        Assert.Equal(4980, c.Account("demo").Balance);
    }

    [Theory]
    [InlineData(2, "31", "2", "311")]
    [InlineData(3, "311", "Q", "31")]
    public void Round_ShowsCardCellWinDialogBalanceHistoryAndClearsBoard(int seed, string card, string value, string other)
    {
        using var c = OpenFirstDraw(seed);
        Chip(10);
        // Bets the card this seed draws first, plus 05, which loses.
        Bet(card, "10");
        Bet("05", "10");
        Wait(() => Active(G + "ButtonBlocker"));
        Assert.Equal(Constants.NO_MORE_BETS, Text(G + "Instruction/Message"));
        Until(() => Find(G + "WheelPanel").transform.localPosition.x == 0); // the wheel panel slides in

        Wait(() => Text(G + "WheelPanel/Result/Value") == value);
        Assert.Equal(value, Text(G + "WheelPanel/Highlight/Outer/Value"));
        Assert.Equal(new[] { "Suit3", "Suit3" }, new[] { "Result/Suit", "Highlight/Inner/Suit" }.Select(p => Find(G + "WheelPanel/" + p).GetComponent<Image>().sprite.name));
        // Only the winning card's cell plays the win animation; the other seed's card stays idle.
        Assert.Equal("winButton", Find(Cell(card)).GetComponent<Animator>().state);
        Assert.Null(Find(Cell(other)).GetComponent<Animator>().state);
        // 5000 − 20 + 510 = 5490, where 510 is the win on the 10 chip.
        Assert.Equal(("5490", "510"), (Text(G + "Balance"), Text(G + "Win")));
        Assert.Equal(5490, c.Account("demo").Balance);
        Assert.Equal((value, "Suit3"), (Text(G + "History/Result0/Card/Value"), Find(G + "History/Result0/Card/Suit").GetComponent<Image>().sprite.name));
        Assert.Equal(("", "", "0"), (SpotBet(card), CellBet(card), Text(G + "InPlay")));

        Until(() => Active(G + "BetSlotInfo/WinDialog"));
        Assert.Equal(new[] { "510", "510", "0" }, new[] { "Total", "Single", "Double" }.Select(t => Text(G + "BetSlotInfo/WinDialog/" + t)));
    }

    [Fact]
    public void PowerSpinWins_ShowBaseAndMultipliedWinAtFullSizeEachTime()
    {
        using var c = OpenFirstDraw(10);
        Chip(10);
        foreach (string card in new[] { "14", "24" }) // drawn x3 in the first and the third round
        {
            // Betting starts with zero draws in the first round and two in the third, so the
            // second round (011) passes without a bet.
            Wait(() => Room(c).Draws.Count == (card == "14" ? 0 : 2));
            Betting();
            Bet(card, "10");
            Wait(() => Active(G + "WinDialog2X"));
            Engine.RunUntil(() => false, 1); // the pop
            // The ×3 multiplier turns the 510 base into 1530.
            Assert.Equal(("510.00", "1530.00"), (Text(G + "WinDialog2X/PowerSpin/Win"), Text(G + "WinDialog2X/PowerSpin/Total")));
            Assert.Equal("Multiplier1", Find(G + "WinDialog2X/PowerSpin/Multiplier").GetComponent<Image>().sprite.name);
            Assert.Equal(Vector3.one, Find(G + "WinDialog2X").transform.localScale);
            Assert.False(Active(G + "BetSlotInfo/WinDialog"));
            Wait(() => !Active(G + "WinDialog2X"));
        }
        // Two rounds of −10 + 1530 each: 5000 + 2 × 1520 = 8040.
        Assert.Equal(8040, c.Account("demo").Balance);
    }

    [Theory]
    [InlineData("broke", "broke123", 5, false)] // the balance of 5 is on the card
    [InlineData("demo", "demo123", 10, true)]   // the table limit is 15 a card
    public void BetAboveBalanceOrTableLimit_SaysSo(string name, string password, int chip, bool limit)
    {
        string message = limit ? Constants.MAX_LIMIT_REACHED : Constants.NOT_ENOUGH_POINTS;
        string alert = limit ? Constants.MAX_LIMIT_REACHED : "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR";
        using var c = Open(s => s.MaxBet = 15, name, password);
        Betting();
        Chip(chip);
        Bet("05", chip.ToString());
        // A second chip on 05 goes over the balance or the limit and is refused.
        Click(Spot("05"));
        Until(() => Text(G + "Instruction/Message") == message);
        // After the refusal, only the accepted bet's tag remains on the spot.
        Assert.Single(Find(Spot("05")).GetComponent<Button52C>().parentName);  // the refused bet's tag went
        // Double is refused for the same reason, and the alert says which.
        Press("Double");
        Until(() => Active(Alert));
        Assert.Equal(alert, Text(AlertText));
        Engine.RunUntil(() => false, 1);
        Assert.Equal(chip.ToString(), SpotBet("05"));
        // Demo paid 10 of 5000, and broke put its whole 5 on the card.
        Assert.Equal(name == "demo" ? 4990 : 0, c.Account(name).Balance);
    }

    [Fact]
    public void MuteAndQuit_ConfirmedExitGoesBackToLobby()
    {
        // A 30-second round keeps the room from advancing while the test runs.
        using var c = Open(s => s.BetSeconds = 30);
        Press("Mute");
        Assert.True(UIManager.Instance.muteB);
        Assert.Equal("muteOn", Find(G + "Buttons/Mute").GetComponent<Image>().sprite.name);
        Press("Mute");
        Assert.False(UIManager.Instance.muteB);
        Assert.Equal("muteOff", Find(G + "Buttons/Mute").GetComponent<Image>().sprite.name);

        Press("Quit");
        Assert.True(Active("Canvas/ExitPopup"));
        Find("Canvas/Managers").GetComponent<GameManager>().closeGameRequest();
        Until(() => Engine.FindPath(G) == null && Active("Canvas/Lobby"));
        Assert.Equal("Lobby", c.Server.Users.Single().Room?.Name);
    }
}
