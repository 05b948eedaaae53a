/*
 * Pause window that inherits all UIIngameEnd behaviour without changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIngamePause : UIIngameEnd {
    
}
