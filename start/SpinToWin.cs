// The start's Spin to Win prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject SpinToWin()
    {
        return Prefab<GameSpin>("GameS2W");
    }
}
