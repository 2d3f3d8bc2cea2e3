using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-section tray of the chance games: the stake in play on each section while betting and the
/// section's win after a result. Section numbers start at 1; the arrays hold one entry per section.
/// </summary>
public class ButtonControl : MonoBehaviour
{
    public GameObject[] trays;
    public Text[] inplayTxt;
    public Text[] winTxt;

    public void Inplay(int section, int curbet, bool enable)
    {
        inplayTxt[section - 1].text = curbet.ToString();
        trays[section - 1].SetActive(enable);
    }

    public void UpdateWinText(int section, string bet)
    {
        winTxt[section - 1].text = bet;
        trays[section - 1].SetActive(true);
    }

    public void ResetInplayBets()
    {
        foreach (Text txt in inplayTxt)
        {
            txt.text = "0";
        }
        foreach (Text txt in winTxt)
        {
            txt.text = "";
        }
    }

    public void CloseActiveTrays()
    {
        foreach (GameObject tray in trays)
        {
            tray.SetActive(false);
        }
    }
}
