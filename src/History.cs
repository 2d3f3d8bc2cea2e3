/*
 * Plain serializable records for one game ticket: its result, its bets and their prizes. Bets hold
 * a single seat's stake. GroupBets add the group the stake came through. History bundles a
 * ticket's totals, draw info and three lists of Bets plus the group bets.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A draw result with its date and lucky value.
/// </summary>
[Serializable]
public class ResultHistory
{
    public string date;
    public string result;
    public string lucky;

    public ResultHistory(string date, string result, string luck)
    {
        this.date = date;
        this.result = result;
        lucky = luck;
    }
}

/// <summary>
/// One seat's chips and the prize won on it.
/// </summary>
[Serializable]
public class Bets
{
    public string seatNo;
    public int chips;
    public double prize;

    public Bets(string seatN, int chips, double pri)
    {
        seatNo = seatN;
        this.chips = chips;
        prize = pri;
    }
}

[Serializable]
public class GroupBets
{
    public string groupID;
    public string seatNo;
    public int chips;
    public double prize;

    public GroupBets(string grpID, string seatN, int chips, double pri)
    {
        groupID = grpID;
        seatNo = seatN;
        this.chips = chips;
        prize = pri;
    }
}

/// <summary>
/// One ticket in a player's history, with played and won chip totals.
/// </summary>
[Serializable]
public class History
{
    public int playedChips;
    public int winChips;
    public string gameId;
    public int tickID;
    public string luckyNo;
    public string tickTime;
    public string drawT;
    public int bonusSpinVal;
    public string gameName;
    public string deviceType;
    public double stockzPoint;
    public bool cancelled;
    public bool claimed;
    public List<Bets> BetS = new List<Bets>();
    public List<Bets> BetD = new List<Bets>();
    public List<Bets> BetT = new List<Bets>();
    public List<GroupBets> groupBets = new List<GroupBets>();

    /// <summary>
    /// Leaves gameName, deviceType, stockzPoint, cancelled and claimed at their defaults.
    /// </summary>
    public History(int played, int winChips, string gameID, int bonus, string lucky, List<Bets> betS, List<Bets> betD, List<Bets> betT, List<GroupBets> groupB, int tID, string tTime, string dTime)
    {
        playedChips = played;
        this.winChips = winChips;
        gameId = gameID;
        bonusSpinVal = bonus;
        luckyNo = lucky;
        // The given lists replace the initialised empty ones, so a null argument leaves the field
        // null.
        BetS = betS;
        BetD = betD;
        BetT = betT;
        groupBets = groupB;
        tickID = tID;
        tickTime = tTime;
        drawT = dTime;
    }

    /// <summary>
    /// Fills every field, including the claimed and cancelled flags and the point value.
    /// </summary>
    public History(string game, string device, string gId, int playedChips, int winChips, bool claim, int ticketID, List<Bets> betS, List<Bets> betD, List<Bets> betT, string LNum, int powerS, string drawTime, string tickTime, bool cancelled, double stockez, List<GroupBets> gB)
    {
        groupBets = gB;
        stockzPoint = stockez;
        gameName = game;
        deviceType = device;
        this.cancelled = cancelled;
        this.tickTime = tickTime;
        gameId = gId;
        this.playedChips = playedChips;
        this.winChips = winChips;
        claimed = claim;
        tickID = ticketID;
        BetS = betS;
        BetD = betD;
        BetT = betT;
        luckyNo = LNum;
        bonusSpinVal = powerS;
        drawT = drawTime;
    }
}
