/*
 * On iPhone devices, swaps the attached tk2dSprite to an atlas loaded from Resources once at
 * Start, keeping the same sprite by looking its name up in the new collection; other device types
 * keep the scene's atlas.
 */
using UnityEngine;

public class Tk2dSetSpriteIphone : MonoBehaviour
{
    /// <summary>
    /// An empty name leaves the sprite unchanged even on iPhone.
    /// </summary>
    public string atlasCollectionName = string.Empty;

    private void Start()
    {
        if (DeviceTypes.GetDeviceType() == DeviceTypesList.Iphone)
        {
            // iPhone loads the Android-suffixed atlas, so a name "Props" reads
            // Atlasses/PropsAndroid_Data/data.
            string atlasSuffix = "Android";
            if (this.atlasCollectionName != string.Empty)
            {
                string collectionPath = "Atlasses/" + this.atlasCollectionName + atlasSuffix + "_Data/data";
                // Logs the built path and then the loaded collection data.
                Debug.Log(collectionPath);
                tk2dSpriteCollectionData collectionData = (tk2dSpriteCollectionData)Resources.Load(collectionPath, typeof(tk2dSpriteCollectionData));
                Debug.Log(collectionData);
                // Keep the sprite name across the switch to sprite 0.
                string spriteName = base.GetComponent<tk2dSprite>().GetSpriteName();
                base.GetComponent<tk2dSprite>().SwitchCollectionAndSprite(collectionData, 0);
                base.GetComponent<tk2dSprite>().spriteId = base.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
            }
        }
    }
}
