/*
 * In the Editor, replaces itself with a component type chosen by name: Start finds that type in
 * the loaded assemblies, adds it to this GameObject, then removes the bootstrap.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Reflection;

namespace Seltalio.UI
{
    [ExecuteInEditMode]
    public class ResourceBrowserBootstrap : MonoBehaviour
    {
        public string targetComponent = string.Empty;

        private void Start ()
        {
            if (!Application.isEditor) {
                Log.Error ("ResourceBrowserBootstrap should only run in the Editor.", null);
                return;
            }

            if (!string.IsNullOrEmpty (targetComponent)) {
                // Matches the short type name only; First throws if nothing matches, and with
                // duplicate names the first one found wins.
                var componentType = (from ams in AppDomain.CurrentDomain.GetAssemblies ()
                                     from am in ams.GetTypes ()
                                     where am.Name == targetComponent
                    select am).First ();

                this.gameObject.AddComponent (componentType);

                UnityEngine.Object.DestroyImmediate (this);
            }
        }
    }
}
