/*
 * Builds a player's points report for a date range. OnReportPressed or OnViewReultPresed request
 * it with the username and two date values, loadData waits for the download and parses the JSON
 * totals, and PopulateReport computes the derived figures and writes everything into the text
 * fields. reportViewBtn is disabled while a request runs and comes back when loadData ends.
 * GameSummaryC is a serializable record of one ticket with its bet lists, and Sort orders bet
 * lists by numeric seat.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Aptitude;
using Sfs2X.Entities.Data;
using SFSLitJson;
using System.Collections.Generic;
using System;

[System.Serializable]
public class GameSummaryC
{
    public string gameName;
    public string deviceType;
    public int playedChips;
    public int winChips;
    public bool claimed;
    public int ticketId;
    public string gameId;
    public string luckyNo;
    public int bonusSpinVal;
    public string DrawTime;
    public string ticketTime;
    public bool cancelled;
    public double stockzPoint;

    public List<Bets> BetS=new List<Bets>();
    public List<Bets> BetD=new List<Bets>();
    public List<Bets> BetT=new List<Bets>();


    /// <summary>
    /// Copies every argument into its field; the three bet lists take the passed references,
    /// replacing the empty lists created by the initializers.
    /// </summary>
    public GameSummaryC(string game,string device,string gId, int playedChips, int winChips, bool claim, int ticketID,List<Bets> betS,List<Bets> betD,List<Bets>betT,string LNum,int powerS,string drawTime,string tickTime,bool cancelled, double stockez)
    {
        this.stockzPoint = stockez;
        this.gameName = game;
        this.deviceType = device;
        this.cancelled = cancelled;
        this.ticketTime = tickTime;
        this.gameId = gId;
        this.playedChips = playedChips;
        this.winChips = winChips;
        this.claimed = claim;
        this.ticketId = ticketID;
        this.BetS = betS;
        this.BetD = betD;
        this.BetT = betT;
        this.luckyNo = LNum;
        this.bonusSpinVal = powerS;
        this.DrawTime = drawTime;
    }

}
public class Report : MonoBehaviour
{
    [Header("Calenders")]
    public CalendarController gameHistory0;
    public CalendarController gameHistory1;

    [Space]
    public Button reportViewBtn;
    string data;

    double playTotal;
    double wonTotal;
    double endPTotal;
    double totalClaim;
    double totalUnclaim;
    double totalNtpPer;

    public Text date;
    public Text userName;
    public Text bet;
    public Text win;
    public Text endPoint;
    public Text commi;
    public Text claim;
    public Text unclaim;
    public Text ntp;
    public Text ntpPer;
    public Text fromDate;
    public Text toDate;


    public string dateF;
    public string dateT;
    double commiTotal;
    double totalNtp;
    public List<GameSummaryC> gameSummary = new List<GameSummaryC>();
    string reportData;

    public void OnReportPressed(bool View)
    {
        reportViewBtn.interactable = false;
        gameObject.SetActive(true);
        gameSummary.Clear();
        UIManager.Instance.infoPanel.GetComponent<InfoPanel>().reportBtn.interactable = false;
          string url = "http://reports.example/api/";
         // Without View, both bounds default to today's date at midnight as milliseconds since the
         // Unix epoch, formatted with no decimals; with View they come from the two calendars.
         System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        System.TimeSpan timeSpan = new DateTime(DateTime.Now.Year,DateTime.Now.Month, DateTime.Now.Day)-epochStart;
        string dateV = timeSpan.TotalMilliseconds.ToString("####");
        string dateV2= timeSpan.TotalMilliseconds.ToString("####");
        if (View)
        {

            dateV = gameHistory0.date;
            dateV2 = gameHistory1.date;
        }
        Debug.Log(dateV + " " + dateV2);
        WWW reportInfo = new WWW(url + "playerGames.php?username=" + Aptitude.GameController.Instance.userName+ "&fromDate=" + dateV+ "&toDate=" + dateV2);
        StartCoroutine(loadData(reportInfo));
         
    }
    string jsonData(WWW url)
    {
        if (url.isDone)
            return url.text;
        else
            return "not loaded";
    }

   

    IEnumerator loadData(WWW url)
    {
        // Polls once per frame until the download completes, so jsonData sees a finished request
        // here.
        while (!url.isDone)
        {
            yield return null;
        }
        data = jsonData(url);
        Debug.Log(url.url);

        try
        {
            JsonData fromUrl = JsonMapper.ToObject(data);
            // Each total is read as an int; a missing key or non-integer value throws, the error
            // is logged, and the report button is re-enabled without updating the fields.
            double playC = (int)fromUrl["playedChips"];
            double winC = (int)fromUrl["winChips"];

            double claimedC = (int)fromUrl["claimedChips"];
            double unclaimedC = (int)fromUrl["unClaimedChips"];
            double commC = (int)fromUrl["stokezPoints"];
            double ntpC = (int)fromUrl["ntp"];

            PopulateReport(playC, winC, claimedC, unclaimedC, commC, ntpC);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            UIManager.Instance.infoPanel.GetComponent<InfoPanel>().reportBtn.interactable = true;
        }
        // The view button comes back whether parsing succeeded or not.
        reportViewBtn.interactable = true;
    }
   
    /// <summary>
    /// Maps indices 0 to 3 to fixed room codes; any other index yields an empty string.
    /// </summary>
    string GameRoomName(int index)
    {
        string s = "";
        switch (index)
        {
            case 0:
                s = "TC1";
                break;
            case 1:
                s = "DC1";
                break;
            case 2:
                s = "STW1";
                break;
            case 3:
                s = "JJ1";
                break;

        }
        return s;
    }

    IEnumerator loadDataGH()
    {
      
        yield return null;

    }

    /// <summary>
    /// endPTotal is played minus claimed, and totalNtpPer is ntp as a percent of played; e.g.
    /// played 200, claimed 150 and ntp 10 give 50.00 and 5.00. With nothing played, the percent is
    /// 0 rather than a division by zero. Values are shown fixed-point with the culture's default
    /// number of decimals.
    /// </summary>
    void PopulateReport(double playC, double winC, double claimedC, double unclaimedC, double commC, double ntpC)
    {
        playTotal = playC;
        wonTotal = winC;
        endPTotal = 0;
        commiTotal = commC;
        totalClaim = claimedC;
        totalUnclaim = unclaimedC;
        totalNtp = ntpC;
        totalNtpPer = 0;

        GameController game = GameController.Instance;

        endPTotal = playTotal - totalClaim;
        totalNtpPer = playTotal != 0 ? totalNtp * 100 / playTotal : 0;
        userName.text = game.userName;
        fromDate.text = gameHistory0.dateM;
        toDate.text = gameHistory1.dateM;
        bet.text = playTotal.ToString("F");
        win.text = wonTotal.ToString("F");
        endPoint.text = endPTotal.ToString("F");
        commi.text = commiTotal.ToString("F");
        claim.text = totalClaim.ToString("F");
        unclaim.text = totalUnclaim.ToString("F");
        ntp.text = totalNtp.ToString("F");
        ntpPer.text = totalNtpPer.ToString("F");

        UIManager.Instance.infoPanel.GetComponent<InfoPanel>().reportBtn.interactable = true;
    }

    public void OnViewReultPresed()
    {
        reportViewBtn.interactable = false;
       
        string url = "http://reports.example/api/";

        // Hides the first child of each calendar, then uses the calendars' selected dates as the
        // bounds.
        gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
        gameHistory1.transform.GetChild(0).gameObject.SetActive(false);
        string dateV = gameHistory0.date;
        string dateV2 = gameHistory1.date;
       
        WWW reportInfo = new WWW(url + "playerGames.php?username=" + Aptitude.GameController.Instance.userName+ "&fromDate=" + dateV+ "&toDate=" + dateV2);
        StartCoroutine(loadData(reportInfo));

    }

    /// <summary>
    /// Bubble sort in place by seat number parsed as an integer, ascending, returning the same
    /// list. Each pass moves the largest remaining seat to the end, e.g. seats 10, 2, 7 end as 2,
    /// 7, 10.
    /// </summary>
    public List<Bets> Sort(List<Bets> obj)
    {
        int i, j;
        Bets temp;
        for (i = 1; i <= (obj.Count); i++)
        {
            for (j = 0; j < (obj.Count - i); j++)
            {
                if (ParseInt(obj[j].seatNo) > ParseInt(obj[j + 1].seatNo)) ////For descending order use <
                {
                    temp = obj[j];
                    obj[j] = obj[j + 1];
                    obj[j + 1] = temp;
                }
            }
        }
        return obj;
    }

    /// <summary>
    /// Returns 0 when the text is not a whole number, so such seats sort as seat 0.
    /// </summary>
    int ParseInt(string data)
    {
        int num;
        int.TryParse(data, out num);

        return num;
    }


}
