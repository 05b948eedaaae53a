/*
 * Lose window; all its behaviour comes from UIIngameEnd without overrides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIngameLose : UIIngameEnd {
    
}
