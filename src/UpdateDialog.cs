using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown by the Loader when the server asks for another client version.
/// </summary>
public class UpdateDialog : MonoBehaviour
{
    public Text messageTxt;

    public void Upgrade()
    {
        messageTxt.text = "A new version is available. Please update the game.";
    }

    public void OnClose()
    {
        Application.Quit();
    }
}
