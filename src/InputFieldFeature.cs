/*
 * Sets a round bullet as the input field's masking character.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldFeature : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<InputField>().asteriskChar = '•';
    }
}
