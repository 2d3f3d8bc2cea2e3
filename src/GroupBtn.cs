/*
 * A component with a static RefreshInfoUI hook that has an empty body.
 */
using UnityEngine;

public class GroupBtn : MonoBehaviour
{

    public static void RefreshInfoUI()
    {

    }
}
