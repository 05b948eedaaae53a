/*
 * Shop window used inside a level: every refresh also shows the coin balance and updates the
 * player's rage button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIngameShop : UIShopScreen {
    public Text coinsText;

    PlayerColliderScript player;

	// Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Godzilla").GetComponent<PlayerColliderScript>();
        // Selects the first tab before the first refresh.
        tabSelector.ChangeTab(0);
        UpdateUI();
    }
	
    public override void UpdateUI() {
        base.UpdateUI();
        coinsText.text = PersistentDataManager.Instance.coinCount.ToString();

        if(player != null)
            player.UpdateRageButton();
        else {
            Debug.LogError("Player not set in UIIngameShop");
        }
        
    }
}
