/*
 * Shows a preview model for a possible spawn spot, chosen by DestructibleType. While the static
 * ShowPreview flag is off, Update destroys the current preview, or adopts an existing first child
 * as the current one so it is destroyed on the next frame. While the flag is on, it clears all
 * children when more than one exists. It also rebuilds the preview whenever the type differs from
 * the previous frame's, instantiating the matching prefab as a child. CompareEnums maps this enum
 * onto the destructible type enum.
 */
using UnityEngine;
using ZoneSystem.Spawn;

[ExecuteInEditMode]
public class PossibleSpawnPoint : MonoBehaviour
{
    public static bool ShowPreview = false;

    public enum PossibleSpawnType
    {
        /// <summary>
        /// None also serves as the "nothing built" marker: resetting lastFrameType to it forces a
        /// rebuild on the next visible frame for any other type.
        /// </summary>
        None = 0,
        Urn = 1,
        Barrel,
        Crate,
        Corpse,
        Chest,
        CombatPoint,
        Enemy,
        Boss,
    }

    public PossibleSpawnType DestructibleType;

    //Chest Parts
    public GameObject ChestObject;

    //Corpse Parts
    public GameObject CorpseObject;

    //Urn Parts
    public GameObject UrnObject;

    //Barrel Parts
    public GameObject BarrelObject;

    //Crate Prts
    public GameObject CrateObject;

    private GameObject _CurrentObject;

    PossibleSpawnType lastFrameType;

    /// <summary>
    /// Returns true only for the four types both enums share, urn, barrel, crate and corpse; Chest,
    /// CombatPoint, Enemy, Boss and None always give false.
    /// </summary>
    public static bool CompareEnums(PossibleSpawnType aType, Seltalio.data.Destructible.DestructibleType aSeltalioType)
    {
        if(aType == PossibleSpawnType.Urn && aSeltalioType == Seltalio.data.Destructible.DestructibleType.Urn)
            return true;
        if(aType == PossibleSpawnType.Barrel && aSeltalioType == Seltalio.data.Destructible.DestructibleType.Barrel)
            return true;
        if(aType == PossibleSpawnType.Crate && aSeltalioType == Seltalio.data.Destructible.DestructibleType.Crate)
            return true;
        if(aType == PossibleSpawnType.Corpse && aSeltalioType == Seltalio.data.Destructible.DestructibleType.Corpse)
            return true;

        return false;
    }

	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {

        if(ShowPreview == false)
        {

            if(_CurrentObject != null)
            {
                // Once destroyed, the object compares equal to null in Unity, so a later frame
                // falls through to the else branch and adopts any remaining child.
                DestroyImmediate(_CurrentObject);
                lastFrameType = PossibleSpawnType.None;
            }
            else
            {
                if (transform.childCount > 0)
                {
                    _CurrentObject = transform.GetChild(0).gameObject;
                }
            }
            
            return;
        }

        if (transform.childCount > 1)
        {
            // Counting down from childCount - 1 while always destroying child 0 removes every
            // child, because DestroyImmediate shrinks the child list at once.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(transform.GetChild(0).transform.gameObject);
            }
            lastFrameType = PossibleSpawnType.None;
        }

        // A type change, or a reset to None above, triggers a rebuild; for CombatPoint, Enemy and
        // Boss the old preview is destroyed and nothing replaces it.
        if(DestructibleType != lastFrameType)
        {//Need to create new prefab as preview

            if(_CurrentObject != null){
                DestroyImmediate(_CurrentObject);
            }

            if (DestructibleType == PossibleSpawnType.Urn)
            {
                _CurrentObject = Instantiate(UrnObject, transform.position, transform.rotation);
                // Instantiating at this object's world position and rotation and then parenting it
                // keeps the preview aligned with the spot.
                _CurrentObject.transform.parent = transform;
            }
            else if (DestructibleType == PossibleSpawnType.Crate)
            {
                _CurrentObject = Instantiate(CrateObject, transform.position, transform.rotation);
                _CurrentObject.transform.parent = transform;
            }
            else if (DestructibleType == PossibleSpawnType.Barrel)
            {
                _CurrentObject = Instantiate(BarrelObject, transform.position, transform.rotation);
                _CurrentObject.transform.parent = transform;
            }
            else if(DestructibleType == PossibleSpawnType.Corpse)
            {
                _CurrentObject = Instantiate(CorpseObject, transform.position, transform.rotation);
                _CurrentObject.transform.parent = transform;
            }
            else if(DestructibleType == PossibleSpawnType.Chest)
            {
                _CurrentObject = Instantiate(ChestObject, transform.position, transform.rotation);
                _CurrentObject.transform.parent = transform;
            }

            else if (DestructibleType == PossibleSpawnType.CombatPoint)
            {
                
            }
            else if (DestructibleType == PossibleSpawnType.Boss)
            {
                
            }
            else if (DestructibleType == PossibleSpawnType.Enemy)
            {
                
            }
        }

        lastFrameType = DestructibleType;
	}

    public void ForceUpdate()
    {
        // Runs the same preview logic on demand, outside the frame loop.
        Update();
    }
}
