using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Win popup with the total win and the win of each section; an empty value leaves its label
/// blank.
/// </summary>
public class WinDialog : MonoBehaviour
{
    public Text totalWinTxt;
    public Text singleWinTxt;
    public Text doubleWinTxt;
    public Text tripleWinTxt;

    public void SetWinData(string total, string single, string dbl, string triple)
    {
        totalWinTxt.text = total;
        singleWinTxt.text = single;
        doubleWinTxt.text = dbl;
        tripleWinTxt.text = triple;
    }

    public void EnableDialog(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
