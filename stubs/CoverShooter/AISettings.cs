// Replaces the Cover Shooter package's AIState, AISituation and AI settings with the members that
// AIController calls. The defaults agree with the comments in AIController.
using UnityEngine;

namespace CoverShooter
{
	public enum AIState
	{
		none,
		approach,
		retreat,
		takeCover,
		reloadInCover,
		fireInCover,
		hideInCover
	}

	/// <summary>What the AI knows of the fight when it plans.</summary>
	public struct AISituation
	{
		public Vector3 CurrentPosition;
		public Vector3 TargetPosition;
		public Vector3 EnemyPosition;
		public Cover CurrentCover;
		public Cover TargetCover;
		public bool IsNewCover;
		public bool IsTargetCoverGood;
		public bool CanSeeFromTargetPosition;
		public bool IsGunReady;
		public bool IsRetreating;
		public bool IsEnemyInCover;
		public int BurstCount;
	}

	public struct AIBehaviourSettings
	{
		public bool CanFire;
		public bool OnlyFireWhenSeen;
		public bool IsFightingUsingCovers;
		public bool IsApproachingUsingCovers;
		public bool IsRetreatingUsingCovers;

		public static AIBehaviourSettings Default()
		{
			return new AIBehaviourSettings { CanFire = true, IsFightingUsingCovers = true, IsApproachingUsingCovers = true, IsRetreatingUsingCovers = true };
		}
	}

	/// <summary>A radius that grows from Near at 0m to Far at FarDistance and beyond.</summary>
	public struct AITargetRadius
	{
		public float Near;
		public float Far;
		public float FarDistance;

		public float Get(float distance)
		{
			return Mathf.Lerp(Near, Far, distance / FarDistance);
		}
	}

	public struct AIFightingSettings
	{
		public float ReactionTime;
		public int WeaponToUse;
		public float MinHealth;
		public float ReloadFraction;
		public AITargetRadius TargetRadius;

		public static AIFightingSettings Default()
		{
			return new AIFightingSettings { ReactionTime = 0.5f, WeaponToUse = 1, MinHealth = 25f, ReloadFraction = 0.3f, TargetRadius = new AITargetRadius { Near = 0.1f, Far = 0.5f, FarDistance = 20f } };
		}
	}

	public struct AICharacterDistanceSettings
	{
		public float MinEnemy;
		public float MaxApproach;
		public float MaxWalkingFight;
		public float MinRetreat;
		public float MinPassing;
		public float MinFriend;

		public static AICharacterDistanceSettings Default()
		{
			return new AICharacterDistanceSettings { MinEnemy = 3f, MaxApproach = 6f, MaxWalkingFight = 10f, MinRetreat = 15f, MinPassing = 3f, MinFriend = 2f };
		}
	}

	public struct AICoverSettings
	{
		public float MaxDistance;
		public float MinCoverToEnemyDistance;
		public float MinSwitchDistance;
		public float MaxSwitchDistance;
		public float MaxTallAngle;
		public float MaxLowAngle;

		public static AICoverSettings Default()
		{
			return new AICoverSettings { MaxDistance = 10f, MinCoverToEnemyDistance = 3f, MinSwitchDistance = 2f, MaxSwitchDistance = 10f, MaxTallAngle = 60f, MaxLowAngle = 80f };
		}
	}

	public struct AIViewSettings
	{
		public float SightDistance;
		public float NoticeDistance;
		public float FieldOfView;
		public float CommunicationDistance;

		public static AIViewSettings Default()
		{
			return new AIViewSettings { SightDistance = 30f, NoticeDistance = 4f, FieldOfView = 120f, CommunicationDistance = 10f };
		}
	}

	/// <summary>Fires for Duration, then holds for Wait, over and over.</summary>
	public struct AIBurstSettings
	{
		public float Duration;
		public float Wait;

		public static AIBurstSettings Default()
		{
			return new AIBurstSettings { Duration = 0.5f, Wait = 1f };
		}
	}

	/// <summary>A peek lasts TotalPeekDuration and fires from IntroDuration for Duration; hides last Wait; Count peeks per cover.</summary>
	public struct AICoverBurstSettings
	{
		public float IntroDuration;
		public float Duration;
		public float TotalPeekDuration;
		public float Wait;
		public int Count;

		public static AICoverBurstSettings DefaultApproach()
		{
			return new AICoverBurstSettings { IntroDuration = 0.3f, Duration = 1f, TotalPeekDuration = 1.5f, Wait = 0.5f, Count = 1 };
		}

		public static AICoverBurstSettings DefaultCovered()
		{
			return new AICoverBurstSettings { IntroDuration = 0.5f, Duration = 2f, TotalPeekDuration = 3f, Wait = 1.5f, Count = 3 };
		}
	}
}
