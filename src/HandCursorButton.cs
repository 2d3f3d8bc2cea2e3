/*
 * Receives pointer enter and exit events on a UI element, but each handler body is empty, so
 * hovering changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class HandCursorButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Vector2 hotSpot;

    void Start()
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
