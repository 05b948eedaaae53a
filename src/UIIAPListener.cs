/*
 * Reports IAP purchase results: on success it shows a notice with the granted amounts, then
 * refreshes the coin label and, if assigned, the rage label from saved data. On failure it shows
 * an error notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIAPListener : MonoBehaviour {

    public UIInfoLabel windowInfo;
    public Text gameCashText;
    public Text gameRageText;

    void Start () {
        // Detached in OnDisable, so results stop arriving once this object is disabled.
        IAP.Instance.onPurchaseResult += OnPurchaseResult;
    }

    private void OnDisable() {
        IAP.Instance.onPurchaseResult -= OnPurchaseResult;
    }

    private void OnPurchaseResult(string productId, bool success, int coinCount, int rageCount) {
        if (success) {
            // Only the starter pack message mentions rage.
            if (productId == IAP.kProductStarterPack) {
                windowInfo.ShowInfo("Added +" + coinCount + " rads and +" + rageCount + " rage");
            } else {
                windowInfo.ShowInfo("Added +" + coinCount + " rads");
            }

            gameCashText.text = PersistentDataManager.Instance.coinCount.ToString();

            if (gameRageText != null) {
                gameRageText.text = PersistentDataManager.Instance.rageCount.ToString();
            }

        } else {
            windowInfo.ShowInfo("Something went wrong, ARRR...");
        }
    }
}
