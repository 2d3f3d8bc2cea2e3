// The start's Double Chance prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject DoubleChance()
    {
        return Prefab<GameDCPrint>("GameDC");
    }
}
