/*
 * Maps SpriteID values to shop image settings held in a loaded asset; the indexer searches the
 * list and falls back to a default entry, and datasource loads and caches the asset once.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common.PropertyAttributes;
using UnityEngine;

namespace Seltalio.UI
{
    public class ShopItemImageConfig : ScriptableObject
    {
        [System.Serializable]
        public class ShopItemImage
        {
            [EnumAsString(typeof (SpriteID),true)]
            public string spriteID;
            public Vector2 offset;
            public bool usesBigGlow;
        }

        [SerializeField]
        private List<ShopItemImage> images;

        /// <summary>
        /// Returned for any SpriteID without an entry; the same object comes back on every miss.
        /// </summary>
        private ShopItemImage UNKNOWN_IMAGE_CONFIG = new ShopItemImage()
        {
            spriteID = String.Empty,
            offset = Vector2.zero,
            usesBigGlow = false
        };
        public ShopItemImage this[SpriteID spriteID]
        {
            get
            {
                // A linear search compares stored strings with the enum member's name; if names
                // repeat, the first match wins.
                foreach (var image in images)
                {
                    if (image.spriteID == Enum.GetName(typeof (SpriteID), spriteID))
                        return image;
                }

                return UNKNOWN_IMAGE_CONFIG;
            }
        }
        private static ShopItemImageConfig _datasource;

        public static ShopItemImageConfig datasource
        {
            get
            {
                // Unity's object test is false for null or a destroyed asset, so either triggers a
                // reload; a failed load retries next access.
                if (!_datasource)
                {
                    _datasource =
                        Resources.Load<ShopItemImageConfig>(
                            Resource.GetResourcePath("ShopItemImageConfig", Resource.Type.Data));
                }

                return _datasource;
            }
        }
    }
}
