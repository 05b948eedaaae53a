/*
 * Shop window that shows store prices and bundle visibility when opened, starts real-money
 * purchases through IAP and sells rage for coins from saved data. UpdateUI refreshes that state
 * and then raises onShopOperation for subscribed screens; subclasses extend it. Every purchase
 * method first hides the window, which also restores game time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopScreen : UIBaseWindow {
    public delegate void OnShopOperation();
    public OnShopOperation onShopOperation;

    public UIWindowNoCoins windowNoCoins;
    public UIInfoLabel windowInfo;

    public UITabSelectorWidget tabSelector;

    public GameObject starterBundle;

    public GameObject buttonCashLeft;
    public GameObject buttonCashRight;

    // InApp item controls
    public Text priceStarter;
    public Text price500;
    public Text price2000;
    public Text price5000;

    /// <summary>
    /// Prices and bundle state are refreshed before the base Show pauses time and activates the
    /// window.
    /// </summary>
    public override void Show() {
        UpdateInAppState();
        base.Show();
    }

    private void UpdateInAppState() {
        
        // For each label, an empty price string leaves the existing text in place, and unassigned
        // labels are skipped.
        if(priceStarter != null) {
            string starterPrice = IAP.Instance.GetProductLocalizedPriceString(IAP.kProductStarterPack);
            if(starterPrice != string.Empty) {
                priceStarter.text = starterPrice;
            }
        }

        if (price500 != null) {
            string Gold500 = IAP.Instance.GetProductLocalizedPriceString(IAP.kProductGold500);
            if (Gold500 != string.Empty) {
                price500.text = Gold500;
            }
        }

        if (price2000 != null) {
            string Gold2000 = IAP.Instance.GetProductLocalizedPriceString(IAP.kProductGold2000);
            if (Gold2000 != string.Empty) {
                price2000.text = Gold2000;
            }
        }

        if (price5000 != null) {
            string Gold5000 = IAP.Instance.GetProductLocalizedPriceString(IAP.kProductGold5000);
            if (Gold5000 != string.Empty) {
                price5000.text = Gold5000;
            }
        }

        // Once the starter pack is bought, the bundle and both side cash buttons are hidden;
        // otherwise all three are shown.
        if (PersistentDataManager.Instance.starterPackPurchased) {
            starterBundle.SetActive(false);
            buttonCashLeft.SetActive(false);
            buttonCashRight.SetActive(false);
        } else {
            starterBundle.SetActive(true);
            buttonCashLeft.SetActive(true);
            buttonCashRight.SetActive(true);
        }

    }

    public virtual void UpdateUI() {
        UpdateInAppState();
       
        if(onShopOperation != null)
            onShopOperation.Invoke();
    }
    
    public void BuyStarterPack() {
        Hide();
        IAP.Instance.BuyStarterPack();
        UpdateInAppState();
        UpdateUI();
    }

    public void Buy500Rads() {
        Hide();
        IAP.Instance.Buy500Gold();
        UpdateUI();
    }

    public void Buy2000Rads() {
        Hide();
        IAP.Instance.Buy2000Gold();
        UpdateUI();
    }

    public void Buy5000Rads() {
        Hide();
        IAP.Instance.Buy5000Gold();
        UpdateUI();
    }

    void BuyRage(int coinCost, int rageCount) {
        Hide();

        // Coins are taken only if the balance covers the cost: with 600 coins, Buy5Rage leaves 100
        // and adds 5 rage, while 400 coins opens the no-coins window instead.
        if (PersistentDataManager.Instance.coinCount >= coinCost) {
            PersistentDataManager.Instance.coinCount -= coinCost;
            PersistentDataManager.Instance.rageCount += rageCount;

            PersistentDataManager.Instance.Save();

            windowInfo.ShowInfo("Added +" + rageCount + " rage");

            UpdateUI();
        } else {
            windowNoCoins.Init();
        }
    }

    /// <summary>
    /// Larger bundles cost less per rage: 100, 95 and 80 coins each.
    /// </summary>
    public void Buy5Rage() {
        BuyRage(500, 5);
    }

    public void Buy20Rage() {
        BuyRage(1900, 20);
    }

    public void Buy50Rage() {
        BuyRage(4000, 50);
    }

    /// <summary>
    /// Adds 5000 coins directly, saves and refreshes listeners, with no purchase or check.
    /// </summary>
    public void Cheat5000Rads() {
        PersistentDataManager.Instance.coinCount += 5000;
        PersistentDataManager.Instance.Save();
        UpdateUI();
    }
}
