/*
 * Drives the Triple Chance screen against a live game room. Each test opens the game through Open,
 * then clicks chips, seats, row or column groups, tabs and buttons by scene path. It checks three
 * things: the shown text, GameController's seatBetDict and inPlay, and the server's account
 * balance. Seats are named by their digits: one digit for a single, two for a double, three for a
 * triple that lives on the tab named after its first digit. Round tests wait for NewRound or
 * AwaitResult so their clicks land in a known round, and they read server state under Server.Sync.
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

/// <summary>Issue 4: Triple Chance through Game, UISetup, GroupBtnScript and GameController, against the server stand-in.</summary>
public class TripleChanceTests : FailsOnThrow
{
    const string G = "Canvas/Game90(Clone)/";
    const string Board = G + "Board/";
    /// <summary>
    /// These are the exact alert texts the tests compare against, character for character.
    /// </summary>
    const string NotEnough = "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR";
    const string MaxLimit = "MAXIMUN BET LIMIT REACHED";
    // The room's first eight draws: seed 12 has no multiplier in any, seed 606859 one above 1 in each.
    const int PlainSeed = 12, PowerSeed = 606859;

    /// <summary>Logs in and opens Triple Chance from the lobby; runs until its spawn reply shows.</summary>
    static Client Open(Action<Settings> configure = null, string name = "demo", string password = "demo123")
    {
        // Betting lasts 60 s by default, so a test's clicks fall within one round unless configure
        // shortens it.
        var c = new Client(s => { s.BetSeconds = 60; s.Seed = PlainSeed; configure?.Invoke(s); });
        c.ToLogin().LogIn(name, password);
        Click("Canvas/Lobby/Tabs/Tab0/TripleChance");
        Until(() => Active(G + "Board") && Text(G + "RoomID") != "");
        Engine.Frame(0.02f); // the seats' Start
        return c;
    }

    /// <summary>Runs until a round's betting has just opened (its timer still at the full betting time).</summary>
    static void NewRound(int betSeconds) => Wait(() => Text(G + "Timer") == betSeconds.ToString("D2"));

    /// <summary>Runs until the client shows the draw of that round (a result of an earlier round may show before).</summary>
    static Draw AwaitResult(Client c, string round)
    {
        // Draws is read under Server.Sync so the list cannot change during the LINQ scan.
        Draw draw = null;
        Wait(() =>
        {
            lock (c.Server.Sync) draw = Room(c).Draws.LastOrDefault(d => d.RoundId == round);
            // Both the result text and the newest history entry must match this round's draw,
            // because an earlier round's result may still be on screen.
            return draw != null && Text(G + "Result") == draw.Result && Text(G + "History/Result0") == draw.Result;
        });
        return draw;
    }

    /// <summary>
    /// The seat's length picks the panel: "5" is under Singles, "42" under Doubles, and "482" under
    /// Triple/400Pan/InnerFrame.
    /// </summary>
    static string Seat(string seat) => Board + (seat.Length == 1 ? "Singles/" : seat.Length == 2 ? "Doubles/" : "Triple/" + seat[0] + "00Pan/InnerFrame/") + seat;
    static string SeatBet(string seat) => Text(Seat(seat) + "/Bet");
    static UISetup Button(string seat) => Find(Seat(seat)).GetComponent<UISetup>();
    static void Chip(int value) => Click(G + "Chips/Chip" + value);
    static void Tab(int tab)
    {
        Click(Board + "Triple/Tabs/Tab" + tab);
        Engine.Frame(0.02f); // the shown panel's seats' Start
    }
    static void Press(string button) => Click(G + "Buttons/" + button);
    static bool Interactable(string button) => Find(G + "Buttons/" + button).GetComponent<Button>().interactable;
    static Game Game => Find(G).GetComponent<Game>();
    static GameController Controller => GameController.Instance;
    static GameRoom Room(Client c) => (GameRoom)c.Server.FindRoom("TripleChance");

    /// <summary>A bet on the seat by its own button; a triple's tab is opened first.</summary>
    static void Bet(string seat)
    {
        // seat[0] - '0' turns the first digit character into the tab index, so '7' gives 7.
        if (seat.Length == 3) Tab(seat[0] - '0');
        Click(Seat(seat));
    }

    /// <summary>The ten seats of a row or column group: of the doubles, or of a triple tab.</summary>
    static IEnumerable<string> GroupSeats(int tab, bool row, int n) => Enumerable.Range(0, 10)
        .Select(i => row ? n * 10 + i : i * 10 + n)
        .Select(s => tab < 0 ? s.ToString("D2") : (tab * 100 + s).ToString("D3"));

    /// <summary>
    /// A tab of -1 selects the doubles' groups. In the doubles, GroupSeats gives 30–39 for row 3
    /// and 07, 17 … 97 for column 7; in tab 4, row 2 gives 420–429.
    /// </summary>
    static string GroupPath(int tab, bool row, int n) =>
        Board + (tab < 0 ? "DoubleGroups/" : "Triple/" + tab + "00Pan/") + (row ? "Rows/" : "Columns/") + n;

    /// <summary>
    /// The ten singles cover every last digit, so a chip on each always contains the winner.
    /// </summary>
    static string[] Ten => Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray();

    [Fact]
    public void Open_ShowsRoomIdBalanceTimerCountingDownAndLastResults()
    {
        // A raw Client with 3 s rounds and no spin or result time lets two draws pass before the
        // game is opened.
        using var c = new Client(s => { s.BetSeconds = 3; s.SpinSeconds = 0; s.ResultSeconds = 0; s.Seed = PlainSeed; });
        c.ToLogin().LogIn();
        Wait(() => Room(c).Draws.Count >= 2);
        Click("Canvas/Lobby/Tabs/Tab0/TripleChance");
        Until(() => Active(G + "Board") && Text(G + "RoomID") != "");
        Assert.Equal("5000", Text(G + "Balance"));
        // A round may pass meanwhile: the shown id and results follow the server's.
        Until(() =>
        {
            lock (c.Server.Sync)
            {
                string id = Room(c).RoundId;
                Draw[] draws = Room(c).Draws.Reverse().ToArray();
                // The shown id splits the round id at half its length and inserts "TC"; "123456"
                // would show as "123TC456".
                return Text(G + "RoomID") == id.Substring(0, id.Length / 2) + "TC" + id.Substring(id.Length / 2)
                    && Text(G + "History/Result0") == draws[0].Result && Text(G + "History/Result1") == draws[1].Result
                    && Text(G + "History/Time0") == draws[0].DrawTime;
            }
        });
        // The timer shows whole seconds as two digits and must step down from 02 to 01.
        Wait(() => Text(G + "Timer") == "02");
        Wait(() => Text(G + "Timer") == "01");
    }

    [Fact]
    public void BetSingleDoubleAndTriplesInTwoTabs_SeatsInPlayBalanceFollow()
    {
        using var c = Open();
        Chip(10);
        foreach (string seat in new[] { "5", "42", "482", "701" }) Bet(seat);
        Until(() => Text(G + "InPlay") == "40");
        Assert.All(new[] { "5", "42", "482", "701" }, s => Assert.Equal("10", SeatBet(s)));
        Assert.Equal("", SeatBet("082")); // tab 4's seat is 482, not tab 0's 082
        // seatBetDict is keyed by seat name, one entry per seat bet on.
        Assert.Equal(new[] { "42", "482", "5", "701" }, Controller.seatBetDict.Keys.OrderBy(k => k));
        Assert.Equal("4960", Text(G + "Balance"));
        Assert.Equal(4960, c.Account("demo").Balance);
        // The trays hold the singles, doubles and triples in play: 10 on 5, 10 on 42, and 20 for
        // the two triples.
        Assert.Equal(new[] { "10", "10", "20" }, new[] { 1, 2, 3 }.Select(i => Text(G + "ButtonControl/Tray" + i + "/InPlay")));
        var tabs = Find(Board + "Triple").GetComponent<tripleNumberPanelSwitch>();
        // Tabs 4 and 7 are both flagged as holding bets, and the last tab opened, 7, stays the one
        // shown.
        Assert.True(tabs.tripleBetTabHeader[4].GetComponent<Tab>().isBet);
        Assert.True(tabs.tripleBetTabHeader[7].GetComponent<Tab>().isBet);
        Assert.True(Active(Board + "Triple/700Pan") && !Active(Board + "Triple/400Pan"));
        Assert.True(Interactable("Clear") && Interactable("Double") && Interactable("Remove"));
    }

    [Fact]
    public void RowAndColumnGroups_InDoublesAndTripleTab_EachSeatGetsTheChip()
    {
        using var c = Open();
        Chip(5);
        Click(GroupPath(-1, true, 3));
        Click(GroupPath(-1, false, 7));
        Tab(4);
        Click(GroupPath(4, true, 2));
        Click(GroupPath(4, false, 5));
        Until(() => Text(G + "InPlay") == "200");
        // Seat 37 lies in both row 3 and column 7, and seat 425 in both row 2 and column 5 of tab
        // 4, so each of them gets two 5 chips.
        Assert.All(GroupSeats(-1, true, 3).Concat(GroupSeats(-1, false, 7)).Concat(GroupSeats(4, true, 2)).Concat(GroupSeats(4, false, 5)),
            s => Assert.Equal(s == "37" || s == "425" ? "10" : "5", SeatBet(s)));
        // Four groups of ten make 40 chips, but the two overlaps leave 38 distinct seats. 40 × 5 =
        // 200 is charged, leaving 4800.
        Assert.Equal(38, Controller.seatBetDict.Count);
        Assert.Equal(4800, c.Account("demo").Balance);
    }

    [Fact]
    public void RandomBets_LeftOnDoubles_RightOnTriplesOfOpenTab()
    {
        using var c = Open();
        Chip(5);
        Click(G + "LeftRandom/Random0"); // 5 seats
        Tab(6);
        Click(G + "RightRandom/Random1"); // 10 seats
        // 5 doubles plus 10 triples at 5 each make 75.
        Until(() => Text(G + "InPlay") == "75");
        string[] seats = Controller.seatBetDict.Keys.ToArray();
        Assert.Equal(5, seats.Count(s => s.Length == 2));
        // The right-hand random bets land only on the open tab, 6.
        Assert.Equal(10, seats.Count(s => s.Length == 3 && s[0] == '6'));
        Assert.Equal(15, seats.Length);
        Assert.All(seats, s => Assert.Equal("5", SeatBet(s)));
        Assert.False(Active(Alert));
    }

    [Theory]
    [InlineData(1, 5)]   // balance 5 covers 5 of the 10 seats: placed, and the alert
    [InlineData(10, 0)]  // covers none: only the alert
    public void RandomBet_BalanceTooLow_NotEnoughPoints(int chip, int placed)
    {
        // The broke account holds 5; Random1 asks for ten seats.
        using var c = Open(name: "broke", password: "broke123");
        Chip(chip);
        Click(G + "LeftRandom/Random1");
        Until(() => Active(Alert));
        Assert.Equal(NotEnough, Text(AlertText));
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Text(G + "Message"));
        Engine.RunUntil(() => false, 1f);
        Assert.Equal(placed, Controller.seatBetDict.Count);
        // With chip 1, five seats are placed and the balance falls to 0; with chip 10, nothing is
        // placed and 5 remains.
        Assert.Equal(5 - placed * chip, c.Account("broke").Balance);
    }

    [Fact]
    public void RemoveModeAndRightClick_TakeTheSeatsLastChipOff()
    {
        using var c = Open();
        Chip(10);
        Bet("42");
        Until(() => SeatBet("42") == "10");
        Chip(5);
        Bet("42");
        Bet("7");
        Until(() => SeatBet("42") == "15" && SeatBet("7") == "5");
        Press("Remove");
        Assert.True(Game.RemoveMode);
        Assert.False(Interactable("Remove"));
        Bet("42");
        Until(() => SeatBet("42") == "10");
        // betHistory keeps the seat's chips in order; removing the 5 leaves only the 10.
        Assert.Equal(new[] { 10 }, Button("42").betHistory);
        // The right click is made while still in remove mode and takes off the seat's last chip,
        // the 10.
        Assert.True(Engine.Click(Find(Seat("42")), right: true));
        Until(() => SeatBet("42") == "");
        Assert.False(Controller.seatBetDict.ContainsKey("42"));
        // Only the 5 on seat 7 is still charged.
        Assert.Equal(4995, c.Account("demo").Balance);
        Assert.Equal("5", Text(G + "InPlay"));
        Bet("7"); // still in remove mode: the last seat's chip, and the board is empty
        Until(() => SeatBet("7") == "");
        // Emptying the board ends remove mode and disables Clear and Remove.
        Assert.False(Game.RemoveMode);
        Assert.False(Interactable("Clear") || Interactable("Remove"));
        Assert.Equal(5000, c.Account("demo").Balance);
    }

    [Theory]
    [InlineData(-1, false)]
    [InlineData(4, false)]
    [InlineData(4, true)]
    public void GroupUndo_TakesEachSeatsLastChipBack(int tab, bool rightClick)
    {
        using var c = Open();
        if (tab >= 0) Tab(tab);
        Chip(10);
        Click(GroupPath(tab, true, 3));
        Until(() => Text(G + "InPlay") == "100");
        Chip(5);
        // The eighth seat of row 3 is "37" among the doubles or "437" on tab 4; it gets an extra
        // 5, making 15.
        string seat = GroupSeats(tab, true, 3).ElementAt(7);
        Bet(seat);
        Until(() => SeatBet(seat) == "15");
        if (rightClick)
        {
            Assert.True(Engine.Click(Find(GroupPath(tab, true, 3)), right: true));
        }
        else
        {
            Press("Remove");
            Click(GroupPath(tab, true, 3));
        }
        // Undo takes each seat's last chip. The nine other seats go empty and the chosen seat
        // drops from 15 to 10, so 10 stays in play and the balance is 4990.
        Until(() => Text(G + "InPlay") == "10");
        Assert.All(GroupSeats(tab, true, 3), s => Assert.Equal(s == seat ? "10" : "", SeatBet(s)));
        Assert.Equal(new[] { 10 }, Button(seat).betHistory);
        Assert.Equal(new[] { seat }, Controller.seatBetDict.Keys);
        Assert.Equal(4990, c.Account("demo").Balance);
    }

    [Fact]
    public void DoubleClearAndRepeat_RepeatPlacesTheLastRoundsBetsAgain()
    {
        using var c = Open(s => { s.BetSeconds = 4; s.SpinSeconds = 1; s.ResultSeconds = 1; });
        // Waiting for a fresh round ensures that Double, Clear and the later bets all land in the
        // round whose id is read next.
        NewRound(4);
        string round = Room(c).RoundId;
        Chip(10);
        Bet("5");
        Bet("42");
        Until(() => Text(G + "InPlay") == "20");
        Press("Double");
        Until(() => Text(G + "InPlay") == "40");
        Assert.Equal(("20", "20"), (SeatBet("5"), SeatBet("42")));
        Press("Clear");
        // Triple Chance shows "0" when nothing is in play, where Spin to Win shows "".
        Until(() => Text(G + "InPlay") == "0");
        Assert.Equal(("", ""), (SeatBet("5"), SeatBet("42")));
        Assert.Empty(Controller.seatBetDict);
        Assert.Equal(5000, c.Account("demo").Balance);
        Bet("5");
        Bet("701");
        Until(() => Text(G + "InPlay") == "20");
        AwaitResult(c, round);
        Assert.True(Active(G + "Buttons/Repeat") && Interactable("Repeat"));
        NewRound(4);
        Press("Repeat");
        Until(() => Text(G + "InPlay") == "20");
        // Repeat places the settled round's bets, 5 and 701, and not 42, which was cleared before
        // that round ended.
        Assert.Equal(("10", "", "10"), (SeatBet("5"), SeatBet("42"), SeatBet("701")));
        Assert.True(Active(G + "Buttons/Double"));
    }

    [Theory]
    [InlineData(PlainSeed, false)]
    [InlineData(PowerSeed, true)]
    public void Round_NoMoreBetsResultWinsPaidHistoryBoardClearedRepeatOffered(int seed, bool power)
    {
        using var c = Open(s => { s.BetSeconds = 3; s.SpinSeconds = 1; s.ResultSeconds = 1; s.Seed = seed; });
        NewRound(3);
        string round = Room(c).RoundId;
        Chip(10);
        // Ten singles plus the double 42 at 10 each make 110.
        foreach (string seat in Ten.Append("42")) Bet(seat); // one single always wins
        Until(() => Text(G + "InPlay") == "110");
        Wait(() => Text(G + "Message") == Constants.NO_MORE_BETS);
        Assert.True(Active(G + "ButtonBlocker"));
        Assert.True(UIManager.Instance.isWheelSpinning);
        Draw draw = AwaitResult(c, round);
        Ticket ticket;
        // The account's bets in this round settle as a single ticket.
        lock (c.Server.Sync) ticket = c.Server.Tickets.All.Single();
        Assert.Equal(power, draw.Bonus > 1);
        Assert.Equal(draw.Result, Text(G + "Result"));
        Transform digits = Find(G + "Highlight").GetComponent<Highlight>().HighlightG.transform;
        // The highlight shows the result one digit per child, read in child order.
        Assert.Equal(draw.Result, string.Concat(Enumerable.Range(0, 3).Select(i => digits.GetChild(i).GetComponent<Text>().text)));
        // The winning single yields 90, and a result ending in 42 adds 900 from the double; both
        // are multiplied by Bonus. A result of 342 with no multiplier gives 990 and a balance of
        // 5000 − 110 + 990 = 5880.
        int win = (90 + (draw.Result.EndsWith("42") ? 900 : 0)) * draw.Bonus;
        Assert.Equal((win, 90 * draw.Bonus), (ticket.Win, ticket.S));
        Assert.Equal(win.ToString(), Text(G + "Win"));
        Assert.Equal((5000 - 110 + win).ToString(), Text(G + "Balance"));
        Assert.Equal(5000 - 110 + win, c.Account("demo").Balance);
        if (power)
        {
            Assert.False(Active(G + "BetSlotInfo/WinDialog"));
            Assert.True(Active(G + "WinDialog2X/PowerSpin"));
            Assert.Equal(((win / draw.Bonus).ToString("F"), win.ToString("F")), (Text(G + "WinDialog2X/PowerSpin/Win"), Text(G + "WinDialog2X/PowerSpin/Total")));
        }
        else
        {
            Assert.False(Active(G + "WinDialog2X"));
            Assert.True(Active(G + "BetSlotInfo/WinDialog"));
            Assert.Equal(new[] { win, ticket.S, ticket.D, ticket.T }.Select(v => v.ToString()),
                new[] { "Total", "Single", "Double", "Triple" }.Select(t => Text(G + "BetSlotInfo/WinDialog/" + t)));
        }
        Assert.Equal(draw.Result, Text(G + "History/Result0"));
        Assert.Equal(power, Active(G + "History/Bonus0"));
        Assert.All(Ten.Append("42"), s => Assert.Equal("", SeatBet(s)));
        Assert.Empty(Controller.seatBetDict);
        Assert.Equal("0", Text(G + "InPlay"));
        Assert.True(Active(G + "Buttons/Repeat") && Interactable("Repeat"));
        Assert.False(UIManager.Instance.isWheelSpinning);

        // The tray wins per bet kind appear later than the dialog, and both win dialogs close by
        // themselves before the next round.
        Until(() => Text(G + "ButtonControl/Tray1/Win") == ticket.S.ToString());
        Assert.Equal((ticket.D.ToString(), ticket.T.ToString()), (Text(G + "ButtonControl/Tray2/Win"), Text(G + "ButtonControl/Tray3/Win")));
        Until(() => !Active(G + "BetSlotInfo/WinDialog") && !Active(G + "WinDialog2X"));

        NewRound(3);
        round = Room(c).RoundId;
        Press("Repeat");
        AwaitResult(c, round);
        // Repeat places the 110 again, and after that round the matching win dialog's scale is
        // back to one.
        Assert.Equal(Vector3.one, Find(G + (power ? "WinDialog2X" : "BetSlotInfo/WinDialog")).transform.localScale);
    }

    [Theory]
    [InlineData("broke", 5000, 10, 0, "Board/Singles/5", NotEnough)]         // UISetup.OnError
    [InlineData("demo", 50, 100, 0, "Board/Doubles/42", MaxLimit)]           // UISetup.OnError
    [InlineData("demo", 50, 100, 0, "Board/DoubleGroups/Rows/3", MaxLimit)]  // GroupBtnScript.OnError
    [InlineData("broke", 5000, 1, 5, "Buttons/Double", NotEnough)]           // Game.OnError, after accepted bets
    [InlineData("demo", 50, 50, 1, "Buttons/Double", "Maximum bet limit reached")] // Game.OnError: Constants.MAX_LIMIT_REACHED
    public void BetRefused_ItsAlertAndNothingChanges(string name, int maxBet, int chip, int betsOn5First, string click, string alert)
    {
        // Passwords follow the pattern name + "123". The cases cover a balance too low for the
        // chip, a chip over the table maximum, a group whose ten seats exceed it, and Double after
        // some accepted bets.
        using var c = Open(s => s.MaxBet = maxBet, name, name + "123");
        Chip(chip);
        for (int i = 0; i < betsOn5First; i++) Bet("5");
        // The accepted chips on seat 5 must be counted first, so the balance read next isolates
        // the refused click.
        Until(() => Controller.inPlay == chip * betsOn5First);
        int balance = c.Account(name).Balance;
        Click(G + click);
        Until(() => Active(Alert));
        Assert.Equal(alert, Text(AlertText));
        Assert.Equal(alert == NotEnough ? Constants.NOT_ENOUGH_POINTS : Constants.MAX_LIMIT_REACHED, Text(G + "Message"));
        Engine.RunUntil(() => false, 1f);
        Assert.Equal(balance, c.Account(name).Balance);
        Assert.Equal(chip * betsOn5First, Controller.inPlay);
        // Seat 5 is the only seat bet on, so the count is 1 when any chip was placed first and 0
        // otherwise.
        Assert.Equal(Math.Min(1, betsOn5First), Controller.seatBetDict.Count);
    }

    [Fact]
    public void Mute_ThenUnmute()
    {
        using var c = Open();
        AudioSource effects = AudioManager.Instance.effectsAudioSource;
        Press("Mute");
        // Mute sets UIManager's flag and mutes the effects source; each press swaps the button
        // between Game's two mute sprites.
        Assert.True(UIManager.Instance.muteB && effects.mute);
        Assert.Same(Game.muteOff, Find(G + "Buttons/Mute").GetComponent<Image>().sprite);
        Press("Mute");
        Assert.False(UIManager.Instance.muteB || effects.mute);
        Assert.Same(Game.muteOn, Find(G + "Buttons/Mute").GetComponent<Image>().sprite);
    }

    [Fact]
    public void Quit_BackToLobby_ThenAGameOpensAgainWithItsBetsInPlay()
    {
        using var c = Open();
        Chip(10);
        Bet("5");
        Until(() => SeatBet("5") == "10");
        Press("Quit");
        Until(() => Engine.FindPath(G) == null && Active("Canvas/Lobby"));
        Assert.True(Active("Canvas/Header/LobbyHeader"));
        Assert.Equal("Lobby", c.Server.Users.Single().Room?.Name);
        // Leaving resets the client's game type as well as the server room.
        Assert.Equal(UIManager.GameType.NO_GAME, UIManager.Instance.gameType);
        Click("Canvas/Lobby/Tabs/Tab0/TripleChance");
        // Reopening restores seat 5's 10 and the in-play total from the server.
        Until(() => Active(G + "Board") && SeatBet("5") == "10"); // the server keeps the round's bets
        Assert.Equal("10", Text(G + "InPlay"));
        Engine.Frame(0.02f);
        Chip(10);
        Bet("5");
        Until(() => SeatBet("5") == "20");
        // Half a second more lets late updates land, and the in-play total must still read 20, so
        // the restored chip is not counted twice.
        Engine.RunUntil(() => false, 0.5f);
        Assert.Equal("20", Text(G + "InPlay"));
        Assert.Equal("TripleChance", c.Server.Users.Single().Room?.Name);
    }
}
