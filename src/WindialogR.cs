/*
 * Writes a given win amount string into the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindialogR : MonoBehaviour
{
    public Text winTxt;
    public void SetWinAmount(string winAmount)
    {
        winTxt.text = winAmount;
    }
}
