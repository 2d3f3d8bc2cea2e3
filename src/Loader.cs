/*
 * Checks the server's app version before the first scene loads. LoadALevel fetches a JSON body,
 * maps it to VersionObject and compares its M field with Application.version. A mismatch opens the
 * update dialog, while a match shows two half-second status texts and then loads the scene named
 * "wheel". A failed request opens the alert dialog and stops there.
 */
using System.Collections;
using SFSLitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;


public class Loader : MonoBehaviour
{
    AsyncOperation async;
    public Text txt;
    public UpdateDialog updateDialog;
    public AlertDialog alertDialog;
    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        alertDialog.gameObject.SetActive(false);
        updateDialog.gameObject.SetActive(false);
        StartCoroutine(LoadALevel("wheel"));
    }

    IEnumerator LoadALevel(string levelName)
    {
        string data = "";
        string url = "http://games.example/api/getVersion.php";
        Debug.Log("loading version url");
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return webRequest.SendWebRequest();

            // Waits until the download handler finishes, in case the body is not complete when the
            // request yields; a failed request has no body to wait for.
            while (string.IsNullOrEmpty(webRequest.error) && !webRequest.downloadHandler.isDone)
            {
                yield return null;
            }

            // Any transport or HTTP error ends up here and leaves data empty.
            if (webRequest.isDone && string.IsNullOrEmpty(webRequest.error))
            {
                data = webRequest.downloadHandler.text;
            }
            else
            {
                alertDialog.gameObject.SetActive(true);
                alertDialog.SetText("Error Connecting to server");
                Debug.Log("Error Connecting to server");
            }
        }

        // Stops without loading when the request failed or the body was empty.
        if (string.IsNullOrEmpty(data))
        {
            yield break;
        }

        VersionObject ver = JsonMapper.ToObject<VersionObject>(data);

        Debug.Log(data);
        // Any difference, not only an older client, leads to the update dialog.
        if (ver.M != Application.version)
        {
            updateDialog.gameObject.SetActive (true);
            updateDialog.Upgrade();
        }
        else
        {                
            txt.text = "Connecting...";
            yield return new WaitForSeconds(0.5f);
            txt.text = "Loading...";
            yield return new WaitForSeconds(0.5f);
            async = SceneManager.LoadSceneAsync(levelName);
            yield return async;
        }
    }

    void Update()
    {
    }
}

/// <summary>
/// JsonMapper fills these properties by name from the JSON keys; only M is read here.
/// </summary>
public class VersionObject
{
    public string P { get; set; }
    public string D { get; set; }
    public string M { get; set; }
}
