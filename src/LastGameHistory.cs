using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using System;

public class LastGameHistory : MonoBehaviour
{
    public Text timeTxt;
    public Text betAmtTxt;
    public Text winAmtTxt;
    public Text spinTxt;

    public void SetData(string time, int betAmt, int winAmt, string spin)
    {
        // The timestamp must match one of these patterns, with the literal CEST (summer) or CET
        // (winter) zone text; ParseExact throws for anything else.
        string[] pattern = { "ddd MMM dd HH:mm:ss CEST yyyy", "ddd MMM dd HH:mm:ss CET yyyy" };
        DateTime dt = DateTime.ParseExact(time, pattern, CultureInfo.InvariantCulture, DateTimeStyles.None);

        // Re-formatted as month-first for display; no time-zone conversion takes place.
        timeTxt.text = dt.ToString("MM/dd/yyyy HH:mm:ss");

        betAmtTxt.text = betAmt.ToString();
        winAmtTxt.text = winAmt.ToString();
        spinTxt.text = spin;
    }
    
    public void OnClose()
    {
        Destroy(gameObject);
    }
}
