/*
 * Holds the GameMode enum, which declares no values.
 */
namespace PritaLor
{
    public enum GameMode
    {
    }
}
