/*
 * Holds the game-wide enums for game, player, enemy, camera, panel and extra states, plus
 * AdventuresData, a struct that bundles one adventure's heading, description, target enemy types
 * with their kill counts, bonus and extra target. Controller.GetAdventuresData fills it per
 * adventure number, and callers read it only through the getter methods.
 */
using UnityEngine;

public static class Constants 
{
	public struct AdventuresData
	{
		string heading;
		string description;
		/// <summary>
		/// Parallel to killCount: entry i needs killCount[i] kills, as adventure 3 pairs {Chicken,
		/// Gazelle} with {1, 1}.
		/// </summary>
		EnemyType[] targetType;
		int[] killCount;
		int bonusValue;
		ExtraType extraType;
		int extraCount;
		/// <summary>
		/// Takes kill counts before target types, the reverse of the field order.
		/// </summary>
		public AdventuresData(string heading, string description,int[] killCount,int bonusValue,EnemyType[] targetType,ExtraType extraType,int extraCount)
		{
			this.heading = heading;
			this.description = description;
			this.killCount = killCount;
			this.bonusValue = bonusValue;
			this.targetType = targetType;
			this.extraType = extraType;
			this.extraCount = extraCount;
		}
		public string Heading()
		{
			return heading;
		}
		public string Description()
		{
			return description;
		}
		public int[] KillCount()
		{
			return killCount;
		}
		public int BonusValue()
		{
			return bonusValue;
		}
		public EnemyType[] TargetType()
		{
			return targetType;
		}
		public ExtraType Extra()
		{
			return extraType;
		}
		public int ExtraCount()
		{
			return extraCount;
		}
	}
	public enum GameState
	{
		kGameStateNotStarted,
		kGameStateStarted,
		kGameStatePaused,
		kGameStateEnded,
	}
	public enum PlayerState
	{
		kPlayerIdle,
		kPlayerWalking,
		kPlayerRunning,
		kPlayerJumpingUp,
		kPlayerJumpingDown,
		kPlayerAttacking,
		kPlayerTakingDamage,
		kPlayerDead,
	}
	public enum EnemyState
	{
		kEnemyFree,
		kEnemyIdle,
		kEnemyRunning,
		kEnemyDead,
		kEnemyChangingDirection,
		kEnemyAttacking,
	}
	public enum EnemyType
	{
		/// <summary>
		/// Value 0; Controller.GetTotalKills sums kill keys 1 to 9, which are Warthog through
		/// Tiger.
		/// </summary>
		kEnemyNone,
		kEnemyWarthog,
		kEnemySnake,
		kEnemyScorpion,
		kEnemyChicken,
		kEnemyElephant,
		kEnemyRhino,
		kEnemyGiraffe,
		kEnemyGazelle,
		kEnemyTiger,
	}
	public enum GameType
	{
		kGameTypeNormal,
		kGameTypeAdventures,
		kGameTypeBattles,
	}
	public enum CameraState
	{
		kCameraStarting,
		kCameraBack, 
		kCameraTop,
		kCameraRotating,
	}
	public enum AdventuresPanelType
	{
		kAdventuresPanelStart,
		kAdventuresPanelFailed,
		kAdventuresPanelCompleted,
	}
	public enum ExtraType
	{
		kExtraNone,
		kExtraTiger,
		kExtraBabyElephant,
		kExtraBabyRhino,
		kExtraCount,
	}
}
