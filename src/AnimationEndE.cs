/*
 * Hides its own game object when an animation calls it.
 */
using UnityEngine;

public class AnimationEndE : MonoBehaviour {

    public void DisableObject () 
    {
        gameObject.SetActive(false);
    }
}
