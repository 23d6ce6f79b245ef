/*
 * Creates UI module prefabs under an optional parent, names each one, and calls its Init with a
 * payload; the two shorter overloads forward to the full one with an empty name or a null payload.
 */
using UnityEngine;

namespace Seltalio.UI
{
	public static class ModuleFactory
	{
		public static T CreateModule<T>(GameObject parent, object preparePayload) where T : UIModule
		{
			return CreateModule<T>(parent, string.Empty, preparePayload);
		}
		
		public static T CreateModule<T>(GameObject parent, string prefabNameOverride = "") where T : UIModule
		{
			return CreateModule<T>(parent, prefabNameOverride, null);
		}
		
		public static T CreateModule<T>(GameObject parent, string prefabNameOverride, object preparePayload) where T : UIModule
		{
			Transform parentTransform = (parent == null) ? null : parent.transform;
			
			// With no override the object gets the type name, e.g. "_ShopModule"; the override
			// itself is passed unchanged to the resource loader.
			string moduleName = (string.IsNullOrEmpty(prefabNameOverride)) ? typeof(T).Name : prefabNameOverride;
			
			T module = Resource.InstantiateObject<T>(parentTransform, prefabNameOverride);
			module.gameObject.name = "_" + moduleName;
			module.Init(preparePayload);
			
			return module;
		}
	}
}
