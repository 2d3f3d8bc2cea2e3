/*
 * Lets other code hide this GameObject by calling OnStop.
 */
using UnityEngine;

public class Blink : MonoBehaviour
{
    public void OnStop()
    {
        gameObject.SetActive(false);
    }
}
