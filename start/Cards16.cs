// The start's 16 Cards prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject Cards16()
    {
        return Prefab<Game16C>("Game16C");
    }
}
