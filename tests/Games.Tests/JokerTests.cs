/*
 * CardTable gathers what the card-game tests share: given a room, a prefab and a timer format, it
 * opens that room from the lobby and builds paths to cards, row and column groups, chips and
 * buttons. JokerTests plays Joker by clicks and checks the chip captions on cards and groups,
 * GameController's seatBetDict and groupBetDict, and the server's balances. A group bet spreads
 * the chip over each card of its row or column. Tests therefore compare the per-card totals and,
 * separately, the totals of each group's steps. Rounds are timed through shortened Settings, and
 * NewRound waits until the timer shows the full betting time.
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

/// <summary>What the card games' tests share: the game's prefab path, its cards, groups and buttons.</summary>
public class CardTable : FailsOnThrow
{
    readonly string room;
    /// <summary>
    /// Turns a number of seconds into the game's Timer text, so NewRound can spot the full betting
    /// time.
    /// </summary>
    readonly Func<int, string> timer;
    protected readonly string G;

    protected CardTable(string room, string prefab, Func<int, string> timer)
    {
        this.timer = timer;
        this.room = room;
        G = "Canvas/" + prefab + "(Clone)/";
    }

    protected const string NotEnough = "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR";

    /// <summary>Logs in and opens the game from the lobby; runs until its spawn reply shows.</summary>
    protected Client Open(Action<Settings> configure = null, string name = "demo", string password = "demo123")
    {
        // The defaults are set before configure runs, so a test's settings win.
        var c = new Client(s => { s.BetSeconds = 60; s.Seed = 1; configure?.Invoke(s); });
        c.ToLogin().LogIn(name, password);
        Click("Canvas/Lobby/Tabs/Tab0/" + room);
        Until(() => Active(G + "Board") && Text(G + "RoomID") != "");
        Engine.Frame(0.02f); // the cards' and groups' Start
        return c;
    }

    protected GameRoom Room(Client c) => (GameRoom)c.Server.FindRoom(room);
    /// <summary>Runs until a round's betting has just opened (its timer still at the full betting time).</summary>
    protected void NewRound(int betSeconds) => Wait(() => Text(G + "Timer") == timer(betSeconds));

    protected string Card(string seat) => G + "Board/Cards/" + seat;
    /// <summary>
    /// The four names in the string are rows; any other name, such as AQ or AK, is a column.
    /// </summary>
    protected string Group(string name) => G + "Board/" + ("AH AS AD AC".Contains(name) ? "Rows/" : "Columns/") + name;
    /// <summary>The chip marker's caption on a card or group.</summary>
    protected static string Caption(string path) => Text(path + "/ChipMarker(Clone)/Value");
    protected void Chip(int value) => Click(G + "Chips/Chip" + value);
    protected void Press(string button) => Click(G + "Buttons/" + button);
    protected bool Interactable(string button) => Find(G + "Buttons/" + button).GetComponent<Button>().interactable;
    protected static GameController Controller => GameController.Instance;
    protected static string Sprite(string path) => Find(path).GetComponent<Image>().sprite?.name;
    /// <summary>
    /// A copy, so a snapshot does not change as the controller's dictionary does.
    /// </summary>
    protected static Dictionary<string, int> Bets => new Dictionary<string, int>(Controller.seatBetDict);
    /// <summary>
    /// "12=20 01=10" becomes {12: 20, 01: 10}; keys stay strings, so "01" keeps its zero.
    /// </summary>
    protected static Dictionary<string, int> Of(string bets) =>
        bets.Split(' ').Select(b => b.Split('=')).ToDictionary(b => b[0], b => int.Parse(b[1]));
}

/// <summary>Issue 7: Joker through GameJoker, ButtonJJ, GroupButtonJJ and GameController, against the server stand-in.</summary>
public class JokerTests : CardTable
{
    /// <summary>
    /// Joker shows two-digit seconds: 3 becomes "03".
    /// </summary>
    public JokerTests() : base("Joker", "GameJJ", sec => sec.ToString("D2")) { }

    [Fact]
    public void Open_ShowsRoomIdBalanceTimerWithRingAndLastResults()
    {
        // Three betting seconds with no spin or result time give two draws before the room is
        // opened.
        using var c = new Client(s => { s.BetSeconds = 3; s.SpinSeconds = 0; s.ResultSeconds = 0; s.Seed = 1; });
        c.ToLogin().LogIn();
        Wait(() => Room(c).Draws.Count >= 2);
        Click("Canvas/Lobby/Tabs/Tab0/Joker");
        Until(() => Active(G + "Board") && Text(G + "RoomID") != "");
        Assert.Equal("5000.00", Text("Canvas/Header/GameHeader/Balance"));
        // Under the lock the round id and draws are read together; the id gets "JJ" at its middle,
        // so "1234" shows "12JJ34", and each card's sprites follow the result's first character
        // for value and second for suit.
        Until(() =>
        {
            lock (c.Server.Sync)
            {
                string id = Room(c).RoundId;
                Draw[] draws = Room(c).Draws.Reverse().ToArray();
                return Text(G + "RoomID") == id.Substring(0, id.Length / 2) + "JJ" + id.Substring(id.Length / 2)
                    && Enumerable.Range(0, 2).All(i => Sprite(G + "History/Result" + i + "/Card/Value") == "CardValue" + draws[i].Result[0]
                        && Sprite(G + "History/Result" + i + "/Card/Suit") == "CardSuit" + draws[i].Result[1]
                        && Text(G + "History/Result" + i + "/Card/Time") == draws[i].DrawTime);
            }
        });
        Wait(() => Text(G + "Timer") == "02");
        // The ring is measured on 90 seconds: 2 left gives 88/90 and 1 left gives 89/90.
        Assert.Equal(88f / 90, Find(G + "TimerRing").GetComponent<Image>().fillAmount, 3);
        Wait(() => Text(G + "Timer") == "01");
        Assert.Equal(89f / 90, Find(G + "TimerRing").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void BetCardRowAndColumn_EachCardGetsTheChipAndTheGroupShowsItsTotal()
    {
        using var c = Open();
        Chip(10);
        Click(Card("12"));
        Click(Group("AS"));  // the spades: 01, 11, 21
        Click(Group("AQ"));  // the queens: 10, 11, 12, 13
        // 10 on 12, 30 over the spades and 40 over the queens make 80; 12 and 11 each carry two
        // chips.
        Until(() => Text(G + "InPlay0") == "80");
        Assert.Equal(Of("12=20 01=10 11=20 21=10 10=10 13=10"), Bets);
        Assert.All(Bets, b => Assert.Equal(b.Value.ToString(), Caption(Card(b.Key))));
        // A card with no bet shows "Play".
        Assert.Equal("Play", Caption(Card("00")));
        // A group's caption is the sum of its own steps, not of its cards.
        Assert.Equal(("10", "10", "Play"), (Caption(Group("AS")), Caption(Group("AQ")), Caption(Group("AH"))));
        Chip(5);
        // 5 more on the spades lifts 11 to 25 and the group to 15; the balance is 5000 - 80 - 15 =
        // 4905.
        Click(Group("AS"));
        Until(() => Caption(Group("AS")) == "15");
        Assert.Equal("25", Caption(Card("11")));
        Assert.Equal(Of("AS=15 AQ=10"), Controller.groupBetDict);
        Assert.Equal(4905, c.Account("demo").Balance);
        Assert.True(Interactable("Clear") && Interactable("Double") && Interactable("Remove"));
    }

    [Theory]
    [InlineData("demo", 5, 6, false)]   // Random1: six cards
    [InlineData("broke", 1, 5, true)]   // a balance of 5 covers five of the ten: placed, and the alert
    [InlineData("broke", 10, 0, true)]  // covers none: only the alert
    public void RandomBet_PlacesTheChipOnCards_OrNotEnoughPoints(string name, int chip, int placed, bool alert)
    {
        using var c = Open(name: name, password: name + "123");
        Chip(chip);
        // demo uses Random1 and broke Random3.
        Click(G + "Random/Random" + (name == "demo" ? 1 : 3));
        // Two seconds pass so every random placement can finish before counting.
        Engine.RunUntil(() => false, 2f);
        Assert.Equal(placed, Bets.Count);
        Assert.All(Bets, b => Assert.Equal(chip, b.Value));
        Assert.Equal(alert, Active(Alert));
        if (alert) Assert.Equal((NotEnough, Constants.NOT_ENOUGH_POINTS), (Text(AlertText), Text(G + "Message")));
    }

    [Fact]
    public void RemoveModeOnCardAndGroup_AndRightClick_TakeTheLastStepBack()
    {
        using var c = Open();
        Chip(10);
        Click(Card("00"));
        Click(Card("23"));
        Chip(5);
        Click(Card("00"));
        Click(Card("23"));
        // So far 00 has 15, 23 has 20 and 03 and 13 have 5 each.
        Click(Group("AC"));  // the clubs: 03, 13, 23
        Until(() => Caption(Group("AC")) == "5");
        Press("Remove");
        Assert.False(Interactable("Remove"));
        Click(Card("00"));
        // In remove mode a card click takes back its last chip: 00 loses its 5.
        Until(() => Caption(Card("00")) == "10");
        Click(Group("AC"));
        // The group click takes AC's 5 off 03, 13 and 23, which leaves 23 at 15 and clears the
        // group.
        Until(() => Caption(Card("23")) == "15");
        Assert.Equal(Of("00=10 23=15"), Bets);
        Assert.Equal(("Play", "Play"), (Caption(Card("03")), Caption(Group("AC"))));
        Assert.Empty(Controller.groupBetDict);
        Assert.True(Engine.Click(Find(Card("23")), right: true));
        Until(() => Caption(Card("23")) == "10");
        // The right click takes 23's last 5, so 20 stays staked: 4980.
        Assert.Equal(4980, c.Account("demo").Balance);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RemoveASingleBetAfterAGroupStepCameBack_LeavesTheGroupItsBets(bool byCard)
    {
        using var c = Open();
        Chip(10);
        Click(Card("00"));
        Click(Group("AH"));  // the hearts: 00, 10, 20
        Click(Group("AH"));
        // 00 now holds 30, 10 and 20 hold 20 each, and AH shows 20.
        Until(() => Caption(Group("AH")) == "20");
        Press("Remove");
        Click(byCard ? Card("00") : Group("AH"));  // AH's last step on 00 (or on all three) comes back
        Until(() => Caption(Card("00")) == "20");
        Assert.Equal("10", Caption(Group("AH")));
        Chip(10);            // leaves remove mode
        Click(Card("00"));
        Until(() => Caption(Card("00")) == "30");
        Press("Remove");
        Click(Card("00"));   // takes back that single bet, not one of AH's
        Until(() => Caption(Card("00")) == "20");
        Assert.Equal("10", Caption(Group("AH")));
    }

    [Fact]
    public void RightClickAfterARefusedBet_TakesTheGroupStepBack()
    {
        // A MaxBet of 15 with the 10 chip lets AH through but refuses a second 10 on 00.
        using var c = Open(s => s.MaxBet = 15);
        Chip(10);
        Click(Group("AH"));  // the hearts: 00, 10, 20
        Until(() => Caption(Group("AH")) == "10");
        Click(Card("00"));   // 20 on 00: refused
        Until(() => Text(G + "Message") == Constants.MAX_LIMIT_REACHED);
        Assert.True(Engine.Click(Find(Card("00")), right: true));  // AH's step on 00 comes back
        Until(() => Caption(Card("00")) == "Play");
        Assert.Empty(Controller.groupBetDict);  // Double would bet AH again, 00 with it
        Assert.Equal(Of("10=10 20=10"), Bets);
    }

    [Fact]
    public void DoubleThenClear()
    {
        using var c = Open();
        Chip(10);
        Click(Card("00"));
        Click(Group("AH"));
        Until(() => Caption(Group("AH")) == "10");
        // Double doubles each card, counting group chips: 00 goes from 20 to 40 and 10 and 20 to
        // 20, 80 in all, and AH shows 20.
        Press("Double");
        Until(() => Text(G + "InPlay0") == "80");
        Assert.Equal(Of("00=40 10=20 20=20"), Bets);
        Assert.Equal("20", Caption(Group("AH")));
        Press("Clear");
        Until(() => Text(G + "InPlay0") == "0");
        Assert.Empty(Bets);
        Assert.Empty(Controller.groupBetDict);
        Assert.All(new[] { Card("00"), Card("10"), Group("AH") }, p => Assert.Equal("Play", Caption(p)));
        // Clear refunds everything and disables Clear, Double and Remove.
        Assert.False(Interactable("Clear") || Interactable("Double") || Interactable("Remove"));
        Assert.Equal(5000, c.Account("demo").Balance);
    }

    [Fact]
    public void RepeatAfterARound_PlacesTheSingleAndGroupBetsAgain()
    {
        using var c = Open(s => { s.BetSeconds = 4; s.SpinSeconds = 1; s.ResultSeconds = 1; });
        NewRound(4);
        Chip(10);
        Click(Card("12"));
        Click(Group("AK"));  // the kings: 20, 21, 22, 23
        Until(() => Caption(Group("AK")) == "10");
        // InPlay back at 0 with Repeat showing marks the round's end.
        Wait(() => Text(G + "InPlay0") == "0" && Find(G + "Buttons/Repeat").activeSelf);
        Assert.True(Interactable("Repeat"));
        NewRound(4);
        Press("Repeat");
        // Repeat puts back 10 on 12 and 10 on each of the four kings: 50.
        Until(() => Text(G + "InPlay0") == "50");
        Assert.Equal(Of("12=10 20=10 21=10 22=10 23=10"), Bets);
        Assert.Equal(("10", "10"), (Caption(Group("AK")), Caption(Card("12"))));
    }

    [Fact]
    public void WholeRound_NoMoreBets_CardShownAndHighlighted_WinPaid_HistoryAndBoardCleared()
    {
        using var c = Open(s => { s.BetSeconds = 3; s.SpinSeconds = 2; s.ResultSeconds = 1; });
        NewRound(3);
        Chip(10);
        // 10 on each of the board's cards gives 120.
        foreach (Transform card in Find(G + "Board/Cards").transform) Click(Card(card.name));
        Until(() => Text(G + "InPlay0") == "120");
        Wait(() => Active(G + "ButtonBlocker"));
        Assert.Equal(Constants.NO_MORE_BETS, Text(G + "Message"));
        // At no-more-bets the group captions are emptied while each card keeps its 10.
        Assert.Equal(("", "10"), (Caption(Group("AH")), Caption(Card("00"))));
        Assert.True(Active(G + "Highlight"));
        Wait(() => Text(G + "InPlay0") == "0");
        Draw draw = Room(c).Draws.Last();
        Assert.Equal(1, draw.Bonus);
        string value = "CardValue" + draw.Result[0], suit = "CardSuit" + draw.Result[1];
        Assert.Equal((value, suit), (Sprite(G + "Result/Value"), Sprite(G + "Result/Suit")));
        Assert.Equal((value, suit), (Sprite(G + "Highlight/Outer/Value"), Sprite(G + "Highlight/Inner/Suit")));
        Assert.True(Active(G + "Highlight/Frame") && Active(G + "Result"));
        Assert.True(Find(G + "Highlight/Frame").GetComponent<Animator>() is { enabled: true, state: "FrameAnim" });
        Assert.True(Find(Card(draw.Result) + "/Back").GetComponent<Animator>().enabled);  // it blinks
        // One card wins and its 10 returns 110, so 5000 - 120 + 110 leaves 4990.
        Assert.Equal(("110", Color.green), (Text(G + "Win0"), Find(G + "Win0").GetComponent<Text>().color));
        Assert.Equal("4990.00", Text("Canvas/Header/GameHeader/Balance"));
        Assert.Equal("CardValue" + draw.Result[0], Sprite(G + "History/Result0/Card/Value"));
        Assert.Empty(Bets);
        // After the result the bets are gone and every caption is back to "Play".
        Assert.All(new[] { Card("00"), Card(draw.Result), Group("AH") }, p => Assert.Equal("Play", Caption(p)));
        Wait(() => Text(G + "Message") == "" && !Active(G + "ButtonBlocker"));
    }

    [Fact]
    public void OpenedWhileTheWheelSpins_ResultPaysAndClearsTheBoard()
    {
        using var c = Open(s => { s.BetSeconds = 3; s.SpinSeconds = 3; s.ResultSeconds = 1; });
        NewRound(3);
        Chip(10);
        foreach (Transform card in Find(G + "Board/Cards").transform) Click(Card(card.name));
        Until(() => Text(G + "InPlay0") == "120");
        // Quitting keeps the bets on the server, and the reopen during the spin shows No More Bets
        // and still pays.
        Press("Quit");
        Wait(() => Room(c).Phase == RoundPhase.Spin);
        Click("Canvas/Lobby/Tabs/Tab0/Joker");
        Until(() => Active(G + "Message") && Text(G + "Message") == Constants.NO_MORE_BETS);
        Wait(() => Text(G + "InPlay0") == "0");
        Assert.Equal(("110", "4990.00"), (Text(G + "Win0"), Text("Canvas/Header/GameHeader/Balance")));
        Assert.Empty(Bets);
        Assert.Equal("Play", Caption(Card("00")));
    }

    [Theory]
    [InlineData("broke", "card", nameof(Constants.NOT_ENOUGH_POINTS))]
    [InlineData("demo", "group", nameof(Constants.MAX_LIMIT_REACHED))]
    [InlineData("demo", "double", nameof(Constants.MAX_LIMIT_REACHED))]
    public void BetAboveBalanceOrTableLimit_ShowsItsAlert(string name, string by, string constant)
    {
        // A MaxBet of 15 with the 10 chip: broke cannot cover a card; after 10 on card 10, AH or
        // Double would bring that card to 20.
        using var c = Open(s => s.MaxBet = 15, name, name + "123");
        Chip(10);
        if (by != "card")
        {
            Click(Card("10"));
            Until(() => Bets.Count == 1);
        }
        Click(by == "double" ? G + "Buttons/Double" : by == "group" ? Group("AH") : Card("00"));
        Until(() => Text(G + "Message") != "");
        Assert.Equal(typeof(Constants).GetField(constant).GetValue(null), Text(G + "Message"));
        // Only Double raises the alert popup; card and group bets show just the message.
        Assert.Equal(by == "double", Active(Alert));
        // broke ends with no bet, demo with only the first 10 on card 10.
        Assert.Equal(by == "card" ? 0 : 1, Bets.Count);
    }

    [Fact]
    public void Quit_BackToTheLobby()
    {
        using var c = Open();
        Press("Quit");
        // Quit destroys the clone, shows the lobby header and moves the user to the Lobby room.
        Until(() => Active("Canvas/Lobby") && Engine.FindPath(G.TrimEnd('/')) == null);
        Assert.True(Active("Canvas/Header/LobbyHeader"));
        Assert.Equal("Lobby", c.Server.Users.Single().Room?.Name);
    }
}
