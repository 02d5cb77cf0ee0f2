using UnityEngine;

/// <summary>
/// Persistent progress kept through KTPlayerPrefs plus per-session settings. Any key never written
/// reads back as 0 through GetValue, and the first-run and unlock logic depend on that.
/// </summary>
public static class Controller 
{
 	/// <summary>
 	/// These strings are the storage keys. Changing one orphans every value already saved under it.
 	/// </summary>
 	private static string strengthKey 			= "Sqwedas";
	private static string speedKey 				= "Spdddasdsadas";
	private static string staminaKey			= "St;sadlwpadoasp";
	private static string firstRunKey 			= "Frjasdksajdaskjkj";
	private static string killsKey 				= "Kkalsdklasdkasl";
	private static string currencyKey 			= "Mlksdlasksalklk";
	private static string totalCurrencyKey 		= "Tkasldasjdasj";
	private static string strengthUpgradePriceKey 	= "Spdasl;dsalksadkl";
	private static string speedUpgradePriceKey		= "St;dsalksadkl";
	private static string staminaUpgradePriceKey	= "Sm;dsalksadkl";
	private static string rainKey				= "Rkawldsak";
	private static string playerAttackKey		= "PAalsdkasldjsa";
	private static string dayTimeKey			= "dKTlwadjkasjaskjd";
	private static string levelKey				= "Llaskdladaslj";
	private static string combinationKey		= "CKsakdlaslx;;;;";
	private static string gamePlayCountKey		= "GPKaldlwl;llk";
	private static string rewardVideoKey		= "RVKlasdpqwell;;l;l";

	/// <summary>
	/// Both flags are read by AdManager: isProVersion stops interstitials, canPlayStartingAd allows
	/// one auto-shown ad per launch.
	/// </summary>
	public static bool isProVersion = false;
	public static bool canPlayStartingAd = true;
	public static int battleEnemyCount = 3;
	/// <summary>
	/// The adventure number.
	/// </summary>
	public static int adventureNumber = 0;
	/// <summary>
	/// The max adventures.
	/// </summary>
	public static int maxAdventures = 12;
	/// <summary>
	/// The strength increase value.
	/// </summary>
	private static int strengthIncreaseValue = 6;
	/// <summary>
	/// The speed increase value.
	/// </summary>
	private static int speedIncreaseValue = 2;
	/// <summary>
	/// The stamina increase value.
	/// </summary>
	private static int staminaIncreaseValue = 120;
	/// <summary>
	/// The strength starting value.
	/// </summary>
	private static int strengthStartingValue = 20;
	/// <summary>
	/// The speed starting value.
	/// </summary>
	private static int speedStartingValue = 30;
	/// <summary>
	/// The stamina starting value.
	/// </summary>
	private static int staminaStartingValue = 120;
	/// <summary>
	/// The upgrades starting price.
	/// </summary>
	private static int upgradesStartingPrice = 100;
	/// <summary>
	/// The should switch to upgrades.
	/// </summary>
	public static bool shouldSwitchToUpgrades = false;
	/// <summary>
	/// The is initialized.
	/// </summary>
	private static bool isInitialized = false;
	/// <summary>
	/// The type of the game.
	/// </summary>
	private static Constants.GameType gameType;
	/// <summary>
	/// The type of the battle.
	/// </summary>
	private static Constants.EnemyType battleType;
	
	/// <summary>
	/// The count is stored only; it is not read anywhere in this class.
	/// </summary>
	public static int GetGamePlayCount()
	{
		return GetValue(gamePlayCountKey);
	}
	/// <summary>
	/// Updates the game play count.
	/// </summary>
	public static void UpdateGamePlayCount()
	{
		SetValue(gamePlayCountKey,GetGamePlayCount()+1);
	}
	/// <summary>
	/// Updates the combination value.
	/// </summary>
	public static void UpdateCombinationValue()
	{
		// Cycles 0,1,2,0.
		int val = GetCombinationValue();
		val++;
		if(val > 2)
		{
			val = 0;
		}
		SetValue(combinationKey,val);
	}
	/// <summary>
	/// Gets the combination value.
	/// </summary>
	/// <returns>The combination value.</returns>
	public static int GetCombinationValue()
	{
		return GetValue(combinationKey);
	}
	/// <summary>
	/// Sets the type of the game.
	/// </summary>
	/// <param name="type">Type.</param>
	public static void SetGameType(Constants.GameType type)
	{
		gameType = type;
	}
	/// <summary>
	/// Gets the type of the game.
	/// </summary>
	/// <returns>The game type.</returns>
	public static Constants.GameType GetGameType()
	{
		return gameType;
	}
	/// <summary>
	/// Sets the type of the battle.
	/// </summary>
	/// <param name="type">Type.</param>
	public static void SetBattleType(Constants.EnemyType type)
	{
		battleType = type;
	}
	/// <summary>
	/// Gets the type of the battle.
	/// </summary>
	/// <returns>The battle type.</returns>
	public static Constants.EnemyType GetBattleType()
	{
		return battleType;
	}
	/// <summary>
	/// Gets the day time value.
	/// </summary>
	/// <returns>The day time value.</returns>
	public static int GetDayTimeValue()
	{
		return GetValue(dayTimeKey);
	}
	/// <summary>
	/// Sets the day time value.
	/// </summary>
	public static void SetDayTimeValue()
	{
		// Cycles 0 to 3, advancing once per call.
		int val = GetDayTimeValue();
		val++;
		if(val > 3)
		{
			val = 0;
		}
		SetValue(dayTimeKey,val);
	}
	/// <summary>
	/// Gets the type of the player attack.
	/// </summary>
	/// <returns>The player attack type.</returns>
	public static int GetPlayerAttackType()
	{
		return GetValue(playerAttackKey);
	}
	/// <summary>
	/// Sets the type of the player attack.
	/// </summary>
	public static void SetPlayerAttackType()
	{
		// Toggles between 0 and 1.
		int val = 0;
		if(GetValue(playerAttackKey) == 0)
		{
			val = 1;
		}
		SetValue(playerAttackKey,val);
	}
	public static int GetRainCount()
	{
		return GetValue(rainKey);
	}
	public static void SetRainCount()
	{
		SetValue(rainKey, GetValue(rainKey) + 1);
	}
	public static int GetRewardVideoValue()
	{
		return GetValue(rewardVideoKey);
	}
	public static void UpdateRewardVideoValue()
	{
		// Sequence 0, 100, 200, 400, 600, 800, 1000, then it stays at 1000. Values of 1000 or more
		// are stored unchanged.
		int val = GetRewardVideoValue();
		if(val == 0)
		{
			val = 100;
		}
		else if(val == 100)
		{
			val = 200;
		}
		else if(val < 1000)
		{
			val+=200;
		}
		SetValue(rewardVideoKey, val);
	}
	/// <summary>
	/// Gets the strength upgrade price.
	/// </summary>
	/// <returns>The strength upgrade price.</returns>
	public static int GetStrengthUpgradePrice()
	{
		return GetValue(strengthUpgradePriceKey);
	}
	/// <summary>
	/// Gets the speed upgrade price.
	/// </summary>
	/// <returns>The speed upgrade price.</returns>
	public static int GetSpeedUpgradePrice()
	{
		return GetValue(speedUpgradePriceKey);
	}
	/// <summary>
	/// Gets the stamina upgrade price.
	/// </summary>
	/// <returns>The stamina upgrade price.</returns>
	public static int GetStaminaUpgradePrice()
	{
		return GetValue(staminaUpgradePriceKey);
	}
	/// <summary>
	/// Gets the strength points.
	/// </summary>
	/// <returns>The strength points.</returns>
	public static int GetStrengthPoints()
	{
		// With starting 20 and step 6, raw strength 32 gives ((32-20)/6)+1 = 3 points; the result
		// is capped at 10.
		return GetPoints(GetStrength(),strengthIncreaseValue,strengthStartingValue);
	}
	/// <summary>
	/// Gets the speed points.
	/// </summary>
	/// <returns>The speed points.</returns>
	public static int GetSpeedPoints()
	{
		return GetPoints(GetSpeed(),speedIncreaseValue,speedStartingValue);
	}
	/// <summary>
	/// Gets the stamina points.
	/// </summary>
	/// <returns>The stamina points.</returns>
	public static int GetStaminaPoints()
	{
		return GetPoints(GetStamina(),staminaIncreaseValue,staminaStartingValue);
	}
	/// <summary>
	/// Updates the strength.
	/// </summary>
	public static void UpdateStrength()
	{
		// Each upgrade adds one step to the raw stat and then doubles that stat's price.
		SetStrength(strengthIncreaseValue + GetStrength());
		UpdateStrengthUpgradePrice();
	}
	/// <summary>
	/// Updates the speed.
	/// </summary>
	public static void UpdateSpeed()
	{
		SetSpeed(speedIncreaseValue + GetSpeed());
		UpdateSpeedUpgradePrice();
	}
	/// <summary>
	/// Updates the stamina.
	/// </summary>
	public static void UpdateStamina()
	{
		SetStamina(staminaIncreaseValue + GetStamina());
		UpdateStaminaUpgradePrice();
	}
	/// <summary>
	/// Updates the kills.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="units">Units.</param>
	public static void UpdateKills(int type, int units)
	{
		// The key is built from the base key, its hash, the type and the type's hash. GetKills
		// must build it the same way, or counts split across keys.
		string key = killsKey+killsKey.GetHashCode()+type+type.GetHashCode();
		SetValue(key, units + GetValue(key));
	}
	/// <summary>
	/// Sets the stars.
	/// </summary>
	/// <param name="level">Level.</param>
	/// <param name="stars">Stars.</param>
	public static void SetAventureStars(int level, int stars)
	{
		// Uses the same key shape as UnlockAdventure, IsAdventureUnlocked and GetLevelStars, so
		// one stored int holds both lock state and stars.
		string key = levelKey+levelKey.GetHashCode()+level+level.GetHashCode();
		SetValue(key,stars);
	}
	/// <summary>
	/// Unlocks the adventure.
	/// </summary>
	/// <param name="level">Level.</param>
	public static void UnlockAdventure(int level)
	{
		// Unlocking writes -1 only while the level still reads 0, so earned stars are never
		// overwritten. -1 means unlocked but with no stars yet.
		if(!IsAdventureUnlocked(level))
		{
			string key = levelKey+levelKey.GetHashCode()+level+level.GetHashCode();
			SetValue(key,-1);
		}
	}
	/// <summary>
	/// Determines whether this instance is adventure unlocked the specified level.
	/// </summary>
	/// <returns><c>true</c> if this instance is adventure unlocked the specified level; otherwise, <c>false</c>.</returns>
	/// <param name="level">Level.</param>
	public static bool IsAdventureUnlocked(int level)
	{
		string key = levelKey+levelKey.GetHashCode()+level+level.GetHashCode();
		int val = GetValue(key);
		// Level 1 is always unlocked even with nothing stored; for other levels 0 means locked.
		if(val == 0 && level != 1)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Gets the level stars.
	/// </summary>
	/// <returns>The level stars.</returns>
	/// <param name="level">Level.</param>
	public static int GetLevelStars(int level)
	{
		string key = levelKey+levelKey.GetHashCode()+level+level.GetHashCode();
		return GetValue(key);
	}
	/// <summary>
	/// Updates the currency.
	/// </summary>
	/// <param name="units">Units.</param>
	public static void UpdateCurrency(int units)
	{
		// Negative units (spending) lower the balance, but only positive units add to the lifetime
		// total.
		SetValue(currencyKey,units+GetCurrency());
		if(units > 0)
		{
			SetValue(totalCurrencyKey,units+GetTotalCurrency());
		}
	}
	/// <summary>
	/// Gets the total kills.
	/// </summary>
	/// <returns>The total kills.</returns>
	public static int GetTotalKills()
	{
		int val = 0;
		// Runs over type values 1 to 9, matching the enum after kEnemyNone. A new enemy type needs
		// this bound raised.
		for (int i = 1; i <= 9; i++) 
		{
			val += GetKills(i);
		}
		return val;
	}
	/// <summary>
	/// Gets the currency.
	/// </summary>
	/// <returns>The currency.</returns>
	public static int GetCurrency()
	{
		return GetValue(currencyKey);
	}
	/// <summary>
	/// Gets the total currency.
	/// </summary>
	/// <returns>The total currency.</returns>
	public static int GetTotalCurrency()
	{
		return GetValue(totalCurrencyKey);
	}
	/// <summary>
	/// Gets the kills.
	/// </summary>
	/// <returns>The kills.</returns>
	/// <param name="type">Type.</param>
	public static int GetKills(int type)
	{
		string key = killsKey+killsKey.GetHashCode()+type+type.GetHashCode();
		return GetValue(key);
	}
	/// <summary>
	/// Determines whether this instance is first run.
	/// </summary>
	/// <returns><c>true</c> if this instance is first run; otherwise, <c>false</c>.</returns>
	private static bool IsFirstRun()
	{
		// An empty or missing string marks the first run. The marker is written at once, so the
		// method returns true only on the first call ever.
		string firstRunKeyValue = KTPlayerPrefs.GetString(firstRunKey);
		if(firstRunKeyValue == null || firstRunKeyValue.Equals(string.Empty))
		{
			KTPlayerPrefs.SetString(firstRunKey,"asdlsdkasdsa");
			return true;
		}
		return false;
	}
	/// <summary>
	/// Updates the strength upgrade price.
	/// </summary>
	private static void UpdateStrengthUpgradePrice()
	{
		DoubleAmount(strengthUpgradePriceKey,GetStrengthUpgradePrice());
	}
	/// <summary>
	/// Updates the speed upgrade price.
	/// </summary>
	private static void UpdateSpeedUpgradePrice()
	{
		DoubleAmount(speedUpgradePriceKey,GetSpeedUpgradePrice());
	}
	/// <summary>
	/// Updates the stamina upgrade price.
	/// </summary>
	private static void UpdateStaminaUpgradePrice()
	{
		DoubleAmount(staminaUpgradePriceKey,GetStaminaUpgradePrice());
	}
	/// <summary>
	/// Gets the points.
	/// </summary>
	/// <returns>The points.</returns>
	/// <param name="currentValue">Current value.</param>
	/// <param name="increaseValue">Increase value.</param>
	/// <param name="startingValue">Starting value.</param>
	private static int GetPoints(int currentValue, int increaseValue, int startingValue)
	{
		// Converts a raw stat into a 1 to 10 display level. Stamina 360 with step 120 and start
		// 120 gives 3.
		int val = ((currentValue-startingValue)/increaseValue)+1;
		if(val > 10)
		{
			val = 10;
		}
		return val;
	}
	/// <summary>
	/// Doubles the amount.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="val">Value.</param>
	private static void DoubleAmount(string key, int val)
	{
		// A price of 0 means unset, so the first call stores 100. Later calls give 100, 200, 400
		// and so on, until the int overflows after many doublings.
		if(val == 0)
		{
			SetValue(key,upgradesStartingPrice);
		}
		else
		{
			SetValue(key,val*2);
		}
	}
	/// <summary>
	/// Sets the strength.
	/// </summary>
	/// <param name="units">Units.</param>
	private static void SetStrength(int units)
	{
		SetValue(strengthKey,units);
	}
	/// <summary>
	/// Sets the speed.
	/// </summary>
	/// <param name="units">Units.</param>
	private static void SetSpeed(int units)
	{	
		SetValue(speedKey,units);
	}
	/// <summary>
	/// Sets the stamina.
	/// </summary>
	/// <param name="units">Units.</param>
	private static void SetStamina(int units)
	{
		SetValue(staminaKey,units);
	}
	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="val">Value.</param>
	private static void SetValue(string key, int val)
	{
		KTPlayerPrefs.SetInt(key,val);
	}
	/// <summary>
	/// Gets the value.
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="key">Key.</param>
	private static int GetValue(string key)
	{
		return KTPlayerPrefs.GetInt(key);
	}
	/// <summary>
	/// Init this instance.
	/// </summary>
	public static void Init()
	{
		// Runs once per process. It also starts the ad SDK, so ads begin even on a repeat launch.
		if(!isInitialized)
		{
			isInitialized = true;
			AdManager.Init();
			if(IsFirstRun())
			{
				// First-run seed: reward value 100, base stats 20, 30 and 120, and every upgrade
				// price set to 100 by DoubleAmount from 0.
				UpdateRewardVideoValue();
				SetStrength(strengthStartingValue);
				SetSpeed(speedStartingValue);
				SetStamina(staminaStartingValue);
				UpdateSpeedUpgradePrice();
				UpdateStrengthUpgradePrice();
				UpdateStaminaUpgradePrice();
			}

		}
	}
	/// <summary>
	/// Gets the game time.
	/// </summary>
	/// <returns>The game time.</returns>
	public static int GetGameTime()
	{
		// Game time is the raw stamina value, starting at 120.
		return GetStamina();
	}
	/// <summary>
	/// Gets the strength.
	/// </summary>
	/// <returns>The strength.</returns>
	public static int GetStrength()
	{
		return GetValue(strengthKey);
	}
	/// <summary>
	/// Gets the speed.
	/// </summary>
	/// <returns>The speed.</returns>
	public static int GetSpeed()
	{
		return GetValue(speedKey);
	}
	/// <summary>
	/// Gets the stamina.
	/// </summary>
	/// <returns>The stamina.</returns>
	public static int GetStamina()
	{
		return GetValue(staminaKey);
	}
	/// <summary>
	/// Gets the adventures data.
	/// </summary>
	/// <returns>The adventures data.</returns>
	public static Constants.AdventuresData GetAdventuresData()
	{
		string heading = string.Empty;
		string description = string.Empty;
		// The defaults are one target of kEnemyNone with 0 kills, returned for any adventureNumber
		// outside 1 to 12.
		int[] killCount = new int[1]{0};
		int bonus = 0;
		int extraCount = 0;
		Constants.EnemyType[] targetTypes = new Constants.EnemyType[1]{Constants.EnemyType.kEnemyNone};
		Constants.ExtraType extraType = Constants.ExtraType.kExtraNone;
		
		switch(adventureNumber)
		{
			case 1:
				heading = "Snake Bite";
				description = "Kill 1 Snake";
				killCount[0] = 1;
				bonus = 200;
				targetTypes[0] = Constants.EnemyType.kEnemySnake;
				break;
			case 2:
				heading = "Chicken Hunt";
				description = "Kill 2 Chickens";
				killCount[0] = 2;
				bonus = 400;
				targetTypes[0] = Constants.EnemyType.kEnemyChicken;
				break;
			case 3:
				heading = "Chicken and Antelope";
				description = "Kill 1 Chicken and 1 Gazelle";
				// Adventure 3 is the only one with two targets, so both arrays are replaced to
				// keep their lengths equal.
				killCount = new int[2]{1,1};
				bonus = 400;
				targetTypes = new Constants.EnemyType[2]{Constants.EnemyType.kEnemyChicken,
					Constants.EnemyType.kEnemyGazelle};
				break;
			case 4:
				heading = "Find your Mate";
				description = "Find a Tiger";
				killCount[0] = 1;
				bonus = 400;
				targetTypes[0] = Constants.EnemyType.kEnemyTiger;
				extraType = Constants.ExtraType.kExtraTiger;
				break;
			case 5:
				heading = "Warthog";
				description = "Kill 2 Warthogs";
				killCount[0] = 2;
				bonus = 600;
				targetTypes[0] = Constants.EnemyType.kEnemyWarthog;
				break;
			case 6:
				heading = "Baby Elephant";
				description = "Kill a baby Elephant";
				killCount[0] = 1;
				bonus = 800;
				targetTypes[0] = Constants.EnemyType.kEnemyElephant;
				extraType = Constants.ExtraType.kExtraBabyElephant;
				break;
			case 7:
				heading = "Big Rhino";
				description = "Kill 1 Big Rhino";
				killCount[0] = 1;
				bonus = 800;
				targetTypes[0] = Constants.EnemyType.kEnemyRhino;
				break;
			case 8:
				heading = "Big Elephant";
				description = "Kill a Big Elephant";
				killCount[0] = 1;
				bonus = 800;
				targetTypes[0] = Constants.EnemyType.kEnemyElephant;
				break;
			case 9:
				heading = "Rhino Takedown";
				description = "Kill 2 Big Rhinos";
				killCount[0] = 2;
				bonus = 800;
				targetTypes[0] = Constants.EnemyType.kEnemyRhino;
				break;
			case 10:
				heading = "Tiger Takedown";
				description = "Kill 1 Tiger";
				killCount[0] = 1;
				bonus = 800;
				targetTypes[0] = Constants.EnemyType.kEnemyTiger;
				break;
			case 11:
				heading = "Dominance";
				description = "Kill 2 Tigers";
				killCount[0] = 2;
				// Adventures 11 and 12 give no bonus.
				bonus = 0;
				targetTypes[0] = Constants.EnemyType.kEnemyTiger;
				break;
			case 12:
				heading = "Kill 2 Elephants";
				description = "Kill 2 Elephants";
				killCount[0] = 2;
				bonus = 0;
				targetTypes[0] = Constants.EnemyType.kEnemyElephant;
				break;
		}
		return new Constants.AdventuresData(heading,description,killCount,bonus,targetTypes,extraType,extraCount);
	}
}
