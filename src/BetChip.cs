/*
 * Chip badge placed on a bet spot. At start it takes its second child as an undo button, wires the
 * button and hides it. ShowUndo reveals the button and schedules HideUndo to hide it again five
 * seconds later.
 */
using Aptitude;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BetChip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [HideInInspector]
    public Button undo;
    public bool seat;

    /// <summary>
    /// Name of the spot that created this chip, set by ButtonConnecter when it builds the chip.
    /// </summary>
    public string seatNo;



    // Use this for initialization
    void Start()
    {

        undo = transform.GetChild(1).GetComponent<Button>();
        undo.onClick.AddListener(Undo);
        undo.gameObject.SetActive(false);
    }

    private void Undo()
    {
        GameObject g= GameObject.Find(seatNo);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void ShowUndo()
    {
        if (undo)
        {
            undo.gameObject.SetActive(true);
        }
        Invoke("HideUndo", 5f);
    }

    private void HideUndo()
    {
        undo.gameObject.SetActive(false);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
