/*
 * Holds the instruction panel's background and text and publishes the latest awakened instance
 * statically.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionPanel : MonoBehaviour {


    public Image BG;

    public Text Txt;

    public static InstructionPanel instance { get; set; }

    void Awake()
    {
        instance = this;
    }
}
