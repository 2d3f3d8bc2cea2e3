/*
 * Plays Triple Chance rounds through the UI with seed 3 and no spin or result time, then opens the
 * info panel and checks its history, pay-check, results and report tabs against the server's
 * settled tickets and draws. Open selects the 10 chip, so every Bet stakes 10. Play polls the
 * room's phase under the server's Sync lock and bets once per new round id until enough of demo's
 * tickets settle. AfterDraw waits for one more draw, so the steps after it start near the head of
 * a betting phase. Pick drives a calendar popup by its buttons to choose the day or range a tab
 * fetches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Client;

/// <summary>Issue 11: the info panel of Triple Chance through InfoPanel, Report and CalendarController, against
/// the server stand-in's history, results and report endpoints after rounds the test plays.</summary>
public class InfoPanelTests : FailsOnThrow
{
    const string G = "Canvas/Game90(Clone)/";
    const string P = G + "InfoPanel/";
    const string H = P + "HistoryTab/";
    const string Rows = H + "List/Viewport/Content";
    const string R = P + "ReportTab/";

    /// <summary>
    /// betSeconds is 1 where many rounds must pass quickly and 60 where no round may settle during
    /// the test.
    /// </summary>
    static Client Open(int betSeconds)
    {
        var c = new Client(s => { s.BetSeconds = betSeconds; s.SpinSeconds = 0; s.ResultSeconds = 0; s.Seed = 3; });
        c.ToLogin().LogIn();
        Click("Canvas/Lobby/Tabs/Tab0/TripleChance");
        Until(() => Active(G + "Board") && Text(G + "RoomID") != "");
        Engine.Frame(0.02f); // the seats' Start
        Click(G + "Chips/Chip10");
        return c;
    }

    static GameRoom Room(Client c) => (GameRoom)c.Server.FindRoom("TripleChance");

    /// <summary>demo's drawn Triple Chance tickets, newest first.</summary>
    static List<Ticket> Tickets(Client c)
    {
        // The lock keeps the server from changing the ticket list while it is read; only settled
        // tickets count, newest first like the panel's rows.
        lock (c.Server.Sync) return c.Server.Tickets.All.Where(t => t.Settled && t.User == "demo" && t.Room == "TripleChance").Reverse().ToList();
    }

    /// <summary>
    /// One character is a single, two a double and three a triple under 000Pan/InnerFrame.
    /// </summary>
    static void Bet(string seat) => Click(G + "Board/" + (seat.Length == 1 ? "Singles/" : seat.Length == 2 ? "Doubles/" : "Triple/000Pan/InnerFrame/") + seat);

    /// <summary>Bets 10 on the seats in every round until that many more of demo's rounds are drawn.</summary>
    static void Play(Client c, int rounds, params string[] seats)
    {
        // The goal counts from the tickets already settled, so earlier rounds do not count towards
        // it.
        int goal = Tickets(c).Count + rounds;
        string betRound = null;
        Wait(() =>
        {
            if (Tickets(c).Count >= goal) return true;
            string open;
            // Phase and RoundId are read under one lock so both come from the same round.
            lock (c.Server.Sync) open = Room(c).Phase == RoundPhase.Bet ? Room(c).RoundId : null;
            // betRound remembers the round already bet on, so each round gets the seats once
            // however often the predicate polls.
            if (open != null && open != betRound)
            {
                betRound = open;
                foreach (string seat in seats) Bet(seat);
            }
            return false;
        }, rounds * 3 + 10);
    }

    /// <summary>Waits for a round to open, so that no draw comes for the next betSeconds.</summary>
    static void AfterDraw(Client c)
    {
        // Each count takes the lock on its own, since the server adds draws from its own thread.
        int Draws() { lock (c.Server.Sync) return c.Server.Tickets.Draws.Count; }
        int draws = Draws();
        Wait(() => Draws() > draws);
    }

    static Transform Content(string path) => Find(path).transform;
    /// <summary>
    /// A cell's text sits on the first child of the named column.
    /// </summary>
    static string Cell(Transform row, string column) => row.Find(column).GetChild(0).GetComponent<Text>().text;

    /// <summary>Opens the calendar by its button, moves months back (negative) or on, and picks that day.</summary>
    static void Pick(string calendar, int day, int months = 0)
    {
        Click(calendar + "Button");
        for (int i = 0; i < Math.Abs(months); i++) Click(calendar + "/PopUp/" + (months < 0 ? "MonthPrev" : "MonthNext"));
        Transform days = Find(calendar + "/PopUp/Days").transform;
        // Only active day cells are searched, and First takes the first one whose label is the day
        // number.
        string cell = days.Cast<Transform>().First(t => t.gameObject.activeSelf && t.GetComponentInChildren<Text>().text == day.ToString()).name;
        Click(calendar + "/PopUp/Days/" + cell);
        Assert.False(Active(calendar + "/PopUp"));
    }

    /// <summary>
    /// A bonus of 1 gives "Result - N" and a bonus of 2 gives "Result - 2X".
    /// </summary>
    static string Bonus(Draw d) => d.Result + " - " + (d.Bonus == 1 ? "N" : d.Bonus + "X");

    /// <summary>
    /// Day, month and year with no zero padding, joined by "/".
    /// </summary>
    static string Date(DateTime d) => d.Day + "/" + d.Month + "/" + d.Year;
    /// <summary>The first of last month: nobody played on it.</summary>
    static readonly DateTime LastMonth = DateTime.Today.AddDays(1 - DateTime.Today.Day).AddMonths(-1);

    [Fact]
    public void Info_ListsTodaysTicketsWithTotalsAndDetails()
    {
        using var c = Open(1);
        // Two rounds on 5 and 42 give demo two tickets.
        Play(c, 2, "5", "42");
        var tickets = Tickets(c);
        Click(G + "Buttons/Info");
        Until(() => Content(Rows).childCount == 2);
        Assert.True(Active(H));
        // Rows are named by their index plus "H"; 0H holds the newest ticket.
        Transform first = Content(Rows).Find("0H");
        Assert.Equal("1", Text(Rows + "/0H/SNOTxt"));
        Assert.Equal(tickets[0].Id.ToString(), Cell(first, "TicketIDTxt"));
        Assert.Equal(tickets[0].RoundId.Insert(2, "TC"), Cell(first, "GameIdTxt"));
        Assert.Equal(tickets[0].Staked.ToString(), Cell(first, "BetTxt"));
        Assert.Equal(tickets[0].Win.ToString(), Cell(first, "WonTxt"));
        // The row balance is staked minus won, so it goes negative when the player comes out
        // ahead.
        Assert.Equal((tickets[0].Staked - tickets[0].Win).ToString(), Text(Rows + "/0H/BalTxt"));
        Assert.Equal(tickets[0].Result, Cell(first, "ResultTxt"));
        Assert.Equal(tickets[0].DrawTime, Cell(first, "DrawTimeTxt"));
        Assert.Equal(tickets[1].Id.ToString(), Cell(Content(Rows).Find("1H"), "TicketIDTxt"));
        Assert.Equal(tickets.Sum(t => t.Staked).ToString(), Text(H + "TotalPlay"));
        Assert.Equal(tickets.Sum(t => t.Win).ToString(), Text(H + "TotalWin"));
        Assert.Equal(tickets.Sum(t => t.Staked - t.Win).ToString(), Text(H + "TotalEndpoint"));
        Assert.Equal("1", Text(H + "Page"));

        // A row's details: its seat bets with chips and prize.
        Assert.False(Find(H + "Details").GetComponent<Button>().interactable);
        // Details stays disabled until a row is selected.
        Click(Rows + "/0H");
        Click(H + "Details");
        Transform details = Content(H + "BetDetails/List/Viewport/Content");
        // Detail lines are named by seat plus "D".
        Assert.Equal(new[] { "5D", "42D" }, details.Cast<Transform>().Select(t => t.name));
        Assert.Equal(2 * 50f, details.GetComponent<RectTransform>().sizeDelta.y); // 50 a line
        Assert.Equal("Single : 5", Cell(details.Find("5D"), "Seat"));
        Assert.Equal("10", Cell(details.Find("5D"), "Chips"));
        Assert.Equal(tickets[0].Wins["5"].ToString(), details.Find("5D/Prize").GetComponent<Text>().text);
        Assert.Equal("Double : 42", Cell(details.Find("42D"), "Seat"));
        Assert.Equal(tickets[0].Wins["42"].ToString(), details.Find("42D/Prize").GetComponent<Text>().text);
    }

    /// <summary>101 tickets are two pages of 100: the second holds the oldest, and the pager goes back.</summary>
    [Fact]
    public void Pager_MovesBetweenPagesOfAHundred()
    {
        using var c = Open(1);
        // 101 rounds overflow a page of 100 by one ticket.
        Play(c, 101, "5");
        var tickets = Tickets(c);
        Click(G + "Buttons/Info");
        Until(() => Content(Rows).childCount == 100);
        Assert.False(Find(H + "Previous").GetComponent<Button>().interactable);
        Click(H + "Next");
        Until(() => Text(H + "Page") == "2" && Content(Rows).childCount == 1);
        // tickets[100] is the oldest and alone on page 2, and the totals cover that page only.
        Assert.Equal(tickets[100].Id.ToString(), Cell(Content(Rows).Find("0H"), "TicketIDTxt"));
        Assert.Equal(tickets[100].Staked.ToString(), Text(H + "TotalPlay"));
        Assert.False(Find(H + "Next").GetComponent<Button>().interactable);
        Click(H + "Previous");
        Until(() => Text(H + "Page") == "1" && Content(Rows).childCount == 100);
        Assert.Equal(tickets[0].Id.ToString(), Cell(Content(Rows).Find("0H"), "TicketIDTxt"));
    }

    /// <summary>An error page for the history, the results and the report: each tab is usable again.</summary>
    [Fact]
    public void ServerErrorPage_LeavesEveryTabUsable()
    {
        // 60 betting seconds keep any ticket from settling while the error pages are served.
        using var c = Open(60);
        foreach (string api in new[] { "playerGamesNew", "listTodayGames", "playerGames" })
            c.Server.Http.Map("/api/" + api + ".php", _ => new HttpResponse { Status = 500, ContentType = "text/html", Body = "<html>Internal Server Error</html>" });
        Click(G + "Buttons/Info");
        Until(() => Text(H + "Message") != "");
        Assert.Equal("Error Connecting to server", Text(H + "Message"));
        // After the error the panel's blocker and the loading spinner are gone.
        Assert.False(Active(P + "Blocker") || Active(H + "Loading"));
        Click(P + "Tabs/Result");
        // The Result tab's View button coming back is the sign that its failed fetch has finished.
        Until(() => Find(P + "ResultTab/View").GetComponent<Button>().interactable);
        Assert.False(Active(P + "ResultTab/Loading"));
        Click(P + "Tabs/Report");
        Until(() => Find(R + "View").GetComponent<Button>().interactable);
        Assert.True(Find(P + "Tabs/Report").GetComponent<Button>().interactable);
    }

    [Fact]
    public void RulesTabThenClose_HidesThePanel()
    {
        using var c = Open(60);
        Click(G + "Buttons/Info");
        Click(P + "Tabs/Rules");
        Assert.True(Active(P + "RulesTab"));
        Assert.False(Active(P + "HistoryTab"));
        Click(P + "Tabs/Close");
        // The trailing slash is trimmed so the path names the panel object itself.
        Assert.False(Active(P.TrimEnd('/')));
    }

    [Fact]
    public void PayCheck_ListsTheBoardsBetsWithTheirPrizes_EmptyOnceDrawn()
    {
        using var c = Open(4);
        // The draw first, so the bets below land early in a fresh four-second window.
        AfterDraw(c);
        // Two clicks on 42 stake 20, making 40 in all.
        foreach (string seat in new[] { "5", "42", "42", "007" }) Bet(seat);
        Until(() => Text(G + "InPlay") == "40");
        Click(G + "Buttons/Info");
        Click(P + "Tabs/PayCheck");
        Assert.True(Active(P + "PayCheckTab"));
        // Seat, chips and prize joined by spaces: a single pays 9 times its 10, a double 90 times
        // its 20 and a triple 900 times its 10.
        string Line(string section, string seat) => string.Join(" ", new[] { "Seat", "Chips" }.Select(col => Cell(Content(P + "PayCheckTab/" + section + "/Viewport/Content").Find(seat + "P"), col)))
            + " " + Find(P + "PayCheckTab/" + section + "/Viewport/Content/" + seat + "P/Prize").GetComponent<Text>().text;
        Assert.Equal("5 10 90", Line("Singles", "5"));
        Assert.Equal("42 20 1800", Line("Doubles", "42"));
        Assert.Equal("007 10 9000", Line("Triples", "007"));

        // After the next draw the bets are settled, and the pay-check lists are empty when the tab
        // reopens.
        AfterDraw(c);
        Until(() => Text(G + "InPlay") == "0");
        Click(P + "Tabs/PayCheck");
        Engine.Frame(0.02f); // the old lines go at the frame's end
        Assert.Equal(0, Content(P + "PayCheckTab/Singles/Viewport/Content").childCount + Content(P + "PayCheckTab/Doubles/Viewport/Content").childCount
            + Content(P + "PayCheckTab/Triples/Viewport/Content").childCount);
    }

    [Fact]
    public void Results_ListsTodaysDrawsWithBonus_APickedDayWithNoPlayShowsNone()
    {
        using var c = Open(3);
        // Two draws make sure today's list has at least two rows.
        AfterDraw(c);
        AfterDraw(c);
        Click(G + "Buttons/Info");
        Click(P + "Tabs/Result");
        // Newest first, as the list shows them.
        var draws = c.Server.Tickets.Draws.Where(d => d.Room == "TripleChance").Reverse().ToList();
        // The View button is checked too, so the list is complete before the rows are compared.
        Until(() => Content(P + "ResultTab/List/Viewport/Content").childCount == draws.Count && Find(P + "ResultTab/View").GetComponent<Button>().interactable);
        Assert.Equal(draws.Select(d => d.DrawTime + " " + Bonus(d)),
            Content(P + "ResultTab/List/Viewport/Content").Cast<Transform>().Select(r => Cell(r, "time") + " " + Cell(r, "result")));

        // The first of last month has no play, so viewing it empties the list.
        Pick(P + "ResultTab/Calendar", 1, -1);
        Assert.Equal(Date(LastMonth), Text(P + "ResultTab/Date"));
        Click(P + "ResultTab/View");
        Until(() => Content(P + "ResultTab/List/Viewport/Content").childCount == 0 && Find(P + "ResultTab/View").GetComponent<Button>().interactable);

        // The popup is still on last month, so one step forward reaches today.
        Pick(P + "ResultTab/Calendar", DateTime.Today.Day, 1);
        Click(P + "ResultTab/View");
        Until(() => Content(P + "ResultTab/List/Viewport/Content").childCount == draws.Count);
    }

    [Fact]
    public void Report_TodaysTotals_ThenTheTotalsOfAPickedRange()
    {
        using var c = Open(1);
        Play(c, 2, "5", "42");
        var tickets = Tickets(c);
        Click(G + "Buttons/Info");
        Click(P + "Tabs/Report");
        Until(() => Text(R + "Bet") != "" && Find(R + "View").GetComponent<Button>().interactable);
        // Doubles, so the "F" format matches the report's two decimals.
        double bet = tickets.Sum(t => t.Staked), win = tickets.Sum(t => t.Win);
        string today = Date(DateTime.Today);
        string[] Totals() => new[] { "UserName", "FromDate", "ToDate", "Bet", "Win", "EndPoint", "Commission", "Claimed", "Unclaimed", "Ntp", "NtpPercent" }.Select(l => Text(R + l)).ToArray();
        // Commission and Unclaimed are 0, Claimed equals the win, Ntp is bet minus win and
        // NtpPercent is that over the bet times 100: a bet of 40 and a win of 90 give -50.00 and
        // -125.00.
        Assert.Equal(new[] { "demo", today, today, bet.ToString("F"), win.ToString("F"), (bet - win).ToString("F"), 0.0.ToString("F"), win.ToString("F"),
            0.0.ToString("F"), (bet - win).ToString("F"), ((bet - win) * 100 / bet).ToString("F") }, Totals());

        // A day of last month nobody played, then from it up to today.
        Pick(R + "FromCalendar", 1, -1);
        // Both ends on a day nobody played, so every total is 0 and the percentage shows 0.00.
        Pick(R + "ToCalendar", 1, -1);
        Click(R + "View");
        Until(() => Text(R + "Bet") == 0.0.ToString("F"));
        Assert.Equal(Date(LastMonth), Text(R + "FromDate"));
        Assert.Equal(Date(LastMonth), Text(R + "ToDate"));
        Assert.Equal(0.0.ToString("F"), Text(R + "NtpPercent"));
        // Moving only the end to today makes the range take in both rounds.
        Pick(R + "ToCalendar", DateTime.Today.Day, 1);
        Click(R + "View");
        Until(() => Text(R + "Bet") == bet.ToString("F"));
        Assert.Equal(win.ToString("F"), Text(R + "Win"));
    }

    [Fact]
    public void Info_WhileTheRoundIsUndrawn_ShowsNoData()
    {
        // The bet is placed but its round cannot settle, so the history has no ticket to list.
        using var c = Open(60);
        Bet("5");
        Until(() => Text(G + "InPlay") == "10");
        Click(G + "Buttons/Info");
        Until(() => Text(H + "Message") != "");
        Assert.Equal("No data found !!!!", Text(H + "Message"));
        Assert.Equal(0, Content(Rows).childCount);
        Assert.False(Find(H + "Next").GetComponent<Button>().interactable);
        Assert.False(Find(H + "Previous").GetComponent<Button>().interactable);
    }
}
