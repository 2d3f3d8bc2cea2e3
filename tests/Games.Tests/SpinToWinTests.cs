/*
 * Drives the Spin to Win screen end to end. Each test builds a Client with short round timings and
 * a seed, logs in, opens the game from the lobby, then clicks chips, spots and buttons by scene
 * path and runs frames until the shown text reaches the expected state. Assertions compare the
 * screen with the room's draws and the account balances held by the server object that the Client
 * exposes. Open must run before any helper that reads a G path, because the game object exists
 * only once it has spawned. Betting must run before clicks that expect a bet to be accepted.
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

/// <summary>Issue 6: Spin to Win through GameSpin, Button_STW and GameController, against the server stand-in.</summary>
public class SpinToWinTests : FailsOnThrow
{
    /// <summary>
    /// Every helper builds its paths from this root of the spawned game, so a renamed prefab breaks
    /// all lookups at once.
    /// </summary>
    const string G = "Canvas/GameS2W(Clone)/";
    /// <summary>
    /// With 4 s of betting and 1 s each for spin and result, several whole rounds fit inside the 20
    /// s that Wait allows.
    /// </summary>
    const int BetSeconds = 4;
    // The room's first three draws: seed 11 gives 9 with no multiplier each time, seed 19 5, 1, 6
    // with multipliers 3, 5, 3.
    const int PlainSeed = 11, PowerSeed = 19;

    /// <summary>Logs in and opens Spin to Win from the lobby; runs until its spawn reply shows.</summary>
    static Client Open(Action<Settings> configure = null, string name = "demo", string password = "demo123")
    {
        // The configure callback runs after the defaults, so a test's own settings override them,
        // as in Open(s => s.Seed = seed).
        var c = new Client(s => { s.BetSeconds = BetSeconds; s.SpinSeconds = 1; s.ResultSeconds = 1; s.Seed = PlainSeed; configure?.Invoke(s); });
        c.ToLogin().LogIn(name, password);
        Click("Canvas/Lobby/Tabs/Tab0/SpinToWin");
        // Only the spawn reply fills RoomID, so a non-empty id shows the server has answered;
        // waiting on Board alone could return before that.
        Until(() => Active(G + "Board") && Text(G + "RoomID") != "");
        Engine.Frame(0.02f); // the spots' Start
        return c;
    }

    /// <summary>Runs frames for up to about 20 s of real time (rounds run on the server's clock).</summary>
    static void Wait(Func<bool> done) => Client.Wait(done, 20);

    /// <summary>Runs until betting is open with at least two seconds of it left.</summary>
    static void Betting() => Wait(() => !Active(G + "ButtonBlocker") && int.Parse(Text(G + "Timer").Split(':')[1]) >= 2);

    /// <summary>
    /// Spots are named by their digit 0–9 under Board/Spots; an empty spot's total reads "" rather
    /// than "0", which the assertions rely on.
    /// </summary>
    static string Spot(int n) => G + "Board/Spots/" + n;
    static string SpotBet(int n) => Text(Spot(n) + "/Bet/Value");
    static void Chip(int value) => Click(G + "Chips/Chip" + value);
    static void Press(string button) => Click(G + "Buttons/" + button);
    static bool Interactable(string button) => Find(G + "Buttons/" + button).GetComponent<Button>().interactable;
    /// <summary>
    /// Game and Room are looked up on every read, so they follow the current scene and room rather
    /// than one captured earlier.
    /// </summary>
    static GameSpin Game => Find(G).GetComponent<GameSpin>();
    /// <summary>
    /// The cast throws InvalidCastException if the room named SpinToWin is not a GameRoom.
    /// </summary>
    static GameRoom Room(Client c) => (GameRoom)c.Server.FindRoom("SpinToWin");

    /// <summary>Clicks the spot and runs until its total shows.</summary>
    static void Bet(int n, string total)
    {
        // The total shows only after the server has accepted the chip, and it is cumulative: two
        // 10 chips on spot 3 read "10" and then "20".
        Click(Spot(n));
        Until(() => SpotBet(n) == total);
    }

    [Fact]
    public void Open_ShowsUserRoomBalanceTimerDrawTimeAndLastResults()
    {
        // This test builds a raw Client instead of calling Open, so 1 s rounds with no spin time
        // pass in the lobby until two draws exist.
        using var c = new Client(s => { s.BetSeconds = 1; s.SpinSeconds = 0; s.ResultSeconds = 1; s.Seed = PowerSeed; });
        c.ToLogin().LogIn();
        Wait(() => Room(c).Draws.Count >= 2);
        // The next round bets for a minute, so the room stands still while the test looks.
        c.Server.Settings.BetSeconds = 60;
        string last = Room(c).RoundId;
        // The round already running keeps its old timing, so the test waits for a new round id in
        // the Bet phase before relying on the 60 s setting.
        Wait(() => Room(c).Phase == RoundPhase.Bet && Room(c).RoundId != last);
        Click("Canvas/Lobby/Tabs/Tab0/SpinToWin");
        Until(() => Active(G + "Board") && Text(G + "RoomID") != "");

        Assert.Equal("demo", Text(G + "UserName"));
        string id = Room(c).RoundId;
        // The shown id puts "SW" after the first two characters of the round id; a round "AB123"
        // would show as "ABSW123".
        Assert.Equal(id.Substring(0, 2) + "SW" + id.Substring(2), Text(G + "RoomID"));
        Assert.Equal(Text(G + "RoomID"), Text("Canvas/Header/GameHeader/GameID"));
        Assert.Equal("5000", Text(G + "Balance"));
        Assert.Matches(@"^\d\d:\d\d [AP]M$", Text(G + "DrawTime"));
        // Betting has only just opened with 60 s, so the timer can read only 01:00 or 00:5x.
        Assert.Matches(@"^(01:00|00:5\d)$", Text(G + "Timer"));
        int seconds = (int)TimeSpan.ParseExact(Text(G + "Timer"), @"mm\:ss", null).TotalSeconds;
        // The bar fill is recomputed from the shown timer, so timing drift between frames cannot
        // break the check: 00:58 gives 62/120 ≈ 0.517.
        Assert.Equal((120 - seconds) / 120f, Find(G + "TimerBar").GetComponent<Image>().fillAmount);
        // Draws are stored oldest first; reversing them puts the newest at index 0, which matches
        // History/Result0.
        var draws = Room(c).Draws.Reverse().ToList();
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(draws[i].Result, Text(G + "History/Result" + i + "/Number"));
            Assert.Equal(draws[i].DrawTime, Text(G + "History/Result" + i + "/Time"));
            Assert.Equal(draws[i].Bonus > 1, Active(G + "History/Result" + i + "/Bonus"));
            Assert.Equal("ScoreCard" + draws[i].Result, Find(G + "History/Result" + i).GetComponent<Image>().sprite.name);
        }
    }

    [Fact]
    public void ChipSpotsOddsEvensAndRandom_ShowTotalsInPlayAndBalance()
    {
        using var c = Open();
        Betting();
        Chip(10);
        Bet(3, "10");
        Bet(3, "20");
        Bet(7, "10");
        Press("Odds");
        Until(() => SpotBet(9) == "10");
        // Odds adds a 10 chip to each odd spot on top of what is there: spot 3 goes from 20 to 30,
        // spot 7 from 10 to 20, and spots 1, 5 and 9 get 10. Spot 9 is waited on because it is the
        // last odd spot.
        Assert.Equal(new[] { "", "10", "", "30", "", "10", "", "20", "", "10" }, Enumerable.Range(0, 10).Select(SpotBet));
        Press("Evens");
        Until(() => SpotBet(0) == "10");
        Assert.Equal(new[] { "10", "10", "10", "30", "10", "10", "10", "20", "10", "10" }, Enumerable.Range(0, 10).Select(SpotBet));
        // 30 + 20 + eight spots of 10 makes 130 in play, so the balance is 5000 − 130 = 4870.
        Assert.Equal("130", Text(G + "InPlay"));
        Assert.Equal("4870", Text(G + "Balance"));

        Click(G + "Random/Random0"); // two spots at random
        // Random0 adds two 10 chips, taking the total in play from 130 to 150; the sum check
        // confirms the spots add up to 150 wherever the chips landed.
        Until(() => Text(G + "InPlay") == "150");
        Assert.Equal(150, Enumerable.Range(0, 10).Sum(n => int.Parse(SpotBet(n))));
        Assert.Equal("4850", Text(G + "Balance"));
        // The server account already matches the shown balance, so stakes are charged when placed,
        // not when the round settles.
        Assert.Equal(4850, c.Account("demo").Balance);
        Assert.True(Interactable("Clear") && Interactable("Double") && Interactable("Remove"));
    }

    [Fact]
    public void RemoveRightClickDoubleClearAndRepeat()
    {
        using var c = Open();
        Betting();
        Chip(10);
        Bet(4, "10");
        Chip(5);
        Bet(4, "15");

        Press("Remove");
        Assert.True(Game.RemoveMode);
        Assert.False(Active(G + "ChipHighlight"));
        // In remove mode a click takes off the spot's most recent chip, so the 5 leaves and the
        // spot drops from 15 to 10.
        Bet(4, "10"); // remove mode: the last chip (5) comes off
        Engine.Click(Find(Spot(4)), right: true);
        // The right click takes off the remaining 10, leaving the board empty; the test then
        // expects remove mode to have ended and the chip highlight to be back.
        Until(() => SpotBet(4) == "");
        Assert.False(Game.RemoveMode);
        Assert.True(Active(G + "ChipHighlight"));
        Assert.False(Interactable("Remove") || Interactable("Clear") || Interactable("Double"));
        // Removed chips are refunded in full, so the balance is back to 5000.
        Assert.Equal("5000", Text(G + "Balance"));

        Chip(10);
        Bet(2, "10");
        Bet(8, "10");
        Press("Double");
        Until(() => SpotBet(2) == "20" && SpotBet(8) == "20");
        Assert.Equal("40", Text(G + "InPlay"));
        Press("Clear");
        Until(() => SpotBet(2) == "" && SpotBet(8) == "");
        Assert.Equal("", Text(G + "InPlay"));
        Assert.Equal("5000", Text(G + "Balance"));
        // Repeat stays off until a round has settled with bets on the board.
        Assert.False(Interactable("Repeat"));

        Bet(6, "10");
        // The bet on spot 6 rides through a whole round; the result text appears only at
        // settlement, which also clears the board and enables Repeat.
        Wait(() => Text(G + "Result") != "");
        Assert.Equal("", SpotBet(6));
        Assert.True(Interactable("Repeat"));
        Betting();
        Press("Repeat");
        Until(() => SpotBet(6) == "10");
        Assert.False(Interactable("Repeat"));
        // 5000 − 10 − 10: the spot-6 stake is lost, since the plain seed's draws are 9, and Repeat
        // charges another 10.
        Assert.Equal(4980, c.Account("demo").Balance);
    }

    [Theory]
    [InlineData(PlainSeed, true)]
    [InlineData(PowerSeed, true)]
    [InlineData(PlainSeed, false)]
    public void Round_ShowsResultWinPopupBalanceHistoryAndClearsBoard(int seed, bool everySpot)
    {
        using var c = Open(s => s.Seed = seed);
        Betting();
        Chip(10);
        if (everySpot)
        {
            Press("Odds");
            Press("Evens");
            Until(() => Text(G + "InPlay") == "100");
        }
        else
        {
            Bet(0, "10");
        }
        bool noMoreBets = false, oddsOff = false;
        float alpha = 1;
        Wait(() =>
        {
            // The guard and the flag set just below make this call happen once;
            // MonoBehaviour.Invoke with zero delay runs OnXAnimComplete at the next update, as the
            // clip's event would.
            if (!noMoreBets && Text(G + "Message") == Constants.NO_MORE_BETS) // the spin clip's event
                Find(G + "Wheel/CenterWheel/Spin").GetComponent<InnerWheel>().Invoke("OnXAnimComplete", 0);
            noMoreBets |= Text(G + "Message") == Constants.NO_MORE_BETS;
            // These flags and the lowest alpha seen are gathered frame by frame, because each
            // state lasts only part of the round and has gone by the time the result shows.
            oddsOff |= !Interactable("Odds") && !Interactable("Evens");
            alpha = Math.Min(alpha, Find(G + "Wheel/PowerSpin").GetComponent<Image>().color.a);
            return Text(G + "Result") != "";
        });
        Draw draw = Room(c).Draws.Last();
        int stake = everySpot ? 100 : 10;
        // Ten chips on all ten spots always hit the drawn number, and 90 × Bonus is the win the
        // screen is expected to show. A draw with multiplier 3 gives 270, and the balance becomes
        // 5000 − 100 + 270 = 5170. A lone chip on 0 wins only if the draw is "0".
        int win = everySpot || draw.Result == "0" ? 90 * draw.Bonus : 0;
        Assert.True(noMoreBets && oddsOff);
        Assert.True(alpha < 1); // the bonus image's pulse fades it
        Assert.Equal(Vector3.one, Find(G + "Result").transform.localScale); // the result's pulse has stopped
        // Under the plain seed the draws are 9, so a lone chip on 0 never wins, while betting
        // every spot always does.
        Assert.Equal(everySpot, win > 0);
        Assert.Equal(seed == PowerSeed, draw.Bonus > 1);

        Assert.Equal(draw.Result, Text(G + "Result"));
        Assert.Equal("WheelSpin", Find(G + "Wheel/CenterWheel/Spin").GetComponent<Animator>().state);
        Assert.True(Active(G + "Highlight/HighLightBG"));
        Assert.Equal("WheelFrame", Find(G + "Highlight/Frame").GetComponent<Animator>().state);
        Assert.True(Interactable("Odds") && Interactable("Evens"));
        Assert.Equal(win.ToString(), Text(G + "Win"));
        Assert.Equal(win > 0 ? Constants.YOU_WIN : Constants.PLACE_YOUR_BETS, Text(G + "Message"));
        Assert.Equal(win > 0, Active(G + "WinDialog"));
        if (draw.Bonus > 1)
        {
            Assert.False(Active(G + "WinDialog/Normal"));
            // The power dialog shows the base win and the total formatted with "F"; with
            // multiplier 3 these read 90.00 and 270.00 under a culture with two decimal digits.
            Assert.Equal((win / draw.Bonus).ToString("F"), Text(G + "WinDialog/PowerSpin/Win"));
            Assert.Equal(win.ToString("F"), Text(G + "WinDialog/PowerSpin/Total"));
        }
        else if (win > 0)
        {
            Assert.False(Active(G + "WinDialog/PowerSpin"));
            Assert.Equal(win.ToString("F"), Text(G + "WinDialog/Normal/Win"));
        }
        Assert.Equal((5000 - stake + win).ToString(), Text(G + "Balance"));
        Assert.Equal(draw.Result, Text(G + "History/Result0/Number"));
        Assert.Equal(draw.Bonus > 1, Active(G + "History/Result0/Bonus"));
        // Settlement empties every spot's total, the in-play text and the controller's seat
        // dictionary.
        Assert.All(Enumerable.Range(0, 10), n => Assert.Equal("", SpotBet(n)));
        Assert.Equal("", Text(G + "InPlay"));
        Assert.Empty(GameController.Instance.seatBetDict);
        Assert.True(Interactable("Repeat"));

        if (win > 0)
        {
            Click(G + "WinDialog/Close");
            Assert.False(Active(G + "WinDialog"));
        }
    }

    [Theory]
    [InlineData("broke", "broke123", 5000, "NOT_ENOUGH_POINTS")]
    [InlineData("demo", "demo123", 5, "MAX_LIMIT_REACHED")]
    public void BetAboveBalanceOrTableLimit_ShowsItsAlert(string name, string password, int maxBet, string message)
    {
        // One case uses an account that cannot cover a 10 chip; the other sets a table maximum of
        // 5, which a 10 chip exceeds.
        using var c = Open(s => s.MaxBet = maxBet, name, password);
        int balance = c.Account(name).Balance;
        Betting();
        Chip(10);
        Click(Spot(1));
        // InlineData carries the field name of the message, and reflection reads that static
        // field's value from Constants.
        string expected = (string)typeof(Constants).GetField(message).GetValue(null);
        Until(() => Text(G + "Message") == expected);
        // Waiting for the message to clear first means the next wait can only pass on a fresh
        // alert raised by Odds.
        Until(() => Text(G + "Message") == "");
        Press("Odds");
        Until(() => Text(G + "Message") == expected);
        Assert.All(Enumerable.Range(0, 10), n => Assert.Equal("", SpotBet(n)));
        Assert.Equal(balance.ToString(), Text(G + "Balance"));
        Assert.Equal(balance, c.Account(name).Balance);
    }

    [Fact]
    public void MuteAndQuit_BackToLobby_ReopenShowsTheRoundsBets()
    {
        // 30 s of betting keeps the same round open across quitting and reopening.
        using var c = Open(s => s.BetSeconds = 30);
        Press("Mute");
        Assert.True(UIManager.Instance.muteB);
        Assert.Equal("muteon", Find(G + "Buttons/Mute").GetComponent<Image>().sprite.name);
        Press("Mute");
        Assert.False(UIManager.Instance.muteB);
        Assert.Equal("muteoff", Find(G + "Buttons/Mute").GetComponent<Image>().sprite.name);

        Chip(10);
        Bet(5, "10");
        Press("Quit");
        // Quit destroys the game object, and the server moves the user back into the Lobby room.
        Until(() => Engine.FindPath(G) == null && Active("Canvas/Lobby"));
        Assert.Equal("Lobby", c.Server.Users.Single().Room?.Name);
        Assert.False(Active("Canvas/Header/GameHeader"));

        Click("Canvas/Lobby/Tabs/Tab0/SpinToWin");
        // On reopening, the bet comes back from the server: spot 5 shows 10, and the balance stays
        // charged at 4990.
        Until(() => Engine.FindPath(G + "Board") != null && SpotBet(5) == "10");
        Assert.Equal("4990", Text(G + "Balance"));
        Assert.True(Interactable("Clear") && Interactable("Remove"));
    }

    [Theory]
    [InlineData("Chip1", 3, 5)]  // eight spots asked, the balance of 5 covers five
    [InlineData("Chip10", 0, 0)] // two spots asked, the balance covers none
    public void RandomBetsWithTooLowBalance_SayNotEnoughPoints(string chip, int button, int placed)
    {
        using var c = Open(null, "broke", "broke123");
        Betting();
        Click(G + "Chips/" + chip);
        // The account holds 5: eight spots at chip 1 can place only five, and two spots at chip 10
        // can place none. Either way NOT_ENOUGH_POINTS shows.
        Click(G + "Random/Random" + button);
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Text(G + "Message"));
        Until(() => Text(G + "InPlay") == (placed > 0 ? placed.ToString() : ""));
        // One more second of frames lets any late placement appear before the chips are counted.
        Engine.RunUntil(() => false, 1);
        Assert.Equal(placed, Enumerable.Range(0, 10).Count(n => SpotBet(n) == "1"));
        Assert.Equal(5 - placed, c.Account("broke").Balance);
    }

    [Fact]
    public void BetAfterNoMoreBets_IsRefusedWithNoMoreBets()
    {
        using var c = Open(s => s.SpinSeconds = 3);
        // The button blocker must be up, the room in its Spin phase and the message empty, so the
        // NO_MORE_BETS seen next can only come from the refused click. 3 s of spin leaves time for
        // that click.
        Wait(() => Active(G + "ButtonBlocker") && Room(c).Phase == RoundPhase.Spin && Text(G + "Message") == "");
        Chip(10);
        Click(Spot(1));
        Until(() => Text(G + "Message") == Constants.NO_MORE_BETS);
        Assert.Equal("", SpotBet(1));
        Assert.Equal("5000", Text(G + "Balance"));
    }
}
