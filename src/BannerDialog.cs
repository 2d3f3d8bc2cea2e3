/*
 * Hides two banner buttons when the dialog starts, and shows them again when it is closed, also
 * hiding the dialog itself.
 */
using UnityEngine;

public class BannerDialog : MonoBehaviour
{
    public GameObject bannerTCBtn;
    public GameObject bannerTezBtn;
    // Start is called before the first frame update
    void Start()
    {
        bannerTCBtn.SetActive(false);
        bannerTezBtn.SetActive(false);
    }

    public void OnCloseDialog()
    {
        gameObject.SetActive(false);
        bannerTCBtn.SetActive(true);
        bannerTezBtn.SetActive(true);
    }
}
