using UnityEngine;

/// <summary>
/// The menu scene: the main panel and the adventures, upgrades, kills and battles menus, the
/// upgrades bought with coins, the rewarded video, and the start of each kind of game.
/// </summary>
public class Menu : MonoBehaviour 
{
	public GameObject mainPanel;
	public GameObject adventuresMenu;
	public GameObject upgradesMenu;
	public GameObject killsMenu;
	public GameObject battlesMenu;
	public GameObject upgradesPopup;
	/// <summary>
	/// The level buttons, in level order.
	/// </summary>
	public UIButton[] levelButtons;
	public UILabel coinsLabel;
	public UILabel strengthPointsLabel;
	public UILabel strengthPriceLabel;
	public UILabel speedPointsLabel;
	public UILabel speedPriceLabel;
	public UILabel staminaPointsLabel;
	public UILabel staminaPriceLabel;
	/// <summary>
	/// The kills of each animal, in the order of Constants.EnemyType from 1 to 9.
	/// </summary>
	public UILabel[] killsLabels;
	public UILabel totalKillsLabel;
	public UILabel totalCoinsLabel;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		Controller.Init();
		UpdateCoins();
		// Coming back from the game's upgrades button.
		if(Controller.shouldSwitchToUpgrades)
		{
			ShowUpgradesMenu(true);
		}
	}
	/// <summary>
	/// Updates the coins.
	/// </summary>
	void UpdateCoins()
	{
		coinsLabel.text = Controller.GetCurrency().ToString();
	}
	/// <summary>
	/// Shows the menu in place of the main panel, or the main panel in place of the menu.
	/// </summary>
	/// <param name="menu">Menu.</param>
	/// <param name="show">If set to <c>true</c> show.</param>
	void ShowMenu(GameObject menu, bool show)
	{
		menu.SetActive(show);
		mainPanel.SetActive(!show);
	}
	/// <summary>
	/// Shows the adventures menu; only the unlocked levels can be clicked.
	/// </summary>
	public void ShowAdventuresMenu()
	{
		for (int i = 0; i < levelButtons.Length; i++) 
		{
			levelButtons[i].isEnabled = Controller.IsAdventureUnlocked(i+1);
		}
		ShowMenu(adventuresMenu,true);
	}
	public void HideAdventuresMenu()
	{
		ShowMenu(adventuresMenu,false);
	}
	/// <summary>
	/// Shows the upgrades menu.
	/// </summary>
	/// <param name="isFromGame">If set to <c>true</c>, the game's upgrades button asked for it; the flag is cleared.</param>
	public void ShowUpgradesMenu(bool isFromGame)
	{
		if(isFromGame)
		{
			Controller.shouldSwitchToUpgrades = false;
		}
		UpdateUpgrades();
		ShowMenu(upgradesMenu,true);
	}
	public void HideUpgradesMenu()
	{
		ShowMenu(upgradesMenu,false);
	}
	/// <summary>
	/// Updates the points, prices and coins of the upgrades menu.
	/// </summary>
	void UpdateUpgrades()
	{
		strengthPointsLabel.text = Controller.GetStrengthPoints().ToString();
		strengthPriceLabel.text = Controller.GetStrengthUpgradePrice().ToString();
		speedPointsLabel.text = Controller.GetSpeedPoints().ToString();
		speedPriceLabel.text = Controller.GetSpeedUpgradePrice().ToString();
		staminaPointsLabel.text = Controller.GetStaminaPoints().ToString();
		staminaPriceLabel.text = Controller.GetStaminaUpgradePrice().ToString();
		UpdateCoins();
	}
	/// <summary>
	/// Shows the kills menu.
	/// </summary>
	public void ShowKillsMenu()
	{
		for (int i = 0; i < killsLabels.Length; i++) 
		{
			killsLabels[i].text = Controller.GetKills(i+1).ToString();
		}
		totalKillsLabel.text = Controller.GetTotalKills().ToString();
		totalCoinsLabel.text = Controller.GetTotalCurrency().ToString();
		ShowMenu(killsMenu,true);
	}
	public void HideKillsMenu()
	{
		ShowMenu(killsMenu,false);
	}
	public void ShowBattlesMenu()
	{
		ShowMenu(battlesMenu,true);
	}
	public void HideBattlesMenu()
	{
		ShowMenu(battlesMenu,false);
	}
	/// <summary>
	/// Pays the price when the coins reach it; otherwise shows the upgrades popup.
	/// </summary>
	/// <returns><c>true</c>, if paid, <c>false</c> otherwise.</returns>
	/// <param name="price">Price.</param>
	bool Pay(int price)
	{
		if(Controller.GetCurrency() < price)
		{
			upgradesPopup.SetActive(true);
			return false;
		}
		Controller.UpdateCurrency(-price);
		return true;
	}
	public void UpgradeStength()
	{
		if(Pay(Controller.GetStrengthUpgradePrice()))
		{
			Controller.UpdateStrength();
			UpdateUpgrades();
		}
	}
	public void UpgradeSpeed()
	{
		if(Pay(Controller.GetSpeedUpgradePrice()))
		{
			Controller.UpdateSpeed();
			UpdateUpgrades();
		}
	}
	public void UpgradeStamina()
	{
		if(Pay(Controller.GetStaminaUpgradePrice()))
		{
			Controller.UpdateStamina();
			UpdateUpgrades();
		}
	}
	public void HideUpgradesPopup()
	{
		upgradesPopup.SetActive(false);
	}
	/// <summary>
	/// Starts the wild play.
	/// </summary>
	public void StartWildPlay()
	{
		Controller.SetGameType(Constants.GameType.kGameTypeNormal);
		Application.LoadLevel("Game");
	}
	/// <summary>
	/// Loads the adventure, when it is unlocked; level 0 never is.
	/// </summary>
	/// <param name="level">Level.</param>
	public void LoadAdventure(int level)
	{
		if(Controller.IsAdventureUnlocked(level))
		{
			Controller.adventureNumber = level;
			Controller.SetGameType(Constants.GameType.kGameTypeAdventures);
			Application.LoadLevel("Game");
		}
	}
	/// <summary>
	/// Starts the battle against the type.
	/// </summary>
	/// <param name="type">Type.</param>
	public void StartBattle(Constants.EnemyType type)
	{
		Controller.SetGameType(Constants.GameType.kGameTypeBattles);
		Controller.SetBattleType(type);
		Application.LoadLevel("Game");
	}
	/// <summary>
	/// Shows the rewarded video; the coins come when it has been watched to the end.
	/// </summary>
	public void ShowRewardedVideo()
	{
		if(AdManager.IsRewardedVideoAvailable())
		{
			AdManager.RegisterRewardVideoCompletion(RewardedVideoCompleted);
			AdManager.ShowRewardedVideo();
		}
	}
	/// <summary>
	/// Pays the reward value, then raises it for the next video.
	/// </summary>
	void RewardedVideoCompleted()
	{
		Controller.UpdateCurrency(Controller.GetRewardVideoValue());
		Controller.UpdateRewardVideoValue();
		UpdateCoins();
	}
}
