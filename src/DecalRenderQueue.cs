/*
 * Gives the listed materials consecutive render queues ending just below 3000; three materials get
 * 2997, 2998 and 2999.
 */
using UnityEngine;
public class DecalRenderQueue : MonoBehaviour {
public Material[] materials;
// Use this for initialization
void Awake () {
for(int i = 0; i < materials.Length; ++i)
{
materials[i].renderQueue = 3000 - materials.Length + i;
}
}
}
