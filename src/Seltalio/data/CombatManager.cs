/*
 * Runs one fight at a time between the hero and a cached enemy, with all state held in static
 * fields. InitEnemy must come first: it caches the enemy, clears death flags and wrath bonuses,
 * resets the wrath manager, records battle statistics and starts a stopwatch. Input reaches
 * private handlers that the static constructor subscribes to GameInterface and UIInterface events.
 * A hero swipe yields a computed Hit, which ApplyHitOnEnemy applies as a separate step, while an
 * enemy strike is scaled and applied at once through ApplyHitOnPlayer. On either death the battle
 * statistics are sent and stored, and the combat end events fire, with OnCombatEnd always running
 * first.
 */
using UnityEngine;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;

namespace Seltalio.data
{
    /// <summary>
    /// Being static, every caller shares the same fight state, and only the enemy last passed to
    /// InitEnemy is current.
    /// </summary>
    public static class CombatManager
    {
        /// <summary>
        /// The same class carries hero swipes on the enemy and enemy strikes on the hero. The apply
        /// methods read its damage, strength and killingBlow.
        /// </summary>
        public class Hit
        {
            /// <summary>
            /// CalculateDamageOnEnemy picks Normal, HighDamage or Critical. None is given to
            /// fireball hits recomputed in ApplyHitOnEnemy, which then fire no damage quest event.
            /// </summary>
            public enum Strength
            {
                None,
                Normal,
                HighDamage,
                Critical
            }
            /// <summary>
            /// Within this class only Small is assigned, both for swipe hits and for the
            /// perfect-parry return hit.
            /// </summary>
            public enum Type
            {
                None,
                Small,
                Big,
                PartialParry
            }
            /// <summary>
            /// Selects which nemesis damage modifier CalculateDamageOnPlayer multiplies in; None
            /// leaves the enemy's base damage unscaled.
            /// </summary>
            public enum SpecialHit
            {
                None,
                NemesisArmAttack,
                NemesisFireballAttack
            }

            /// <summary>
            /// Holds the unrounded value; rounding happens only when damage is read.
            /// </summary>
            private float _damage;

            /// <summary>
            /// Starts as None through the constructor rather than the enum default.
            /// </summary>
            public DirectionEnum direction;
            /// <summary>
            /// A prediction made before the hit is applied. The apply methods decide death from
            /// life after subtraction, not from this flag.
            /// </summary>
            public bool killingBlow;
            public SpecialHit specialHitType;
            public Strength strength;
            public Type type;

            /// <summary>
            /// Direction must be set explicitly because DirectionEnum's zero value is Any, which an
            /// unset field would otherwise hold.
            /// </summary>
            public Hit()
            {
                direction = DirectionEnum.None;
            }

            public float damage
            {
                // Every reader, including life subtraction and statistics, sees the rounded value.
                // With Unity's Mathf.Round, 12.4 reads 12, 12.6 reads 13, and 12.5 reads 12
                // because halves go to the even number.
                get { return Mathf.Round(_damage); }
                set { _damage = value; }
            }

            public override string ToString()
            {
                // The killing-blow suffix is appended only when the flag is set, otherwise an
                // empty string.
                return "{0} hit for {1} HP (Strength: {2}){3}".Populate(type, damage, strength,
                    killingBlow ? " [Killing Blow]" : string.Empty);
            }

            public void SetDirection(GlobalSwipeDirHelper.SwipeDir aDirection)
            {
                // Shares the swipe mapping with Parry, so both record directions the same way.
                direction = GetDirectionFromSwipeDir(aDirection);
            }

            /// <summary>
            /// Maps each of the eight swipe directions to its DirectionEnum value, for example
            /// SWIPE_LEFT_DOWN to DownLeft. Any other value, including SWIPE_NONE, yields None and
            /// never Any.
            /// </summary>
            public static DirectionEnum GetDirectionFromSwipeDir(GlobalSwipeDirHelper.SwipeDir aDirection)
            {
                DirectionEnum newDirection = DirectionEnum.None;
                if (aDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT)
                {
                    newDirection = DirectionEnum.Left;
                }
                else if (aDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT)
                {
                    newDirection = DirectionEnum.Right;
                }
                else if (aDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN)
                {
                    newDirection = DirectionEnum.Down;
                }
                else if (aDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN)
                {
                    newDirection = DirectionEnum.DownLeft;
                }
                else if (aDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN)
                {
                    newDirection = DirectionEnum.DownRight;
                }
                else if (aDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_UP)
                {
                    newDirection = DirectionEnum.Up;
                }
                else if (aDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP)
                {
                    newDirection = DirectionEnum.UpLeft;
                }
                else if (aDirection == GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP)
                {
                    newDirection = DirectionEnum.UpRight;
                }
                return newDirection;
            }

            /// <summary>
            /// Inverse of GetDirectionFromSwipeDir for the eight directions. None and Any both
            /// yield SWIPE_NONE, so Any is lost in a round trip.
            /// </summary>
            public static GlobalSwipeDirHelper.SwipeDir GetSwipeDirFromDirection(DirectionEnum aDirection)
            {
                GlobalSwipeDirHelper.SwipeDir newSwipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_NONE;
                if (aDirection == DirectionEnum.Left)
                {
                    newSwipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT;
                }
                else if (aDirection == DirectionEnum.Right)
                {
                    newSwipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT;
                }
                else if (aDirection == DirectionEnum.Down)
                {
                    newSwipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_DOWN;
                }
                else if (aDirection == DirectionEnum.DownLeft)
                {
                    newSwipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_DOWN;
                }
                else if (aDirection == DirectionEnum.DownRight)
                {
                    newSwipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_DOWN;
                }
                else if (aDirection == DirectionEnum.Up)
                {
                    newSwipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_UP;
                }
                else if (aDirection == DirectionEnum.UpLeft)
                {
                    newSwipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_LEFT_UP;
                }
                else if (aDirection == DirectionEnum.UpRight)
                {
                    newSwipeDir = GlobalSwipeDirHelper.SwipeDir.SWIPE_RIGHT_UP;
                }
                return newSwipeDir;
            }
        }

        /// <summary>
        /// Carries only the parry direction, which PlayerParry passes into the parry quest event.
        /// </summary>
        public class Parry
        {
            public DirectionEnum direction;

            public Parry()
            {
                direction = DirectionEnum.None;
            }

            public void SetDirection(GlobalSwipeDirHelper.SwipeDir aDirection)
            {
                direction = Hit.GetDirectionFromSwipeDir(aDirection);
            }
        }

        /// <summary>
        /// Any is value 0 and is therefore the default of an unset field. Any is also assigned to
        /// the perfect-parry return hit, which comes from no swipe.
        /// </summary>
        public enum DirectionEnum
        {
            Any = 0,
            None,
            Left,
            Right,
            Down,
            DownLeft,
            DownRight,
            Up,
            UpLeft,
            UpRight
        }

        /// <summary>
        /// Arrives from UIInterface and is relayed unchanged through onParryEvaluation.
        /// </summary>
        public enum ParryEvaluation
        {
            Successful,
            Early,
            Late,
            WrongDirection
        }

        /// <summary>
        /// Set when hero life reaches zero and cleared only by InitEnemy. While it is set,
        /// CalculateDamageOnPlayer ignores enemy strikes.
        /// </summary>
        private static bool _isPlayerDead;
        /// <summary>
        /// While true, CalculateDamageOnEnemy returns null, so swipes after a kill or a forced end
        /// produce no hit.
        /// </summary>
        private static bool _isEnemyDead;
        /// <summary>
        /// Set as soon as a computed swipe predicts a kill, before ApplyHitOnEnemy has lowered
        /// life; reset by InitEnemy.
        /// </summary>
        public static bool enemyAboutToDie;
        public static bool heroAboutToDie;
        /// <summary>
        /// Set only by InitEnemy. Most members dereference it without a check, so InitEnemy is a
        /// precondition for them.
        /// </summary>
        private static Enemy _cachedEnemy;
        /// <summary>
        /// Created once in the static constructor and reused for every fight; InitEnemy calls
        /// InitCombat on it to reset per-fight state.
        /// </summary>
        private static WrathManager _wrathManager;
        private static DorteVan.data.CombatData _combatData;

        /// <summary>
        /// Overwritten by each CalculateDamageOnEnemy call, so it reflects the last swipe computed.
        /// </summary>
        public static bool isCriticalEnemyHit;
        /// <summary>
        /// When set, hits still raise their events, but hero life and the damage-taken statistics
        /// stay unchanged.
        /// </summary>
        public static bool heroDamageImmune;
        public static bool enemyDamageImmune;

        /// <summary>
        /// Per-swipe XP granted during wrath with a Wisdom shard. Set on each stage change and
        /// zeroed on wrath start and end.
        /// </summary>
        private static float _wrathTierBonusXp;
        /// <summary>
        /// Sum of the per-swipe XP for the current wrath activation. HandleWrathEnd copies it into
        /// wrathShardBonusXp.
        /// </summary>
        private static float _accumulatingWrathBonusXp;
        /// <summary>
        /// Flat damage added to each swipe during wrath with a Chaos shard. It is added after
        /// critical scaling, so the crit multiplier never applies to it.
        /// </summary>
        private static float _wrathTierBonusDamage;

        /// <summary>
        /// A new stopwatch is made and started at the end of InitEnemy and stopped on either death
        /// to measure battle length.
        /// </summary>
        private static System.Diagnostics.Stopwatch _battleStopWatch;

        public static event System.Action onCombatStart;
        public static event System.Action onCombatEnd;
        /// <summary>
        /// The argument is a callback to end after the enemy completes its death animation.
        /// </summary>
        public static event System.Action<System.Action> onAnimateEnemyDeath;
        /// <summary>
        /// Raised by AnnounceEnemyDeath after the death animation calls back, and by
        /// ForceEndCombat.
        /// </summary>
        public static event System.Action onEnemyDeath;
        public static event System.Action onWinCombat;
        public static event System.Action onLoseCombat;
        public static event System.Action onDissolveEnemy;

        /* Both enemy and player attack is received by these two events */
        public static event System.Action<Hit> onHitPlayer;
        /// <summary>
        /// Raised after life has been reduced and the death check has run. The wrath manager
        /// subscribes to it in the static constructor.
        /// </summary>
        public static event System.Action<Hit> onHitEnemy;

        /// <summary>
        /// The argument is true for a perfect parry.
        /// </summary>
        public static event System.Action<bool> onPlayerParry;

        public static event System.Action<ParryEvaluation> onParryEvaluation;

        public static event System.Action<float> onPlayerLifeChanged;
        /// <summary>
        /// The argument is the health missing before the potion, measured against plain max life
        /// and excluding the overheal bonus.
        /// </summary>
        public static event System.Action<float> onPlayerHealed;
        public static event System.Action onPlayerDrinkPotion;
        public static event System.Action<float> onEnemyLifeChanged;
        /// <summary>
        /// Forwards subscriptions to WrathManager's type-level event, not to the _wrathManager
        /// instance.
        /// </summary>
        public static event System.Action onWrathStart
        {
            add { WrathManager.onWrathStart += value; }
            remove { WrathManager.onWrathStart -= value; }
        }
        public static event System.Action onWrathEnd
        {
            add { WrathManager.onWrathEnd += value; }
            remove { WrathManager.onWrathEnd -= value; }
        }
        /// <summary>
        /// Forwards to the _wrathManager instance. Any access to this class runs the static
        /// constructor first, so the instance already exists.
        /// </summary>
        public static event System.Action<WrathManager.WrathStage> onWrathStageChange
        {
            add { _wrathManager.onWrathStageChange += value; }
            remove { _wrathManager.onWrathStageChange -= value; }
        }
        public static event System.Action onWrathChargedUp
        {
            add { _wrathManager.onWrathChargedUp += value; }
            remove { _wrathManager.onWrathChargedUp -= value; }
        }

        public static event System.Action onPotionCritBonus;

        /// <summary>
        /// The argument is the accumulated wrath XP, rounded to an int.
        /// </summary>
        public static event System.Action<int> onWrathShardBonusXpChanged;
        /// <summary>
        /// The argument is the current flat damage bonus for the new wrath stage.
        /// </summary>
        public static event System.Action<float> onWrathShardBonusDamageChanged;

        /// <summary>
        /// Runs once, before the first use of any member. It builds the wrath manager and the
        /// combat data, then wires input events to the private handlers and feeds hit events to the
        /// wrath manager. No handler is ever removed in this class.
        /// </summary>
        static CombatManager()
        {
            _wrathManager = new WrathManager();
            _wrathManager.onWrathStageChange += OnWrathStageChange;
            // Going through this class's forwarding events adds these handlers to WrathManager's
            // static events.
            onWrathStart += HandleWrathStart;
            onWrathEnd += HandleWrathEnd;
            _combatData = new DorteVan.data.CombatData();

            // CalculateDamageOnEnemy returns a Hit, so this event hands a result back to
            // GameInterface: null once the enemy is dead.
            GameInterface.onEnemyReceiveSwipe += CalculateDamageOnEnemy;
            GameInterface.onPlayerReceiveHit += CalculateDamageOnPlayer;
            GameInterface.onPlayerDrinkPotion += PlayerDrinksPotion;
            GameInterface.onPlayerParry += PlayerParry;

            UIInterface.onParryEvaluation += ReceiveParryEvaluation;

            // These fire only after ApplyHitOnEnemy or ApplyHitOnPlayer, so the wrath manager sees
            // applied hits, including the parry return damage.
            onHitEnemy += _wrathManager.EnemyIsHit;
            onHitPlayer += _wrathManager.PlayerIsHit;

            // Because the subscription happens inside the static constructor, before any outside
            // code can subscribe, OnCombatEnd runs first on every combat end.
            onCombatEnd += OnCombatEnd;

            isInCombat = false;
        }

        /* Setters and getters */
        public static bool isInCombat { get; private set; }
        public static bool isPaused { get; private set; }
        /// <summary>
        /// Reads and writes the Enemy object's own life field, so the change stays on that object
        /// after the fight.
        /// </summary>
        public static float currentEnemyLife
        {
            get { return currentEnemy.currentLife; }
            private set { currentEnemy.currentLife = value; }
        }
        public static Enemy currentEnemy
        {
            get { return _cachedEnemy; }
        }
        public static WrathManager.WrathState wrathState
        {
            get { return _wrathManager.state; }
        }
        public static float normalizedRemainingWrathDuration
        {
            get { return _wrathManager.normalizedRemainingDuration; }
        }
        public static bool damageDisabled
        {
            // Reads true only when both flags are set. Setting it overwrites both, so assigning
            // false also clears immunity that was set on one side alone.
            get { return heroDamageImmune && enemyDamageImmune; }
            set
            {
                heroDamageImmune = value;
                enemyDamageImmune = value;
            }
        }
        /// <summary>
        /// Computed by InitEnemy, and zero during the early tutorial.
        /// </summary>
        public static float enemyXp { get; private set; }
        /// <summary>
        /// Published when wrath ends and zeroed by InitEnemy. Because HandleWrathStart zeroes the
        /// accumulator, it holds only the latest activation's total.
        /// </summary>
        public static float wrathShardBonusXp { get; private set; }

        /// <summary>
        /// Zeroes the bonuses and the accumulator so each activation counts from zero until its
        /// first stage change sets new bonuses. It also counts the wrath use in the statistics.
        /// </summary>
        private static void HandleWrathStart()
        {
            _wrathTierBonusXp = 0.0f;
            _wrathTierBonusDamage = 0.0f;
            _accumulatingWrathBonusXp = 0.0f;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_wrathUsed++;
        }

        /// <summary>
        /// Publishes the accumulator before clearing the tier bonuses and keeps the accumulator
        /// itself. A second call, which OnCombatEnd makes, therefore publishes the same value
        /// again.
        /// </summary>
        private static void HandleWrathEnd()
        {
            wrathShardBonusXp = _accumulatingWrathBonusXp;
            _wrathTierBonusXp = 0.0f;
            _wrathTierBonusDamage = 0.0f;
        }

        /// <summary>
        /// Does nothing without a wrath shard. Otherwise the stage selects a tier factor from
        /// ShardData and the shard kind selects which bonus it scales: Wisdom sets per-swipe XP and
        /// Chaos sets flat damage. For example, wrathAttackBonus 10 with a factor of 0.5 gives 5
        /// extra damage on every swipe. Any other kind leaves both bonuses unchanged.
        /// </summary>
        private static void OnWrathStageChange(WrathManager.WrathStage wrathStage)
        {
            //Update Wrath bonus damage and XP
            if (Hero.shardManager.wrath != null)
            {
                // Stays zero for any stage not listed below, which sets the matching bonus to
                // zero.
                float curTierFactor = 0.0f;
                switch (wrathStage)
                {
                    case WrathManager.WrathStage.WrathStage1: curTierFactor = ShardData.dataSource.wrathTier1Factor; break;
                    case WrathManager.WrathStage.WrathStage2: curTierFactor = ShardData.dataSource.wrathTier2Factor; break;
                    case WrathManager.WrathStage.WrathStage3: curTierFactor = ShardData.dataSource.wrathTier3Factor; break;
                    case WrathManager.WrathStage.WrathStage4: curTierFactor = ShardData.dataSource.wrathTier4Factor; break;
                }

                switch (Hero.shardManager.wrath.kind)
                {
                    case Shard.Kind.Wisdom:
                        _wrathTierBonusXp = Hero.shardManager.wrathXpBonus * curTierFactor;
                        break;

                    case Shard.Kind.Chaos:
                        _wrathTierBonusDamage = Hero.shardManager.wrathAttackBonus * curTierFactor;
                        // Only the damage bonus is broadcast here; the XP total is broadcast per
                        // swipe in CalculateDamageOnEnemy.
                        onWrathShardBonusDamageChanged.SafeInvoke(_wrathTierBonusDamage);
                        break;
                }
            }
        }

        public static void PauseWrath(bool pause)
        {
            _wrathManager.PauseWrathTimer(pause);
        }

        /// <summary>
        /// Must run before every other combat call because it caches the enemy the others
        /// dereference. The order is fixed: reset flags and bonuses, compute XP, announce life,
        /// reset wrath, mark combat active, raise onCombatStart, then fill the battle statistics
        /// and start the stopwatch.
        /// </summary>
        public static void InitEnemy(Enemy enemy)
        {
            // When a combat is initialized we need to make sure we don't have any
            // Battle data in the storage from previous battle
            StatisticsStorage.instance.ClearEventData("Battle");

            _cachedEnemy = enemy;
            _isEnemyDead = false;
            _isPlayerDead = false;
            enemyAboutToDie = false;
            heroAboutToDie = false;
            enemyXp = EnemyData.CalculateExperience(enemy);
            // While the tutorial is not over and the current tutorial's id is None or Running, the
            // fight awards no XP.
            if (Hero.playerProfile.isTutorialOver == false && TutorialManager.currentTutorial != null && (TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.None || TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.Running)) 
            {
                enemyXp = 0;
            }

            // Clears the previous fight's wrath XP and bonuses so none carry over.
            wrathShardBonusXp = 0.0f;
            _accumulatingWrathBonusXp = 0.0f;
            _wrathTierBonusDamage = 0.0f;
            _wrathTierBonusXp = 0.0f;

            // Announces life before onCombatStart, using the Enemy object's stored life, which
            // need not be its maximum.
            onEnemyLifeChanged.SafeInvoke(currentEnemyLife);

            _wrathManager.InitCombat();

            GameController.gameStateManager.TryCombat();

            isInCombat = true;
            isPaused = false;
            onCombatStart.SafeInvoke();

            // Records zero available potions unless the feature checked by this id is unlocked.
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countPotionsAvailable = FeatureUnlockSystem.IsGameFeatureUnlocked("69627af5-24af-4fcc-ac20-0cd8fe937aa4") == false ? 0 : Hero.potionManager.GetNumberOfFullPotions();
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_activeCorruption = enemy.isCorrupted;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_gameclockStartofBattle = Hero.playerProfile.playedTime;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_opponentType = enemy.type.ToString();
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_opponentTribe = enemy.tribe.ToString();
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_opponentLevel = enemy.level;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_opponentNamed = enemy.displayName;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_swordLevel = Hero.sword.level;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_helmetLevel = Hero.helmet.level;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_armorLevel = Hero.armor.level;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_playerStartHealth = Hero.currentLife;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_playerLevel = Hero.level;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_currentRegion = Zone.GetRegionDisplayName(enemy.location.regionId);
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_isInDungeon = enemy.location is DungeonLocation;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_playerID = Hero.playerProfile.statisticsPlayerId;
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_gameProgress = QuestData.GetGameProgress();
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_opponentUniqueId = enemy.uniqueID.ToString();
            // additional battle value we need to calc in order to track battle events
            string battleId = System.Guid.NewGuid().ToString();
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_battleID = battleId;
            // Track battles per survey data. E.g. we only want to see battles that have happened
            // after a survey started
            SurveyManager.instance.currentBattleId = battleId;

            // Daily enemies also count toward the arena fight tally.
            if (enemy.isDaily == true)
            {
                Seltalio.data.StatisticsDataPoints.Statistics.EarnRate.stat_countArenaFights++;
            }

            // Checked after _wrathManager.InitCombat, so it counts wrath that is still active at
            // the start of the fight.
            if (IsWrathActive() == true)
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_wrathAvailable++;
            }

            if(enemy.isRelicBoss || enemy.isNemesis)
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_isBoss = true;
            }
            else
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_isBoss = false;
            }

            
            GuardianData.Guardian assembledGuardian = GuardianData.datasource.GetGuardianBeingAssembled();

            // Without a main quest, the quest statistic is recorded as the literal Tutorial.
            if(Hero.questManager.mainQuest != null)
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_currentQuest = QuestData.GetCurrentChapterQuestProgress();
            }
            else
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_currentQuest = "Tutorial";
            }


            if (assembledGuardian != null)
            {

                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_currentSkeleton = GuardianData.datasource.guardians.IndexOf(assembledGuardian);
                // The part being assembled is one past the pieces already placed, clamped to 0..7.
                // For example, 3 pieces give 4, and 7 or more pieces give 7.
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_currentBodyPart = Mathf.Clamp((assembledGuardian.skeletonPieces.Count + 1), 0, 7);
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_completeBodyParts = assembledGuardian.skeletonPieces.Count;
            }
            Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_completeSkeletons = GuardianData.datasource.GetTotalAmountOfCompleteSkeletons();

            // Each of the three shard slots records its kind and level, or None and 0 when the
            // slot is empty.
            if (Hero.shardManager.heroic != null)
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardType1 = Hero.shardManager.heroic.kind.ToString();
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardLevel1 = Hero.shardManager.heroic.level;
            }
            else
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardType1 = "None";
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardLevel1 = 0;
            }

            if(Hero.shardManager.potion != null)
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardType2 = Hero.shardManager.potion.kind.ToString();
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardLevel2 = Hero.shardManager.potion.level;
            }
            else
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardType2 = "None";
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardLevel2 = 0;
            }

            if (Hero.shardManager.wrath != null)
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardType3 = Hero.shardManager.wrath.kind.ToString();
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardLevel3 = Hero.shardManager.wrath.level;
            }
            else
            {
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardType3 = "None";
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_shardLevel3 = 0;
            }

            // start battle time counter. We want to have it just after the battle has started so we can
            // calculate the battle time correctly.
            _battleStopWatch = new System.Diagnostics.Stopwatch();
            _battleStopWatch.Start();
        }

        /// <summary>
        /// Clamps hero life back to max, which removes any potion overheal. For example, max 100
        /// and life 115 become 100. It then ends the wrath bonuses and reports the wrath XP.
        /// </summary>
        private static void OnCombatEnd()
        {
            isInCombat = false;
            isPaused = false;
            Hero.currentLife = Mathf.Min(Hero.currentLife, Hero.maxLife);

            HandleWrathEnd();

            // Sends the Wisdom wrath XP total under the WrathXp action; the value is zero when no
            // such bonus accrued.
            QuestManager.FireQuestEvent(new CombatStatQuestEventArgs(CombatStatQuestEventArgs.CombatStatQuestEventAction.WrathXp, 0, wrathShardBonusXp));
        }

        /// <summary>
        /// Returns true only on a real state change. A second Pause returns false without calling
        /// the enemy controller again.
        /// </summary>
        public static bool Pause()
        {
            if (!isPaused)
            {
                currentEnemy.enemyController.PauseCombat(true);
                isPaused = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors Pause: true only when leaving the paused state.
        /// </summary>
        public static bool Resume()
        {
            if (isPaused)
            {
                currentEnemy.enemyController.PauseCombat(false);
                isPaused = false;
                return true;
            }
            return false;
        }

        public static bool TryStartWrath()
        {
            return _wrathManager.TryStartWrath();
        }

        public static void ManualChargeUpWrath()
        {
            _wrathManager.ManualChargeUp();
        }

        public static void Debug_SetWrathValue(int value)
        {
            _wrathManager.Debug_SetCurrentWrath(value);
        }

        /// <summary>
        /// Loads into the single CombatData instance, the same object GetCombatData returns.
        /// </summary>
        public static void ImportCombatDataFromTSV(string tsv)
        {
            _combatData.ImportFromTSV(tsv);
        }

        public static DorteVan.data.CombatData GetCombatData()
        {
            return _combatData;
        }

        /// <summary>
        /// Returns true when nobody listens to 'onAnimateEnemyDeath'.
        /// </summary>
        /// <returns></returns>
        public static bool CheckIfNullOnAnimateEnemyDeath()
        {
            return onAnimateEnemyDeath == null;
        }

        /* Hit received from Hero */

        private static Hit CalculateDamageOnEnemy()
        {
            // Computes a hero swipe but does not apply it; life changes only in ApplyHitOnEnemy.
            // Returns null once the enemy is dead.
            if (!_isEnemyDead)
            {
                float damage;
                bool shouldShowHighDamage = false;

                // The crit chance is the gear base chance plus the shard bonus.
                isCriticalEnemyHit = NumberExtensions.Chance(GearData.criticalHitChance + Hero.shardManager.criticalChanceBonus);
                if (isCriticalEnemyHit)
                {
                    // A critical takes the sword's maximum instead of a roll, then adds a share
                    // scaled by the crit modifier and the shard crit bonus. For example, max 20 +
                    // bonus 5 = 25, and with modifier 0.5 and criticalBonus 0.2 that gives 25 +
                    // 25·0.5·1.2 = 40.
                    damage = Hero.sword.attack.max + Hero.shardManager.attackBonus;
                    damage += damage * Hero.criticalDamageModifier * (1f + Hero.shardManager.criticalBonus);
                }
                else
                {
                    damage = Hero.attack.Roll() + Hero.shardManager.attackBonus;
                    // Compared against the midpoint of the sword range, with the shard bonus
                    // already included. For example, sword 10..20 has midpoint 15: a total of 16
                    // is HighDamage and 15 is Normal.
                    shouldShowHighDamage = damage > ((Hero.sword.attack.min + Hero.sword.attack.max) * 0.5f);
                }

                /* Flat damage and XP added by Wrath */

                if (_wrathTierBonusDamage > 0.0f)
                {
                    damage += _wrathTierBonusDamage;
                    // Reports the wrath damage with quest category 2, separate from the categories
                    // ApplyHitOnEnemy uses for the hit itself.
                    QuestManager.FireQuestEvent(new CombatStatQuestEventArgs(CombatStatQuestEventArgs.CombatStatQuestEventAction.Damage, 2, _wrathTierBonusDamage));
                }

                if (_wrathTierBonusXp > 0.0f)
                {
                    // Accrues when the swipe is computed, independent of ApplyHitOnEnemy.
                    _accumulatingWrathBonusXp += _wrathTierBonusXp;
                    onWrathShardBonusXpChanged.SafeInvoke(_accumulatingWrathBonusXp.RoundToInt());
                }

                //--- Debug Damage Combat
                if (GameInterface.debugEnemyCantDie)
                {
                    // Caps damage so the enemy is left at 1 life. For example, with 30 life and 45
                    // damage, damage becomes 29.
                    float enemyLife = currentEnemyLife;
                    if (enemyLife - damage < 1)
                    {
                        damage = enemyLife - 1;
                    }
                }
                //--- Debug Damage Combat

                Hit hit = new Hit()
                {
                    type = Hit.Type.Small,
                    strength = isCriticalEnemyHit ? Hit.Strength.Critical : shouldShowHighDamage ? Hit.Strength.HighDamage : Hit.Strength.Normal,
                    damage = damage,
                    killingBlow = currentEnemyLife <= damage
                };
                // The real death is decided later in ApplyHitOnEnemy from life after subtraction.
                if (hit.killingBlow)
                {
                    enemyAboutToDie = true;
                }
                return hit;
            }
            return null;
        }

        /// <summary>
        /// Fireball hits are first recomputed from enemy damage data times the nemesis fireball
        /// modifier, and their strength becomes None. Life then drops unless the enemy is immune,
        /// and the quest, life and crit events fire. At zero life or below the enemy is marked
        /// dead, the battle event is sent, and the death animation is requested. onHitEnemy is
        /// raised last.
        /// </summary>
        public static void ApplyHitOnEnemy(Hit hit)
        {
            if (hit.specialHitType == Hit.SpecialHit.NemesisFireballAttack)
            {
                float damage = EnemyData.CalculateDamage(currentEnemy, hit);
                switch (hit.specialHitType)
                {
                    case Hit.SpecialHit.NemesisArmAttack:
                        damage *= EnemyData.GetNemesisInfo(currentEnemy.uniqueID).armDamageModifier;
                        break;
                    case Hit.SpecialHit.NemesisFireballAttack:
                        damage *= EnemyData.GetNemesisInfo(currentEnemy.uniqueID).fireballDamageModifier;
                        break;
                }

                hit.damage = damage;
                hit.strength = Hit.Strength.None;
            }

            // Immunity skips the life loss and the statistics, but every event below still fires,
            // and the kill check runs against the unchanged life.
            if (!enemyDamageImmune)
            {
                currentEnemyLife -= hit.damage;
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_sumDamageDealt += hit.damage;
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countPlayerHits += 1;
            }
            
            // Normal and HighDamage hits report with quest category 0 and critical hits with
            // category 1. Hits with strength None report nothing.
            if (hit.strength == Hit.Strength.Normal || hit.strength == Hit.Strength.HighDamage)
            {
                QuestManager.FireQuestEvent(new CombatStatQuestEventArgs(CombatStatQuestEventArgs.CombatStatQuestEventAction.Damage, 0, hit.damage));
            }
            else if (hit.strength == Hit.Strength.Critical)
            {
                QuestManager.FireQuestEvent(new CombatStatQuestEventArgs(CombatStatQuestEventArgs.CombatStatQuestEventAction.Damage, 1, hit.damage));
            }
            onEnemyLifeChanged.SafeInvoke(currentEnemyLife);
            // Fires only when the shard adds crit chance, linking the crit to that bonus.
            if (Hero.shardManager.criticalChanceBonus > 0 && hit.strength == Hit.Strength.Critical)
            {
                onPotionCritBonus.SafeInvoke();
            }

            if (currentEnemyLife <= 0.0f)
            {
                _isEnemyDead = true;
                QuestManager.FireQuestEvent(new EnemyQuestEventArgs(currentEnemy, EnemyQuestEventArgs.EnemyQuestEventAction.Kill));
                QuestManager.FireQuestEvent(new CombatStatQuestEventArgs(CombatStatQuestEventArgs.CombatStatQuestEventAction.Kill, 0, 0.0f));
                // Combat ends only when a listener invokes the AnnounceEnemyDeath callback passed
                // here. CheckIfNullOnAnimateEnemyDeath lets callers test whether anyone is
                // listening.
                onAnimateEnemyDeath.SafeInvoke(AnnounceEnemyDeath);

                _battleStopWatch.Stop();

                Seltalio.data.StatisticsDataPoints.Statistics.EarnRate.stat_countLoot++;
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_Win = true;
                // Whole seconds, truncated by integer division; for example, 12,750 ms records 12.
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_battleLength = (int)_battleStopWatch.ElapsedMilliseconds / 1000;

                // Send battle event to MixPanel
                System.Collections.Generic.Dictionary<string, object> battleData = StatisticsStorage.instance.GetPropertiesForEvent("Battle");
                // The property dictionary is read once and used for both tracking and local
                // storage, and the Battle data is cleared only after both.
                MixPanel.Track("Battle", battleData);

				// Store the same event in our own storage
				StatisticsStorage.instance.StoreEvent("Battle", battleData);

                // after sending the event to MixPanel remove values from battle object since in the end
                // only relevant recent will be saved to statistics file
                StatisticsStorage.instance.ClearEventData("Battle");
            }

            // Raised after the death handling, so the wrath manager also receives the killing hit.
            onHitEnemy.SafeInvoke(hit);

            QuestManager.FireQuestEvent(new EnemyQuestEventArgs(currentEnemy, hit.direction, EnemyQuestEventArgs.EnemyQuestEventAction.Attack));
        }

        /// <summary>
        /// Scaled by Time.deltaTime, so each call heals one frame's share of a per-second
        /// percentage of max life, clamped to max. For example, max 1000 at 0.02 per second over a
        /// 0.05 s frame heals 1.
        /// </summary>
        public static void HealEnemyTick()
        {
            float maxLife = currentEnemy.maxLife;
            float healPerSecond = maxLife * EnemyData.GetNemesisInfo(currentEnemy.uniqueID).shieldHealPerSecPercentHealth;
            healPerSecond *= Time.deltaTime;
            
            currentEnemyLife = Mathf.Clamp(healPerSecond + currentEnemyLife, 0, maxLife);
            onEnemyLifeChanged.SafeInvoke(currentEnemyLife);
        }

        /// <summary>
        /// Ends the fight as a win without changing life, counting a kill, or sending the battle
        /// statistics. Marking the enemy dead makes later swipes compute nothing.
        /// </summary>
        public static void ForceEndCombat()
        {
            _isEnemyDead = true;
            onCombatEnd.SafeInvoke();
            onEnemyDeath.SafeInvoke();
            onWinCombat.SafeInvoke();
        }

        /// <summary>
        /// Like ForceEndCombat, but it flags the enemy as nonlootable and does not raise
        /// onEnemyDeath.
        /// </summary>
        public static void ForceEndCombatRiftSpawn()
        {
            currentEnemy.nonlootable = true;
            _isEnemyDead = true;
            onCombatEnd.SafeInvoke();
            onWinCombat.SafeInvoke();
        }

        /// <summary>
        /// Invoked through the onAnimateEnemyDeath callback. If the enemy is not yet dead it logs
        /// an error but still proceeds, counting a kill and raising end, death and win in that
        /// order.
        /// </summary>
        private static void AnnounceEnemyDeath()
        {
            if (!_isEnemyDead)
            {
                Log.Error("AnnounceEnemyDeath was called before enemy is dead");
            }
            Hero.statManager[Stat.Kills]++;
            onCombatEnd.SafeInvoke();
            onEnemyDeath.SafeInvoke();
            onWinCombat.SafeInvoke();
        }

        public static void TriggerEnemyDissolve()
        {
            onDissolveEnemy.SafeInvoke();
        }

        /* Hit received from Enemy */

        private static void CalculateDamageOnPlayer(Hit hit)
        {
            // Ignored once the player is dead. The base enemy damage is scaled by the hero's
            // defense and then by any nemesis modifier. For example, base 40 with factor 0.75 and
            // fireball modifier 1.5 gives 45.
            if (!_isPlayerDead)
            {
                float damage = EnemyData.CalculateDamage(currentEnemy, hit);
                damage *= Hero.defenseReductionFactor;
                switch(hit.specialHitType)
                {
                    case Hit.SpecialHit.NemesisArmAttack:
                        damage *= EnemyData.GetNemesisInfo(currentEnemy.uniqueID).armDamageModifier;
                        break;
                    case Hit.SpecialHit.NemesisFireballAttack:
                        damage *= EnemyData.GetNemesisInfo(currentEnemy.uniqueID).fireballDamageModifier;
                        break;
                }

                // Debug cap that leaves the hero at 1 life when a hit would exceed current life.
                if (GameInterface.debugHeroCantDie && (damage > Hero.currentLife))
                {
                    damage = Hero.currentLife - 1;
                }
                
                
                
                hit.damage = damage;
                hit.killingBlow = Hero.currentLife <= damage;

                // Applies at once, with no separate step as on the enemy side.
                ApplyHitOnPlayer(hit);
            }
        }

        /// <summary>
        /// Public, so a hit passed in directly skips the defense and nemesis scaling done in
        /// CalculateDamageOnPlayer. Unlike the enemy path, onHitPlayer and the life event fire
        /// before the death check.
        /// </summary>
        public static void ApplyHitOnPlayer(Hit hit)
        {
            if (!heroDamageImmune)
            {
                Hero.currentLife -= hit.damage;
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_sumDamageTaken += hit.damage;
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countOpponentHits += 1;
            }

            onHitPlayer.SafeInvoke(hit);
            onPlayerLifeChanged.SafeInvoke(Hero.currentLife);

            // The death path sends the battle statistics, then ends combat directly through
            // AnnouncePlayerDeath, with no animation callback.
            if (Hero.currentLife <= 0.0f)
            {
                _isPlayerDead = true;
                heroAboutToDie = true;

                _battleStopWatch.Stop();
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_Win = false;
                Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_battleLength = (int)_battleStopWatch.ElapsedMilliseconds / 1000;
                
                // Send battle event to MixPanel
                System.Collections.Generic.Dictionary<string, object> battleData = StatisticsStorage.instance.GetPropertiesForEvent("Battle");
                MixPanel.Track("Battle", battleData);

				// Store the same event in our own storage
				StatisticsStorage.instance.StoreEvent("Battle", battleData);

                // after sending the event to MixPanel remove values from battle object since in the end
                // only relevant recent will be saved to statistics file
                StatisticsStorage.instance.ClearEventData("Battle");

                AnnouncePlayerDeath();
            }
        }

        /// <summary>
        /// A perfect parry counts toward both block categories 1 and 0 and deals return damage of
        /// the sword's minimum times a multiplier. For example, min 10 × 0.3 gives 3. Values of 0.5
        /// or less are skipped because Mathf.Round would make them 0.
        /// </summary>
        private static void PlayerParry(bool perfect, Parry aParryEvent)
        {
            if (perfect)
            {
                QuestManager.FireQuestEvent(new CombatStatQuestEventArgs(CombatStatQuestEventArgs.CombatStatQuestEventAction.Block, 1, 0.0f));
                QuestManager.FireQuestEvent(new CombatStatQuestEventArgs(CombatStatQuestEventArgs.CombatStatQuestEventAction.Block, 0, 0.0f));

                float damage = Hero.sword.attack.min * PlayerData.dataSource.fullParryReturnDamageMultiplier;
                if (damage > 0.5f)
                {
                    Hit hit = new Hit();
                    hit.damage = damage;
                    hit.direction = DirectionEnum.Any;
                    hit.killingBlow = currentEnemyLife <= damage;
                    hit.strength = Hit.Strength.Normal;
                    hit.type = Hit.Type.Small;

                    // Goes through ApplyHitOnEnemy, so it can kill the enemy and counts as a
                    // player hit in the statistics.
                    ApplyHitOnEnemy(hit);
                }
            }
            else
            {
                QuestManager.FireQuestEvent(new CombatStatQuestEventArgs(CombatStatQuestEventArgs.CombatStatQuestEventAction.Block, 0, 0.0f));
            }
            // The wrath manager is told before listeners of onPlayerParry.
            _wrathManager.Parry(perfect);
            onPlayerParry.SafeInvoke(perfect);

            EnemyQuestEventArgs args = new EnemyQuestEventArgs(currentEnemy, aParryEvent.direction, (perfect ? EnemyQuestEventArgs.EnemyQuestEventAction.Parry : EnemyQuestEventArgs.EnemyQuestEventAction.Parry));
            QuestManager.FireQuestEvent(args);
        }

        /// <summary>
        /// Ends the fight as a loss and forces an aggro update on the enemy controller if an enemy
        /// is cached. It then restores hero health and clears wrath. OnCombatEnd has already
        /// cleared the wrath bonuses by then.
        /// </summary>
        private static void AnnouncePlayerDeath()
        {
            if (!_isPlayerDead)
            {
                Log.Error("AnnouncePlayerDeath was called before player is dead");
            }
            onCombatEnd.SafeInvoke();
            onLoseCombat.SafeInvoke();
            if (currentEnemy != null)
            {
                currentEnemy.enemyController.ForceUpdateAggro(true);
            }

            Hero.RestoreHealthAfterDeath();
            _wrathManager.ClearWrath();
        }

        private static void PlayerDrinksPotion()
        {
            // Breadcrumbs are cleared first, even when no potion can be drunk.
            Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.PotionBrewFinished);

            // Takes the first potion that can be consumed; with none, nothing else happens.
            Potion potion = Hero.potionManager.potions.Find((p) => { return p.CanConsume(); });
            if (potion == null)
            {
                return;
            }

            // Heals to max life plus the overheal bonus, while the reported heal counts only up to
            // plain max life. For example, max 100, life 40 and overheal 20 give life 120 and a
            // reported heal of 60.
            float maxHealth = Hero.maxLife + Hero.shardManager.overhealBonus;
            float healAmount = Hero.maxLife - Hero.currentLife;
            potion.Consume();
            Hero.currentLife = maxHealth;

            if(Hero.shardManager.potion != null)
            {
                
                // Rage and Stamina potion shards each trigger their named buff effect; other kinds
                // show none.
                if ( Hero.shardManager.potion.kind == Shard.Kind.Rage )
                {
                    EffectManager.GetInstance.AngelShardBuff("ShardRage", true, 3.0f);
                }
                else if ( Hero.shardManager.potion.kind == Shard.Kind.Stamina)
                {
                    EffectManager.GetInstance.AngelShardBuff("ShardStamina", true, 3.0f);
                }
            }
            
            onPlayerDrinkPotion.SafeInvoke();
            onPlayerHealed.SafeInvoke(healAmount);
            onPlayerLifeChanged.SafeInvoke(Hero.currentLife);
            ++Seltalio.data.StatisticsDataPoints.Statistics.Battle.stat_countPotionsUsed;
        }

        public static float GetCurrentWrathNormalized()
        {
            return _wrathManager.GetCurrentWrathNormalized();
        }

        /// <summary>
        /// Also read by InitEnemy for the wrath-available statistic.
        /// </summary>
        public static bool IsWrathActive()
        {
            return _wrathManager.wrathActive;
        }

        private static void ReceiveParryEvaluation(ParryEvaluation evaluation)
        {
            // Relays the UI evaluation unchanged to this class's listeners.
            onParryEvaluation.SafeInvoke(evaluation);
        }
    }
}
