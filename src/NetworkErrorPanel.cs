/*
 * While enabled, shows the alert dialog with a connection message and quits the application when
 * that dialog closes; disabling unhooks the handler.
 */
using UnityEngine;
using Aptitude;

public class NetworkErrorPanel : MonoBehaviour {

	public AlertDialog alertDialog;

	void Start () {
	
	}

    private void OnEnable()
    {
        alertDialog.gameObject.SetActive(true);
        alertDialog.SetText("Unable to connect internet....");
        alertDialog.onClose += OnClose;
    }

    private void OnDisable()
    {
        alertDialog.onClose -= OnClose;
    }

    public void OnClose()
    {
		Application.Quit ();
    }
}
