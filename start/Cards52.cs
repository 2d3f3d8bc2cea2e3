// The start's 52 Cards prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject Cards52()
    {
        return Prefab<Game52C>("Game52C");
    }
}
