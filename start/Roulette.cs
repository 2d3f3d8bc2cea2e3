// The start's Roulette prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject Roulette()
    {
        return Prefab<GameR>("GameR");
    }
}
