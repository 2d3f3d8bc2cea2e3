/*
 * Drives the Double Chance screen with simulated clicks against an in-process game server reached
 * through Client, and checks what the screen shows and what the server's room and accounts hold.
 * Each test builds a Client with seed 1 and 60 betting seconds unless its Settings override them.
 * It then logs in, opens the game from the lobby and waits for the round id before clicking. Seat
 * paths come from the seat name: one character means Singles and two mean Doubles. Tests that need
 * a round to finish shorten the bet, spin and result seconds, then wait on the screen's InPlay,
 * Message or Timer text.
 */
using System;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Client;

/// <summary>Issue 5: Double Chance through GameDCPrint, ButtonDC and GroupBtnDC, against the server stand-in.</summary>
public class DoubleChanceTests : FailsOnThrow
{
    /// <summary>
    /// Root of the cloned game prefab; every other path here is built on it, so renaming the prefab
    /// breaks every lookup.
    /// </summary>
    const string G = "Canvas/GameDC(Clone)/";
    const string Singles = G + "Board/Singles/";
    const string Doubles = G + "Board/Doubles/";
    const string Rows = G + "Board/DoubleGroups/Rows/";
    const string Columns = G + "Board/DoubleGroups/Columns/";
    const string Buttons = G + "Buttons/";

    /// <summary>
    /// The defaults are set before configure runs, so a test's own settings win; a null configure
    /// keeps them.
    /// </summary>
    static Client Server(Action<Settings> configure) =>
        new Client(s => { s.BetSeconds = 60; s.Seed = 1; configure?.Invoke(s); });

    /// <summary>Logs in and opens Double Chance from the lobby; runs until its spawn reply shows.</summary>
    static Client Open(Client c, string name = "demo", string password = "demo123")
    {
        c.ToLogin().LogIn(name, password);
        Click("Canvas/Lobby/Tabs/Tab0/DoubleChance");
        // HandID is checked as well as Board, because the board can be active before the spawn
        // reply has filled in the round.
        Until(() => Active(G + "Board") && Text(G + "HandID") != "");
        Engine.Frame(0.02f); // the seats' Start
        return c;
    }

    static Client Open(Action<Settings> configure = null, string name = "demo", string password = "demo123") =>
        Open(Server(configure), name, password);

    /// <summary>
    /// "7" maps to Singles/7 and "42" to Doubles/42.
    /// </summary>
    static string Seat(string seat) => (seat.Length == 1 ? Singles : Doubles) + seat;
    static string SeatBet(string seat) => Text(Seat(seat) + "/Bet");
    static GameDCPrint Game => Find(G).GetComponent<GameDCPrint>();
    static GameRoom Room(Client c) => (GameRoom)c.Server.FindRoom("DoubleChance");
    /// <summary>Betting is open with 3 s or more to go.</summary>
    static bool BetsOpen() => !Active(G + "ButtonBlocker") && int.Parse(Text(G + "Timer")) >= 3;
    /// <summary>
    /// A button that is active but not interactable counts as not shown.
    /// </summary>
    static bool Shown(string path) => Active(path) && Find(path).GetComponent<Button>().interactable;

    [Fact]
    public void Open_ShowsRoomHandBalanceTimerBarAndLastResults()
    {
        // One-second betting with no spin or result time makes the room draw quickly, so two draws
        // exist before the screen opens.
        using var c = Server(s => { s.BetSeconds = 1; s.SpinSeconds = 0; s.ResultSeconds = 0; });
        Assert.True(SpinWait.SpinUntil(() => Room(c).Draws.Count >= 2, 10000));
        c.Server.Settings.BetSeconds = 60; // the next round bets long
        // The sleep lets the short round in progress end, so the round the screen joins has the 60
        // betting seconds that the 50 to 60 timer range relies on.
        Thread.Sleep(1500);
        Open(c);
        // Reversed so index 0 is the newest draw, matching History/Time0 and the order of
        // gamePlayHis.
        var draws = Room(c).Draws.Reverse().ToList();
        Assert.Equal(10, Find(G + "Board/Singles").transform.childCount);
        Assert.Equal(100, Find(G + "Board/Doubles").transform.childCount);
        Assert.Equal(Room(c).RoundId, Text(G + "HandID"));
        // The room id is the round id with "DC" inserted after its second character, so "1234"
        // becomes "12DC34".
        Assert.Equal(Room(c).RoundId.Insert(2, "DC"), Text(G + "RoomID"));
        Assert.Equal("5000", Text(G + "Balance"));
        Assert.Equal("5000.00", Text("Canvas/Header/GameHeader/Balance"));
        int timer = int.Parse(Text(G + "Timer"));
        Assert.InRange(timer, 50, 60);
        // The ring is measured on 120 seconds: a timer of 55 gives (120 - 55) / 120 ≈ 0.542,
        // compared to three decimals.
        Assert.Equal((120 - timer) / 120f, Game.timerBg.fillAmount, 3);
        // Empty history labels are dropped, so only filled slots are compared with the server's
        // draws.
        Assert.Equal(string.Join(",", draws.Select(d => d.Result)), string.Join(",", Game.gamePlayHis.Select(t => t.text).Where(t => t != "")));
        Assert.Equal(draws[0].DrawTime, Text(G + "History/Time0"));
        Assert.Equal(draws[0].Bonus > 1, Active(G + "History/Bonus0"));
    }

    [Fact]
    public void BetSinglesAndDoubles_TotalsInPlayBalanceAndTrays()
    {
        using var c = Open();
        Click(G + "Chips/Chip10");
        Click(Seat("7"));
        Click(Seat("42"));
        // A second click with the 10 chip stacks 42 to 20; with 10 on 7 that is 30 in play, and
        // 5000 falls to 4970 on screen and in the server account.
        Click(Seat("42"));
        Until(() => Text(G + "InPlay") == "30");
        Assert.Equal(("10", "20"), (SeatBet("7"), SeatBet("42")));
        Assert.Equal("4970", Text(G + "Balance"));
        Assert.Equal(4970, c.Account("demo").Balance);
        Assert.Equal(("10", "20"), (Text(G + "ButtonControl/Tray1/InPlay"), Text(G + "ButtonControl/Tray2/InPlay")));
        Assert.True(Shown(Buttons + "Clear") && Shown(Buttons + "Double") && Shown(Buttons + "Remove"));
    }

    [Fact]
    public void RowColumnAndRandomBets_ThenNotEnoughPoints()
    {
        using var c = Open();
        Click(G + "Chips/Chip100");
        // Row 3 puts 100 on each of 30 to 39 and column 5 on 05 to 95; seat 35 lies in both, so 20
        // chips of 100 make 2000.
        Click(Rows + "3");
        Click(Columns + "5");
        Until(() => Text(G + "InPlay") == "2000");
        // Both ranges skip 35, which is checked alone for its doubled 200.
        Assert.All(Enumerable.Range(30, 10).Where(i => i != 35), i => Assert.Equal("100", SeatBet(i.ToString())));
        Assert.All(Enumerable.Range(0, 10).Where(i => i != 3), i => Assert.Equal("100", SeatBet(i + "5")));
        Assert.Equal("200", SeatBet("35"));

        Click(G + "LeftRandom/Random0"); // 5 seats
        Until(() => Text(G + "InPlay") == "2500");
        // While balance is left, the random button keeps its enabled sprite and no alert shows.
        Assert.Equal(Game.randSpritesEnabled, Find(G + "LeftRandom/Random0").GetComponent<Image>().sprite);
        Assert.False(Active(Alert));

        Click(G + "Chips/Chip500");
        Click(G + "LeftRandom/Random6"); // 75 seats asked, the 2500 left covers 5
        // The 2500 left buys five seats of 500, so in play reaches 5000 and the balance 0, and the
        // seats it cannot cover raise the alert.
        Until(() => Text(G + "InPlay") == "5000");
        Assert.Equal("0", Text(G + "Balance"));
        Assert.True(Active(Alert));
        Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR", Text(AlertText));
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Text(G + "Message"));
        // With the balance at 0 the random buttons show their disabled sprite.
        Assert.Equal(Game.randSpritesDisabled, Find(G + "LeftRandom/Random0").GetComponent<Image>().sprite);
    }

    [Fact]
    public void RemoveModeAndRightClick_TakeLastChipsBack()
    {
        using var c = Open();
        Click(G + "Chips/Chip10");
        Click(Rows + "3");
        Click(Rows + "3");
        Click(Seat("7"));
        Click(Seat("7"));
        // Two row clicks put 20 on each of 30 to 39 and two seat clicks put 20 on 7: 200 + 20 =
        // 220.
        Until(() => Text(G + "InPlay") == "220");

        // A right click takes back only the last chip on that seat: 7 drops to 10 and the total to
        // 210.
        Assert.True(Engine.Click(Find(Seat("7")), right: true));
        Until(() => Text(G + "InPlay") == "210");
        Assert.Equal("10", SeatBet("7"));

        Click(Buttons + "Remove");
        Assert.False(Find(Buttons + "Remove").GetComponent<Button>().interactable);
        // In remove mode a row click takes back the row's last step, 10 from each of ten seats:
        // 210 to 110.
        Click(Rows + "3");
        Until(() => Text(G + "InPlay") == "110");
        Assert.All(Enumerable.Range(30, 10), i => Assert.Equal("10", SeatBet(i.ToString())));
        Click(Seat("7"));
        Until(() => Text(G + "InPlay") == "100");
        Assert.Equal("", SeatBet("7"));

        // Column 5's only bet left is on 35, so the right click takes back 10 and the total falls
        // to 90.
        Assert.True(Engine.Click(Find(Columns + "5"), right: true));
        Until(() => Text(G + "InPlay") == "90");
        Assert.Equal("", SeatBet("35"));
        // The remaining 10 on each of the nine other row seats comes back, emptying the board;
        // removing everything ends remove mode and hides the doubles tray.
        Click(Rows + "3");
        Until(() => Text(G + "InPlay") == "0");
        Assert.All(Enumerable.Range(30, 10), i => Assert.Equal("", SeatBet(i.ToString())));
        Assert.Equal("5000", Text(G + "Balance"));
        Assert.False(Game.RemoveMode);
        Assert.False(Active(G + "ButtonControl/Tray2"));
    }

    [Fact]
    public void DoubleThenRepeatAfterARoundThenClear()
    {
        // Four betting seconds with one-second spin and result keep a round short enough to reach
        // the next one.
        using var c = Open(s => { s.BetSeconds = 4; s.SpinSeconds = 1; s.ResultSeconds = 1; });
        // BetsOpen guards against clicks landing in the last seconds, when betting is about to
        // close.
        Wait(BetsOpen);
        Click(G + "Chips/Chip10");
        Click(Seat("5"));
        Until(() => SeatBet("5") == "10");
        // Double doubles every placed seat: 10 on 5 becomes 20.
        Click(Buttons + "Double");
        Until(() => SeatBet("5") == "20");
        Assert.Equal("20", Text(G + "InPlay"));

        Wait(() => Text(G + "InPlay") == "0"); // this round's result
        Assert.Equal("", SeatBet("5"));
        // After a result, Repeat is offered and Double is hidden.
        Assert.True(Shown(Buttons + "Repeat"));
        Assert.False(Active(Buttons + "Double"));
        Wait(BetsOpen); // the next round's
        // Read from the server after the round, because that round's win or loss has already
        // changed the balance.
        int balance = c.Account("demo").Balance;

        // Repeat places the last round's 20 on seat 5 again and takes 20 from the balance.
        Click(Buttons + "Repeat");
        Until(() => SeatBet("5") == "20");
        Assert.Equal((balance - 20).ToString(), Text(G + "Balance"));
        Assert.True(Shown(Buttons + "Double"));

        // Clear refunds every chip; Repeat returns and Clear is disabled.
        Click(Buttons + "Clear");
        Until(() => SeatBet("5") == "");
        Assert.Equal(("0", balance.ToString()), (Text(G + "InPlay"), Text(G + "Balance")));
        Assert.True(Shown(Buttons + "Repeat"));
        Assert.False(Find(Buttons + "Clear").GetComponent<Button>().interactable);
    }

    [Theory]
    [InlineData(1, "48", 1)] // seed 1: the room's first draw is 48, bonus 1
    [InlineData(2, "68", 2)] // seed 2: 68, a power spin of 2
    public void WholeRound_ResultWinsDialogHistoryAndReset(int seed, string result, int bonus)
    {
        using var c = Open(s => { s.Seed = seed; s.BetSeconds = 6; s.SpinSeconds = 1; s.ResultSeconds = 2; });
        // No draws yet, so the seed's first draw is the result of the round being bet on.
        Assert.Empty(Room(c).Draws); // the seed's first draw is this round's
        // One chip of 1 on each single and on doubles 48 and 68 is 12 staked, so for either seed
        // exactly one single and one double win.
        foreach (string seat in new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "48", "68" }) Click(Seat(seat));
        Until(() => Text(G + "InPlay") == "12");

        Wait(() => Text(G + "Message") == Constants.NO_MORE_BETS);
        var wheel = Game.wheel.GetComponent<WheelDC>();
        Assert.Equal("WheelSpin", wheel.centerWheel.GetComponent<Animator>().state);
        Assert.True(Active(G + "ButtonBlocker") && Active(G + "ButtonBlocker2"));
        // Invoke with a delay of 0 runs the handler that ends the spin, since no clip plays it
        // here.
        Find(G + "Wheel/innerWheel").GetComponent<InnerWheel>().Invoke("OnXAnimComplete", 0); // the spin clip's event
        Engine.Frame(0.02f);
        Assert.True(wheel.powerSpinImg.color.a < 1); // the bonus image's pulse fades it

        Wait(() => Text(G + "Result") != "");
        Assert.Equal(Vector3.one, Find(G + "Result").transform.localScale); // the spin's pulse has stopped
        // A winning single pays 9 times its 1 and a double 90 times, each times the bonus: seed 1
        // gives 9 + 90 = 99, seed 2 gives 18 + 180 = 198.
        int s = 9 * bonus, d = 90 * bonus, win = s + d;
        Assert.Equal(result, Text(G + "Result"));
        // The first result digit goes to the middle ring and the second to the inner: "48" shows 4
        // and 8.
        Assert.Equal((result.Substring(0, 1), result.Substring(1, 1)), (Text(G + "Highlight/Mid/Digit"), Text(G + "Highlight/Inner/Digit")));
        Assert.Equal("WheelIdle", wheel.centerWheel.GetComponent<Animator>().state);
        Assert.Equal(win.ToString(), Text(G + "Win"));
        // Seed 1 ends at 5000 - 12 + 99 = 5087.
        Assert.Equal((5000 - 12 + win).ToString(), Text(G + "Balance"));
        Assert.Equal(result, Text(G + "History/Result0"));
        Assert.True(wheel.coinPS.playCount > 0);
        // A bonus above 1 uses the power-spin dialog with "F" totals, 198.00 and the pre-bonus
        // 99.00 for seed 2, and the plain win dialog stays hidden.
        if (bonus > 1)
        {
            Assert.False(Active(G + "BetSlotInfo/WinDialog"));
            Assert.Equal((win.ToString("F"), (win / bonus).ToString("F")), (Text(G + "WinDialog2X/PowerSpin/Total"), Text(G + "WinDialog2X/PowerSpin/Win")));
            Click(G + "WinDialog2X/Close");
        }
        else
        {
            Assert.False(Active(G + "WinDialog2X"));
            Assert.Equal((win.ToString(), s.ToString(), d.ToString()), (Text(G + "BetSlotInfo/WinDialog/Total"), Text(G + "BetSlotInfo/WinDialog/Single"), Text(G + "BetSlotInfo/WinDialog/Double")));
            Click(G + "BetSlotInfo/WinDialog/Close");
        }
        // Closing either dialog finds the board already cleared and Repeat offered.
        Assert.Equal(("", "0"), (SeatBet("48"), Text(G + "InPlay")));
        Assert.True(Shown(Buttons + "Repeat"));

        Engine.RunUntil(() => false, 3.5f); // the sections' wins show after 3 s
        Assert.Equal((s.ToString(), d.ToString()), (Text(G + "ButtonControl/Tray1/Win"), Text(G + "ButtonControl/Tray2/Win")));
        Assert.False(Active(G + "BetSlotInfo/WinDialog") || Active(G + "WinDialog2X"));
    }

    /// <summary>
    /// broke cannot cover even one chip; demo with a 100 chip hits the MaxBet of 50.
    /// </summary>
    [Theory]
    [InlineData("broke", 5000, "Chip10", "Board/Singles/3", "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR")]
    [InlineData("demo", 50, "Chip100", "Board/Doubles/33", "MAXIMUN BET LIMIT REACHED")]
    [InlineData("broke", 5000, "Chip1", "Board/DoubleGroups/Rows/3", "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR")]
    [InlineData("demo", 50, "Chip100", "Board/DoubleGroups/Columns/3", "MAXIMUN BET LIMIT REACHED")]
    public void BetAboveBalanceOrLimit_ShowsItsAlert(string name, int maxBet, string chip, string target, string alert)
    {
        using var c = Open(s => s.MaxBet = maxBet, name, name + "123");
        int balance = c.Account(name).Balance;
        Click(G + "Chips/" + chip);
        Click(G + target);
        Until(() => Active(Alert));
        Assert.Equal(alert, Text(AlertText));
        Assert.Equal(alert.StartsWith("NOT") ? Constants.NOT_ENOUGH_POINTS : Constants.MAX_LIMIT_REACHED, Text(G + "Message"));
        // A refused bet leaves both seats empty and the balance unchanged on screen and on the
        // server.
        Assert.Equal(("", "", balance.ToString()), (SeatBet("3"), SeatBet("33"), Text(G + "Balance")));
        Assert.Equal(balance, c.Account(name).Balance);
    }

    [Fact]
    public void Mute_ThenQuitBackToLobby()
    {
        using var c = Open();
        // Each click flips UIManager's mute flag and swaps the button sprite; a second click
        // restores both.
        Click(Buttons + "Mute");
        Assert.True(UIManager.Instance.muteB);
        Assert.Equal(Game.muteOn, Find(Buttons + "Mute").GetComponent<Image>().sprite);
        Click(Buttons + "Mute");
        Assert.False(UIManager.Instance.muteB);
        Assert.Equal(Game.muteOff, Find(Buttons + "Mute").GetComponent<Image>().sprite);

        // Quitting destroys the clone, moves the user to the Lobby room, empties betButtonsDC and
        // re-enables the lobby key button.
        Click(Buttons + "Quit");
        Until(() => Engine.FindPath("Canvas/GameDC(Clone)") == null && Active("Canvas/Lobby"));
        Assert.Equal("Lobby", c.Server.Users.Single().Room?.Name);
        Assert.Empty(GameManager.betButtonsDC);
        Assert.True(Find("Canvas/Header/LobbyHeader/KeyButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void Reopen_SameRound_ShowsItsBetsAndTakesThemBack()
    {
        using var c = Open();
        // 50 on 8 and 81; with 60 betting seconds the reopen lands in the same round, so the
        // server returns both bets and the 4900 balance.
        Click(G + "Chips/Chip50");
        Click(Seat("8"));
        Click(Seat("81"));
        Until(() => Text(G + "InPlay") == "100");
        Click(Buttons + "Quit");
        Until(() => Engine.FindPath("Canvas/GameDC(Clone)") == null);

        Click("Canvas/Lobby/Tabs/Tab0/DoubleChance");
        Until(() => Active(G + "Board") && Text(G + "HandID") != "");
        Engine.Frame(0.02f);
        Until(() => SeatBet("81") == "50");
        Assert.Equal(("50", "4900"), (SeatBet("8"), Text(G + "Balance")));
        // A right click on a restored bet refunds its 50 to the server account: 4950.
        Assert.True(Engine.Click(Find(Seat("81")), right: true));
        Until(() => SeatBet("81") == "");
        Assert.Equal(4950, c.Account("demo").Balance);
    }

    [Fact]
    public void BetWhileSpinning_NoMoreBets_ThenNextRoundTakesBets()
    {
        // Two betting seconds and three spinning seconds leave a spin window long enough for the
        // message to hide and a click to be refused.
        using var c = Open(s => { s.BetSeconds = 2; s.SpinSeconds = 3; s.ResultSeconds = 1; });
        Wait(() => Active(G + "ButtonBlocker"));
        Until(() => Text(G + "Message") == ""); // "No More Bets." hides after 5 s
        Click(Seat("4"));
        Until(() => Text(G + "Message") == Constants.NO_MORE_BETS);
        // The refused click places nothing on seat 4.
        Assert.Equal("", SeatBet("4"));
        Wait(() => !Active(G + "ButtonBlocker"));
        Click(Seat("4"));
        // No chip is chosen here, so the accepted bet shows 1.
        Until(() => SeatBet("4") == "1");
    }
}
