/*
 * Stores animation clips in a ScriptableObject asset, labelled with an enemy type and tribe.
 */
using UnityEngine;
using System.Collections.Generic;//List
using Seltalio.data;

public class AnimationStorage : ScriptableObject
{
    public EnemyData.EnemyType EnemyType;
    public EnemyData.Tribe EnemyTribe;

    /// <summary>
    /// Starts empty rather than null, so a new asset can have clips added straight away.
    /// </summary>
    public List<AnimationClip> Animations = new List<AnimationClip>(); 


    void Start () {
	
	}
	
    void Update () {
	
	}
}
