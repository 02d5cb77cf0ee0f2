using UnityEngine;

public class MenuClickHandler : MonoBehaviour 
{
    /// <summary>
    /// The menu.
    /// </summary>
	public Menu menu;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	
	}
    /// <summary>
    /// Wilds the play clicked.
    /// </summary>
	public void WildPlayClicked()
	{
		menu.StartWildPlay();
	}
    /// <summary>
    /// Adventureses the clicked.
    /// </summary>
	public void AdventuresClicked()
	{
		menu.ShowAdventuresMenu();
	}
    /// <summary>
    /// Upgradeses the clicked.
    /// </summary>
	public void UpgradesClicked()
	{
		menu.ShowUpgradesMenu(false);
	}
    /// <summary>
    /// Killses the clicked.
    /// </summary>
	public void KillsClicked()
	{
		menu.ShowKillsMenu();
	}
    /// <summary>
    /// Battleses the clicked.
    /// </summary>
    public void BattlesClicked()
    {
        menu.ShowBattlesMenu();
    }
    /// <summary>
    /// Battleses the back clicked.
    /// </summary>
    public void BattlesBackClicked()
    {
        menu.HideBattlesMenu();
    }
    /// <summary>
    /// Killses the back clicked.
    /// </summary>
	public void KillsBackClicked()
	{
		menu.HideKillsMenu();
	}
    /// <summary>
    /// Adventureses the back clicked.
    /// </summary>
	public void AdventuresBackClicked()
	{
		menu.HideAdventuresMenu();
	}
    /// <summary>
    /// Upgradeses the back clicked.
    /// </summary>
	public void UpgradesBackClicked()
	{
		menu.HideUpgradesMenu();
	}
    /// <summary>
    /// Strengths the upgrade clicked.
    /// </summary>
	public void StrengthUpgradeClicked()
	{
		menu.UpgradeStength();
	}
    /// <summary>
    /// Speeds the upgrade clicked.
    /// </summary>
	public void SpeedUpgradeClicked()
	{
		menu.UpgradeSpeed();
	}
    /// <summary>
    /// Staminas the upgrade clicked.
    /// </summary>
	public void StaminaUpgradeClicked()
	{
		menu.UpgradeStamina();
	}
    /// <summary>
    /// Levels the button clicked.
    /// </summary>
	public void LevelButtonClicked()
	{
		// The level number comes from the trailing digits of the clicked button's name. A
		// 14-character name yields two digits, any other length one. A name ending "10" that is
		// not 14 long gives 0.
		string levelName = UIButton.current.name;
		int levelNumber = 0;
		string levelStr = string.Empty;
		if(levelName.Length == 14)
		{
			levelStr = levelName.Substring(levelName.Length-2,2);
		}
		else 
		{
			levelStr = levelName.Substring(levelName.Length-1,1);
		}
		// The TryParse result is ignored, so text that is not a number loads adventure 0.
		int.TryParse(levelStr,out levelNumber);
		menu.LoadAdventure(levelNumber);
	}
    /// <summary>
    /// Battles the1 clicked.
    /// </summary>
    public void Battle1Clicked()
    {
        // Each battle button maps to one fixed enemy type.
        menu.StartBattle(Constants.EnemyType.kEnemyWarthog);
    }
    /// <summary>
    /// Battles the2 clicked.
    /// </summary>
    public void Battle2Clicked()
    {
        menu.StartBattle(Constants.EnemyType.kEnemySnake);
    }
    /// <summary>
    /// Battles the3 clicked.
    /// </summary>
    public void Battle3Clicked()
    {
        menu.StartBattle(Constants.EnemyType.kEnemyScorpion);
    }
    /// <summary>
    /// Battles the4 clicked.
    /// </summary>
    public void Battle4Clicked()
    {
        menu.StartBattle(Constants.EnemyType.kEnemyElephant);
    }
    /// <summary>
    /// Battles the5 clicked.
    /// </summary>
    public void Battle5Clicked()
    {
        menu.StartBattle(Constants.EnemyType.kEnemyRhino);
    }
    /// <summary>
    /// Battles the6 clicked.
    /// </summary>
    public void Battle6Clicked()
    {
        menu.StartBattle(Constants.EnemyType.kEnemyTiger);
    }
    /// <summary>
    /// Upgradeses the popup clicked.
    /// </summary>
	public void UpgradesPopupClicked()
	{
		menu.HideUpgradesPopup();
	}
	public void ShowRewardedVideo()
	{
		menu.ShowRewardedVideo();
	}
}
