/*
 * Win window; it inherits every UIIngameEnd behaviour without any overrides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIngameWin : UIIngameEnd {
    
}
