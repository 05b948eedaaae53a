/*
 * Serializable per-level flags, unlocked and freeplay.
 */
using System;

[Serializable]
public struct PersistentLevelData
{
    public bool unlocked;
    public bool freeplay;
}
