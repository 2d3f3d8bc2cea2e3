// The start's Joker prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject Joker()
    {
        return Prefab<GameJoker>("GameJJ");
    }
}
