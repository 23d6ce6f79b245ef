/*
 * Clears one of three shard slot background sprites chosen by index: 0 is left, 1 middle, 2 right.
 */
using Seltalio.UI;
using UnityEngine;

public class ShardSlotHelper : MonoBehaviour
{
    public UISprite bgShardSlotLeft;
    public UISprite bgShardSlotMiddle;
    public UISprite bgShardSlotRight;

    public void SetUpSprite(int slotNumber)
    {
        UISprite selected = null;

        switch (slotNumber)
        {
            case 0:
                selected = bgShardSlotLeft;
                break;
            case 1:
                selected = bgShardSlotMiddle;
                break;
            case 2:
                selected = bgShardSlotRight;
                break;
            // Any other index, such as 3 or -1, logs an error and changes nothing.
            default:
                Log.Error("shard slot number supplied does not exist: " + slotNumber);
                return;
        }

        selected.SelectSprite(SpriteID.None);
    }
}
