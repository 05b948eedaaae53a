/*
 * Holds one static isFreePlay flag, false by default, which keeps its value across scene loads.
 */
using UnityEngine;

public static class LevelDataClass
{
    public static bool isFreePlay = false;
}
