using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box shown over every screen. Its close button hides it and tells whoever listens to
/// onClose.
/// </summary>
public class AlertDialog : MonoBehaviour
{
    public Text messageTxt;

    public event System.Action onClose;

    public void SetText(string message)
    {
        messageTxt.text = message;
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
        if (onClose != null)
        {
            onClose();
        }
    }
}
