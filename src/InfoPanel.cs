/*
 * Drives an in-game info panel with tabs for rules, a pay slip of the current bets, the player's
 * game history, draw results, a report and per-ticket bet details. Button handlers pick a game
 * code from UIManager.Instance.gameType, build a query string from the user name, dates and an
 * offset, and start a WWW download. The loadData and loadResult coroutines wait for that download,
 * parse it through ParseReply, and fill either GameController.Instance.gameHistoryList or the
 * private resulthistory list. The Prepare and Populate methods then destroy the old rows and
 * instantiate prefab rows under the first grandchild of each container. History paging is shared
 * state: loadData records each request URL in historyURL, and ChangeReportPage rewrites that URL's
 * offset to fetch the next or previous page.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Globalization;
using SFSLitJson;
using Aptitude;

/// <summary>
/// MonoBehaviour that holds all panel state; its public handlers are reached from scene buttons.
/// Most handlers use the referenced buttons, tabs and containers without checking them, and only
/// some branches test buttonBG, reportBtn, resultBtn or the total texts for null first.
/// </summary>
public class InfoPanel : MonoBehaviour {

    /// <summary>
    /// Tabs switched by TabsActivate, which checks each one before use. OnReportPressed still reads
    /// reportTab directly and PopulatePaySlip reads payCheckTab directly, so those two must be
    /// assigned for their features.
    /// </summary>
    public GameObject rulesTab;
    public GameObject payCheckTab;
    public GameObject historyTab;
    public GameObject resultTab;
    /// <summary>
    /// Shown by DetailsPressed and hidden by OnInfoPressed; TabsActivate never changes it, so it
    /// stays open across tab switches until one of those two hides it.
    /// </summary>
    public GameObject betDetailsTab;
    public GameObject reportTab;
    [Header("Calenders")]
    public CalendarController resultCalendar;
    [Space]
    public Button resultViewBtn;
    /// <summary>
    /// Row prefab for history entries; each instance must have children named SNOTxt, TicketIDTxt,
    /// GameIdTxt, BetTxt, WonTxt, BalTxt, ResultTxt, DrawTimeTxt and TicketTimeTxt, found by
    /// Transform.Find, with the Text on the first child except for SNOTxt and BalTxt, which carry
    /// it themselves.
    /// </summary>
    public GameObject gameHistoryPrefab;
    /// <summary>
    /// Result row prefab; it needs children named "time" and "result", each with a Text on its
    /// first child.
    /// </summary>
    public GameObject resultPrefab;
    /// <summary>
    /// Shared by bet detail rows and pay slip rows: child 0's first child shows the seat, child 1's
    /// first child the chips, and child 2 itself holds the prize Text.
    /// </summary>
    public GameObject BetDetailsItem;
    /// <summary>
    /// Rows are parented to this container's first child's first child, the scrolled content object
    /// whose RectTransform size is set from the row count and whose position is reset to the origin
    /// before filling.
    /// </summary>
    public GameObject gameHistoryCont;
    public GameObject resultCont;
    /// <summary>
    /// Uses the same layout as the other containers: bet detail rows go under its first grandchild.
    /// </summary>
    public GameObject betDetailsConstant;
    public Button rulesBtn;
    public Button historyBtn;
    public Button reportBtn;
    public Button resultBtn;
    public Button detailsBtn;
    /// <summary>
    /// Swapped onto each tab button's Image so that exactly the active tab shows PressedSprite in
    /// the handlers that set all four buttons.
    /// </summary>
    public Sprite PressedSprite;
    public Sprite NormalSprite;
    /// <summary>
    /// Optional highlight that is moved to the active tab button's position; every use checks it
    /// for null first.
    /// </summary>
    public Image buttonBG;
    /// <summary>
    /// Shown while a history or result request is pending and hidden by the coroutines on both
    /// success and failure.
    /// </summary>
    public GameObject historyLoadingPanel;
    public GameObject resultLoadingPanel;
    /// <summary>
    /// DetailsPressed drops the last character of this text and parses the rest as an index into
    /// gameHistoryList; history rows are named by their index followed by "H", so a row named "3H"
    /// points at entry 3.
    /// </summary>
    public string selectedTicket;
    /// <summary>
    /// Set by loadData to the number of 100-entry pages from the reply's totalCount; loadResult
    /// also resets it.
    /// </summary>
    public int totalPages;
    /// <summary>
    /// One-based page index; OnHistoryPressed sets it to 1 and ChangeReportPage steps it together
    /// with currentOffset.
    /// </summary>
    public int currentpageNumber;
    /// <summary>
    /// Reset to zero by both coroutines and otherwise only written to the log.
    /// </summary>
    public int totalCurrentEntry;
    /// <summary>
    /// Value of the offset query parameter; ChangeReportPage moves it in steps of 100,
    /// OnHistoryPressed resets it to 0, and OnInfoPressed sends whatever value it currently holds.
    /// </summary>
    public int currentOffset;
    /// <summary>
    /// Paging buttons whose interactable state loadData sets from the current page and the page
    /// count.
    /// </summary>
    public Button increaseBtn, decreaseBtn;
    public Text pageNumberTxt;
    /// <summary>
    /// Receives the connection error text, the no-data text, or an empty string from loadData.
    /// </summary>
    public Text infoMsg;
    /// <summary>
    /// Input blocker shown by ChangeReportPage while a page loads and hidden by loadData whether
    /// the reply parses or not.
    /// </summary>
    public GameObject blocker;
    /// <summary>
    /// Raw text of the most recent reply; both coroutines overwrite it.
    /// </summary>
    string data;
    /// <summary>
    /// URL of the most recent loadData request; ChangeReportPage cuts it at "&amp;offset=" to build
    /// the next page's URL, so a history load must have run before paging.
    /// </summary>
    string historyURL;
    /// <summary>
    /// Running sums rebuilt by PopulateGameHistory on every render; each row's balance is played
    /// chips minus won chips.
    /// </summary>
    int totalPlay, totalWin, totalEndpoint;
    public Text totalPlayTxt;
    public Text totalWinTxt;
    public Text totalEndpointTxt;
    /// <summary>
    /// Card sprites looked up by name; JJResultProcess builds the name as rank then suit, for
    /// example "QD", while ResultProcess52C builds suit then rank, for example "DQ".
    /// </summary>
    public Sprite[] resultImages;
    /// <summary>
    /// Filled by loadResult and rendered by PopulateResultHistory; it is cleared at the start of
    /// each result load.
    /// </summary>
    List<ResultHistory> resulthistory = new List<ResultHistory>();
	// Use this for initialization
	void Start () {
        // Starts with the blocker hidden so the panel is usable until a page request is sent.
        blocker.SetActive(false);
    }

    public void Init()
    {
        // Hides the whole panel; the tab handlers activate it again when they open a tab.
        this.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Steps one page forward or back and reloads history for the new offset. Forward only moves
    /// while currentpageNumber is from 1 to totalPages minus one, and back only while it is from 1
    /// to totalPages; in every case the request is sent again even if the page did not change.
    /// loadData disables decreaseBtn on page 1 and increaseBtn on the last page. Example: on page 2
    /// of 3 at offset 100, a forward press gives page 3 and offset 200.
    /// </summary>
    public void ChangeReportPage(bool increase)
    {
          if (increase)
          {
              if (currentpageNumber < totalPages && currentpageNumber>0)
              {
                  currentOffset += 100;
                  currentpageNumber += 1;
              }
          }
          else
          {
              if (currentpageNumber > 0 && currentpageNumber <= totalPages)
              {
                  Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                  currentOffset -= 100;
                  currentpageNumber -= 1;
              }
          }

          // Keeps everything before "&offset=" and appends the new offset, so a URL ending in
          // "&offset=100" becomes one ending in "&offset=200". Any parameter placed after offset
          // would be dropped, which is why every history URL puts offset last; historyURL must
          // already be set and contain "&offset=" for Substring to succeed.
          string reportURL = historyURL.Substring(0, historyURL.IndexOf("&offset=")) + "&offset=" + currentOffset;
        Debug.Log(reportURL);
          // loadData replaces historyURL with this new URL, so each later page change builds on
          // the page just requested.
          StartCoroutine(loadData(new WWW(reportURL)));
          blocker.SetActive(true);
	}

    /// <summary>
    /// Opens the rules tab: the rules button gets the pressed sprite, the other buttons the normal
    /// one, the report button is enabled again, buttonBG moves under the rules button, and then the
    /// panel and the rules tab are shown. reportBtn and resultBtn may be unassigned here, but
    /// historyBtn may not.
    /// </summary>
    public void OnRulesPressed()
    {
        rulesBtn.GetComponent<Image>().sprite = PressedSprite;
        if(reportBtn){
            reportBtn.GetComponent<Image>().sprite = NormalSprite;
            reportBtn.interactable=true;
            
        }
        historyBtn.GetComponent<Image>().sprite = NormalSprite;
        if(resultBtn){
            resultBtn.GetComponent<Image>().sprite = NormalSprite;
            
        }
        if(buttonBG)
        buttonBG.transform.position = rulesBtn.transform.position;
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        gameObject.SetActive(true);
        TabsActivate(true, false, false, false, false);
    }
    /// <summary>
    /// Sets each assigned tab's active flag from its argument. The argument order is rules,
    /// history, pay, result, report, which differs from the field order, so the pay slip is shown
    /// with (false, false, true, false, false).
    /// </summary>
    void TabsActivate(bool rules ,bool his, bool pay, bool result,bool report)
    {
        if(rulesTab)
        rulesTab.SetActive(rules);
        if(historyTab)
        historyTab.SetActive(his);
        if(resultTab)
        resultTab.SetActive(result);
        if (reportTab)
         reportTab.SetActive(report);
        if (payCheckTab)
            payCheckTab.SetActive(pay);
        
    }
    /// <summary>
    /// Only TRIPLE_CHANCE and DOUBLE_CHANCE reset the buttons, play their own music, show the panel
    /// and rebuild the pay slip; the two branches differ only in the music. Every game type still
    /// switches to the pay tab at the end, but the others do not activate the panel or refresh its
    /// rows.
    /// </summary>
    public void OnPayCheckPressed()
    {
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TRIPLE_CHANCE:
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                historyBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS_TC);
                this.gameObject.SetActive(true);
                PreparePayslip();
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                historyBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS_DC);
                this.gameObject.SetActive(true);
                PreparePayslip();
                break;
            default:
                break;
        }
        TabsActivate(false, false, true, false , false);
    }

    // WWW is used to download data
    private string jsonData(WWW url)
    {
        // Both coroutines wait for isDone before calling this, so in the shown flow the body text
        // is returned.
        if (url.isDone)
        {
            return url.text;
        }
        else return "not loaded";
    }

    // The reply as JSON, or null when it is not JSON (an error page, "not loaded"); an empty body
    // gives JsonData of no type.
    private JsonData ParseReply(string data)
    {
        try
        {
            return JsonMapper.ToObject(data);
        }
        catch (Exception e)
        {
            // The parse error is only logged; callers treat the null result as a failed reply and
            // show their own message.
            Debug.Log(e.Message);
            return null;
        }
    }
    /// <summary>
    /// Shows only the report tab and marks the report button, then hands the loading over to the
    /// Report component on reportTab. Unlike the other tab handlers, it does not activate the panel
    /// or move buttonBG.
    /// </summary>
    public void OnReportPressed()
    {
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        TabsActivate(false, false, false, false, true);
        rulesBtn.GetComponent<Image>().sprite = NormalSprite;
        historyBtn.GetComponent<Image>().sprite = NormalSprite;
        resultBtn.GetComponent<Image>().sprite = NormalSprite;
        reportBtn.GetComponent<Image>().sprite = PressedSprite;
        reportTab.GetComponent<Report>().OnReportPressed(false);
    }
    IEnumerator loadData(WWW url)
    {
        // The URL is stored before waiting, so historyURL points at this request even if the reply
        // fails, and ChangeReportPage can still derive the next page from it.
        historyURL = url.url;
        Debug.Log(url.url);
        // Polls once per frame until the download finishes; the coroutine stops if the panel's
        // GameObject is deactivated in the meantime.
        while (!url.isDone)
        {
            yield return null;
        }
        data = jsonData(url);
        JsonData jsonValue = ParseReply(data);
        // A reply that is missing, not JSON, or not an object shows the connection error and hides
        // both overlays. gameHistoryList and the rows on screen keep the previous load, because
        // the list is only cleared further down.
        if (jsonValue == null || !jsonValue.IsObject)
        {
            infoMsg.text = "Error Connecting to server";
            blocker.SetActive(false);
            historyLoadingPanel.SetActive(false);
            yield break;
        }

        int ticketId, playedChips, winChips, bonusSpin, gameId;
        bool claimed, cancelled;
        string spinTime, ticketTime, seatNo,luckyNo;
        string ticketTime12;
        double stakez;
        string gameName = "";
        // Clears the shared list before refilling it. Printer entries are added first and normal
        // entries after them, so the row indexes used by DetailsPressed count the printer tickets
        // first.
        Aptitude.GameController.Instance.gameHistoryList.Clear();
        totalCurrentEntry = 0;
        // The reply is expected to be an object holding "data", which has "printer" and "normal"
        // arrays, plus a top-level "totalCount".
        JsonData datas = jsonValue["data"]; 
        JsonData printer = datas["printer"];
        JsonData normal = datas["normal"];
        // totalCount drives the paging and the no-data message; it is not compared with the number
        // of entries actually parsed below.
        int totalEntry = (int)jsonValue["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntry + " total entrys");
        if (totalEntry == 0)
            infoMsg.text = "No data found !!!!";
        else
            infoMsg.text = "";

        // Counts pages of 100 by repeated subtraction, which gives total divided by 100 rounded
        // up: 250 gives 3 pages, 200 gives 2, 100 gives 1, and 0 gives 0.
        while (totalEntry > 100)
        {
            totalPages += 1;
            totalEntry -= 100;
        }
        if (totalEntry > 0)
        {
            totalPages += 1;
        }
        // Printer entries are full ticket records with an id, stake, claim and cancel flags, and
        // spin and ticket times.
        for (int i = 0; i < printer.Count; i++)
        {
            ticketId = (int)printer[i]["ticketId"];
            playedChips = (int)printer[i]["playedChips"];
            winChips = (int)printer[i]["winChips"];
            claimed = (bool)printer[i]["claimed"];
            gameId = (int)printer[i]["gameId"];
            // Read from the key "stokezPoints" and passed to History as the stake value.
            stakez = (double)printer[i]["stokezPoints"];
            luckyNo = (string)printer[i]["luckyNo"];
            bonusSpin = (int)printer[i]["bonusSpinVal"];
            spinTime = (string)printer[i]["spinTime"];
            ticketTime = (string)printer[i]["ticketTime"];
            cancelled = (bool)printer[i]["cancelled"];
            // The twelve-hour ticket time is never filled in; it stays empty for both entry kinds.
            ticketTime12 = "";
            List<Bets> SingleDigit = new List<Bets>();
            List<Bets> DoubleDigit = new List<Bets>();
            List<Bets> TripleDigit = new List<Bets>();
            // Builds the displayed game name by inserting a two-letter game code into the middle
            // of the gameId digits. For gameId 12345 in TRIPLE_CHANCE, halfLength is 2, so the
            // name is "12" + "TC" + "345" = "12TC345"; with an odd digit count the extra digit
            // goes to the second half. Game types not listed keep the plain digits.
            gameName = gameId.ToString();
            int halfLength = gameName.Length / 2;
            string firstHalf = gameName.Substring(0, halfLength);
            string secondHalf = gameName.Substring(halfLength, gameName.Length-halfLength);
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TRIPLE_CHANCE:
                    gameName = firstHalf +"TC" + secondHalf;
                    break;
                case UIManager.GameType.DOUBLE_CHANCE:
                    gameName = firstHalf + "DC" + secondHalf;
                    break;
                case UIManager.GameType.GameS2W:
                    gameName = firstHalf + "SW" + secondHalf;
                    break;
                case UIManager.GameType.GameJJ:
                    gameName = firstHalf + "JJ" + secondHalf;
                    break;
                case UIManager.GameType.GameJJ16C:
                    gameName = firstHalf + "SC" + secondHalf;
                    break;
                case UIManager.GameType.GameJJ52C:
                    gameName = firstHalf + "FC" + secondHalf;
                    break;
                case UIManager.GameType.RT1:
                    gameName = firstHalf + "RT" + secondHalf;
                    break;
            }
            // Sorts bets into lists by seat length 1, 2 or 3; a seat of any other length is read
            // but not kept.
            for (int j = 0; j < printer[i]["bets"].Count; j++)
            {
                seatNo = (string)printer[i]["bets"][j]["seatNo"];
                int chips = (int)printer[i]["bets"][j]["chips"];
                // Prize is cast from the JSON value as an int and then widened to double for Bets.
                double prize = (int)printer[i]["bets"][j]["prize"];

                Bets newBet = new Bets(seatNo, chips, prize);
                if (seatNo.Length == 1)
                {
                    SingleDigit.Add(newBet);
                }

                else if (seatNo.Length == 2)
                {
                    DoubleDigit.Add(newBet);
                }

                else if (seatNo.Length == 3)
                {
                    TripleDigit.Add(newBet);
                }
            }
            // sort reorders each list in place; its return value is the same list, so it can be
            // ignored here.
            sort(SingleDigit);
            sort(DoubleDigit);
            sort(TripleDigit);
            List<GroupBets> groupBets = new List<GroupBets>();
            // Group bets keep the server's order and carry their group id together with the seat
            // string that RTProcessTxt and the card decoders interpret later.
            for (int j = 0; j < printer[i]["groupBets"].Count; j++)
            {
                string groupId = (string)printer[i]["groupBets"][j]["group"];
                seatNo = (string)printer[i]["groupBets"][j]["seatNo"];
                int chips = (int)printer[i]["groupBets"][j]["chips"];
                double prize = (int)printer[i]["groupBets"][j]["prize"];

                GroupBets newBet = new GroupBets(groupId, seatNo, chips, prize);
                groupBets.Add(newBet);
            }
            // Printer tickets use the long History constructor with type "P" and every field that
            // was read.
            History his = new History(ticketTime12, "P", gameName, playedChips, winChips, claimed, ticketId, SingleDigit, DoubleDigit, TripleDigit, luckyNo, bonusSpin, spinTime, ticketTime, cancelled, stakez, groupBets);

            GameController.Instance.gameHistoryList.Add(his);
        }
        // Normal entries carry no ticket id, times or stake, so ticketId is 0, the times are empty
        // and the stake is 0 before the shorter History constructor is used.
        for (int i = 0; i < normal.Count; i++)
        {
            playedChips = (int)normal[i]["playedChips"];
            winChips = (int)normal[i]["winChips"];
            gameId = (int)normal[i]["gameId"];
            stakez = 0;
            bonusSpin = (int)normal[i]["bonusSpinVal"];
            luckyNo = (string)normal[i]["luckyNo"];
            ticketTime12 = "";
            spinTime = "";
            ticketTime  = "";
            ticketId = 0;
            Debug.Log(ticketId);
            List<Bets> SingleDigit = new List<Bets>();
            List<Bets> DoubleDigit = new List<Bets>();
            List<Bets> TripleDigit = new List<Bets>();
            gameName = gameId.ToString();
            int halfLength = gameName.Length / 2;
            string firstHalf = gameName.Substring(0, halfLength);
            string secondHalf = gameName.Substring(halfLength, gameName.Length - halfLength);
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TRIPLE_CHANCE:
                    gameName = firstHalf + "TC" + secondHalf;
                    break;
                case UIManager.GameType.DOUBLE_CHANCE:
                    gameName = firstHalf + "DC" + secondHalf;
                    break;
                case UIManager.GameType.GameS2W:
                    gameName = firstHalf + "SW" + secondHalf;
                    break;
                case UIManager.GameType.GameJJ:
                    gameName = firstHalf + "JJ" + secondHalf;
                    break;
                case UIManager.GameType.GameJJ16C:
                    gameName = firstHalf + "SC" + secondHalf;
                    break;
                case UIManager.GameType.GameJJ52C:
                    gameName = firstHalf + "FC" + secondHalf;
                    break;
                case UIManager.GameType.RT1:
                    gameName = firstHalf + "RT" + secondHalf;
                    break;
            }
            // Bets are bucketed by seat length exactly as for printer entries, so DetailsPressed
            // sees the same list layout for both kinds.
            for (int j = 0; j < normal[i]["bets"].Count; j++)
            {
                seatNo = (string)normal[i]["bets"][j]["seatNo"];
                int chips = (int)normal[i]["bets"][j]["chips"];
                double prize = (int)normal[i]["bets"][j]["prize"];

                Bets newBet = new Bets(seatNo, chips, prize);
               
                if (seatNo.Length == 1)
                {
                    SingleDigit.Add(newBet);
                }

                else if (seatNo.Length == 2)
                {
                    DoubleDigit.Add(newBet);
                }

                else if (seatNo.Length == 3)
                {
                    TripleDigit.Add(newBet);
                }
            }
            sort(SingleDigit);
            sort(DoubleDigit);
            sort(TripleDigit);
            List<GroupBets> groupBets = new List<GroupBets>();
            for (int j = 0; j < normal[i]["groupBets"].Count; j++)
            {
                string groupId = (string)normal[i]["groupBets"][j]["group"];
                seatNo = (string)normal[i]["groupBets"][j]["seatNo"];
                int chips = (int)normal[i]["groupBets"][j]["chips"];
                double prize = (int)normal[i]["groupBets"][j]["prize"];

                GroupBets newBet = new GroupBets(groupId, seatNo, chips, prize);
                groupBets.Add(newBet);
            }
            // This constructor takes its arguments in a different order from the printer one and
            // has no type letter, claim flags or stake.
            History his = new History(playedChips, winChips, gameName, bonusSpin, luckyNo, SingleDigit, DoubleDigit, TripleDigit, groupBets, ticketId, ticketTime12, spinTime);

            GameController.Instance.gameHistoryList.Add(his);
        }

        // Sets the paging buttons: page 1 of several allows only forward, a single page allows
        // neither, the last of several allows only back, and any middle page allows both. The
        // check uses the parsed list, so an empty page disables both buttons and shows "0" even
        // when totalCount is nonzero.
        if (GameController.Instance.gameHistoryList.Count > 0)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                decreaseBtn.interactable = false;
                increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                decreaseBtn.interactable = false;
                increaseBtn.interactable = false;
            }

            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                decreaseBtn.interactable = true;
                increaseBtn.interactable = false;
            }
            else
            {
                decreaseBtn.interactable = true;
                increaseBtn.interactable = true;
            }
            pageNumberTxt.text =currentpageNumber.ToString();
        }
        else
        {
            decreaseBtn.interactable = false;
            increaseBtn.interactable = false;
            pageNumberTxt.text = "0";
        }
        // The overlays are hidden before the rows are rebuilt from the freshly filled list.
        blocker.SetActive(false);
        historyLoadingPanel.SetActive(false);
        PrepareGameHistory();
    }
    /// <summary>
    /// Bubble sort in ascending numeric order of seatNo, done in place; after pass i the last i
    /// items are in their final place. Example: ["5","2","9"] becomes ["2","5","9"] after the first
    /// pass swaps 5 and 2. int.Parse throws FormatException on a non-numeric seat, and lists with
    /// zero or one item are returned unchanged.
    /// </summary>
    public List<Bets> sort(List<Bets> a)
    {
        for (int i = 1; i <= a.Count; i++)
        {
            for (int j = 0; j < (a.Count - i); j++)
            {
                if (int.Parse( a[j].seatNo) > int.Parse( a[j + 1].seatNo ))
                {
                    Bets temp = a[j];
                    a[j] = a[j + 1];
                    a[j + 1] = temp;
                }
            }
        }
        return a;
    }
    /// <summary>
    /// Opens history at page 1 with offset 0, builds the day's request for the current game type,
    /// starts loadData, marks the history button and shows the panel. For game types not listed
    /// only the final tab switch happens, with no request sent.
    /// </summary>
    public void OnHistoryPressed()
    {
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        if(reportBtn)
        reportBtn.interactable=true;
        currentOffset = 0;
        currentpageNumber = 1;
        // Local midnight today minus 1970-01-01 gives milliseconds since that epoch; neither
        // DateTime carries a time zone, so no conversion happens. The "####" format prints the
        // whole number with no separators or decimals, and from and to get the same value, so the
        // range names a single day.
        DateTime Jan1st1970 = new DateTime(1970, 1, 1);
        TimeSpan currTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) - Jan1st1970;
        String txtFrom = currTime.TotalMilliseconds.ToString("####");
        String txtTo = currTime.TotalMilliseconds.ToString("####");
        Debug.Log(txtFrom + " " + txtTo);
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TRIPLE_CHANCE:
                // Only TRIPLE_CHANCE and GameS2W show the loading panel here, but loadData hides
                // it for every game type. Each type sends its own game code, and offset is always
                // the last parameter so that ChangeReportPage can replace it.
                historyLoadingPanel.SetActive(true);
                string GameURL2 = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=TC1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                Debug.Log(GameURL2);
                StartCoroutine(loadData(new WWW(GameURL2)));
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                if(buttonBG)
                buttonBG.transform.position = historyBtn.transform.position;
                this.gameObject.SetActive(true);
                break;
            case UIManager.GameType.GameS2W:
                historyLoadingPanel.SetActive(true);
                string GameURL3 = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=STW1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                Debug.Log(GameURL3);
                StartCoroutine(loadData(new WWW(GameURL3)));
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                if(buttonBG)
                buttonBG.transform.position = historyBtn.transform.position;

                this.gameObject.SetActive(true);
                break;
            // The DOUBLE_CHANCE and card game branches leave buttonBG where it was.
            case UIManager.GameType.DOUBLE_CHANCE:
             
                historyLoadingPanel.SetActive(true);
                string GameURL1 = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=DC1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                Debug.Log(GameURL1);
                StartCoroutine(loadData(new WWW(GameURL1)));
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;

                this.gameObject.SetActive(true);
                break;
            case UIManager.GameType.GameJJ:
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                string GameURLJJ = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=JJ1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                 Debug.Log(GameURLJJ);          
                StartCoroutine(loadData(new WWW(GameURLJJ)));
                break;
            case UIManager.GameType.GameJJ16C:
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                string GameURLJJ16C = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=SC1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                 Debug.Log(GameURLJJ16C);          
                StartCoroutine(loadData(new WWW(GameURLJJ16C)));
                break;
            case UIManager.GameType.GameJJ52C:
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                string GameURLJJ52C = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=FC1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                 Debug.Log(GameURLJJ52C);          
                StartCoroutine(loadData(new WWW(GameURLJJ52C)));
                break;
            // RT1 is the only branch that checks resultBtn and reportBtn for null before setting
            // their sprites.
            case UIManager.GameType.RT1:
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                if(resultBtn)
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                if(reportBtn)
                    reportBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                string GameURLRT1 = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=RT1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                Debug.Log(GameURLRT1);
                StartCoroutine(loadData(new WWW(GameURLRT1)));
                break;
            default:
                break;
        }
        TabsActivate(false, true, false, false, false);
        
    }
    /// <summary>
    /// Loads results for the day picked in resultCalendar: the view button is disabled and the
    /// loading panel shown until loadResult finishes, and the calendar's first child is hidden. For
    /// a game type not listed, GameURL1 stays empty and the request is still started.
    /// </summary>
    public void viewResultPressed(bool history)
    {
        resultViewBtn.interactable = false;
        resultLoadingPanel.SetActive(true);
        string txtFrom = resultCalendar.date;
        resultCalendar.transform.GetChild(0).gameObject.SetActive(false);
        string GameURL1 = "";
        // The current UTC time is formatted with the invariant culture, so the text is the same
        // whatever the device locale; it is sent as the "time" parameter.
        string formatTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TRIPLE_CHANCE:
                GameURL1 = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=TC1&fromDate=" + txtFrom + "&toDate=" + txtFrom+"&time="+formatTime;
                break;
            case UIManager.GameType.GameS2W:
                GameURL1 = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=STW1&fromDate=" + txtFrom + "&toDate=" + txtFrom + "&time=" + formatTime;
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                GameURL1 = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=DC1&fromDate=" + txtFrom + "&toDate=" + txtFrom + "&time=" + formatTime;
                break;
            case UIManager.GameType.GameJJ:
                GameURL1 = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=JJ1&fromDate=" + txtFrom + "&toDate=" + txtFrom + "&time=" + formatTime;
                break;
            case UIManager.GameType.GameJJ16C:
                GameURL1 = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=SC1&fromDate=" + txtFrom + "&toDate=" + txtFrom + "&time=" + formatTime;
                break;
            case UIManager.GameType.GameJJ52C:
                GameURL1 = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=FC1&fromDate=" + txtFrom + "&toDate=" + txtFrom + "&time=" + formatTime;
                break;
            case UIManager.GameType.RT1:
                GameURL1 = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=RT1&fromDate=" + txtFrom + "&toDate=" + txtFrom + "&time=" + formatTime;
                break;
            default:
                break;
        }

        StartCoroutine(loadResult(new WWW(GameURL1)));
    }
    /// <summary>
    /// Waits for the download, clears resulthistory, and parses the reply. A reply that is missing
    /// or neither an object nor an array only re-enables the view button and hides the loading
    /// panel, so the previous rows stay on screen even though the list behind them is now empty.
    /// </summary>
    IEnumerator loadResult(WWW url)
    {
        while (!url.isDone)
        {
            yield return null;
        }
        Debug.Log(url.url);
        resulthistory.Clear();
        data = jsonData(url);
        JsonData jsonValue = ParseReply(data);
        if (jsonValue == null || !(jsonValue.IsObject || jsonValue.IsArray))
        {
            resultLoadingPanel.SetActive(false);
            resultViewBtn.interactable = true;
            yield break;
        }
        totalCurrentEntry = 0;
        JsonData datas  = null;
        int totalEntry = 0;
        // An object reply holds its entries under "data", while a bare array is used as the entry
        // list directly.
        if (!jsonValue.IsArray)
        {
            datas = jsonValue["data"];
        }
        else
        {
            datas = jsonValue;
        }
        totalPages = 0;
        Debug.Log(totalEntry + " total entrys");

        while (totalEntry > 200)
        {
            totalPages += 1;
            totalEntry -= 200;
        }
        if (totalEntry > 0)
        {
            totalPages += 1;
        }
        
        string result,lucky;
        // Each entry needs spinTime, luckyNo and bonusSpinVal as strings. A bonus of "1" is shown
        // as "N" and any other value gets an "X" suffix, so "3" becomes "3X".
        for (int i = 0; i < datas.Count; i++)
            {
                string spinTime = (string)datas[i]["spinTime"];
                result = (string)datas[i]["luckyNo"];
                lucky = (string)datas[i]["bonusSpinVal"];              
            string value;
            if (lucky == "1")
                value = "N";
            else
                value = lucky + "X";
                
                resulthistory.Add(new ResultHistory(spinTime, result, value));

            }
        // PopulateResultHistory hides the loading panel, and the view button is enabled again
        // afterwards.
        PrepareResultHistory();
        resultViewBtn.interactable = true;
    }
    /// <summary>
    /// Shows the result tab and requests the current results for the game type, with no date range.
    /// The default label shares the TRIPLE_CHANCE branch, so an unlisted game type queries the TC1
    /// code. Every path then marks the result button, enables the report button and moves buttonBG.
    /// </summary>
    public void OnResultPressed()
    {
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        resultViewBtn.interactable = false;
        resultLoadingPanel.SetActive(true);
        TabsActivate(false, false, false, true ,false);
        string GameURL;
        String formatTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TRIPLE_CHANCE:
            default:
                if(buttonBG)
                buttonBG.transform.position = resultBtn.transform.position;
                GameURL = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=TC1&time="+ formatTime;
                break;
            case UIManager.GameType.GameS2W:
                GameURL = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=STW1&time=" + formatTime;
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                GameURL = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=DC1&time=" + formatTime;
                break;
            case UIManager.GameType.GameJJ:
                GameURL = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=JJ1&time=" + formatTime;
                break;  
            case UIManager.GameType.GameJJ16C:
                GameURL = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=SC1&time=" + formatTime;
                break;
            case UIManager.GameType.GameJJ52C:
                GameURL = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=FC1&time=" + formatTime;
                break;
            case UIManager.GameType.RT1:
                GameURL = "http://games.example/api/listTodayGames.php?username=" + Aptitude.GameController.Instance.userName + "&game=RT1&time=" + formatTime;
                break;
        }
      
        StartCoroutine(loadResult(new WWW(GameURL)));
        reportBtn.interactable = true;
        rulesBtn.GetComponent<Image>().sprite = NormalSprite;
        historyBtn.GetComponent<Image>().sprite = NormalSprite;
        resultBtn.GetComponent<Image>().sprite = PressedSprite;
        reportBtn.GetComponent<Image>().sprite = NormalSprite;
        if(buttonBG)
        buttonBG.transform.position = resultBtn.transform.position;

    }
    #region History

    /// <summary>
    /// Alternative entry into history: it clears the old rows, marks the history button, shows the
    /// panel with the pay tab, hides bet details and disables detailsBtn. Each listed game type
    /// then switches to the history tab and loads the day's history at the current offset, which is
    /// not reset here as it is in OnHistoryPressed. For other types the method returns with the pay
    /// tab still showing.
    /// </summary>
    public void OnInfoPressed()
    {
        ClearGameHistory(gameHistoryCont);
        reportBtn.interactable = true;
        reportBtn.GetComponent<Image>().sprite = NormalSprite;
        rulesBtn.GetComponent<Image>().sprite = NormalSprite;
        historyBtn.GetComponent<Image>().sprite = PressedSprite;
        resultBtn.GetComponent<Image>().sprite = NormalSprite;

        this.gameObject.SetActive(true);
        TabsActivate(false, false, true, false,false);
        betDetailsTab.SetActive(false);
        
        detailsBtn.interactable = false;
        reportBtn.interactable = true;
        // Builds the same single-day millisecond range as OnHistoryPressed: local midnight today
        // counted from 1970-01-01, written without decimals.
        DateTime Jan1st1970 = new DateTime(1970, 1, 1);
        TimeSpan currTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) - Jan1st1970;
        String txtFrom = currTime.TotalMilliseconds.ToString("####");
        String txtTo = currTime.TotalMilliseconds.ToString("####");
        Debug.Log(txtFrom + " " + txtTo);
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TRIPLE_CHANCE:
                
                string GameURL2 = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=TC1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                Debug.Log(GameURL2);
                StartCoroutine(loadData(new WWW(GameURL2)));
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, true, false, false,false);
                break;
            case UIManager.GameType.GameS2W:
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, true, false, false,false);
                string GameURL = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=STW1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                StartCoroutine(loadData(new WWW(GameURL)));
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, true, false, false, false);
                string GameURLDC = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=DC1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                StartCoroutine(loadData(new WWW(GameURLDC)));
                break;
            case UIManager.GameType.GameJJ:
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, true, false, false,false);
                string GameURLJJ = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=JJ1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                StartCoroutine(loadData(new WWW(GameURLJJ)));
                break;
            case UIManager.GameType.GameJJ16C:
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, true, false, false,false);
                string GameURLJJ16C = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=SC1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                StartCoroutine(loadData(new WWW(GameURLJJ16C)));
                break;
            case UIManager.GameType.GameJJ52C:
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, true, false, false,false);
                string GameURLJJ52C = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=FC1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                StartCoroutine(loadData(new WWW(GameURLJJ52C)));
                break;
            case UIManager.GameType.RT1:
                historyBtn.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.GetComponent<Image>().sprite = NormalSprite;
                resultBtn.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.GetComponent<Image>().sprite = NormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, true, false, false, false);
                string GameURLRT1 = "http://games.example/api/playerGamesNew.php?username=" + Aptitude.GameController.Instance.userName + "&game=RT1&fromDate=" + txtFrom + "&toDate=" + txtTo + "&offset=" + currentOffset;
                StartCoroutine(loadData(new WWW(GameURLRT1)));
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Plays the click and hides the panel; deactivating the GameObject also stops any coroutine
    /// still waiting on a download.
    /// </summary>
    public void OnCloseInfoDialog()
    {
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Lists every bet of the ticket picked by selectedTicket. Single, double and triple seat bets
    /// come first, then group bets, each as a BetDetailsItem row under betDetailsConstant's first
    /// grandchild, after the old rows are cleared.
    /// </summary>
    public void DetailsPressed()
    {
        betDetailsTab.SetActive(true);
        ClearGameHistory(betDetailsConstant);
        int count = 0;
        Vector2 rowSize = new Vector2(644, 50);
        List<GameObject> spawnedItems = new List<GameObject>();
        int selectedInt = 0;
        // The last character is dropped and the rest is parsed as the list index, so "3H" gives 3
        // and "12H" gives 12. Lengths from 2 to 5 are handled; any other length or a non-numeric
        // prefix leaves the index at 0, which shows the first ticket. An index past the end of
        // gameHistoryList throws.
        if (selectedTicket.Length == 2)
            int.TryParse(selectedTicket.Substring(0, 1), out selectedInt);
        else if (selectedTicket.Length == 3)
            int.TryParse(selectedTicket.Substring(0, 2),out selectedInt);
        else if (selectedTicket.Length == 4)
            int.TryParse(selectedTicket.Substring(0, 3), out selectedInt);
        else if (selectedTicket.Length == 5)
            int.TryParse(selectedTicket.Substring(0, 4), out selectedInt);
            
        Debug.Log(selectedInt + "selected bet");
        // Content height is 50 per bet across all four lists: 3 singles, 2 doubles, no triples and
        // 1 group bet give 6 × 50 = 300.
        float containerHeight = rowSize.y * (GameController.Instance.gameHistoryList[selectedInt].BetS.Count + GameController.Instance.gameHistoryList[selectedInt].BetD.Count + GameController.Instance.gameHistoryList[selectedInt].BetT.Count +GameController.Instance.gameHistoryList[selectedInt].groupBets.Count);

        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(rowSize.x, containerHeight);
        // The content is moved back to the origin so the list opens scrolled to the top.
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
          foreach (Bets d in GameController.Instance.gameHistoryList[selectedInt].BetS)
          {

              GameObject gameHistory = Instantiate(BetDetailsItem);

              gameHistory.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
              string seat = "";


              // The label prefix comes from the seat length, so a two-digit seat reads "Double :
              // 12".
              if (d.seatNo.Length == 1)
              {
                  seat = "Single : ";
              }
              else if (d.seatNo.Length == 2)
              {
                  seat = "Double : ";
              }
              else if (d.seatNo.Length == 3)
              {
                  seat = "Triple :";
              }
              gameHistory.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = seat + d.seatNo;
              gameHistory.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = d.chips.ToString();
              gameHistory.transform.GetChild(2).GetComponent<Text>().text = d.prize.ToString();
              gameHistory.name = d.seatNo + "D";
              spawnedItems.Add(gameHistory);
              gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
              count++;
          }

          foreach (Bets d in GameController.Instance.gameHistoryList[selectedInt].BetD)
          {
              GameObject gameHistory = Instantiate(BetDetailsItem);

              gameHistory.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
              string seat = "";


              if (d.seatNo.Length == 1)
              {
                  seat = "Single : ";
              }
              else if (d.seatNo.Length == 2)
              {
                  seat = "Double : ";
              }
              else if (d.seatNo.Length == 3)
              {
                  seat = "Triple :";
              }
              gameHistory.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = seat + d.seatNo;
              gameHistory.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = d.chips.ToString();
              gameHistory.transform.GetChild(2).GetComponent<Text>().text = d.prize.ToString();
              gameHistory.name = d.seatNo + "D";
              spawnedItems.Add(gameHistory);
              gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
              count++;
          }

          foreach (Bets d in GameController.Instance.gameHistoryList[selectedInt].BetT)
          {
              GameObject gameHistory = Instantiate(BetDetailsItem);

              gameHistory.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
              string seat = "";


              if (d.seatNo.Length == 1)
              {
                  seat = "Single : ";
              }
              else if (d.seatNo.Length == 2)
              {
                  seat = "Double : ";
              }
              else if (d.seatNo.Length == 3)
              {
                  seat = "Triple :";
              }
              gameHistory.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = seat + d.seatNo;
              gameHistory.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = d.chips.ToString();
              gameHistory.transform.GetChild(2).GetComponent<Text>().text = d.prize.ToString();
              gameHistory.name = d.seatNo + "D";
              spawnedItems.Add(gameHistory);
              gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
              count++;
          }
          // The group bet label depends on the game type. RT1 and GameJJ write text into child 0's
          // first child, GameJJ16C writes into a Text on child 0 itself, and GameJJ52C sets an
          // Image sprite on child 0, so the prefab needs those components for those games. Other
          // game types keep the prefab's own label.
          foreach (GroupBets d in GameController.Instance.gameHistoryList[selectedInt].groupBets)
          {
              GameObject gameHistory = Instantiate(BetDetailsItem);

              gameHistory.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
              switch (UIManager.Instance.gameType)
              {
                  case UIManager.GameType.RT1:
                      gameHistory.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = RTProcessTxt(d.seatNo);
                      break;
                  case UIManager.GameType.GameJJ:
                      gameHistory.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(d.seatNo);
                      break;
                  case UIManager.GameType.GameJJ16C:
                      gameHistory.transform.GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(d.seatNo);
                      break;
                  case UIManager.GameType.GameJJ52C:
                      gameHistory.transform.GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(d.seatNo);
                      break;
              }
              
              gameHistory.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = d.chips.ToString();
              gameHistory.transform.GetChild(2).GetComponent<Text>().text = d.prize.ToString();
              gameHistory.name = d.seatNo + "D";
              spawnedItems.Add(gameHistory);
              gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
              count++;
          }
    }

    /// <summary>
    /// Turns a comma-separated group seat string into a readable label by finding the scene
    /// ButtonConnecter whose button set matches it, then labelling it from that connector's size
    /// and group type.
    /// </summary>
    string RTProcessTxt(string data)
    {
        // FindObjectsOfType returns only active objects, so connectors that are disabled in the
        // scene are never matched.
        ButtonConnecter[] con = (ButtonConnecter[])FindObjectsOfType(typeof(ButtonConnecter));
        Debug.Log(data);
        string value="";
            string[] connectors = data.Split(',');
            string matchedKey="";        
        foreach(ButtonConnecter c in con)
        {
            // A connector matches when it has the same number of buttons and each of its
            // ConnectButtons appears in the split list; "1,2,3" matches a connector holding "3",
            // "1" and "2". When several match, the last one found wins.
            if(c.ConnectButtons.Length==connectors.Length)
            {
                int tempCount=0;
                List<string> connector1 =new List<string>();
                foreach (string s1 in connectors)
                {
                    connector1.Add(s1);
                }
                foreach (string s in c.ConnectButtons)
                {
                    if (connector1.Contains(s))
                        tempCount+=1;

                }  
                if (tempCount == connectors.Length)
                    matchedKey = c.name;
            }      
           
            
        }
        Debug.Log(matchedKey);
       if(matchedKey!="")
        {
            // The matched connector is fetched again by its GameObject name.
            ButtonConnecter con1 = GameObject.Find(matchedKey).GetComponent<ButtonConnecter>();
                // A 12-button group is labelled by its type, C1 to C3 or R1 to R3, and an
                // 18-button group by range, colour or parity. Any other size shows its button
                // count, so a 4-button group reads "4". A type missing from the listed cases
                // leaves the label empty.
                if (con1.ConnectButtons.Length == 12)
                {
                    switch (con1._groupBetTypes)
                    {
                        case ButtonConnecter.GroupBetType.C1:
                            value = "C1";
                            break;
                        case ButtonConnecter.GroupBetType.C2:
                            value = "C2";
                            break;
                        case ButtonConnecter.GroupBetType.C3:
                            value = "C3";
                            break;
                        case ButtonConnecter.GroupBetType.R1:
                            value = "R1";
                            break;
                        case ButtonConnecter.GroupBetType.R2:
                            value = "R2";
                            break;
                        case ButtonConnecter.GroupBetType.R3:
                            value = "R3";
                            break;
                    }
                }
                else if (con1.ConnectButtons.Length == 18)
                {
                    if (con1._groupBetTypes == ButtonConnecter.GroupBetType.FH)
                    {
                        value = "1-18";
                    }
                    else if (con1._groupBetTypes == ButtonConnecter.GroupBetType.SH)
                    {
                        value = "19-36";
                    }
                    else if (con1._groupBetTypes == ButtonConnecter.GroupBetType.RED)
                    {
                        value = "RED";
                    }
                    else if (con1._groupBetTypes == ButtonConnecter.GroupBetType.BLACK)
                    {
                        value = "BLACK";
                    }
                    else if (con1._groupBetTypes == ButtonConnecter.GroupBetType.ODD)
                    {
                        value = "ODD";
                    }
                    else if (con1._groupBetTypes == ButtonConnecter.GroupBetType.EVEN)
                    {
                        value = "EVEN";
                    }
                
                }
                else
                {
                    value = con1.ConnectButtons.Length.ToString();
                }

           
        }
        else
        {
            // With no matching connector, the raw seat string is shown as the label.
            value = data;
        }
        return value;
    }
    /// <summary>
    /// Builds the pay slip from GameController.Instance.seatBetDict, which maps each seat to its
    /// chips. Seats are split by length into three lists, each list is sorted numerically, and each
    /// list is drawn into its own payCheckTab section.
    /// </summary>
    void PreparePayslip()
    {
        LinkedList<PayslipSlot> payslips1 = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> payslips2 = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> payslips3 = new LinkedList<PayslipSlot>();
        GameController controller = GameController.Instance;
        Dictionary<string, int> seatMapping = controller.seatBetDict;
        foreach (string key in seatMapping.Keys)
        {
            int chips = seatMapping[key];
            // betPriceMap is keyed by seat length, and the win prize is chips times that price: 5
            // chips at a price of 9 gives 45. Keys longer than 3 get a slot but are added to no
            // list.
            int price = controller.betPriceMap[key.Length];
            PayslipSlot newPayslip = new PayslipSlot(key, chips, chips * price);

            switch (key.Length)
            {
                case 1:
                    payslips1.AddLast(newPayslip);
                    break;

                case 2:
                    payslips2.AddLast(newPayslip);
                    break;

                case 3:
                    payslips3.AddLast(newPayslip);
                    break;
            }
        }
        // Convert.ToInt32 orders the seats numerically and throws FormatException on a seat that
        // is not a number.
        List<PayslipSlot> result1 = payslips1.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> result2 = payslips2.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> result3 = payslips3.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        // Sections 1 to 3 select payCheckTab children 0 to 2 inside PopulatePaySlip.
        PopulatePaySlip(result1, 1);
        PopulatePaySlip(result2, 2);
        PopulatePaySlip(result3, 3);
    }
    void ClearPayslip(GameObject payslipContainer)
    {
        // Destroy is deferred to the end of the frame, so the old children still exist while the
        // new rows are added in the same frame.
        foreach (Transform child in payslipContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Rebuilds the result rows from resulthistory after clearing the old ones.
    /// </summary>
    void PrepareResultHistory()
    {
        ClearResultHistory(resultCont);
        PopulateResultHistory(resulthistory);
        
    }
    void ClearResultHistory(GameObject resultContainer)
    {
        // Removes every row under the result container's first grandchild; the removal takes
        // effect at the end of the frame.
        foreach (Transform child in resultContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Renders a copy of gameHistoryList made with ToList, so the loop does not run over the shared
    /// list itself.
    /// </summary>
    void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);
        GameController controller = GameController.Instance;
        List<History> historyList = controller.gameHistoryList.ToList();
        PopulateGameHistory(historyList);
    }
    void ClearGameHistory(GameObject gameHistoryContainer)
    {
        // Removes every row under the container's first grandchild; OnInfoPressed, DetailsPressed
        // and OnDestroy also call this on their own containers.
        foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Clears one pay slip section and stacks its rows downward. Each row's y is -(count × row
    /// height + count × 10), so 50-high rows sit at 0, -60 and -120. Rows are named by seat
    /// followed by "P".
    /// </summary>
    public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
    {
        int count = 0;
        GameObject payslipContainer = payCheckTab.transform.GetChild(section - 1).gameObject;
        ClearPayslip(payslipContainer);
        foreach (PayslipSlot slot in payslipSlots)
        {
            GameObject payslip = Instantiate(BetDetailsItem);
            payslip.transform.SetParent(payslipContainer.transform.GetChild(0).GetChild(0), false);
            payslip.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = slot.seat;
            payslip.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = slot.chip.ToString();
            payslip.transform.GetChild(2).GetComponent<Text>().text = slot.winPrize.ToString();
            payslip.name = slot.seat + "P";
            payslip.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            payslip.transform.localPosition = new Vector3(0, -(count * payslip.GetComponent<RectTransform>().sizeDelta.y + count * 10), 0);
            count++;
        }
    }

    /// <summary>
    /// Draws one row per history entry and accumulates the totals. Layout and the result text
    /// depend on the game type, and a game type not listed returns without drawing rows.
    /// </summary>
    private void PopulateGameHistory(List<History> gameHistoryList)
    {
        int count = 0;
        totalPlay = 0;
        totalWin = 0;
        totalEndpoint = 0;

        Vector2 rowSize = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50);


        Debug.Log("count: " + gameHistoryList.Count);
        // Height is 50 × (N + 10N) = 550N, so 4 entries make the content 2200 high; the rows
        // themselves are spaced by prefab height plus 10.
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(rowSize.x, rowSize.y * (gameHistoryList.Count + gameHistoryList.Count * 10));


        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        switch (UIManager.Instance.gameType)
        {

            // TRIPLE_CHANCE parents with worldPositionStays false and puts rows at x 50. The
            // GameS2W, GameJJ, GameJJ16C, GameJJ52C and RT1 branches keep world position and add a
            // -45 y offset at x 550 or 600, and DOUBLE_CHANCE uses x -10 and tints child 0 black.
            case UIManager.GameType.TRIPLE_CHANCE:
                foreach (History history in gameHistoryList)
                {
                    GameObject gameHistory = Instantiate(gameHistoryPrefab);
                    gameHistory.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
                   

                    Debug.Log(history.playedChips.ToString());
                    gameHistory.transform.Find("SNOTxt").GetComponent<Text>().text = (count + 1).ToString();
                    gameHistory.transform.Find("TicketIDTxt").GetChild(0).GetComponent<Text>().text = history.tickID.ToString();
                    gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = history.gameId.ToString();
                    gameHistory.transform.Find("BetTxt").GetChild(0).GetComponent<Text>().text = history.playedChips.ToString();
                    gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = history.winChips.ToString();
                    // Balance is played minus won, so 100 played and 40 won shows 60; these
                    // balances sum into totalEndpoint.
                    int balance = history.playedChips - history.winChips;
                    gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = balance.ToString();
                    gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = history.luckyNo;
                    gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = history.drawT;
                    gameHistory.transform.Find("TicketTimeTxt").GetChild(0).GetComponent<Text>().text = history.tickTime;
                    
                    totalPlay += history.playedChips;
                    totalWin += history.winChips;
                    totalEndpoint += balance;  
                    gameHistory.name = count + "H";                    
                    gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    gameHistory.transform.localPosition = new Vector3(50, -(count * gameHistory.GetComponent<RectTransform>().sizeDelta.y + count * 10), 0);
                    count++;
                }
                totalPlayTxt.text = totalPlay.ToString();
                totalWinTxt.text = totalWin.ToString();
                totalEndpointTxt.text = totalEndpoint.ToString();
                break;
            case UIManager.GameType.GameS2W:
                foreach (History history in gameHistoryList)
                {
                    GameObject gameHistory = Instantiate(gameHistoryPrefab);
                    gameHistory.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), true);
                    gameHistory.transform.Find("SNOTxt").GetComponent<Text>().text = (count + 1).ToString();
                    gameHistory.transform.Find("TicketIDTxt").GetChild(0).GetComponent<Text>().text = history.tickID.ToString();
                    gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = history.gameId.ToString();
                    gameHistory.transform.Find("BetTxt").GetChild(0).GetComponent<Text>().text = history.playedChips.ToString();
                    gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = history.winChips.ToString();
                    gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = history.luckyNo;
                    gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = history.drawT;
                    gameHistory.transform.Find("TicketTimeTxt").GetChild(0).GetComponent<Text>().text = history.tickTime;

                    int balance = history.playedChips - history.winChips;
                    gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = (balance).ToString();
                    totalPlay += history.playedChips;
                    totalWin += history.winChips;
                    totalEndpoint += balance;                    
                    gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    gameHistory.transform.localPosition = new Vector3(550, -(count * gameHistory.GetComponent<RectTransform>().sizeDelta.y + count * 10)-45, 0);
                    gameHistory.name = count + "H";
                    count++;
                }
                totalPlayTxt.text = totalPlay.ToString();
                totalWinTxt.text = totalWin.ToString();
                totalEndpointTxt.text = totalEndpoint.ToString();
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                foreach (History history in gameHistoryList)
                {
                    GameObject gameHistory = Instantiate(gameHistoryPrefab);
                    gameHistory.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
                    gameHistory.transform.GetChild(0).GetComponent<Image>().color = Color.black;
                    Debug.Log(history.playedChips.ToString());
                    gameHistory.transform.Find("SNOTxt").GetComponent<Text>().text = (count + 1).ToString();
                    gameHistory.transform.Find("TicketIDTxt").GetChild(0).GetComponent<Text>().text = history.tickID.ToString();
                    gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = history.gameId.ToString();
                    gameHistory.transform.Find("BetTxt").GetChild(0).GetComponent<Text>().text = history.playedChips.ToString();
                    gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = history.winChips.ToString();
                    gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = history.luckyNo;
                    gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = history.drawT;
                    gameHistory.transform.Find("TicketTimeTxt").GetChild(0).GetComponent<Text>().text = history.tickTime;
                    int balance = history.playedChips - history.winChips;
                    totalPlay += history.playedChips;
                    totalWin += history.winChips;
                    totalEndpoint += balance;
                    gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = (balance).ToString();
                    gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    gameHistory.transform.localPosition = new Vector3(-10, -(count * gameHistory.GetComponent<RectTransform>().sizeDelta.y + count * 10), 0);
                    gameHistory.name = count + "H";
                    count++;
                }
                totalPlayTxt.text = totalPlay.ToString();
                totalWinTxt.text = totalWin.ToString();
                totalEndpointTxt.text = totalEndpoint.ToString();
                break;
            case UIManager.GameType.GameJJ:
                foreach (History history in gameHistoryList)
                {
                    GameObject gameHistory = Instantiate(gameHistoryPrefab);
                    gameHistory.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), true);
                    
                    gameHistory.transform.Find("SNOTxt").GetComponent<Text>().text = (count + 1).ToString();
                    gameHistory.transform.Find("TicketIDTxt").GetChild(0).GetComponent<Text>().text = history.tickID.ToString();
                    gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = history.gameId.ToString();
                    // Card games show the decoded card instead of the raw number. The GameJJ,
                    // GameJJ16C, GameJJ52C and RT1 branches do not write totalEndpointTxt.
                    gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(history.luckyNo);
                    gameHistory.transform.Find("BetTxt").GetChild(0).GetComponent<Text>().text = history.playedChips.ToString();
                    gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = history.winChips.ToString();
                    int balance = history.playedChips - history.winChips;
                    gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = (balance).ToString();
                    gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = history.drawT;
                    gameHistory.transform.Find("TicketTimeTxt").GetChild(0).GetComponent<Text>().text = history.tickTime;
                    totalPlay += history.playedChips;
                    totalWin += history.winChips;
                    totalEndpoint += balance;  
                    gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    gameHistory.transform.localPosition = new Vector3(600, -(count * gameHistory.GetComponent<RectTransform>().sizeDelta.y + count * 10)-45, 0);
                    gameHistory.name = count + "H";
                    count++;
                }
                totalPlayTxt.text = totalPlay.ToString();
                totalWinTxt.text = totalWin.ToString();
                break;
            case UIManager.GameType.GameJJ16C:
                foreach (History history in gameHistoryList)
                {
                    GameObject gameHistory = Instantiate(gameHistoryPrefab);
                    gameHistory.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), true);
                    
                    gameHistory.transform.Find("SNOTxt").GetComponent<Text>().text = (count + 1).ToString();
                    gameHistory.transform.Find("TicketIDTxt").GetChild(0).GetComponent<Text>().text = history.tickID.ToString();
                    gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = history.gameId.ToString();
                    gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(history.luckyNo);
                    gameHistory.transform.Find("BetTxt").GetChild(0).GetComponent<Text>().text = history.playedChips.ToString();
                    gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = history.winChips.ToString();
                    int balance = history.playedChips - history.winChips;
                    gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = (balance).ToString();
                    gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = history.drawT;
                    gameHistory.transform.Find("TicketTimeTxt").GetChild(0).GetComponent<Text>().text = history.tickTime;
                    totalPlay += history.playedChips;
                    totalWin += history.winChips;
                    totalEndpoint += balance;  
                    gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    gameHistory.transform.localPosition = new Vector3(600, -(count * gameHistory.GetComponent<RectTransform>().sizeDelta.y + count * 10)-45, 0);
                    gameHistory.name = count + "H";
                    count++;
                }
                totalPlayTxt.text = totalPlay.ToString();
                totalWinTxt.text = totalWin.ToString();
                break;
            case UIManager.GameType.GameJJ52C:
                foreach (History history in gameHistoryList)
                {
                    GameObject gameHistory = Instantiate(gameHistoryPrefab);
                    gameHistory.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), true);
                    gameHistory.transform.Find("SNOTxt").GetComponent<Text>().text = (count + 1).ToString();
                    gameHistory.transform.Find("TicketIDTxt").GetChild(0).GetComponent<Text>().text = history.tickID.ToString();
                    gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = history.gameId.ToString();
                    gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = ResultProcess52CTxt(history.luckyNo);
                    gameHistory.transform.Find("BetTxt").GetChild(0).GetComponent<Text>().text = history.playedChips.ToString();
                    gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = history.winChips.ToString();
                    int balance = history.playedChips - history.winChips;
                    gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = balance.ToString();
                    gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = history.drawT;
                    gameHistory.transform.Find("TicketTimeTxt").GetChild(0).GetComponent<Text>().text = history.tickTime;
                    totalPlay += history.playedChips;
                    totalWin += history.winChips;
                    totalEndpoint += balance;  
                    gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    gameHistory.transform.localPosition = new Vector3(600, -(count * gameHistory.GetComponent<RectTransform>().sizeDelta.y + count * 10)-45, 0);
                    gameHistory.name = count + "H";
                    count++;
                }
                totalPlayTxt.text = totalPlay.ToString();
                totalWinTxt.text = totalWin.ToString();
                break;
            case UIManager.GameType.RT1:
                foreach (History history in gameHistoryList)
                {
                    GameObject gameHistory = Instantiate(gameHistoryPrefab);
                    gameHistory.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), true);
                    
                    gameHistory.transform.Find("SNOTxt").GetComponent<Text>().text = (count + 1).ToString();
                    gameHistory.transform.Find("TicketIDTxt").GetChild(0).GetComponent<Text>().text = history.tickID.ToString();
                    gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = history.gameId.ToString();
                    // For RT1 a result of "37" is displayed as "00"; any other value is shown
                    // unchanged.
                    gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = (history.luckyNo =="37"? "00" : history.luckyNo);
                    gameHistory.transform.Find("BetTxt").GetChild(0).GetComponent<Text>().text = history.playedChips.ToString();
                    gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = history.winChips.ToString();
                    int balance = history.playedChips - history.winChips;
                    totalPlay += history.playedChips;
                    totalWin += history.winChips;
                    totalEndpoint += balance;  
                    gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = history.drawT;
                    gameHistory.transform.Find("TicketTimeTxt").GetChild(0).GetComponent<Text>().text = history.tickTime;
                    gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = (balance).ToString();
                    gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    gameHistory.transform.localPosition = new Vector3(600, -(count * gameHistory.GetComponent<RectTransform>().sizeDelta.y + count * 10)-45 , 0);
                    gameHistory.name = count + "H";
                    count++;
                }
                // RT1 is the only branch that tolerates missing total texts.
                if (totalPlayTxt)
                    totalPlayTxt.text = totalPlay.ToString();
                if (totalWinTxt)
                    totalWinTxt.text = totalWin.ToString();
                break;
            default:
                return;
        }
    }
    /// <summary>
    /// Decodes a two-digit card code: the first digit is the rank and the second the suit. In
    /// GameJJ, "12" gives Q + D = "QD"; in GameJJ16C, "02" gives A + D = "AD". For other game types
    /// the rank is empty and only the suit letter is returned, and a code shorter than two
    /// characters makes Substring throw.
    /// </summary>
    string JJResultProcessTxt(string data)
    {
        string number = "";
        string suit = "";
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.GameJJ:

                switch (data.Substring(0, 1))
                {
                    case "0":
                        number = "J";
                        break;
                    case "1":
                        number = "Q";
                        break;
                    case "2":
                        number = "K";
                        break;
                }
                break;
            case UIManager.GameType.GameJJ16C:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        number = "A";
                        break;
                    case "1":
                        number = "J";
                        break;
                    case "2":
                        number = "Q";
                        break;
                    case "3":
                        number = "K";
                        break;
                }
                break;
        }
        switch (data.Substring(1, 1))
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }
        return number + suit;
    }
    /// <summary>
    /// Draws the result rows. The content is sized at 70 per row, while the rows are spaced by
    /// prefab height plus 10, and each label depends on the game type. The loading panel is hidden
    /// once every row is placed.
    /// </summary>
    private void PopulateResultHistory(List<ResultHistory> resultHis)
    {
        int count = 0;

        Vector2 rowSize = new Vector2(resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);

        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(rowSize.x, rowSize.y * resultHis.Count);

        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        foreach (ResultHistory his in resultHis)
        {
            GameObject resultPre = Instantiate(resultPrefab);
            resultPre.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);

           resultPre.transform.Find("time").GetChild(0).GetComponent<Text>().text = his.date;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.RT1:
                    // RT1 shows "37" as "00" and appends the bonus text, so "37" with "N" reads
                    // "00 - N".
                    resultPre.transform.Find("result").GetChild(0).GetComponent<Text>().text = (his.result == "37" ? "00" : his.result) + " - "+his.lucky;
                    break;
                case UIManager.GameType.TRIPLE_CHANCE:
                case UIManager.GameType.GameS2W:
                default:
                    resultPre.transform.Find("result").GetChild(0).GetComponent<Text>().text = his.result + " - "+his.lucky;
                    break;
                case UIManager.GameType.GameJJ:
                    resultPre.transform.Find("result").GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(his.result) + " - "+his.lucky;
                    break;
                case UIManager.GameType.DOUBLE_CHANCE:
                    resultPre.transform.Find("result").GetChild(0).GetComponent<Text>().text = his.result + " - " + his.lucky;
                        break;
                case UIManager.GameType.GameJJ16C:
                    // GameJJ16C and GameJJ52C show only the decoded card, without the bonus
                    // suffix.
                    resultPre.transform.Find("result").GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(his.result);
                    break;
                case UIManager.GameType.GameJJ52C:
                    resultPre.transform.Find("result").GetChild(0).GetComponent<Text>().text = ResultProcess52CTxt(his.result);
                    break;

            }
            
            resultPre.name = count + "R";
            resultPre.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            resultPre.transform.localPosition = new Vector3(0, -(count * resultPre.GetComponent<RectTransform>().sizeDelta.y + count * 10), 0);
            count++;
        }
        resultLoadingPanel.SetActive(false);

    }
    /// <summary>
    /// Sprite form of the two-digit card decoding: only a two-character code is decoded, and the
    /// sprite whose name equals rank plus suit, such as "QD", is returned. It returns null when no
    /// sprite has that name, and if several do, the last one wins.
    /// </summary>
    Sprite JJResultProcess(string data)
    {
        string number = "";
        string suit = "";
        Sprite card = null;
        if (data.Length == 2)
        {
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.GameJJ:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            number = "J";
                            break;
                        case "1":
                            number = "Q";
                            break;
                        case "2":
                            number = "K";
                            break;
                    }
                    break;
                case UIManager.GameType.GameJJ16C:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            number = "A";
                            break;
                        case "1":
                            number = "J";
                            break;
                        case "2":
                            number = "Q";
                            break;
                        case "3":
                            number = "K";
                            break;
                    }
                    break;
            }
          
            switch (data.Substring(1, 1))
            {
                case "0":
                    suit = "H";
                    break;
                case "1":
                    suit = "S";
                    break;
                case "2":
                    suit = "D";
                    break;
                case "3":
                    suit = "C";
                    break;
            }
            foreach (Sprite resultImage in resultImages)
            {
                if (resultImage.name == (number + suit))
                {
                    card = resultImage;
                }
            }
        }
        return card;
    }
    /// <summary>
    /// Decodes a 52-card code: the first digit is the suit, and the remaining one or two digits are
    /// a rank index from 0 (A) to 12 (K). For example, "210" gives suit D and index 10, which is J,
    /// so it looks for the sprite "DJ", and "09" looks for "H10". It returns null when no sprite
    /// has that name.
    /// </summary>
    Sprite ResultProcess52C(string data)
    {
        string number = "";
        string suit = "";
        Sprite card = null;
        // Both substrings are taken before the length check, so a code shorter than two characters
        // throws even though only three-character codes take the two-digit rank.
        string suitVal = data.Substring(0, 1);
        string numberVal = data.Substring(1, 1);
        if (data.Length == 3)
        {
            numberVal = data.Substring(1, 2);
        }
        switch (suitVal)
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }
        switch (numberVal)
        {
            case "0":
                number = "A";
                break;
            case "1":
                number = "2";
                break;
            case "2":
                number = "3";
                break;
            case "3":
                number = "4";
                break;
            case "4":
                number = "5";
                break;
            case "5":
                number = "6";
                break;
            case "6":
                number = "7";
                break;
            case "7":
                number = "8";
                break;
            case "8":
                number = "9";
                break;
            case "9":
                number = "10";
                break;
            case "10":
                number = "J";
                break;
            case "11":
                number = "Q";
                break;
            case "12":
                number = "K";
                break;
        }
        foreach (Sprite resultImage in resultImages)
        {
            if (resultImage.name == (suit + number))
            {
                card = resultImage;
            }
        }
        return card;
    }
    /// <summary>
    /// Text form of ResultProcess52C: it returns suit then rank, so "112" gives "SK". An unknown
    /// digit leaves its part empty.
    /// </summary>
    string ResultProcess52CTxt(string data)
    {
        string number = "";
        string suit = "";
         string suitVal = data.Substring(0, 1);
        string numberVal = data.Substring(1, 1);
        if (data.Length == 3)
        {
            numberVal = data.Substring(1, 2);
        }
        switch (suitVal)
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }
        switch (numberVal)
        {
            case "0":
                number = "A";
                break;
            case "1":
                number = "2";
                break;
            case "2":
                number = "3";
                break;
            case "3":
                number = "4";
                break;
            case "4":
                number = "5";
                break;
            case "5":
                number = "6";
                break;
            case "6":
                number = "7";
                break;
            case "7":
                number = "8";
                break;
            case "8":
                number = "9";
                break;
            case "9":
                number = "10";
                break;
            case "10":
                number = "J";
                break;
            case "11":
                number = "Q";
                break;
            case "12":
                number = "K";
                break;
        }
        return suit + number;
    }
    #endregion
    /// <summary>
    /// Clears the history rows when the panel is destroyed.
    /// </summary>
    void OnDestroy()
    {
        ClearGameHistory(gameHistoryCont);
    }
}
