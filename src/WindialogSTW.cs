/*
 * Fills and toggles the win dialog: a normal view for plain wins and a power-spin view that shows
 * the base win, the total and a multiplier sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindialogSTW : MonoBehaviour
{
    [Header("Normal")]
    public Text winTxt;

    public GameObject winDialog1;

    [Space]
    [Header("PowerSPin")]
    public Text winAmout;

    public Text totalWinAmout;

    public GameObject winDialog2;

    public Image powerSpinImage;

    public Sprite[] powerSpinImages;

    public void SetWinData(string winChips, int powerSpin)
    {
        // For a multiplier, the base is integer division, e.g. "250" with powerSpin 3 shows 83.00
        // and a total of 250.00; "F" formatting adds the decimals, and non-numeric text makes
        // int.Parse throw.
        if (powerSpin > 1)
        {
            winDialog1.SetActive(false);
            winDialog2.SetActive(true);
            winAmout.text = ((int.Parse(winChips)) / powerSpin).ToString("F");
            totalWinAmout.text = (int.Parse(winChips)).ToString("F");
            // Only multipliers 2 to 5 have sprites; any other value above 1 keeps the previous
            // sprite.
            switch (powerSpin)
            {
                case 2:
                    powerSpinImage.sprite = powerSpinImages[0];
                    break;
                case 3:
                    powerSpinImage.sprite = powerSpinImages[1];
                    break;
                case 4:
                    powerSpinImage.sprite = powerSpinImages[2];
                    break;
                case 5:
                    powerSpinImage.sprite = powerSpinImages[3];
                    break;
            }
        }
        else
        {
            winDialog1.SetActive(true);
            winDialog2.SetActive(false);
            winTxt.text = (int.Parse(winChips)).ToString("F");
        }
    }

    public void DisableDia()
    {

        gameObject.SetActive(false);
        // The scale is reset to 1 on hiding, so the dialog opens at full size next time.
        Resize();

    }

    public void EnableDialog(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void Resize()
    {
        gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
}
