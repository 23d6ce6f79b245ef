/*
 * Provides a debug front screen whose buttons and public methods trigger test actions: resetting
 * the saved profile, showing loot celebrations with fixed rewards, fade tests, loading sample
 * scenes, granting shards, activating waypoints and showing ads. AttachListeners routes clicks
 * from the assigned serialized buttons, sending the play button to PlayClicked and the rest to
 * ButtonClicked, which dispatches on the sender; the other public methods are called directly.
 * Showing the screen pauses notifications and hiding it resumes them. Results appear as message
 * popups, celebrations or lines prepended to the _console label.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
    [DebugModule("Debug front screen")]
    public class FrontScreen_Debug : UIDebugScreen
    {
        [SerializeField] GameObject playButton;
        [SerializeField] GameObject resetDataButton;
        [SerializeField] GameObject lootButton;
        [SerializeField] GameObject popupButton;
        [SerializeField] GameObject shardLootButton;
        
		/// <summary>
		/// Receives the ad callback messages, newest line first.
		/// </summary>
		[SerializeField] UILabel _console;

        public static System.Action playAction;

        public override bool isFullyOpaque { get { return false; } }

        public override void Init(object preparePayload)
        {
            base.Init(preparePayload);
        }

        public override void Show(object preparePayload)
        {
            base.Show(preparePayload);
            // Notifications stay paused while this screen is up; Hide resumes them, passing 0.55.
            UIController.instance.PauseAllNotifications(0);
        }

        public override void Hide()
        {
            UIController.instance.ResumeAllNotifications(0.55f);
            base.Hide();
        }

        /// <summary>
        /// Each listener is added only when its button is assigned; the reset, loot, popup and
        /// shard loot buttons share ButtonClicked, which tells them apart by sender.
        /// </summary>
        protected override void AttachListeners()
        {
            if (playButton != null)
            {
                UIEventListener.Get(playButton).onClick += PlayClicked;
            }
            if (resetDataButton != null)
            {
                UIEventListener.Get(resetDataButton).onClick += ButtonClicked;
            }
            if (lootButton)
            {
                UIEventListener.Get(lootButton).onClick += ButtonClicked;
            }
            if (popupButton)
            {
                UIEventListener.Get(popupButton).onClick += ButtonClicked;
            }
            if (shardLootButton)
            {
                UIEventListener.Get(shardLootButton).onClick += ButtonClicked;
            }
        }

        [UsedImplicitly]

        public void PlayClicked(GameObject sender)
        {
            // Starts the game directly, with no cloud sync or fade as FrontScreen performs.
            GameInterface.StartGame();
        }

        /// <summary>
        /// Dispatches on which button sent the click; a sender matching none of the branches does
        /// nothing.
        /// </summary>
        private void ButtonClicked(GameObject sender)
        {
            if (sender == resetDataButton)
            {
                // Loads the profile named saved_game with both flags set, then deletes the stored
                // quality setting key if present.
                data.Hero.LoadProfile("saved_game", true, true);
                UIController.instance.CreateMessagePopup("Player profile \"test\" cleared.");
                if (PlayerPrefs.HasKey("CC_QualitySetting"))
                {
                    PlayerPrefs.DeleteKey("CC_QualitySetting");
                }
            }
            else if (sender == lootButton)
            {
                // Seven pieces of the Ardon relic, each a major generic loot, shown together in
                // one celebration.
                List<Loot> loot = new List<Loot>
                {
                    new Loot(new RelicReward("Ardon", Relic.Piece.LeftArm), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new RelicReward("Ardon", Relic.Piece.RightArm), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new RelicReward("Ardon", Relic.Piece.Skull), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new RelicReward("Ardon", Relic.Piece.Torso), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new RelicReward("Ardon", Relic.Piece.LeftLeg), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new RelicReward("Ardon", Relic.Piece.RightLeg), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new RelicReward("Ardon", Relic.Piece.Weapon), Loot.Importance.Major, Loot.Kind.Generic)
                };
            	
            	// Every reward gets placeholder description and content text, so the celebration
            	// layout can be checked without real strings.
            	loot.ForEach(l =>
            	{
            		l.reward.descriptionOverride = "[Description]";
					l.reward.contentOverride = "[Content]";
					});
                UIController.instance.StartLootCelebration(null, null, null, loot);
            }
            else if (shardLootButton == sender)
            {
                // Shard ore plus one shard reward of each of the six kinds, all built with 35,
                // seven entries in all.
                List<Loot> loot = new List<Loot>
                {
                    new Loot(new ShardOreReward(ShardData.dataSource.shardOre), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new ShardReward(Shard.Kind.Might, 35), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new ShardReward(Shard.Kind.Chaos, 35), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new ShardReward(Shard.Kind.Life, 35), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new ShardReward(Shard.Kind.Rage, 35), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new ShardReward(Shard.Kind.Stamina, 35), Loot.Importance.Major, Loot.Kind.Generic),
                    new Loot(new ShardReward(Shard.Kind.Wisdom, 35), Loot.Importance.Major, Loot.Kind.Generic)
                };
                UIController.instance.StartLootCelebration(null, null, null, loot);
            }
            else if (sender == popupButton)
            {
                // Shows the new-version popup with fixed sample text to check its layout.
                UIController.instance.CreateNewUpdatePopup("A new version of Dawnbringer is available.\n\n* Destroy the Corruption Towers\n* Fight the Primordials\n\nDo you want to update now?","http://itunes.apple.com/app/dawnbringer/00000000000");
            }
        }

        public void FadeToBlackClicked()
        {
            // Fades to black over 1 s with a completion delegate that logs when the fade finishes;
            // the third argument is true here and false in FadeToWhiteClicked.
            EventDelegate testDel = new EventDelegate(() =>
            {
                Debug.Log("Fade Completed!!");
            });

            // A one-shot NGUI delegate runs once and is then removed, so repeated fades do not log
            // twice.
            testDel.oneShot = true;

            UIController.instance.FadeToColor(Color.black, 1f, true, testDel);
        }

        public void FadeToWhiteClicked()
        {
            EventDelegate testDel = new EventDelegate(() =>
            {
                Debug.Log("Fade Completed!!");
            });

            testDel.oneShot = true;

            UIController.instance.FadeToColor(Color.white, 1f, false, testDel);
        }

        public void FadeBackToUIClicked()
        {
            EventDelegate testDel = new EventDelegate(() =>
            {
                Debug.Log("And we're back to the UI!!");
            });

            testDel.oneShot = true;

            // Only the completion callback is named, so the other FadeToUI parameters keep their
            // defaults.
            UIController.instance.FadeToUI(1f, callbackOnComplete: testDel);
        }

        public void LoadEvolverTestScene()
        {
            // The UI controller object is destroyed before the sample scene is loaded by name.
            ExtensionMethods.Destroy(UIController.instance.gameObject);
            UnityEngine.SceneManagement.SceneManager.LoadScene("evolveShards_sample");
        }

        public void LoadRelicChestScene()
        {
            ExtensionMethods.Destroy(UIController.instance.gameObject);
            UnityEngine.SceneManagement.SceneManager.LoadScene("RelicChest");
        }

        /// <summary>
        /// Thirteen minor rewards: amounts 1, 10 and 20 of each of four materials plus a potion
        /// bottle, shown in one celebration to test a large batch.
        /// </summary>
        public void LootBig()
        {
            List<Loot> loot = new List<Loot>
            {
                new Loot(MaterialReward.DragonScale(1), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.DragonScale(10), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.DragonScale(20), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.Titanite(1), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.Titanite(10), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.Titanite(20), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.BlackIron(1), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.BlackIron(10), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.BlackIron(20), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.HardCurrency(1), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.HardCurrency(10), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(MaterialReward.HardCurrency(20), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(new PotionBottleReward(), Loot.Importance.Minor, Loot.Kind.Generic)
            };

            // Overrides on entries 0 and 2 (dragon scale amounts 1 and 20) test a custom title,
            // description and check mark beside plain entries.
            loot[0].reward.titleOverride = "I'm a test";
            loot[0].reward.descriptionOverride = "Also a test";
            loot[0].reward.showCheckMark = true;

            loot[2].reward.titleOverride = "Relic something";
            loot[2].reward.descriptionOverride = "Yeah totally that.";
            loot[2].reward.showCheckMark = true;

            UIController.instance.StartLootCelebration(null, null, null, loot);
        }

        [UsedImplicitly]
        public void LootRelicKeys()
        {
            // All three keys are built as First and then set to First, Second and Third with
            // matching sub-name text, so one celebration shows the whole key sequence.
            List<Loot> loot = new List<Loot>
            {
                new Loot(new RelicKeyReward(RelicKeyReward.RelicKeyOrder.First), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(new RelicKeyReward(RelicKeyReward.RelicKeyOrder.First), Loot.Importance.Minor, Loot.Kind.Generic),
                new Loot(new RelicKeyReward(RelicKeyReward.RelicKeyOrder.First), Loot.Importance.Minor, Loot.Kind.Generic)
            };

            // The casts hold because every entry was built with a RelicKeyReward.
            RelicKeyReward reward = (RelicKeyReward)loot[0].reward;
            reward.relicKeyOrder = RelicKeyReward.RelicKeyOrder.First;
            reward.titleOverride = data.strings.Strings.UI.Celebration_Title_RelicKey;
            reward.descriptionOverride = "Objective name";
            reward.contentOverride = data.strings.Strings.UI.Celebration_SubName_RelicKey_First;

            reward = (RelicKeyReward)loot[1].reward;
            reward.relicKeyOrder = RelicKeyReward.RelicKeyOrder.Second;
            reward.titleOverride = data.strings.Strings.UI.Celebration_Title_RelicKey;
            reward.descriptionOverride = "Objective name";
            reward.contentOverride = data.strings.Strings.UI.Celebration_SubName_RelicKey_Second;

            reward = (RelicKeyReward)loot[2].reward;
            reward.relicKeyOrder = RelicKeyReward.RelicKeyOrder.Third;
            reward.titleOverride = data.strings.Strings.UI.Celebration_Title_RelicKey;
            reward.descriptionOverride = "Objective name";
            reward.contentOverride = data.strings.Strings.UI.Celebration_SubName_RelicKey_Third;

            UIController.instance.StartLootCelebration(null, null, null, loot);
        }

        public void SetAllFeaturesFirstTime()
        {
            // Marks every game feature in the profile as first time, which the popup describes as
            // highlighted.
            foreach (var unlockedFeature in Hero.playerProfile.gameFeatures)
            {
                unlockedFeature.firstTime = true;
            }

            UIController.instance.CreateMessagePopup("All features have been set to first time use (highlighted).");
        }

        public void GetShards()
        {
            // Adds three shards of each of the six kinds through AddShards, eighteen in all.
            AddShards(Shard.Kind.Might);
            AddShards(Shard.Kind.Life);
            AddShards(Shard.Kind.Stamina);
            AddShards(Shard.Kind.Rage);
            AddShards(Shard.Kind.Wisdom);
            AddShards(Shard.Kind.Chaos);                  

            UIController.instance.CreateMessagePopup("Added a bunch of shards to inventory");
        }

        void AddShards(Shard.Kind kind)
        {
            // Each call adds three separate shards of the given kind, built with 1, 10 and 20 as
            // the second argument and 0 as the third.
            Hero.shardManager.Add(new Shard(kind, 1, 0));
            Hero.shardManager.Add(new Shard(kind, 10, 0));
            Hero.shardManager.Add(new Shard(kind, 20, 0));
        }

        public void EnableWaypoints()
        {
            // Walks every value of the zone enum, looks up its waypoint list by internal name and
            // marks each waypoint activated and discovered.
            foreach (Zone.ZoneId zone in System.Enum.GetValues(typeof(Zone.ZoneId)))
            {
                var waypoints = WayPointData.GetWaypointList(Zone.GetZoneInternalName(zone));
                foreach (var waypoint in waypoints)
                {
                    waypoint.activated = true;
                    waypoint.discovered = true;
                }
            }

            UIController.instance.CreateMessagePopup("All waypoints are activated and enabled.");
        }

        public void LootPotion()
        {
            // Notifications paused by Show are resumed with 0 before a bridge text notification
            // with sample text is created.
            UIController.instance.ResumeAllNotifications(0f);
			UIController.instance.CreateBridgeTextNotification("Lorem ipsum dolor sit amet, consectetur adipiscing elit. Nunc et nibh hendrerit, fermentum dui at, vulputate arcu.");
        }

        public void WatchInterstitial()
        {
            // Each ad method shows one placement and, in its callback, logs and prepends a line to
            // _console so the newest result is on top.
            AdManager.Show(AdLocations.codexInterstitial, () =>
			{
				Debug.Log("Showed Codex Interstitial!");
				var currText = _console.text;
				_console.text = "Showed Codex Interstitial\n" + currText;
			});
        }

        public void AdWatch1()
        {
            AdManager.Show(AdLocations.shardOreVideo, () =>
			{
				Debug.Log("Showed Shard Ore video!!");
				var currText = _console.text;
				_console.text = "Showed video1\n" + currText;
			});
        }

        public void AdWatch2()
        {
            AdManager.Show(AdLocations.afterDeathVideo, () =>
			{
				Debug.Log("Showed After Death video!!");
				var currText = _console.text;
				_console.text = "Showed video2\n" + currText;
			});
        }

        public void ClearLog()
        {
            // Loots one superior shard ore straight through the hero's loot manager, with no
            // celebration built here.
            LootManager lm = Hero.lootManager;
            List<Loot> loot = new List<Loot>
            {
                new Loot(new ShardOreReward(ShardData.dataSource.superiorShardOre), Loot.Importance.Major, Loot.Kind.Generic)
            };
            lm.LootItems(loot);
        }
    }
}
