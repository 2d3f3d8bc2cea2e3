/*
 * Plays Roulette from the client UI against the in-process server, with a fixed seed passed to its
 * Settings. Open sets a 60-second betting window, logs in, clicks the Roulette tile and waits for
 * the table, its room id and one frame, so bets can be placed at once. Helpers turn spot names
 * into table paths and read the chip markers on the table and on the wheel's bet board. Each test
 * then checks three sources against each other: scene texts, GameController's in-play total and
 * bet dictionaries, and the server's account balances and room draws. Draws and tickets are read
 * under c.Server.Sync. Round tests shorten the bet, spin and result times and call NewRound to
 * start from a fresh betting window.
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

/// <summary>Issue 10: Roulette through GameR, BetButton, ButtonConnecter, WheelR1 and GameController, against the server stand-in.</summary>
public class RouletteTests : FailsOnThrow
{
    /// <summary>
    /// Unity appends "(Clone)" to the names of instantiated objects, so this is the spawned GameR
    /// prefab.
    /// </summary>
    const string G = "Canvas/GameR(Clone)/";
    const int Seed = 21;

    static Client Open(Action<Settings> configure = null, string name = "demo")
    {
        // configure runs after the defaults, so a test can override BetSeconds or Seed. Sixty
        // seconds keeps the round from closing while the bet-only tests click.
        var c = new Client(s => { s.BetSeconds = 60; s.Seed = Seed; configure?.Invoke(s); });
        // The password is built as name + "123", so only accounts that follow this pattern can be
        // opened this way.
        c.ToLogin().LogIn(name, name + "123");
        Click("Canvas/Lobby/Tabs/Tab0/Roulette");
        Until(() => Active(G + "Table") && Text(G + "RoomID") != "");
        Engine.Frame(0.02f); // the spots' and markers' Start
        return c;
    }

    /// <summary>
    /// Names for which RouletteGame.SingleNumber is non-negative (such as "17" or "37") live under
    /// Numbers, and every other name under Groups; for example, "Split1-2" maps to
    /// Table/Groups/Split1-2.
    /// </summary>
    static string Spot(string name) => G + "Table/" + (RouletteGame.SingleNumber(name) >= 0 ? "Numbers/" : "Groups/") + name;
    /// <summary>The total on a spot's chip marker ("" when hidden), and on its marker on the wheel's bet board.</summary>
    static string Chips(string name)
    {
        // The chip marker is the spot's last child, and its first child holds the total as Text.
        Transform chip = Find(Spot(name)).transform.GetChild(Find(Spot(name)).transform.childCount - 1);
        return chip.gameObject.activeSelf ? chip.GetChild(0).GetComponent<Text>().text : "";
    }
    /// <summary>
    /// For "17", this reads WheelPanel/Board/17WP/17WPC/Value, or returns "" when that marker is
    /// hidden.
    /// </summary>
    static string BoardChips(string name) => Active(G + "WheelPanel/Board/" + name + "WP/" + name + "WPC") ? Text(G + "WheelPanel/Board/" + name + "WP/" + name + "WPC/Value") : "";
    static void Chip(int value) => Click(G + "Chips/Chip" + value);
    static void Press(string button) => Click(G + "Buttons/" + button);
    static bool Interactable(string button) => Find(G + "Buttons/" + button).GetComponent<Button>().interactable;
    /// <summary>
    /// Engine.Click must report that the right-click reached the spot.
    /// </summary>
    static void RightClick(string name) => Assert.True(Engine.Click(Find(Spot(name)), right: true));
    static GameR Game => Find(G).GetComponent<GameR>();
    static GameController Controller => GameController.Instance;
    static GameRoom Room(Client c) => (GameRoom)c.Server.FindRoom("Roulette");
    /// <summary>
    /// The timer shows the full bet time only at the start of a betting window, so this waits for a
    /// fresh round.
    /// </summary>
    static void NewRound(int betSeconds) => Wait(() => Text(G + "TimerImage0/Timer0") == betSeconds.ToString());

    [Fact]
    public void Open_ShowsRoomIdBalanceBothTimersTheirColourAndLastResults()
    {
        // A 2-second bet time with no spin or result time lets rounds pass quickly, so draws pile
        // up before the room is opened.
        using var c = new Client(s => { s.BetSeconds = 2; s.SpinSeconds = 0; s.ResultSeconds = 0; s.Seed = Seed; });
        c.ToLogin().LogIn();
        // Two draws are needed so that history rows 0 and 1 both exist.
        Wait(() => Room(c).Draws.Count >= 2);
        Click("Canvas/Lobby/Tabs/Tab0/Roulette");
        Until(() => Active(G + "Table") && Text(G + "RoomID") != "");
        Assert.Equal(("5000", "5000"), (Text(G + "Balance0"), Text(G + "Balance1")));
        Until(() =>
        {
            // The lock stops the server from changing the draws or round id while they are
            // compared.
            lock (c.Server.Sync)
            {
                // Reversed so that row 0 is the newest draw; result "37" is shown as "00", and
                // Bonus is 1-based, so Bonus 1 selects powerSpinImages[0].
                Draw[] draws = Room(c).Draws.Reverse().ToArray();
                return Text(G + "RoomID") == Room(c).RoundId && Text("Canvas/Header/GameHeader/GameID") == Room(c).RoundId
                    && Enumerable.Range(0, 2).All(i => Text(G + "History/Row" + i + "/Number") == (draws[i].Result == "37" ? "00" : draws[i].Result)
                        && Text(G + "History/Row" + i + "/Time") == draws[i].DrawTime
                        && Find(G + "History/Row" + i + "/Bonus").GetComponent<Image>().sprite == Game.powerSpinImages[draws[i].Bonus - 1]);
            }
        });
        for (int i = 0; i < 2; i++)
        {
            string number = Text(G + "History/Row" + i + "/Number");
            // Numbers in redButtonID show in red, numbers in blackButtonID in yellow, and any
            // other number, meaning 0 and 00, in green.
            Color colour = Game.redButtonID.Contains(number) ? Color.red : Game.blackButtonID.Contains(number) ? Color.yellow : Color.green;
            Assert.Equal(colour, Find(G + "History/Row" + i + "/Number").GetComponent<Text>().color);
        }
        Wait(() => Text(G + "TimerImage0/Timer0") == "1");
        Assert.Equal("1", Text(G + "TimerImage1/Timer1"));
        Assert.Same(Game.red, Find(G + "TimerImage0").GetComponent<Image>().sprite); // 10 and below
        Assert.Same(Game.red, Find(G + "TimerImage1").GetComponent<Image>().sprite);
    }

    [Fact]
    public void BetNumbersAndEveryKindOfGroup_ChipsTotalsInPlayBalanceAndOddsOnHover()
    {
        using var c = Open();
        // Maps each kind of group spot to the odds text shown on hover; Dozen and Column share
        // Split12, and the even-money groups share Split18.
        var groups = new Dictionary<string, string>
        {
            ["Split1-2"] = ButtonSplits.Split2, ["Street4-5-6"] = ButtonSplits.Street3, ["Corner1-2-4-5"] = ButtonSplits.Corner4,
            ["TopLine0-37-1-2-3"] = ButtonSplits.TopLine5, ["Line7-8-9-10-11-12"] = ButtonSplits.Line6, ["Dozen2"] = ButtonSplits.Split12,
            ["Column3"] = ButtonSplits.Split12, ["1to18"] = ButtonSplits.Split18, ["19to36"] = ButtonSplits.Split18,
            ["Even"] = ButtonSplits.Split18, ["Odd"] = ButtonSplits.Split18, ["Red"] = ButtonSplits.Split18, ["Black"] = ButtonSplits.Split18,
        };
        Chip(10);
        // Four number clicks (17 twice) and 13 groups, each with a chip of 10, make 170 in play,
        // so the balance drops from 5000 to 4830.
        foreach (string spot in new[] { "0", "37", "17", "17" }.Concat(groups.Keys)) Click(Spot(spot));
        Until(() => Text(G + "InPlay0") == "170");
        Assert.Equal("170", Text(G + "InPlay1"));
        Assert.Equal(("4830", "4830"), (Text(G + "Balance0"), Text(G + "Balance1")));
        Assert.Equal(4830, c.Account("demo").Balance);
        Assert.Equal(("10", "10", "20"), (Chips("0"), Chips("37"), Chips("17")));
        Assert.Equal(("10", "20"), (BoardChips("37"), BoardChips("17")));
        Assert.All(groups.Keys, g => Assert.Equal(("10", "10"), (Chips(g), BoardChips(g))));
        // Ordered by string key; 17 holds 20 from its two clicks.
        Assert.Equal(new[] { ("0", 10), ("17", 20), ("37", 10) }, Controller.seatBetDict.OrderBy(b => b.Key).Select(b => (b.Key, b.Value)));
        Assert.Equal(groups.Keys.OrderBy(g => g), Controller.groupBetDict.Keys.OrderBy(g => g));
        Assert.True(Interactable("Clear") && Interactable("Double") && Interactable("Remove") && Active(G + "Buttons/Double"));
        foreach (var (group, odds) in groups)
        {
            Engine.Hover(Find(Spot(group)));
            Assert.Equal(odds, Text(G + "SplitIndicator"));
        }
    }

    /// <summary>
    /// Each spot gets 10 and then 5, making 30 in play. Remove mode takes the last chip (the 5) off
    /// each, leaving 20 and a balance of 4980. Right-click then takes off the remaining 10s, which
    /// returns the balance to 5000.
    /// </summary>
    [Fact]
    public void RemoveModeAndRightClick_OnNumberAndGroup_TakeTheLastChipOff_ThenTheTableIsIdle()
    {
        using var c = Open();
        Chip(10);
        Click(Spot("8"));
        Click(Spot("Corner8-9-11-12"));
        Until(() => Controller.inPlay == 20);
        Chip(5);
        Click(Spot("8"));
        Click(Spot("Corner8-9-11-12"));
        Until(() => Controller.inPlay == 30);
        Press("Remove");
        Assert.True(Game.RemoveMode);
        // In remove mode the chip selection highlight is hidden; it returns once the table is
        // empty and remove mode ends.
        Assert.False(Game.chipHightLight.gameObject.activeSelf);
        Click(Spot("8"));
        Click(Spot("Corner8-9-11-12"));
        Until(() => Controller.inPlay == 20);
        Assert.Equal(("10", "10", "10"), (Chips("8"), Chips("Corner8-9-11-12"), BoardChips("Corner8-9-11-12")));
        Assert.Equal(4980, c.Account("demo").Balance);
        RightClick("8");
        RightClick("Corner8-9-11-12");
        Until(() => Controller.inPlay == 0);
        Assert.Equal(("", "", ""), (Chips("8"), Chips("Corner8-9-11-12"), BoardChips("Corner8-9-11-12")));
        Assert.Empty(Controller.seatBetDict);
        Assert.Empty(Controller.groupBetDict);
        Assert.Equal(("0", 5000), (Text(G + "InPlay0"), c.Account("demo").Balance));
        Assert.False(Game.RemoveMode);
        Assert.True(Game.chipHightLight.gameObject.activeSelf);
        Assert.False(Interactable("Clear") || Interactable("Double") || Interactable("Remove"));
    }

    [Fact]
    public void Clear_TakesEveryChipOffTheTable()
    {
        using var c = Open();
        // Four spots with 50 each put 200 in play.
        Chip(50);
        foreach (string spot in new[] { "3", "37", "Split2-3", "Red" }) Click(Spot(spot));
        Until(() => Controller.inPlay == 200);
        Press("Clear");
        Until(() => Controller.inPlay == 0);
        Assert.All(new[] { "3", "37", "Split2-3", "Red" }, s => Assert.Equal(("", ""), (Chips(s), BoardChips(s))));
        Assert.Empty(Controller.seatBetDict);
        Assert.Empty(Controller.groupBetDict);
        Assert.Equal(("0", "5000"), (Text(G + "InPlay0"), Text(G + "Balance0")));
        Assert.False(Interactable("Clear") || Interactable("Double") || Interactable("Remove"));
    }

    [Fact]
    public void Double_ThenRepeatAfterTheRound_PlacesTheNumbersAndGroupsAgain()
    {
        // The bet time is 4 seconds with no spin or result time, so the round ends soon after the
        // bets.
        using var c = Open(s => { s.BetSeconds = 4; s.SpinSeconds = 0; s.ResultSeconds = 0; });
        NewRound(4);
        Chip(10);
        Click(Spot("17"));
        Click(Spot("Street16-17-18"));
        Until(() => Controller.inPlay == 20);
        Press("Double");
        // Double doubles each bet, so 17 and the street hold 20 each, for 40 in play.
        Until(() => Controller.inPlay == 40);
        Assert.Equal(("20", "20"), (Chips("17"), Chips("Street16-17-18")));
        // The doubled street records two chips of 10 rather than one chip of 20.
        Assert.Equal(new[] { 10, 10 }, Find(Spot("Street16-17-18")).GetComponent<ButtonConnecter>().betHistory);
        // The round ending clears the table and shows Repeat in place of Double.
        Wait(() => Controller.inPlay == 0 && Active(G + "Buttons/Repeat"));
        Assert.Equal(("", ""), (Chips("17"), Chips("Street16-17-18")));
        Assert.True(Interactable("Repeat"));
        Press("Repeat");
        // Repeat places the last round's doubled bets again: 20 on each spot, 40 in all.
        Until(() => Controller.inPlay == 40);
        Assert.Equal(("20", "20"), (Chips("17"), Chips("Street16-17-18")));
        Assert.True(Active(G + "Buttons/Double") && !Active(G + "Buttons/Repeat"));
    }

    [Fact]
    public void Round_NoMoreBetsWheelToTheNumberItsColourWinsPaidAtTheirOddsHistoryTableCleared()
    {
        // The wait after the result gives the ball time to land before the next round.
        using var c = Open(s => { s.BetSeconds = 3; s.SpinSeconds = 1; s.ResultSeconds = 8; });
        NewRound(3);
        Wait(() => !Game.wheelSpinning); // the last round's ball has landed
        // Thirty-eight numbers (0 to 37, with 37 shown as 00) and three groups at 10 each put 410
        // in play.
        Chip(10);
        // Every number, and the three groups of which exactly one holds any result.
        foreach (string spot in Enumerable.Range(0, 38).Select(n => n.ToString()).Concat(new[] { "Red", "Black", "Split0-37" })) Click(Spot(spot));
        Until(() => Controller.inPlay == 410);
        // The button blocker appears when betting closes.
        Wait(() => Active(G + "ButtonBlocker"));
        Assert.Equal(Constants.NO_MORE_BETS, Text(G + "Instruction/Message"));
        Until(() => Controller.inPlay == 0); // the result: the round's bets are off the table
        Assert.Equal(("", ""), (Chips("5"), Chips("Red")));
        Assert.True(Game.wheelSpinning);
        Assert.Equal("", Text(G + "Win0")); // the win shows when the ball lands
        Draw draw;
        lock (c.Server.Sync) draw = Room(c).Draws.Last();
        Assert.Equal(1f, Game.wheelPanel.GetComponent<CanvasGroup>().alpha);
        int number = int.Parse(draw.Result);
        string shown = number == 37 ? "00" : draw.Result;
        // Winnings are 10 × 36 on the number, plus 10 × 2 on Red or Black, or 10 × 18 on Split0-37
        // for 0 and 00, all times Bonus. For example, 17 with Bonus 1 gives 380 and a balance of
        // 4970, while 0 with Bonus 2 gives 1080 and a balance of 5670.
        int win = draw.Bonus * (10 * 36 + 10 * (number == 0 || number == 37 ? 18 : 2));
        Assert.Equal((5000 - 410 + win).ToString(), Text(G + "Balance0"));
        Assert.Equal(5000 - 410 + win, c.Account("demo").Balance);
        Assert.Equal(shown, Text(G + "History/Row0/Number"));
        Assert.True(Active(G + "Buttons/Repeat") && Interactable("Repeat"));
        Until(() => !Game.wheelSpinning);
        Assert.False(UIManager.Instance.isWheelSpinning);  // Escape still opens the exit popup

        WheelR1 wheel = Game.wheel.GetComponent<WheelR1>();
        // The ball ends up parented to the wheel placeholder indexed by the drawn number, with
        // index 37 for 00.
        Assert.Same(wheel.placeHolders[number], wheel.ball.transform.parent);
        Assert.Equal(shown, Text(G + "WheelPanel/WheelResult/Number"));
        Assert.Equal(Game.redButtonID.Contains(shown) ? Color.red : Game.blackButtonID.Contains(shown) ? Color.yellow : Color.green, Game.wheelResultImg.color);
        Assert.Equal((win.ToString(), win.ToString()), (Text(G + "Win0"), Text(G + "WheelPanel/Win1")));
        Assert.True(Game.winText0.enabled);
        // The next round returns to place-your-bets and fades the wheel panel out.
        Until(() => Text(G + "Instruction/Message") == Constants.PLACE_YOUR_BETS && Game.wheelPanel.GetComponent<CanvasGroup>().alpha == 0);
    }

    /// <summary>
    /// Rows: "broke" bets on 7 with no bet before it; demo with a 15 limit adds a second 10 on Red,
    /// making 20; demo with a 15 limit presses Double over 10 on Red.
    /// </summary>
    [Theory]
    [InlineData("broke", 5000, 10, 0, "Table/Numbers/7")]        // BetButton.OnError
    [InlineData("demo", 15, 10, 1, "Table/Groups/Red")]          // ButtonConnecter.OnError, over the limit
    [InlineData("demo", 15, 10, 1, "Buttons/Double")]            // GameR.OnError: any refusal
    public void BetRefused_ItsMessageAndNothingChanges(string name, int maxBet, int chip, int betsOnRedFirst, string click)
    {
        using var c = Open(s => s.MaxBet = maxBet, name);
        Chip(chip);
        for (int i = 0; i < betsOnRedFirst; i++) Click(Spot("Red"));
        Until(() => Controller.inPlay == chip * betsOnRedFirst);
        int balance = c.Account(name).Balance;
        Click(G + click);
        // Only a Red bet over the limit shows MAX_LIMIT_REACHED; Double is refused with
        // NOT_ENOUGH_POINTS even when the limit is what blocks it.
        string message = name == "broke" || click == "Buttons/Double" ? Constants.NOT_ENOUGH_POINTS : Constants.MAX_LIMIT_REACHED;
        Until(() => Text(G + "Instruction/Message") == message);
        Assert.True(Active(G + "Instruction"));
        // Runs one unit of engine time so that any late change could show before the checks that
        // nothing moved.
        Engine.RunUntil(() => false, 1f);
        Assert.Equal(balance, c.Account(name).Balance);
        Assert.Equal(chip * betsOnRedFirst, Controller.inPlay);
        Assert.Equal(betsOnRedFirst == 0 ? "" : chip.ToString(), Chips("Red"));
    }

    [Fact]
    public void Mute_ThenQuit_BackToTheLobby()
    {
        using var c = Open();
        // The first press mutes and shows the disabled sprite, and the second press switches the
        // sprite back.
        Press("Mute");
        Assert.True(UIManager.Instance.muteB);
        Assert.Same(Game.muteDisabled, Find(G + "Buttons/Mute").GetComponent<Image>().sprite);
        Press("Mute");
        Assert.Same(Game.muteEnabled, Find(G + "Buttons/Mute").GetComponent<Image>().sprite);
        Press("Quit");
        // Quit destroys the game object and returns to the lobby, and the server moves the user
        // back to the Lobby room.
        Until(() => Engine.FindPath(G) == null && Active("Canvas/Lobby"));
        Assert.Equal("Lobby", c.Server.Users.Single().Room?.Name);
        Assert.Equal(UIManager.GameType.NO_GAME, UIManager.Instance.gameType);
        // Leaving the game empties GameManager's Roulette button lists.
        Assert.Empty(GameManager.betButtonsR);
        Assert.Empty(GameManager.groupButtonsR);
    }

    /// <summary>
    /// Round one bets only on 9 and round two only on Odd, so Repeat in round three must replay
    /// only Odd. This shows that Repeat uses the last round alone.
    /// </summary>
    [Fact]
    public void GroupOnlyRound_RepeatPlacesOnlyItsGroups()
    {
        using var c = Open(s => { s.BetSeconds = 3; s.SpinSeconds = 0; s.ResultSeconds = 0; });
        NewRound(3);
        Chip(10);
        Click(Spot("9"));
        Until(() => Controller.inPlay == 10);
        Wait(() => Controller.inPlay == 0 && Interactable("Repeat"));
        NewRound(3);
        Click(Spot("Odd"));
        Until(() => Controller.inPlay == 10);
        Wait(() => Controller.inPlay == 0 && Interactable("Repeat"));
        NewRound(3);
        Press("Repeat");
        Until(() => Controller.inPlay == 10);
        Assert.Equal(("", "10"), (Chips("9"), Chips("Odd")));
    }

    [Fact]
    public void ReopenedAfterItsGroupBetWasSettled_DoubleDoublesOnlyTheNewBets()
    {
        using var c = Open(s => { s.BetSeconds = 3; s.SpinSeconds = 0; s.ResultSeconds = 0; });
        NewRound(3);
        Chip(10);
        Click(Spot("Even"));
        Until(() => Controller.inPlay == 10);
        Press("Quit");
        Until(() => Active("Canvas/Lobby"));
        // Waits until the server settles the Even bet placed before leaving the room.
        Wait(() => { lock (c.Server.Sync) return c.Server.Tickets.All.Any(t => t.Settled); });
        Click("Canvas/Lobby/Tabs/Tab0/Roulette");
        Until(() => Active(G + "Table") && Text(G + "RoomID") != "");
        // One frame lets the reopened table's spots and markers run Start.
        Engine.Frame(0.02f);
        NewRound(3);
        Chip(10);
        Click(Spot("20"));
        Until(() => Controller.inPlay == 10);
        Press("Double");
        Until(() => Controller.inPlay == 20);
        // Double doubles only the new bet on 20, so the settled Even bet from before leaving the
        // room is not placed again.
        Assert.Equal(("20", ""), (Chips("20"), Chips("Even")));
    }
}
