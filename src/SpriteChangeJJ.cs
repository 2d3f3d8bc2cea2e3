/*
 * Switches an Image between its animation and a stored sprite. PlayAnimation enables the Animator,
 * and seven seconds later SpriteChange turns it off and restores currentSprite, which Start sets
 * to UIManager's normal sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteChangeJJ : MonoBehaviour
{
    public Sprite currentSprite;

    void Start()
    {
        GetComponent<Animator>().enabled = false;
        currentSprite = UIManager.Instance.normalSprite;
        GetComponent<Image>().sprite = currentSprite;
    }

    public void SpriteChange()
    {
        GetComponent<Animator>().enabled = false;
        GetComponent<Image>().sprite = currentSprite;
    }

    public void PlayAnimation()
    {
        GetComponent<Animator>().enabled = true;
        Invoke("SpriteChange", 7f);
    }
}
