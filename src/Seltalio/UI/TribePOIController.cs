/*
 * Styles a tribe marker. Setup picks a banner tint and a localized name for each tribe, then shows
 * the difficulty sprite that the current zone assigns to that tribe.
 */
using Seltalio.data;
using Seltalio.data.strings;

using UnityEngine;

namespace Seltalio.UI
{
    public class TribePOIController : MonoBehaviour
    {
        #region Public Methods

        public void Setup(data.EnemyData.Tribe tribe)
		{
		    switch (tribe) {
		        case data.EnemyData.Tribe.Fury: {
		                bannerSprite.color = Color.red;
                        StringDB.SetText(tribeName, Strings.Demon.Fury);
                        break;
		            }
                case data.EnemyData.Tribe.Skulk: {
                        bannerSprite.color = Color.green;
                        StringDB.SetText(tribeName, Strings.Demon.Skulk);
                        break;
                    }
                case data.EnemyData.Tribe.Reaver: {
                        bannerSprite.color = new Color32(0, 0xb5, 0xff, 0xff);
                        StringDB.SetText(tribeName, Strings.Demon.Reaver);
                        break;
                    }
                // Any other tribe value gets a white banner and an empty name, but still goes on
                // to the difficulty lookup below.
                default: {
                        bannerSprite.color = Color.white;
                        StringDB.SetText(tribeName, string.Empty);
                        break;
		            }
		    }

		    // Difficulty comes from the world's current zone, so Setup must run while a zone is
		    // loaded, and the same tribe can show a different difficulty in another zone.
		    data.EnemyData.Difficulty difficulty = GameController.world.currentZone.GetDifficultyForTribe(tribe);

			Sprites.SelectSprite(difficultySprite, DungeonData.GetDifficultySprite(difficulty));
			// Resizes the sprite to the native pixel size of the selected image.
			difficultySprite.MakePixelPerfect();
		}

        #endregion Public Methods

        #region Private Fields

        [SerializeField]
        private UISprite bannerSprite;

        [SerializeField]
        private UISprite difficultySprite;

        [SerializeField]
        private UILabel tribeName;

        #endregion Private Fields   
    }
}
