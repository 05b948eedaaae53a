/*
 * Base for bonus pickups: on Start it finds the Godzilla-tagged object and caches its
 * PlayerColliderScript.
 */
using UnityEngine;

public class BonusCollector : MonoBehaviour
{
    protected GameObject Player;
    protected PlayerColliderScript m_PlayerColliderScript;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Godzilla");
        m_PlayerColliderScript = Player.GetComponent<PlayerColliderScript>();
    }
}
