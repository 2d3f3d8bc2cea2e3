/*
 * Drives the 16-card game through its client UI against an in-process server. Each test opens the
 * game, clicks chips, single cards, card groups and control buttons, then checks labels, sprites,
 * balances and the server's draws, tickets and accounts. Rounds advance on the server's clock, so
 * tests set bet, spin and result seconds and a seed, then poll with Wait (real time) or Until
 * (frame time) instead of stepping a fixed number of frames. Reads of the room's round id and
 * draws happen under the server's Sync lock because the server changes them while frames run.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Client;

/// <summary>Issue 8: 16 Cards through Game16C, ButtonJJ, GroupButtonJJ and GameController, against the server stand-in.</summary>
public class Cards16Tests : CardTable
{
    /// <summary>
    /// The lambda turns a second count into the timer text, so 7 becomes "00:07"; the timer
    /// assertions below expect that form.
    /// </summary>
    public Cards16Tests() : base("Cards16", "Game16C", sec => "00:" + sec.ToString("00")) { }

    // The room's first draws: seed 7 has no multiplier in eight, seed 3 multiplies the first two by 5 and 2.
    const int PlainSeed = 7, PowerSeed = 3;

    /// <summary>
    /// A card's caption is its bet total as text, and it is empty when the card carries no bet.
    /// </summary>
    string CardBet(string seat) => Caption(Card(seat));

    [Fact]
    public void Open_ShowsRoomIdBalanceTimerAndLastResultsOnTheScoreCard()
    {
        // The Client is built directly rather than through Open because the room must already hold
        // two draws before the game is opened. That way both history slots are filled; zero spin
        // and result seconds make those rounds cycle quickly.
        using var c = new Client(s => { s.BetSeconds = 3; s.SpinSeconds = 0; s.ResultSeconds = 0; s.Seed = PlainSeed; });
        c.ToLogin().LogIn();
        Wait(() => Room(c).Draws.Count >= 2);
        Click("Canvas/Lobby/Tabs/Tab0/Cards16");
        // A non-empty RoomID means the spawn reply has arrived and been applied.
        Until(() => Active(G + "Board") && Text(G + "RoomID") != "");
        Assert.Equal(("5000", "5000"), (Text(G + "Balance0"), Text(G + "Balance1")));
        Until(() =>
        {
            // The lock keeps the round id and the draw list from changing between the two reads
            // and the comparisons. Without it, a round ending mid-check could pair one round's id
            // with another round's draws.
            lock (c.Server.Sync)
            {
                string id = Room(c).RoundId;
                // Reversing puts the newest draw first, matching history slot 0.
                Draw[] draws = Room(c).Draws.Reverse().ToArray();
                // The shown id is the round id with "SC" inserted at its middle by integer
                // division. A 10-character id splits 5 + 5; a 9-character one splits 4 + 5.
                return Text(G + "RoomID") == id.Substring(0, id.Length / 2) + "SC" + id.Substring(id.Length / 2)
                    && Enumerable.Range(0, 2).All(i => Sprite(G + "History/Result" + i + "/Card/Value") == "CardValue" + draws[i].Result[0]
                        && Sprite(G + "History/Result" + i + "/Card/Suit") == "CardSuit" + draws[i].Result[1]
                        && Text(G + "History/Result" + i + "/Time") == draws[i].DrawTime);
            }
        });
        // PlainSeed's early draws carry no multiplier, so the badge stays hidden.
        Assert.False(Active(G + "History/Result0/Multiplier"));
        NewRound(3);
        Wait(() => Text(G + "Timer") == "00:02");
        // The ring fills as (160 − seconds left) / 160. With 2 s left that is 158/160 ≈ 0.9875,
        // compared to three decimals.
        Assert.Equal(158f / 160, Find(G + "TimerRing").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void InfoDetails_ListEachCardBetWithItsPrize()
    {
        using var c = Open(s => { s.BetSeconds = 2; s.SpinSeconds = 1; s.ResultSeconds = 0; s.Seed = PlainSeed; });
        NewRound(2);
        Chip(10);
        Click(Card("12"));
        Click(Card("31"));
        Until(() => Text(G + "InPlay0") == "20");
        // InPlay first reaches 20 when both 10 bets are accepted, then drops to 0 once the round
        // settles, so the ticket exists by then.
        Wait(() => Text(G + "InPlay0") == "0");
        Ticket ticket;
        // Single also asserts that the round wrote exactly one ticket.
        lock (c.Server.Sync) ticket = c.Server.Tickets.All.Single();
        Press("Info");
        string H = G + "InfoPanel/HistoryTab/";
        Until(() => Find(H + "List/Viewport/Content").transform.childCount == 1);
        Click(H + "List/Viewport/Content/0H");
        Click(H + "Details");
        Transform details = Find(H + "BetDetails/List/Viewport/Content").transform;
        // Each detail row holds the card label, the stake one level deeper, and the prize. Card 12
        // reads "JD" and 31 reads "KS", and prizes are taken from the ticket's Wins by card code.
        Assert.Equal(new[] { ("JD", "10", ticket.Wins["12"].ToString()), ("KS", "10", ticket.Wins["31"].ToString()) },
            new[] { "12D", "31D" }.Select(n => details.Find(n)).Select(t => (t.GetChild(0).GetComponent<Text>().text,
                t.GetChild(1).GetChild(0).GetComponent<Text>().text, t.GetChild(2).GetComponent<Text>().text)));
    }

    [Fact]
    public void BetCardsRowsAndColumns_EachCardGetsTheChip()
    {
        using var c = Open();
        Chip(10);
        Click(Card("12"));
        Click(Group("AS"));  // the spades: 01, 11, 21, 31
        Click(Group("AQ"));  // the queens: 20, 21, 22, 23
        // 90 is nine chips of 10: card 12, four spades and four queens. The queen of spades (21)
        // gets both group chips, hence "21=20".
        Until(() => Text(G + "InPlay0") == "90");
        Assert.Equal(Of("12=10 01=10 11=10 21=20 31=10 20=10 22=10 23=10"), Bets);
        Assert.All(Bets, b => Assert.Equal(b.Value.ToString(), CardBet(b.Key)));
        // Group buttons carry no caption of their own. Their clicks are kept in groupBetDict,
        // while the chips land on the member cards.
        Assert.Equal(("", ""), (CardBet("00"), Caption(Group("AS"))));
        Assert.Equal(Of("AS=10 AQ=10"), Controller.groupBetDict);
        // 5000 − 90 = 4910.
        Assert.Equal(("4910", "90"), (Text(G + "Balance0"), Text(G + "InPlay1")));
    }

    [Theory]
    [InlineData("demo", 5, 8)]   // Random2: eight cards
    [InlineData("broke", 10, 0)] // a balance of 5 covers none: the alert
    public void RandomBet_PlacesTheChipOnCards_OrNotEnoughPoints(string name, int chip, int placed)
    {
        using var c = Open(name: name, password: name + "123");
        Chip(chip);
        Click(G + "Random/Random2");
        // The condition is never true, so this runs a fixed 2 s. Replies arrive in that time, and
        // a late extra placement would show in the count.
        Engine.RunUntil(() => false, 2f);
        Assert.Equal(placed, Bets.Count);
        Assert.All(Bets, b => Assert.Equal(chip.ToString(), CardBet(b.Key)));
        Assert.Equal(placed == 0, Active(Alert));
        if (placed == 0) Assert.Equal((NotEnough, Constants.NOT_ENOUGH_POINTS), (Text(AlertText), Text(G + "Message")));
    }

    [Fact]
    public void RemoveModeAndRightClick_TakeTheLastStepBack_ThenDoubleAndClear()
    {
        using var c = Open();
        Chip(10);
        Click(Card("00"));
        Click(Group("AK"));  // the kings: 30, 31, 32, 33
        Chip(5);
        Click(Card("00"));
        // Card 00 holds 10 + 5; king 33 holds the group's 10.
        Until(() => CardBet("00") == "15" && CardBet("33") == "10");
        Press("Remove");
        // In remove mode a click takes back that spot's newest chip, here the 5.
        Click(Card("00"));
        Until(() => CardBet("00") == "10");
        // Clicking the group in remove mode takes its chip back from every king.
        Click(Group("AK"));
        Until(() => CardBet("33") == "");
        Chip(5);
        Click(Card("00"));
        Until(() => CardBet("00") == "15");
        // Engine.Click returns whether anything took the right click.
        Assert.True(Engine.Click(Find(Card("00")), right: true));
        Until(() => CardBet("00") == "10");
        Assert.Equal(Of("00=10"), Bets);

        Press("Double");
        Until(() => CardBet("00") == "20");
        Press("Clear");
        Until(() => Text(G + "InPlay0") == "0");
        Assert.Empty(Bets);
        Assert.Equal("", CardBet("00"));
        Assert.False(Find(Card("00") + "/ChipMarker(Clone)").GetComponent<Image>().enabled);
        Assert.False(Interactable("Clear") || Interactable("Double") || Interactable("Remove"));
        // The server balance is back to 5000, so clearing refunded every bet.
        Assert.Equal(5000, c.Account("demo").Balance);
    }

    /// <summary>Bets 10 on every card in the round that is open, and runs until its result is in.</summary>
    Draw BetAllAndPlay(Client c, bool repeat)
    {
        // Repeat re-places the previous round's bets. Otherwise each of the 16 cards under
        // Board/Cards gets the current chip, giving 16 × 10 = 160 in play.
        if (repeat) Press("Repeat");
        else foreach (Transform card in Find(G + "Board/Cards").transform) Click(Card(card.name));
        Until(() => Text(G + "InPlay0") == "160");
        // The draw count is taken before the round closes, so exactly one new draw is expected
        // from it.
        int draws = Room(c).Draws.Count;
        // The blocker going up marks the end of betting.
        Wait(() => Active(G + "ButtonBlocker"));
        Assert.Equal(Constants.NO_MORE_BETS, Text(G + "Message"));
        Assert.True(Active(G + "WheelPanel/Highlight"));
        Wait(() => Find(G + "WheelPanel").transform.localPosition.x == 0);  // the panel slid in
        Wait(() => Text(G + "InPlay0") == "0");
        Assert.True(UIManager.Instance.wheel.GetComponent<WheelJJ>().coinPS.gameObject.activeSelf);  // the panel stays till the next round
        Assert.Equal(draws + 1, Room(c).Draws.Count);
        return Room(c).Draws.Last();
    }

    [Fact]
    public void WholeRound_PanelCardWinDialogBalanceHistoryAndBoardCleared()
    {
        using var c = Open(s => { s.BetSeconds = 3; s.SpinSeconds = 2; s.ResultSeconds = 1; s.Seed = PlainSeed; });
        NewRound(3);
        Chip(10);
        Draw draw = BetAllAndPlay(c, false);
        // A bonus of 1 means no multiplier.
        Assert.Equal(1, draw.Bonus);
        string value = "CardValue" + draw.Result[0], suit = "CardSuit" + draw.Result[1];
        Assert.Equal((value, suit), (Sprite(G + "WheelPanel/Result/Value"), Sprite(G + "WheelPanel/Result/Suit")));
        Assert.Equal((value, suit), (Sprite(G + "WheelPanel/Highlight/Outer/Value"), Sprite(G + "WheelPanel/Highlight/Inner/Suit")));
        // All 16 cards bet at 10 leaves one winner paying 150, and the balance is 5000 − 160 + 150
        // = 4990.
        Assert.Equal(("150", Color.green), (Text(G + "Win0"), Find(G + "Win1").GetComponent<Text>().color));
        Assert.Equal("4990", Text(G + "Balance0"));
        Assert.Equal(value, Sprite(G + "History/Result0/Card/Value"));
        Assert.True(Active(G + "History/ScoreCardAnim"));
        Assert.Empty(Bets);
        // After settlement, neither card 00 nor the drawn card keeps a caption.
        Assert.All(new[] { "00", draw.Result }, s => Assert.Equal("", CardBet(s)));
        Until(() => Active(G + "BetSlotInfo/WinDialog"));
        Assert.Equal(("150", "150", "0"), (Text(G + "BetSlotInfo/WinDialog/Total"), Text(G + "BetSlotInfo/WinDialog/Single"), Text(G + "BetSlotInfo/WinDialog/Double")));
        Assert.False(Active(G + "WinDialog2X"));
        Until(() => !Active(G + "BetSlotInfo/WinDialog"));
        // The panel slides back out to x = −3000 after the dialog closes.
        Wait(() => Find(G + "WheelPanel").transform.localPosition.x == -3000);
    }

    [Fact]
    public void PowerSpinWins_ShowTheMultiplierDialogAtFullSizeEachTime()
    {
        using var c = Open(s => { s.BetSeconds = 5; s.SpinSeconds = 1; s.ResultSeconds = 1; s.Seed = PowerSeed; });
        // No draws yet, so this room's first two rounds are PowerSeed's ×5 and ×2.
        Assert.Empty(Room(c).Draws);
        Chip(10);
        foreach (var (repeat, bonus) in new[] { (false, 5), (true, 2) })
        {
            Draw draw = BetAllAndPlay(c, repeat);
            Assert.Equal(bonus, draw.Bonus);
            // 150 × 5 = 750 in the first round, 150 × 2 = 300 in the second.
            Assert.Equal((150 * bonus).ToString(), Text(G + "Win0"));
            Until(() => Active(G + "WinDialog2X"));
            Engine.RunUntil(() => false, 0.5f);  // its pop
            Assert.Equal(Vector3.one, Find(G + "WinDialog2X").transform.localScale);
            Assert.Equal(("150.00", (150 * bonus).ToString("F")), (Text(G + "WinDialog2X/PowerSpin/Win"), Text(G + "WinDialog2X/PowerSpin/Total")));
            // The sprite index is the multiplier minus 2: ×5 shows Multiplier3, ×2 shows
            // Multiplier0.
            Assert.Equal("Multiplier" + (bonus - 2), Sprite(G + "WinDialog2X/PowerSpin/Multiplier"));
            Assert.False(Active(G + "BetSlotInfo/WinDialog"));
            Until(() => !Active(G + "WinDialog2X"));
            NewRound(5);
        }
    }

    [Theory]
    [InlineData("broke", false)]
    [InlineData("demo", true)]
    public void BetAboveBalanceOrTableLimit_ShowsItsAlert(string name, bool limit)
    {
        // With MaxBet 15, broke's balance of 5 refuses the first 10. Demo's first 10 is taken and
        // the second would make 20, over the limit.
        using var c = Open(s => s.MaxBet = 15, name, name + "123");
        Chip(10);
        Click(Card("00"));
        if (limit)
        {
            Until(() => CardBet("00") == "10");
            Click(Card("00"));
        }
        Until(() => Text(G + "Message") != "");
        Assert.Equal(limit ? Constants.MAX_LIMIT_REACHED : Constants.NOT_ENOUGH_POINTS, Text(G + "Message"));
        Assert.Equal(limit ? 1 : 0, Bets.Count);
    }

    [Fact]
    public void MuteAndQuit_ConfirmedExitGoesBackToTheLobby()
    {
        using var c = Open();
        Press("Mute");
        Assert.Equal((true, "muteOn"), (UIManager.Instance.muteB, Sprite(G + "Buttons/Mute")));
        Press("Mute");
        Assert.Equal((false, "muteOff"), (UIManager.Instance.muteB, Sprite(G + "Buttons/Mute")));
        Press("Quit");
        Assert.True(Active("Canvas/ExitPopup"));
        Find("Canvas/Managers").GetComponent<GameManager>().closeGameRequest();
        // G ends with '/', which FindPath would not match on the game's own object, so it is
        // trimmed.
        Until(() => Active("Canvas/Lobby") && Engine.FindPath(G.TrimEnd('/')) == null);
        // The server has moved the user back into the Lobby room.
        Assert.Equal("Lobby", c.Server.Users.Single().Room?.Name);
    }
}
