/*
 * Drives a slider and label. SetProgress only stores a value, which Update copies to the slider
 * every frame, so changes appear on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericLoader : MonoBehaviour
{
    public Slider slider;
    public float progress;
    public Text loadingTxt;

    // Update is called once per frame
    void Update()
    {
        slider.value = progress;
    }

    public void UpdateText(string data)
    {
        loadingTxt.text = data;
    }

    public void SetProgress(float progress)
    {
        this.progress = progress;
    }
}
