/*
 * On contact with the base class's Player object, plays a sound, adds one stored rage charge,
 * refreshes and blinks the rage button, shows a notice, then destroys the pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RageBonusCollector : BonusCollector {

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject == Player) {
            SoundManager.Instance.Play("RageCollected");

            PersistentDataManager.Instance.rageCount++;
            m_PlayerColliderScript.UpdateRageButton();
            m_PlayerColliderScript.uiController.windowCollect.ShowInfo("+1 RAGE!");
            m_PlayerColliderScript.uiController.rageButton.gameObject.GetComponent<Animator>().Play("RageAdd_Blink");

            Destroy(gameObject);
        }
    }

}
