/*
 * Lets a button close the popup by deactivating its own GameObject.
 */
using UnityEngine;

public class Popup : MonoBehaviour {

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
