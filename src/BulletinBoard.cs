/*
 * Scrolls a ticker text across the screen and fills it from a JSON message fetched each time the
 * component is enabled. OnEnable restarts the tween and starts Download. Download adds a random
 * query parameter to the URL and passes a successful response to ProcessJson. ProcessJson stores
 * the text and the active flag. Enable shows or hides the board through CanvasGroup alpha, and
 * shows it only while the last downloaded flag was true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The shape of the downloaded JSON. JsonUtility maps fields by name, so the keys must be message
/// and active.
/// </summary>
[Serializable]
public class Message
{
    public string message;
    public bool active;
}

public class BulletinBoard : MonoBehaviour
{
    public Text text;
    [HideInInspector]
    public bool active = false;
    public string url;
    // Start is called before the first frame update
    void Start()
    {

    }

    IEnumerator Download()
    {
        WWW www = new WWW(URLAntiCacheRandomizer(url));

        yield return www;

        if (www.error == null)
        {
            ProcessJson(www.text);
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }

    private void OnEnable()
    {
        LeanTween.cancel(this.text.gameObject);

        var screenSize = new Vector2(Screen.width, Screen.height);

        // Places the text just past the right edge: half the screen width plus half the text
        // width. For example, a screen 800 wide and text 400 wide give x = 400 + 200 = 600.
        var x = screenSize.x / 2 + this.text.GetComponent<RectTransform>().sizeDelta.x / 2;
        this.text.gameObject.transform.localPosition = new Vector3(x, this.text.gameObject.transform.localPosition.y, this.text.gameObject.transform.localPosition.z);

        // Moves the text to the matching point past the left edge over 35 seconds. A loop count of
        // -1 makes it jump back to the start forever.
        LeanTween.moveLocalX(this.text.gameObject, -(screenSize.x / 2 + this.text.GetComponent<RectTransform>().sizeDelta.x), 35)
                 .setOnComplete(() => {

                 }).setLoopClamp(-1).setLoopCount(-1);
        // The tween keeps running during the download, so the old text scrolls until ProcessJson
        // replaces it.
        StartCoroutine(Download());
    }

    private void OnDisable()
    {
        LeanTween.cancel(this.text.gameObject);
    }

    void ProcessJson(string jsonString)
    {
        Message message = JsonUtility.FromJson<Message>(jsonString);
        active = message.active;

        text.text = message.message;

        // When the flag is false, the board is hidden and later Enable(true) calls stay hidden
        // until a download sets the flag back to true.
        if (!active)
        {
            Enable(false);
            return;
        }

        Enable(true);
    }

    public void Enable(bool enable)
    {
        if (enable)
        {
            if (active)
            {
                GetComponent<CanvasGroup>().alpha = 1;
            }
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    public string URLAntiCacheRandomizer(string url)
    {
        string part = "";

        // Range's integer upper bound is exclusive, so each part is a seven-digit number from
        // 1000000 to 7999999, and the appended value has fourteen digits.
        part += UnityEngine.Random.Range(1000000, 8000000).ToString();
        part += UnityEngine.Random.Range(1000000, 8000000).ToString();

        return url + "?p=" + part;
    }
}
