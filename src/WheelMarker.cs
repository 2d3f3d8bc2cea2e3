/*
 * Builds a hidden wheel-side chip under its object at start. ButtonConnecter finds the marker by
 * the "WP" name suffix and shows or hides this chip with the spot's total. Any ButtonConnecter on
 * the same object is disabled first.
 */
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

public class WheelMarker : MonoBehaviour
{
    public GameObject chip;
    // Start is called before the first frame update
    void Start()
    {
        if (GetComponent<ButtonConnecter>())
        {
            transform.GetComponent<ButtonConnecter>().enabled = false;
        }

        GameObject chipr = Instantiate(UIManager.Instance.game.GetComponent<GameR>().wheelBetChipPrefab, transform);
        chipr.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        chipr.transform.localPosition = new Vector3(0, 0, 0);
        chipr.name = gameObject.name + "C";
        chip = chipr;
        chipr.SetActive(false);
    }

    

}
