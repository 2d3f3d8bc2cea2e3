/*
 * Gives a triple-panel tab header hover feedback: pointer enter shows the panel switch's
 * highlighted sprite and pointer exit restores its disabled sprite, but only while neither
 * isSelected nor isBet is set, flags that tripleNumberPanelSwitch.ChangeTabSprite maintains.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Tab : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [HideInInspector]
    public bool isSelected { get; set; }
    [HideInInspector]
    public bool isBet { get; set; }
    public tripleNumberPanelSwitch.TabState tabState;
    private Button button;
    private Sprite highlightSprite;
    private Sprite normalSprite;

    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        // Both sprites are read once from the nearest parent tripleNumberPanelSwitch, so the tab
        // must sit under one.
        highlightSprite = transform.GetComponentInParent<tripleNumberPanelSwitch>().highlightedSprite;
        normalSprite = transform.GetComponentInParent<tripleNumberPanelSwitch>().disableSprite;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isSelected && !isBet)
            button.image.sprite = highlightSprite;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isSelected && !isBet)
            button.image.sprite = normalSprite;
    }
}
