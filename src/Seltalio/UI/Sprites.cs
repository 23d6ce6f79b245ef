/*
 * Links SpriteID enum values to atlas and sprite name pairs, which are declared with a
 * SpriteDescriptor attribute on each enum field and read back through reflection. The UISprite
 * extension looks up those names, loads the atlas prefab through Resource and assigns both names
 * to the sprite.
 */
namespace Seltalio.UI {
    using System;
    using System.Reflection;
    using UnityEngine;
    using data;

    public static class Sprites {
        public static void GetNamesFromEnum(SpriteID id, out string atlasName, out string spriteName) {
            atlasName = string.Empty;
            spriteName = string.Empty;

            Type enumType = typeof(SpriteID);
			// The id must be a named SpriteID member; its name is used to find the enum field that
			// carries the attribute.
			MemberInfo[] memberInfo = enumType.GetMember(id.ToString());
			object[] descAttributes = memberInfo[0].GetCustomAttributes(typeof(SpriteDescriptor), false);
			// A field without a descriptor leaves both names empty.
			if( descAttributes.Length > 0 ) {
				SpriteDescriptor desc = (SpriteDescriptor)descAttributes[0];
				atlasName = desc.atlasName;
				spriteName = desc.spriteName;
			}
        }


        /// <summary>
        /// Searches every SpriteID for an exact match on both names; the first match is returned,
        /// and SpriteID.None is returned when none matches.
        /// </summary>
        public static SpriteID GetEnumFromNames(string atlasName, string spriteName) {
            foreach ( SpriteID id in Enum.GetValues(typeof(SpriteID))) {
                Type enumType = typeof(SpriteID);
                MemberInfo[] memberInfo = enumType.GetMember(id.ToString());
                object[] descAttributes = memberInfo[0].GetCustomAttributes(typeof(SpriteDescriptor), false);
                if( descAttributes.Length > 0 ) {
                    SpriteDescriptor desc = (SpriteDescriptor)descAttributes[0];
                    if( atlasName == desc.atlasName && spriteName == desc.spriteName) {
                        return id;
                    }
                }
			}

			return SpriteID.None;
        }




		/// <summary>
		/// Both names must be present; if either is missing, the atlas and sprite name are cleared
		/// instead. The atlas is loaded from "ui/atlas/" plus atlasName on every call.
		/// </summary>
		public static void SelectSprite(this UISprite sprite, SpriteID id) {
			if( sprite == null ) {
				Debug.LogError("sprite object was null!");
				return;
			}

			string atlasName;
			string spriteName;
			GetNamesFromEnum(id, out atlasName, out spriteName);
			if( !string.IsNullOrEmpty(atlasName) && !string.IsNullOrEmpty(spriteName) ) {
				sprite.atlas = Resource.LoadPrefabType<UIAtlas>(atlasName);
				sprite.spriteName = spriteName;
			} else {
				sprite.atlas = null;
				sprite.spriteName = string.Empty;
			}
		}
    }


    /// <summary>
    /// Allowed only on fields, which is where enum members such as the SpriteID values are
    /// declared.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SpriteDescriptor : Attribute {
        public readonly string atlasName;
        public readonly string spriteName;

        public SpriteDescriptor(string atlas, string sprite) {
            atlasName = atlas;
            spriteName = sprite;
        }

    }
}
