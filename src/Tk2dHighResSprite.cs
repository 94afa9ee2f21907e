/*
 * On a new device with a collection name set, Start reloads the sprite's atlas from Resources and
 * keeps the same sprite, found by name, in the new collection.
 */
using UnityEngine;

public class Tk2dHighResSprite : MonoBehaviour
{
    public string highResAtlasCollectionName = string.Empty;

    private void Start()
    {
        if (DeviceTypes.GetDeviceNew() && this.highResAtlasCollectionName != string.Empty)
        {
            // For example, the name "Hud" gives "Atlasses/Hud/Hud_Data/data".
            string collectionPath = "Atlasses/" + this.highResAtlasCollectionName + "/" + this.highResAtlasCollectionName + "_Data/data";
            tk2dSpriteCollectionData collectionData = (tk2dSpriteCollectionData)Resources.Load(collectionPath, typeof(tk2dSpriteCollectionData));
            // The name is read before the switch, because the switch moves the sprite to id 0.
            string spriteName = base.GetComponent<tk2dSprite>().GetSpriteName();
            base.GetComponent<tk2dSprite>().SwitchCollectionAndSprite(collectionData, 0);
            base.GetComponent<tk2dSprite>().spriteId = base.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
        }
    }
}
