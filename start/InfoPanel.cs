// The start's info panel, one in every game prefab: its tab buttons, the rules, pay check, history
// (rows, pager, bet details), results (with a calendar) and report (with two calendars) tabs, and the
// row prefabs InfoPanel instantiates.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the panel's tab row, five tab pages and three row prefabs. The Rules, PayCheck,
    /// History and Close handlers bind to UIManager.Instance, which must already be set when this
    /// runs, while Result and Report bind to the panel itself.
    /// </summary>
    static GameObject InfoPanel(Transform parent)
    {
        global::InfoPanel panel = Obj<global::InfoPanel>("InfoPanel", parent, false);
        Transform root = panel.transform;
        UIManager ui = UIManager.Instance;
        // The pager count starts at 1 before any Previous or Next click.
        panel.currentpageNumber = 1;

        Transform tabs = Obj("Tabs", root).transform;
        panel.rulesBtn = Btn("Rules", tabs, ui.OnRulesPressed);
        Btn("PayCheck", tabs, ui.OnPayCheckPressed);
        panel.historyBtn = Btn("History", tabs, ui.OnHistoryPressed);
        panel.resultBtn = Btn("Result", tabs, panel.OnResultPressed);
        panel.reportBtn = Btn("Report", tabs, panel.OnReportPressed);
        Btn("Close", tabs, ui.OnCloseInfoDialog);

        panel.rulesTab = Obj("RulesTab", root, false);
        panel.payCheckTab = Obj("PayCheckTab", root, false);
        // The three pay check lists are not stored in any field, so they can only be reached by
        // their names: Singles, Doubles and Triples.
        foreach (string section in new[] { "Singles", "Doubles", "Triples" })
        {
            ScrollList(section, panel.payCheckTab.transform);
        }

        // The assignment inside the parentheses stores the tab on the panel and also yields its
        // transform, which then parents the history widgets.
        Transform history = (panel.historyTab = Obj("HistoryTab", root, false)).transform;
        panel.gameHistoryCont = ScrollList("List", history);
        panel.infoMsg = Label("Message", history);
        panel.totalPlayTxt = Label("TotalPlay", history);
        panel.totalWinTxt = Label("TotalWin", history);
        panel.totalEndpointTxt = Label("TotalEndpoint", history);
        // Each pager button gets its own closure, false for Previous and true for Next, because
        // Btn takes a handler that has no arguments.
        panel.decreaseBtn = Btn("Previous", history, Page(panel, false));
        panel.pageNumberTxt = Label("Page", history);
        panel.increaseBtn = Btn("Next", history, Page(panel, true));
        panel.detailsBtn = Btn("Details", history, panel.DetailsPressed);
        // The loading overlay and the bet details page are nested inside the history tab; the
        // details page has its own list, betDetailsConstant.
        panel.historyLoadingPanel = Obj("Loading", history, false);
        panel.betDetailsTab = Obj("BetDetails", history, false);
        panel.betDetailsConstant = ScrollList("List", panel.betDetailsTab.transform);

        Transform result = (panel.resultTab = Obj("ResultTab", root, false)).transform;
        panel.resultCont = ScrollList("List", result);
        // The Date label is created as the argument, before Calendar runs. It therefore comes
        // before the calendar in the tab's child order, and it is the label the calendar shows its
        // dates in.
        panel.resultCalendar = Calendar("Calendar", result, Label("Date", result));
        panel.resultViewBtn = Btn("View", result, ViewResult(panel));
        panel.resultLoadingPanel = Obj("Loading", result, false);

        Report report = Obj<Report>("ReportTab", root, false);
        panel.reportTab = report.gameObject;
        report.userName = Label("UserName", report.transform);
        report.fromDate = Label("FromDate", report.transform);
        report.toDate = Label("ToDate", report.transform);
        report.bet = Label("Bet", report.transform);
        report.win = Label("Win", report.transform);
        report.endPoint = Label("EndPoint", report.transform);
        report.commi = Label("Commission", report.transform);
        report.claim = Label("Claimed", report.transform);
        report.unclaim = Label("Unclaimed", report.transform);
        report.ntp = Label("Ntp", report.transform);
        report.ntpPer = Label("NtpPercent", report.transform);
        // The from and to labels above must exist before these calls, because each calendar writes
        // to the label it is given: FromCalendar to fromDate and ToCalendar to toDate.
        report.gameHistory0 = Calendar("FromCalendar", report.transform, report.fromDate);
        report.gameHistory1 = Calendar("ToCalendar", report.transform, report.toDate);
        report.reportViewBtn = Btn("View", report.transform, report.OnViewReultPresed);

        panel.blocker = Obj("Blocker", root, false);
        // The row prefabs are built with no parent and made into prefabs, so they sit outside the
        // panel's hierarchy.
        panel.gameHistoryPrefab = HistoryRow();
        panel.resultPrefab = ResultRow();
        panel.BetDetailsItem = DetailRow();
        return panel.gameObject;
    }

    /// <summary>A scroll view: the list, its viewport and the content the rows go under.</summary>
    static GameObject ScrollList(string name, Transform parent)
    {
        // The tree is List/Viewport/Content, but the outer List object is returned, so callers
        // must go down two levels to reach the content.
        GameObject list = Obj(name, parent);
        Obj("Content", Obj("Viewport", list.transform).transform);
        return list;
    }

    /// <summary>
    /// Page, ViewResult and ShowCalendar wrap a call that needs an argument into the parameterless
    /// UnityAction that Btn takes, capturing the panel or calendar.
    /// </summary>
    static UnityAction Page(global::InfoPanel panel, bool increase)
    {
        return () => panel.ChangeReportPage(increase);
    }

    static UnityAction ViewResult(global::InfoPanel panel)
    {
        return () => panel.viewResultPressed(true);
    }

    static UnityAction ShowCalendar(CalendarController calendar, Text target)
    {
        return () => calendar.ShowCalendar(target);
    }

    /// <summary>A date picker: its pop-up (child 0) with the month grid's first cell, which Start clones,
    /// and a button beside it that opens the pop-up for target, where today's and the picked date show.</summary>
    static CalendarController Calendar(string name, Transform parent, Text target)
    {
        // The opening button is created on parent, not inside the calendar, and is named after it:
        // "FromCalendar" gets "FromCalendarButton".
        CalendarController calendar = Obj<CalendarController>(name, parent);
        Transform popUp = (calendar._calendarPanel = Obj("PopUp", calendar.transform)).transform;
        calendar._yearNumText = Label("Year", popUp);
        calendar._monthNumText = Label("Month", popUp);
        Btn("YearPrev", popUp, calendar.YearPrev);
        Btn("YearNext", popUp, calendar.YearNext);
        Btn("MonthPrev", popUp, calendar.MonthPrev);
        Btn("MonthNext", popUp, calendar.MonthNext);
        // Days gets a single cell, Item1, which points back to its calendar so that a click on a
        // date reaches the calendar that owns it.
        CalendarDateItem item = Obj<CalendarDateItem>("Item1", Obj("Days", popUp).transform);
        item._calendarInstance = calendar;
        item.gameObject.AddComponent<Image>();
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnDateItemClick);
        Label("Day", item.transform);
        calendar._item = item.gameObject;
        // _currentDate and the opening button's target are the same label.
        calendar._currentDate = target;
        Btn(name + "Button", parent, ShowCalendar(calendar, target));
        return calendar;
    }

    /// <summary>A history row: its columns found by name, the value in the column's child but for S.No
    /// and balance; child 0 is the row's background.</summary>
    static GameObject HistoryRow()
    {
        GameHistoryItem row = Obj<GameHistoryItem>("HistoryRow", null);
        // This relies on the object already having a Button after Obj<GameHistoryItem>; otherwise
        // GetComponent returns null and the call fails here.
        row.GetComponent<Button>().onClick.AddListener(row.selectButton);
        Obj<Image>("Background", row.transform);
        Label("SNOTxt", row.transform);
        // Each of these seven columns holds its value in a child named Text, while SNOTxt and
        // BalTxt are plain labels placed directly on the row.
        foreach (string column in new[] { "TicketIDTxt", "GameIdTxt", "BetTxt", "WonTxt", "ResultTxt", "DrawTimeTxt", "TicketTimeTxt" })
        {
            Label("Text", Obj(column, row.transform).transform);
        }
        Label("BalTxt", row.transform);
        return Engine.MakePrefab(row.gameObject);
    }

    static GameObject ResultRow()
    {
        GameObject row = Obj("ResultRow", null);
        // Both columns, time and result, keep their text in a child named Text.
        Label("Text", Obj("time", row.transform).transform);
        Label("Text", Obj("result", row.transform).transform);
        return Engine.MakePrefab(row);
    }

    /// <summary>A bet line of the details and the pay check: seat (an image for card results), chips, prize.</summary>
    static GameObject DetailRow()
    {
        GameObject row = Obj("DetailRow", null);
        // Seat is an Image that also carries a Text child.
        Label("Text", Obj<Image>("Seat", row.transform).transform);
        Label("Text", Obj("Chips", row.transform).transform);
        Label("Prize", row.transform);
        return Engine.MakePrefab(row);
    }
}
