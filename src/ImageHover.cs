/*
 * Swaps the Image sprite to highlightSprite while the pointer is over it and back to normalSprite
 * when it leaves or the object is enabled. A missing sprite leaves the image unchanged. A click
 * reports gameName and index through onClick.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ImageHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// Invoked with (gameName, index). With no subscriber, a click does nothing.
    /// </summary>
    public Action<string, int> onClick;
    public string gameName;
    public int index;
    public Sprite highlightSprite;
    public Sprite normalSprite;

    public void OnEnable()
    {
        if(normalSprite != null)
        {
            GetComponent<Image>().sprite = normalSprite;
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if(highlightSprite != null)
        {
            GetComponent<Image>().sprite = highlightSprite;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (normalSprite != null)
        {
            GetComponent<Image>().sprite = normalSprite;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke(gameName, index);
    }
}
