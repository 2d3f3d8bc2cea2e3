/*
 * Lets a chip button pick the current bet chip and mark itself with a highlight that depends on
 * the game type. Start ties the Button's click to SelectChip. SelectChip stores the chip value in
 * GameController.curChip, clears the selected flag and scale on the other chip buttons, and moves
 * the highlight onto this one. Update then keeps UIManager's chipHighlight on the selected button
 * in the three JJ game types. The pointer and Down/Up handlers scale the button to show presses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Aptitude;

public class HoverButton : HandCursorButton, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Chip value handed to SelectChip by the click listener and stored as GameController.curChip.
    /// </summary>
    public int chips;
    /// <summary>
    /// Set true by SelectChip and cleared on the other buttons by the next selection. OnPointerExit
    /// keeps a selected button's scale, and Update moves the JJ highlight only for a selected
    /// button.
    /// </summary>
    public bool selected { get; set; }
    // Start is called before the first frame update
    void Start()
    {
        // The lambda reads chips when the click happens, so a value assigned after Start is still
        // the one used.
        GetComponent<Button>().onClick.AddListener(() => { SelectChip(chips); });
    }
    private void Update()
    {
        // In the JJ types, the highlight's localPosition is copied to the selected button every
        // frame. Copying local coordinates only lines the two up when they share the same parent
        // space.
        switch (UIManager.Instance.gameType)
        {
            // The empty GameJJ label falls through to the shared body for GameJJ16C and GameJJ52C.
            case UIManager.GameType.GameJJ:

            case UIManager.GameType.GameJJ16C:
            case UIManager.GameType.GameJJ52C:
                if (selected)
                {
                    UIManager.Instance.chipHighlight.localPosition = this.transform.localPosition;
                }
                break;
            default:
                break;
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
    }
    public void Down()
    {
        // Down shrinks the button to 95% as a pressed look, and Up puts it back to full size.
        transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
    }
    public void Up()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        // A selected button keeps whatever scale SelectChip gave it when the pointer leaves.
        if (!selected)
            transform.localScale = new Vector3(1f, 1f, 1f);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Shrinks to 0.95, the same as Down.
        transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
    }
    void SelectChip(int chip)
    {
        // Each handled branch below sets its own final scale. For a game type with no case, the
        // button stays at 0.95 and nothing else changes.
        transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.GameJJ:
            case UIManager.GameType.GameJJ16C:
            case UIManager.GameType.GameJJ52C:
                {
                    // Picking a chip leaves remove mode. The REMOVE button is turned on only when
                    // seatBetDict already holds at least one bet.
                    UIManager.Instance.RemoveMode = false;
                    if (GameController.Instance.seatBetDict.Count > 0)
                    {
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, true);
                    }
                    AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS_JJ);
                    // Goes through every sibling, this one included. Each child is reset to scale
                    // 1, and those with a HoverButton are unselected, so only this button ends up
                    // selected.
                    int count = this.transform.parent.childCount;
                    for (int i = 0; i < count; i++)
                    {
                        this.transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
                        if (this.transform.parent.GetChild(i).gameObject.GetComponent<HoverButton>())
                        {
                            this.transform.parent.GetChild(i).gameObject.GetComponent<HoverButton>().selected = false;
                        }
                    }

                    GameController.Instance.curChip = chip;
                    transform.localScale = new Vector3(1f, 1f, 1f);
                    UIManager.Instance.chipHighlight.gameObject.SetActive(true);
                    // Uses world position here, while Update copies localPosition.
                    UIManager.Instance.chipHighlight.position = this.transform.position;
                    selected = true;
                    break;
                }
            // Same steps as JJ, but remove mode and the highlight belong to the Game component,
            // and the chosen chip grows to 1.2.
            case UIManager.GameType.TRIPLE_CHANCE:
                {
                    UIManager.Instance.game.GetComponent<Game>().RemoveMode = false;
                    if (GameController.Instance.seatBetDict.Count > 0)
                    {
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, true);
                    }
                    AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS_TC);

                    int count = this.transform.parent.childCount;
                    for (int i = 0; i < count; i++)
                    {
                        this.transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
                        if (this.transform.parent.GetChild(i).gameObject.GetComponent<HoverButton>())
                        {
                            this.transform.parent.GetChild(i).gameObject.GetComponent<HoverButton>().selected = false;
                        }
                    }

                    GameController.Instance.curChip = chip;
                    transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    UIManager.Instance.game.GetComponent<Game>().chipHighLight.SetActive(true);
                    UIManager.Instance.game.GetComponent<Game>().chipHighLight.transform.position = this.transform.position;
                    selected = true;
                    break;
                }
            // Uses UIManager.RemoveMode as JJ does, with the highlight taken from GameDCPrint, and
            // the chosen chip stays at scale 1.
            case UIManager.GameType.DOUBLE_CHANCE:
                {
                    UIManager.Instance.RemoveMode = false;
                    if (GameController.Instance.seatBetDict.Count > 0)
                    {
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, true);
                    }
                    AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS_DC);
                    int count = this.transform.parent.childCount;
                    for (int i = 0; i < count; i++)
                    {
                        this.transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
                        if (this.transform.parent.GetChild(i).gameObject.GetComponent<HoverButton>())
                        {
                            this.transform.parent.GetChild(i).gameObject.GetComponent<HoverButton>().selected = false;
                        }
                    }

                    GameController.Instance.curChip = chip;
                    transform.localScale = new Vector3(1f, 1f, 1f);

                    UIManager.Instance.game.GetComponent<GameDCPrint>().chipHighLight.SetActive(true);
                    UIManager.Instance.game.GetComponent<GameDCPrint>().chipHighLight.transform.position = this.transform.position;
                    selected = true;
                    break;
                }
            // Remove mode and the highlight come from GameSpin, and the chosen chip grows to 1.1.
            case UIManager.GameType.GameS2W:
                {
                    UIManager.Instance.game.GetComponent<GameSpin>().RemoveMode = false;
                    if (GameController.Instance.seatBetDict.Count > 0)
                    {
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, true);
                    }
                    AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS_SW);
                    int count = this.transform.parent.childCount;
                    for (int i = 0; i < count; i++)
                    {
                        this.transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
                        if (this.transform.parent.GetChild(i).gameObject.GetComponent<HoverButton>())
                        {
                            this.transform.parent.GetChild(i).gameObject.GetComponent<HoverButton>().selected = false;
                        }
                    }

                    GameController.Instance.curChip = chip;
                    transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                    UIManager.Instance.game.GetComponent<GameSpin>().chipHighLight.SetActive(true);
                    UIManager.Instance.game.GetComponent<GameSpin>().chipHighLight.transform.position = this.transform.position;
                    selected = true;
                    break;
                }
            case UIManager.GameType.RT1:
                {
                    // RT1 clears the buttons listed in UIManager.selectedChip, not the siblings.
                    // This branch does not touch the REMOVE button.
                    for (int i = 0; i < UIManager.Instance.selectedChip.Length; i++)
                    {
                        UIManager.Instance.selectedChip[i].transform.localScale = new Vector3(1f, 1f, 1f);
                        UIManager.Instance.selectedChip[i].transform.GetComponent<HoverButton>().selected = false;
                    }
                    AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS_RT);
                    // Reads the chips field, not the chip parameter. These match when the call
                    // comes from the Start listener.
                    GameController.Instance.curChip = chips;
                    // GameR places the highlight itself, given this button's transform.
                    UIManager.Instance.game.GetComponent<GameR>().SetChipHighLightPos(transform);
                    UIManager.Instance.RemoveMode = false;
                    UIManager.Instance.game.GetComponent<GameR>().chipHightLight.gameObject.SetActive(true);
                    selected = true;
                    break;
                }
        }
    }
}
