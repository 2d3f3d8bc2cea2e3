using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card cell of the 52 Cards wheel: shows the card and the stake on it.
/// </summary>
public class WheelButton52C : MonoBehaviour
{
    public Image suiteImg;
    public Text valueTxt;
    public Image betChip;
}
