/*
 * Runs a computer-controlled character each frame. It decides when the character notices an
 * opponent, through its own sight, being hit, or an alerted friend, and then aims, fires in bursts
 * and moves between cover, approach and retreat states. Update builds a fresh AISituation with
 * updateSituation and tests it against the current AIState with isStateStillValid. Only when that
 * test fails does calcState and setState pick a new state, and a per-state method computes a
 * destination that updateAgent passes to the NavMeshAgent. The agent only plans paths, while the
 * CharacterMotor does the actual moving, and other AIs read each controller's _situation and
 * _isAware directly.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace CoverShooter
{
	[RequireComponent(typeof (CharacterMotor))]
	public class AIController : MonoBehaviour
	{
		[Tooltip("Settings for AI behaviour.")]
		public AIBehaviourSettings Behaviour = AIBehaviourSettings.Default();
		[Tooltip("Settings for AI fighting and aiming.")]
		public AIFightingSettings Fighting = AIFightingSettings.Default();
		[Tooltip("Settings for distances AI tries to maintain between characters.")]
		public AICharacterDistanceSettings CharacterDistances = AICharacterDistanceSettings.Default();
		[Tooltip("AI cover settings.")]
		public AICoverSettings Cover = AICoverSettings.Default();
		[Tooltip("Settings for AI to notice changes in the world.")]
		public AIViewSettings View = AIViewSettings.Default();
		[Tooltip("Settings for bursts of fire when not walking in a cover.")]
		public AIBurstSettings WalkingBursts = AIBurstSettings.Default();
		[Tooltip("Settings for bursts of fire when approaching but not intending to fight in covers.")]
		public AICoverBurstSettings CoveredApproachBursts = AICoverBurstSettings.DefaultApproach();
		[Tooltip("Settings for bursts of fire when fighting in covers.")]
		public AICoverBurstSettings CoveredFightingBursts = AICoverBurstSettings.DefaultCovered();
		
		/// <summary>
		/// Side offset used when aiming or peeking from a tall-cover corner; updateCover passes it
		/// negated when choosing the corner to test sight from.
		/// </summary>
		const float _tallCoverAimOffset = 0.25f;
		
		/// <summary>
		/// Shared buffer for isInSight raycasts; RaycastNonAlloc writes at most 64 hits per ray, so
		/// any further hits are ignored.
		/// </summary>
		RaycastHit[] _hits = new RaycastHit[64];
		/// <summary>
		/// Can be set true by hits, friends or sight, but Update forces it back to false while the
		/// reaction delay is still counting down.
		/// </summary>
		bool _isAware;
		/// <summary>
		/// Aim point sampled once per Fighting.ReactionTime; _currentTarget eases toward it every
		/// frame.
		/// </summary>
		Vector3 _target;
		Vector3 _currentTarget;
		/// <summary>
		/// Sign picks the tall-cover corner: negative means left, positive right. Update gives no
		/// stand input for zero, while updateSituation treats zero as right.
		/// </summary>
		int _targetDirection;
		float _targetDelay;
		GameObject _enemy;
		/// <summary>
		/// Countdown in seconds before awareness takes effect, active while _isGettingAware is
		/// true.
		/// </summary>
		float _reaction;
		bool _isGettingAware;
		AIState _state;
		AISituation _situation;
		/// <summary>
		/// Seconds since setState last reset it; burst timing and state validity compare against
		/// it.
		/// </summary>
		float _stateTime;
		/// <summary>
		/// Cycles from 0 to WalkingBursts.Duration + Wait while aware; firing on the move is
		/// allowed only in the first Duration seconds of each cycle.
		/// </summary>
		float _walkingBurstWait;

		public bool IsAware { get { return _isAware; } }

		/// <summary>
		/// Becomes aware at once and sends OnFriendHit to each same-side character that has an AI,
		/// so nearby allies can react.
		/// </summary>
		public void OnHit()
		{
			_isAware = true;
			var character = Characters.Get(gameObject);
			foreach (var c in Characters.All)
				if (c.AI != null && c.IsSameSide(character))
					c.AI.SendMessage("OnFriendHit", gameObject, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// A friend within CommunicationDistance alerts this AI outright. One farther away but
		/// within SightDistance alerts it only if the friend is inside half the field of view and
		/// visible within NoticeDistance.
		/// </summary>
		public void OnFriendHit(GameObject friend)
		{
			// Got a communication from the AI friend.
			Vector3 toFriend = friend.transform.position - transform.position;
			if (toFriend.magnitude < View.CommunicationDistance)
			{
				_isAware = true;
			}
			else if (toFriend.magnitude < View.SightDistance && !_isAware)
			{
				// Acos of the dot product gives 0 to 180 degrees; a friend straight behind gives
				// 180, which fails any FieldOfView below 360.
				float angle = Mathf.Abs(Mathf.DeltaAngle(0f, Mathf.Acos(Vector3.Dot(toFriend.normalized, transform.forward))*Mathf.Rad2Deg));
				if (angle <= View.FieldOfView*0.5f && isInSight(friend, View.NoticeDistance))
					_isAware = true;
			}
		}

		void Update()
		{
			// Frame order: spread awareness from friends, configure the agent, pick an enemy, run
			// sight and reaction timing, then aim, fire, re-plan and move.
			Characters.CheckUpdate();

			var current = Characters.Get(gameObject);
			_stateTime += Time.deltaTime;
			// Awareness spreads from already-aware same-side AIs each frame, using the same
			// distance and angle rules as OnFriendHit.
			if (!_isAware)
			{
				foreach (var c in Characters.All)
					if (c.Object != gameObject && c.AI != null && current.IsSameSide(c) && c.AI._isAware)
					{
						// Got a communication from the AI friend.
						var friend = c.Object;
						Vector3 toFriend = friend.transform.position - transform.position;
						if (toFriend.magnitude < View.CommunicationDistance)
						{
							_isAware = true;
						}
						else if (toFriend.magnitude < View.SightDistance && !_isAware)
						{
							float angle = Mathf.Abs(Mathf.DeltaAngle(0f, Mathf.Acos(Vector3.Dot(toFriend.normalized, transform.forward))*Mathf.Rad2Deg));
							if (angle <= View.FieldOfView*0.5f && isInSight(friend, View.NoticeDistance))
								_isAware = true;
						}
					}
			}
			// Taken after friend propagation but before this AI's own enemy check; comparing it
			// with _isAware later detects the frame awareness first appears.
			bool wasAware = _isAware;
			var agent = GetComponent<NavMeshAgent>();
			// The agent only computes paths; the motor moves the character, and updateAgent warps
			// the agent back onto the character before each new path.
			agent.updatePosition = false;
			agent.updateRotation = false;
			agent.updateUpAxis = false;
			agent.autoRepath = true;
			agent.autoBraking = false;
			var motor = GetComponent<CharacterMotor>();
			// While dead the state becomes none, which isStateStillValid never accepts, so a fresh
			// state is chosen once the motor is alive again.
			if (motor == null || !motor.IsAlive)
			{
				_state = AIState.none;
				agent.enabled = false;
				return;
			}
			agent.enabled = true;

			// The enemy is the first opposing character in Characters.All and is kept until the
			// reference becomes null.
			if (_enemy == null) // Find an enemy.
				foreach (var c in Characters.All)
					if (c.Object != gameObject && !c.IsSameSide(current))
					{
						_enemy = c.Object;
						break;
					}
			if (_enemy != null) // Attack enemy.
			{
				var enemyMotor = _enemy.GetComponent<CharacterMotor>();
				// A dead enemy ends the frame early, so state, aim and movement are left as they
				// were.
				if (!enemyMotor.IsAlive) return;

				Vector3 toEnemy = _enemy.transform.position - motor.transform.position;
				// An enemy within NoticeDistance is noticed regardless of angle unless it is
				// crouching; beyond that, up to SightDistance, it must be in the field of view and
				// in sight.
				if (toEnemy.magnitude < View.NoticeDistance && !isCrouching(_enemy))
				{
					_isAware = true;
				}
				else if (toEnemy.magnitude < View.SightDistance && !_isAware)
				{
					float angle = Mathf.Abs(Mathf.DeltaAngle(0f, Mathf.Acos(Vector3.Dot(toEnemy.normalized, transform.forward))*Mathf.Rad2Deg));
					if (angle <= View.FieldOfView*0.5f && isInSight(_enemy, View.SightDistance))
						_isAware = true;
				}

				// Reaction delay: the first aware frame starts _reaction at ReactionTime and hides
				// awareness until it runs out. For example, 0.5 s at 60 fps is about 30 frames
				// before aiming starts.
				if (_isGettingAware)
				{
					if (_reaction < float.Epsilon)
					{
						_isGettingAware = false;
						_isAware = true;
					}
					else
					{
						_reaction -= Time.deltaTime;
						_isAware = false;
					}
				}
				else if (_isAware && !wasAware)
				{
					_reaction = Fighting.ReactionTime;
					_isGettingAware = true;
					_isAware = false;
				}

				if (_isAware)
				{
					float enemyTargetY;
					// Aim height as a fraction of standing height: 0.3 for a crouching enemy, or
					// one in cover when the dot product is at least -0.1, otherwise 0.8.
					if (enemyMotor.IsInCover)
					{
						float aliveness = Vector3.Dot(enemyMotor.Cover.Forward, (_enemy.transform.position - transform.position).normalized);
						if (aliveness < -0.1f)
							enemyTargetY = 0.8f;
						else
							enemyTargetY = 0.3f;
					}
					else if (enemyMotor.IsCrouching)
						enemyTargetY = 0.3f;
					else
						enemyTargetY = 0.8f;
					// The fraction is scaled again by 0.8; a 2 m tall standing enemy is aimed at 2
					// × 0.8 × 0.8 = 1.28 m above its position.
					Vector3 enemyTarget = _enemy.transform.position + new Vector3(0f, enemyMotor.StandingHeight * enemyTargetY * 0.8f, 0f);

					// On the first aware frame the smoothed aim starts from the old sample, and a
					// zero delay forces a new sample immediately.
					if (!wasAware)
					{
						_currentTarget = _target;
						_targetDelay = 0f;
					}
					// Resampling only every ReactionTime seconds makes the aim lag a moving enemy.
					if (_targetDelay < float.Epsilon)
					{
						_target = enemyTarget;
						_targetDelay = Fighting.ReactionTime;
					}
					else
					{
						_targetDelay -= Time.deltaTime;
					}
					
					// With factor deltaTime × 10, at 60 fps the aim closes about one sixth of the
					// remaining gap each frame.
					_currentTarget = Vector3.Lerp(_currentTarget, _target, Time.deltaTime*10f);

					// Fire target.
					if (Fighting.WeaponToUse <= 0) // Primary.
						motor.InputWeapon(0);
					else if (Fighting.WeaponToUse-1 < motor.Weapons.Length)
						motor.InputWeapon(Fighting.WeaponToUse);
					else
						motor.InputWeapon(motor.Weapons.Length);
					
					// Horizontal only. Within 2 m the look target is pushed past the enemy; an
					// enemy 1 m away gives a point 3 m out, which keeps the facing direction
					// stable at close range.
					Vector3 toTarget = enemyTarget - motor.transform.position;
					toTarget.y = 0f;
                    
					if (toTarget.magnitude < 2f)
						motor.SetLookTarget(enemyTarget + toTarget*2f);
					else
						motor.SetLookTarget(enemyTarget);

					// Spread radius depends on distance, and each axis gets an independent offset
					// in ±radius, so shots land in a cube around the smoothed aim.
					float radius = Fighting.TargetRadius.Get(Vector3.Distance(_enemy.transform.position, transform.position));
					motor.SetFireTarget(_currentTarget + new Vector3(UnityEngine.Random.Range(-1f, 1f) * radius, UnityEngine.Random.Range(-1f, 1f) * radius, UnityEngine.Random.Range(-1f, 1f) * radius));
					
					// In tall cover the character stands out at the corner chosen when the cover
					// was picked.
					if (motor.IsInTallCover)
					{
						if (_targetDirection < 0)
							motor.InputStandLeft();
						else if (_targetDirection > 0)
							motor.InputStandRight();
					}
					// Holds the cover while firing or hiding behind a cover judged good.
					if (_situation.IsTargetCoverGood)
						if (_state == AIState.fireInCover || _state == AIState.hideInCover)
							motor.InputMaintainCover();
					// With OnlyFireWhenSeen, firing needs the feet or a point 2 m above them
					// inside the main camera's viewport and in front of it.
					bool canFire = true;
					if (Behaviour.OnlyFireWhenSeen)
					{
						Vector3 feet = Camera.main.WorldToViewportPoint(transform.position);
						Vector3 head = Camera.main.WorldToViewportPoint(transform.position + Vector3.up*2f);
						if (feet.x < 0 || feet.y < 0 || feet.x > 1 || feet.y > 1 || feet.z < 0)
						{
							if (head.x < 0 || head.y < 0 || head.x > 1 || head.y > 1 || head.z < 0)
								canFire = false;
						}
					}
					if (canFire)
					{
						// In fireInCover, shots are allowed only strictly between IntroDuration
						// and IntroDuration + Duration of state time; with 0.5 and 1 that is 0.5 s
						// to 1.5 s.
						var currentSettings = Behaviour.IsFightingUsingCovers ? CoveredFightingBursts : CoveredApproachBursts;
						bool isWaitingInCover = _state == AIState.fireInCover && (_stateTime <= currentSettings.IntroDuration || _stateTime >= currentSettings.IntroDuration + currentSettings.Duration);
						// Moving states fire only in the firing part of the walking burst cycle;
						// other states may fire at any time.
						bool isDoingSomething = _state != AIState.takeCover && _state != AIState.approach && _state != AIState.retreat;
						if (Behaviour.CanFire && !isPossibleFriendlyFire())
						{
							if (isDoingSomething || _walkingBurstWait < WalkingBursts.Duration)
							{
								// With a good target cover, firing waits until the smoothed aim is
								// within 0.5 of the sample, and it is skipped while hiding or
								// while heading for cover from inside another cover.
								if (!_situation.IsTargetCoverGood || (Vector3.Distance(_target, _currentTarget) < 0.5f && _state != AIState.hideInCover && (_state != AIState.takeCover || motor.Cover == null)))
								{
									// Sight is tested from the character, or from the chosen
									// corner of a tall cover it is fighting from.
									Vector3 targetPosition = transform.position;
									if (motor.IsInTallCover && _situation.IsTargetCoverGood)
									{
										if (_targetDirection < 0)
											targetPosition = motor.Cover.LeftCorner(transform.position.y, _tallCoverAimOffset);
										else
											targetPosition = motor.Cover.RightCorner(transform.position.y, _tallCoverAimOffset);
									}
									if (isInSight(targetPosition, _enemy))
									{
										if (motor.IsInTallCover && (motor.IsNearLeftCorner || motor.IsNearRightCorner))
											motor.InputForcedCornerPeek();

										motor.InputZoom();
										if (!isWaitingInCover)
											motor.InputFire();
									}
								}
							}
						}
					}

					// Example: Duration 2 and Wait 1 give 2 s of moving fire, then 1 s of pause;
					// setState also restarts the cycle.
					_walkingBurstWait += Time.deltaTime;
					if (_walkingBurstWait > WalkingBursts.Duration + WalkingBursts.Wait)
						_walkingBurstWait = 0f;

					// A new situation is built every frame, but _situation is replaced only in
					// setState, so movement and timeouts are measured against the snapshot from
					// the last state change.
					var situation = updateSituation(_situation);
					if (!isStateStillValid(_state, _stateTime, _situation, situation))
					{
						// setState stores the snapshot first; the case handlers below then fill
						// its TargetPosition and TargetCover by ref.
						setState(calcState(situation, _state, _stateTime), situation);

						switch (_state)
						{
							case AIState.approach:
								if (_situation.IsEnemyInCover)
									updateApproachCovered(ref _situation, enemyMotor);
								else
									updateApproachFree(ref _situation, agent);
								break;
							case AIState.retreat:
								updateRetreat(ref _situation, agent);
								break;
							case AIState.takeCover:
								updateCover(ref _situation, motor);
								break;
							case AIState.reloadInCover:
								motor.InputReload();
								break;
						}
						
						// Every state change replans the agent toward the new target position,
						// even when that is the current position.
						updateAgent(agent, _situation.TargetPosition);
					}
					// Moving states follow the agent's path beyond 1 m, walk straight at half
					// input within 1 m, and snap onto the target within 0.05 m.
					if (_state == AIState.takeCover || _state == AIState.approach || _state == AIState.retreat)
					{
						Vector3 toTargetPosition = _situation.TargetPosition - transform.position;
						if (toTargetPosition.magnitude > 1f)
						{
							Vector3 toNextPosition = agent.nextPosition - transform.position;
							float toNextPositionMagnitude = toNextPosition.magnitude;
							if (toNextPositionMagnitude > float.Epsilon)
								toNextPosition /= toNextPositionMagnitude;
							// Replans when the agent's next point runs more than 4 m ahead, or
							// more than 1.5 m ahead while the agent has stopped.
							if (toNextPositionMagnitude > 4f || (toNextPositionMagnitude > 1.5f && agent.velocity.magnitude < 0.1f))
								updateAgent(agent, _situation.TargetPosition);
							float targetSpeed = motor.Cover == null ? 3.5f : 1.8f;
							// The agent is halted whenever its next point is more than 1.5 m
							// ahead, letting the character catch up; it moves at 3.5 outside cover
							// and 1.8 in cover.
							agent.speed = toNextPositionMagnitude < 1.5f ? targetSpeed : 0f;
							motor.InputMovement(new CharacterMovement(toNextPosition, 1f));
						}
						else
						{
							if (toTargetPosition.magnitude > 0.05f)
								motor.InputMovement(new CharacterMovement(toTargetPosition.normalized, .5f));
							else
								motor.transform.position = _situation.TargetPosition;
						}
					}
				}
				else
				{
					// Not aware yet: select weapon slot 0.
					motor.InputWeapon(0);
				}
			}
		}

		float characterHeight(GameObject obj)
		{
			CharacterMotor motor = obj.GetComponent<CharacterMotor>();
			if (motor != null)
				return motor.StandingHeight;
			// Default height for objects without a CharacterMotor.
			return 2f;
		}
		
		Vector3 characterTop(GameObject obj)
		{
			return obj.transform.position + Vector3.up*characterHeight(obj);
		}

		Vector3 characterTop(Vector3 position, GameObject obj)
		{
			return position + Vector3.up*characterHeight(obj);
		}

		bool isCrouching(GameObject obj)
		{
			CharacterMotor motor = obj.GetComponent<CharacterMotor>();
			return motor != null && motor.IsCrouching;
		}

		bool isInSight(GameObject enemy, float distance = 9999)
		{
			return isInSight(gameObject.transform.position, enemy, distance);
		}

		/// <summary>
		/// Besides the enemy's position, it also tests points offset toward a cover corner the
		/// enemy is near, so an enemy peeking out counts as visible.
		/// </summary>
		bool isInSight(Vector3 origin, GameObject enemy, float distance = 9999)
		{
			var motor = enemy.GetComponent<CharacterMotor>();
			if(motor != null)
			{
				if (motor.IsNearLeftCorner && isInSight(origin, enemy.transform.position + motor.Cover.Left, enemy, distance))
					return true;
				if (motor.IsNearRightCorner && isInSight(origin, enemy.transform.position + motor.Cover.Right, enemy, distance))
					return true;
			}
			return isInSight(origin, enemy.transform.position, enemy, distance);
		}
		
		/// <summary>
		/// Casts from head height of this character toward head height of the target. It is visible
		/// when the enemy's collider is hit before the nearest solid collider other than this
		/// character.
		/// </summary>
		bool isInSight(Vector3 origin, Vector3 target, GameObject enemy, float maxDistance = 9999)
		{
			Vector3 from = characterTop(origin, gameObject);
			Vector3 to = characterTop(target, enemy);
			float distanceToEnemy = Vector3.Distance(from, to);
			if (distanceToEnemy > maxDistance) return false;
			// Starting the blocker distance 10 past the target means that with no blocker the
			// result is true even if the ray never hits the enemy.
			float closestHit = distanceToEnemy +10f;

			Vector3 diff = to - from;
			int count = Physics.RaycastNonAlloc(from, diff.normalized, _hits, maxDistance);
			for (int i = 0; i < count; ++i)
			{
				var hit = _hits[i];
				float d = Vector3.Distance(hit.point, from);
				if (hit.collider.gameObject == enemy)
				{
					distanceToEnemy = d;
				}
				else if (!hit.collider.isTrigger && hit.collider.gameObject != gameObject && d < closestHit)
				{
					closestHit = d;
				}
			}
			return distanceToEnemy < closestHit;
		}

		/// <summary>
		/// Holds fire when the gun's own raycast hits a character on the same side.
		/// </summary>
		bool isPossibleFriendlyFire()
		{
			var motor = GetComponent<CharacterMotor>();
			if (motor == null || motor.Gun == null) return false;

			var hit = motor.Gun.Raycast();
			if (hit.collider != null)
			{
				var current = Characters.Get(gameObject);
				var target = Characters.Get(hit.collider.gameObject);
				if (current.IsSameSide(target))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Rejects cover positions where the angle between the cover's forward and the direction to
		/// the enemy exceeds Cover.MaxTallAngle or Cover.MaxLowAngle; an enemy straight ahead gives
		/// 0 degrees.
		/// </summary>
		bool isGoodAngle(Cover cover, Vector3 positionOnCover, Vector3 enemy, bool isTall)
		{
			float enemyDot = Vector3.Dot((enemy - positionOnCover).normalized, cover.Forward);
			if (isTall)
			{
				if (Mathf.DeltaAngle(0f, Mathf.Acos(enemyDot)*Mathf.Rad2Deg) > Cover.MaxTallAngle)
					return false;
			}
			else
			{
				if (Mathf.DeltaAngle(0f, Mathf.Acos(enemyDot)*Mathf.Rad2Deg) > Cover.MaxLowAngle)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Only friends within CommunicationDistance of this character count, and their planned
		/// target positions, not their current ones, are compared against MinFriend.
		/// </summary>
		bool isPositionTooCloseToFriends(Vector3 position)
		{
			var current = Characters.Get(gameObject);
			foreach (var c in Characters.All)
				if (c.Object != gameObject && c.AI != null && c.IsSameSide(current) && Vector3.Distance(c.Object.transform.position, transform.position) <= View.CommunicationDistance && Vector3.Distance(c.AI._situation.TargetPosition, position) <= CharacterDistances.MinFriend)
					return true;
			return false;
		}

		AISituation updateSituation(AISituation previous)
		{
			AISituation sit = previous;
			var motor = GetComponent<CharacterMotor>();
			// Stays on the target cover as current while the motor is on it or on a neighbouring
			// cover, so moving along linked covers is not seen as leaving it.
			if (previous.TargetCover != null && (motor.LeftCover == previous.TargetCover || motor.RightCover == previous.TargetCover || motor.Cover == previous.TargetCover))
			{
				sit.CurrentCover = previous.TargetCover;
			}
			else
			{
				sit.CurrentCover = motor.Cover;
			}
			sit.CurrentPosition = transform.position;
			// Example: a 30-round clip with ReloadFraction 0.3 needs at least 9 rounds to count as
			// ready.
			sit.IsGunReady = motor.IsGunReady && motor.Gun.Clip >= motor.Gun.ClipSize*Fighting.ReloadFraction;
			
			var health = GetComponent<CharacterHealth>();
			sit.IsRetreating = _enemy != null && health.Health <= Fighting.MinHealth;
			if (_enemy != null)
			{
				sit.EnemyPosition = _enemy.transform.position;
				var enemyMotor = _enemy.GetComponent<CharacterMotor>();
				sit.IsEnemyInCover = enemyMotor.IsInCover;
			}

			if (sit.TargetCover != null)
			{
				float toTarget = Vector3.Distance(sit.TargetPosition, sit.EnemyPosition);
				// A target cover is good only if it is far enough from the enemy by both distance
				// limits, faces the enemy at a valid angle, and is not claimed by a nearby friend.
				sit.IsTargetCoverGood = toTarget >= CharacterDistances.MinEnemy && toTarget >= Cover.MinCoverToEnemyDistance && isGoodAngle(sit.TargetCover, sit.TargetPosition, sit.EnemyPosition, sit.TargetCover.IsTall(motor.CoverSettings.TallThreshold)) && !isPositionTooCloseToFriends(sit.TargetPosition);
			}

			// For tall cover, visibility is tested from the planned corner at height 0 rather than
			// from the stand position.
			if (sit.TargetCover != null && sit.TargetCover.IsTall(motor.CoverSettings.TallThreshold))
			{
				Vector3 peek;
				if (_targetDirection < 0)
					peek = sit.TargetCover.LeftCorner(0f, _tallCoverAimOffset);
				else
					peek = sit.TargetCover.RightCorner(0f, _tallCoverAimOffset);

				sit.CanSeeFromTargetPosition = isInSight(peek, _enemy);
			}
			else
			{
				sit.CanSeeFromTargetPosition = isInSight(sit.TargetPosition, _enemy);
			}
			
			return sit;
		}
		
		bool isStateStillValid(AIState state, float time, AISituation previous, AISituation next)
		{
			// The enemy counts as moved after travelling more than 4 m or entering or leaving
			// cover since the last state change.
			bool isEnemyMoved = Vector3.Distance(previous.EnemyPosition, next.EnemyPosition) > 4f || previous.IsEnemyInCover != next.IsEnemyInCover;
			bool isSituationRight = (next.IsRetreating && Behaviour.IsRetreatingUsingCovers) || (!next.IsRetreating && Behaviour.IsApproachingUsingCovers);
			// Retreating never requires a line of sight from the target position.
			bool isCanSee = next.CanSeeFromTargetPosition || next.IsRetreating;
			var currentSettings = Behaviour.IsFightingUsingCovers ? CoveredFightingBursts : CoveredApproachBursts;
			switch (state)
			{
				case AIState.approach:
					return !next.IsRetreating && (!Behaviour.IsFightingUsingCovers || !Behaviour.IsApproachingUsingCovers) && isCanSee;
				case AIState.fireInCover:
					return isSituationRight && !isEnemyMoved && time <= currentSettings.TotalPeekDuration && next.IsTargetCoverGood && isCanSee;
				case AIState.hideInCover:
					return isSituationRight && !isEnemyMoved && time <= currentSettings.Wait && next.IsTargetCoverGood && isCanSee;
				case AIState.retreat:
					return next.IsRetreating && !Behaviour.IsRetreatingUsingCovers && isCanSee;
				case AIState.reloadInCover:
					return !next.IsGunReady;
				case AIState.none:
					return false;
				case AIState.takeCover:
					return isSituationRight && !isEnemyMoved && next.IsTargetCoverGood && isCanSee && next.CurrentCover != next.TargetCover;
			}
			return false;
		}

		AIState calcState(AISituation situation, AIState current, float time)
		{
			var currentSettings = Behaviour.IsFightingUsingCovers ? CoveredFightingBursts : CoveredApproachBursts;
			// Both closeness flags apply only when not fighting from covers; then a cover approach
			// stops once the enemy is within MaxApproach of the character or of its target.
			bool isCloseToTarget = !Behaviour.IsFightingUsingCovers && ((situation.CurrentCover != null && !situation.IsNewCover) || Vector3.Distance(situation.TargetPosition, situation.EnemyPosition) < CharacterDistances.MaxApproach);
			bool isCloseToMe = !Behaviour.IsFightingUsingCovers && Vector3.Distance(situation.CurrentPosition, situation.EnemyPosition) < CharacterDistances.MaxApproach;
			if ((situation.IsRetreating && Behaviour.IsRetreatingUsingCovers) || (!situation.IsRetreating && Behaviour.IsApproachingUsingCovers && !isCloseToMe && !isCloseToTarget))
			{
				// A new cover is needed when not at the target cover, or, when not retreating, the
				// target cover is bad or has no view of the enemy.
				if (situation.CurrentCover == null || situation.CurrentCover != situation.TargetCover || (!situation.IsRetreating && (!situation.IsTargetCoverGood || !situation.CanSeeFromTargetPosition)))
				{
					return AIState.takeCover;
				}
				if (!situation.IsGunReady)
				{
					return AIState.reloadInCover;
				}
				// Hide and fire alternate until BurstCount reaches Count. With Count 3 the AI
				// peeks three times, and after the third peek it takes a new cover.
				if (current == AIState.hideInCover)
				{
					if (time <= currentSettings.Wait)
						return AIState.hideInCover;
					if (situation.BurstCount < currentSettings.Count)
						return AIState.fireInCover;
					return AIState.takeCover;
				}
				if (current == AIState.fireInCover)
				{
					if (time <= currentSettings.TotalPeekDuration)
						return AIState.fireInCover;
					if (situation.BurstCount < currentSettings.Count)
						return AIState.hideInCover;
					return AIState.takeCover;
				}
				// Any other state that reaches here starts the cover cycle by hiding.
				return AIState.hideInCover;
			}
			else if (situation.IsRetreating)
			{
				return AIState.retreat;
			}
			return AIState.approach;
		}

		/// <summary>
		/// State time resets only when neither the old nor the new state is reloadInCover, so
		/// reloading does not restart the hide or peek timer.
		/// </summary>
		void setState(AIState value, AISituation situation)
		{
			_situation = situation;
			if (value != AIState.reloadInCover && _state != AIState.reloadInCover)
				_stateTime = 0f;
			
			// Entering fireInCover counts one burst; moving states clear the count for the next
			// cover.
			if (_state != value && value == AIState.fireInCover)
				_situation.BurstCount += 1;
			else if (value == AIState.takeCover || value == AIState.retreat || value == AIState.approach)
				_situation.BurstCount = 0;

			_state = value;
			_walkingBurstWait = 0f;
		}

		/// <summary>
		/// Tries 18 points 10 degrees apart on a MinEnemy-radius circle around an enemy in cover,
		/// spanning 170 degrees from the cover angle minus 180. It keeps the point with the
		/// shortest complete path that sees the enemy and is free of friends; the unsnapped circle
		/// point becomes the target. With none found, the target is the enemy's position.
		/// </summary>
		void updateApproachCovered(ref AISituation situation, CharacterMotor enemyMotor)
		{
			var path = new NavMeshPath();
			
			// Path lengths count at most 16 corners.
			var corners = new Vector3[16];
			Vector3 peek = enemyMotor.transform.position;
			float peekLength = 9999f;
			for (int i = 0; i < 18; ++i)
			{
				float angle = enemyMotor.Cover.Angle - 180f + i*10;
				Vector3 position = enemyMotor.transform.position + new Vector3(Mathf.Cos(angle*Mathf.Deg2Rad), 0f, Mathf.Sin(angle*Mathf.Deg2Rad))*CharacterDistances.MinEnemy;
				NavMeshHit navMesh;
				if (NavMesh.SamplePosition(position, out navMesh, 1f, NavMesh.AllAreas) && isInSight(navMesh.position, _enemy))
				{
					NavMesh.CalculatePath(transform.position, navMesh.position, NavMesh.AllAreas, path);
					if (path.status == NavMeshPathStatus.PathComplete && !isPositionTooCloseToFriends(navMesh.position))
					{
						float length = 0f;
						int count = path.GetCornersNonAlloc(corners);
						for (int c = 1; c < count; ++c)
							length += Vector3.Distance(corners[c-1], corners[c]);
						if (length < peekLength)
						{
							peekLength = length;
							peek = position;
						}
					}
				}
			}
			situation.TargetPosition = peek;
			situation.TargetCover = null;
		}

		/// <summary>
		/// Walks the path toward the enemy, subtracting segment lengths from the straight-line
		/// distance until it is within MaxWalkingFight. It then steps forward in fifths of a
		/// segment to the first point with sight; with none, the character stays put.
		/// </summary>
		void updateApproachFree(ref AISituation situation, NavMeshAgent agent)
		{
			situation.TargetCover = null;
			situation.TargetPosition = situation.CurrentPosition;
			
			var path = new NavMeshPath();
			agent.CalculatePath(_enemy.transform.position, path);
			var corners = new Vector3[16];
			int pathLength = path.GetCornersNonAlloc(corners);
			// Fewer than two corners means no usable path, so the target stays at the current
			// position.
			if (pathLength < 2)
				return;

			int start = 0;
			Vector3 from = corners[start];
			Vector3 to = corners[start + 1];
			float toT = 1f;
			float distanceToGo = Vector3.Distance(transform.position, _enemy.transform.position);
			while (distanceToGo > CharacterDistances.MaxWalkingFight)
			{
				float d = Vector3.Distance(from, to);
				// Example: 20 m away, MaxWalkingFight 10 and a 15 m first segment give overshoot
				// 10 and toT = 10/15 ≈ 0.67.
				float overshoot = distanceToGo - CharacterDistances.MaxWalkingFight;
				distanceToGo -= d;
				if (d >= overshoot)
				{
					toT = overshoot / d;
					break;
				}
				start += 1;
				if (start + 1 >= pathLength)
				{
					start = 0;
					break;
				}
				from = corners[start];
				to = corners[start + 1];
			}

			var target = transform.position;
			while (start + 1 < pathLength)
			{
				Vector3 peek = from + (to - from)*toT;
				if (isInSight(peek, _enemy))
				{
					target = peek;
					break;
				}
				toT += .2f;
				if (toT >= 1)
				{
					if (isInSight(to, _enemy))
					{
						target = to;
						break;
					}
					toT = 0;
					start += 1;
					if (start + 1 < pathLength)
					{
						from = corners[start];
						to = corners[start + 1];
					}
				}
			}

			situation.TargetPosition = target;
		}

		/// <summary>
		/// Tries points on the line from the enemy through this character, starting MinRetreat from
		/// the enemy and stepping 1 m up to 19 m further; the first with a path that is not
		/// invalid, partial ones included, wins.
		/// </summary>
		void updateRetreat(ref AISituation situation, NavMeshAgent agent)
		{
			situation.TargetCover = null;
			situation.TargetPosition = situation.CurrentPosition;
			Vector3 direction = (transform.position - situation.EnemyPosition).normalized;
			for (float offset = 0; offset < 20f; ++offset)
			{
				Vector3 position = situation.EnemyPosition + direction*(CharacterDistances.MinRetreat+offset);
				var path = new NavMeshPath();
				agent.CalculatePath(position, path);
				if (path.status != NavMeshPathStatus.PathInvalid)
				{
					situation.TargetPosition = position;
					break;
				}
			}
		}

		/// <summary>
		/// Scans Cover components within Cover.MaxDistance, builds a stand position on each,
		/// filters by friends, angle, enemy distance, switch distance, sight and a path that keeps
		/// clear of the enemy, and keeps the one with the shortest path.
		/// </summary>
		void updateCover(ref AISituation situation, CharacterMotor motor, bool isDoingAgainButIgnoringSighting = false)
		{
			Vector3 toEnemyPos = situation.EnemyPosition - situation.CurrentPosition;
			float toEnemy = toEnemyPos.magnitude;
			CharacterHealth health = GetComponent<CharacterHealth>();

			Cover preferredCover = null;
			float preferredLength = 0f;
			int preferredDirection = 0;

			Vector3 targetPosition = situation.CurrentPosition;

			var path = new NavMeshPath();
			var corners = new Vector3[32];

			// When already close to the enemy, paths may pass near it, and a healthy AI need not
			// end closer to it.
			bool isClose = toEnemy <= CharacterDistances.MinEnemy || toEnemy <= Cover.MinCoverToEnemyDistance;
			foreach (Collider collider in Physics.OverlapSphere(transform.position, Cover.MaxDistance))
			{
				Cover cover = collider.GetComponent<Cover>();
				if (cover == null || cover == situation.CurrentCover) continue;
	
				bool isTall = cover.IsTall(motor.CoverSettings.TallThreshold);

				Vector3 position;
				int direction = 0;
				if (isTall)
					direction = cover.ClosestCornerTo(situation.CurrentPosition, motor.CoverSettings.CornerAimTriggerDistance, out position);
				else
					position = cover.ClosestPointTo(situation.CurrentPosition, motor.CoverSettings.LowSideRadius, 0.3f);

				bool rejected = false;
				bool again = false;
				Vector3 normalDirection;
				// Side direction along the cover, pointing away from the character, used to slide
				// the position past friends.
				if (Vector3.Dot((position - situation.CurrentPosition).normalized, cover.Right) > 0f)
					normalDirection = cover.Right;
				else
					normalDirection = cover.Left;

				// Slides 0.5 m at a time until no friend claims the spot, rejecting the cover once
				// a step leaves its front.
				do
				{
					again = false;
					if (isPositionTooCloseToFriends(position))
					{
						Vector3 other = position + normalDirection*.5f;
						if (cover.IsInFront(other, false))
						{
							position = other;
							again = true;
						}
						else
							rejected = true;
					}
				}
				while(again);
				if (rejected)
					continue;

				if (float.IsNaN(position.x) || float.IsNaN(position.z))
					continue;
				position.y = cover.Bottom;

				if (!isGoodAngle(cover, position, situation.EnemyPosition, isTall))
					continue;

				float posToEnemy = Vector3.Distance(situation.EnemyPosition, position);
				if (posToEnemy < CharacterDistances.MinEnemy || posToEnemy < Cover.MinCoverToEnemyDistance)
					continue;

				if (situation.CurrentCover != null && Vector3.Distance(situation.CurrentPosition, position) < Cover.MinSwitchDistance)
					continue;

				// Sight from the candidate is skipped at low health and on the retry pass.
				if (health.Health > Fighting.MinHealth && !isDoingAgainButIgnoringSighting)
				{
					if (isTall)
					{
						Vector3 corner;
						direction = cover.ClosestCornerTo(position, -_tallCoverAimOffset, out corner);
						if (!isInSight(corner, _enemy))
							continue;
					}
					else
					{
						if (!isInSight(position, _enemy))
							continue;
					}
				}
				
				float distance = Vector3.Distance(situation.CurrentPosition, position);
				if (situation.CurrentCover == null)
				{
					if (distance > Cover.MaxDistance)
						continue;
				}
				else
				{
					if (distance > Cover.MaxSwitchDistance)
						continue;
				}

				bool isPreferred = false;
				
				NavMesh.CalculatePath(situation.CurrentPosition, position, NavMesh.AllAreas, path);
				float totalLength = 0;
				int cornerCount = path.GetCornersNonAlloc(corners);
				if (cornerCount < 2) continue;
				bool skip = false;
				for (int c = 1; c < cornerCount; ++c)
				{
					totalLength += Vector3.Distance(corners[c-1], corners[c]);
					// Rejects a path whose segment comes within MinPassing of the enemy, unless
					// already close.
					if (!isClose && distanceToSegment(situation.EnemyPosition, corners[c-1], corners[c]) <= CharacterDistances.MinPassing)
					{
						skip = true;
						break;
					}
				}
				if (skip) continue;
				
				// Outside cover the shortest path wins. A healthy AI in cover only takes positions
				// nearer the enemy than now, unless close, while a low-health one only takes
				// positions farther away.
				if (situation.CurrentCover == null)
					isPreferred = preferredCover == null || totalLength < preferredLength;
				else if (health.Health > Fighting.MinHealth)
					isPreferred = (isClose || posToEnemy < toEnemy) && (preferredCover == null || totalLength < preferredLength);
				else
					isPreferred = posToEnemy > toEnemy && (preferredCover == null || totalLength < preferredLength);
				
				if (isPreferred)
				{
					preferredCover = cover;
					targetPosition = position;
					preferredLength = totalLength;
                    preferredDirection = direction;
				}
			}

			// Set even when nothing is chosen, leaving 0.
			_targetDirection = preferredDirection;

			if (preferredCover == null)
			{
				if (isDoingAgainButIgnoringSighting || !Behaviour.IsFightingUsingCovers)
				{
					situation.IsNewCover = false;
					situation.TargetPosition = situation.CurrentPosition;
				}
				else
				{
					// One retry that ignores sight; the flag stops any further recursion.
					updateCover(ref situation, motor, true);
				}
			}
			else
			{
				situation.IsNewCover = true;
				situation.TargetCover = preferredCover;
				situation.TargetPosition = targetPosition;
			}
		}

		void updateAgent(NavMeshAgent agent, Vector3 value)
		{
			if (!agent.isActiveAndEnabled) return;
			// Because the agent does not move the character, it is warped onto the character first
			// so the new path starts from where the character really is.
			agent.Warp(transform.position);
			agent.ResetPath();
			agent.SetDestination(value);
		}

		/// <summary>
		/// Projects the point onto the segment, clamps to its ends, and falls back to p0 when the
		/// segment has no length. Example: point (0,1,0) and segment (-1,0,0)–(1,0,0) give t = 0.5
		/// and distance 1.
		/// </summary>
		float distanceToSegment(Vector3 point, Vector3 p0, Vector3 p1)
		{
			var diff = p1 - p0;
			float dot = diff.sqrMagnitude;
			if (dot <= float.Epsilon)
				return Vector3.Distance(point, p0);
			
			float tClamped = Mathf.Clamp01(((point.x - p0.x)*(p1.x - p0.x) + (point.y - p0.y)*(p1.y - p0.y) + (point.z - p0.z)*(p1.z - p0.z))/dot);
			return Vector3.Distance(point, p0 + (p1 - p0)*tClamped);
		}
	}
}
