using UnityEngine;

public class Tk2dSetSpriteIphone : MonoBehaviour
{
    public string atlasCollectionName = string.Empty;

    private void Start()
    {
        if (DeviceTypes.GetDeviceType() == DeviceTypesList.Iphone)
        {
            // iPhone loads the Android-suffixed atlas, so a name "Props" reads
            // Atlasses/PropsAndroid_Data/data.
            string text = "Android";
            if (this.atlasCollectionName != string.Empty)
            {
                string text2 = "Atlasses/" + this.atlasCollectionName + text + "_Data/data";
                Debug.Log(text2);
                tk2dSpriteCollectionData collectionData = (tk2dSpriteCollectionData)Resources.Load(text2, typeof(tk2dSpriteCollectionData));
                Debug.Log(collectionData);
                // Keep the sprite name across the switch to sprite 0.
                string spriteName = base.GetComponent<tk2dSprite>().GetSpriteName();
                base.GetComponent<tk2dSprite>().SwitchCollectionAndSprite(collectionData, 0);
                base.GetComponent<tk2dSprite>().spriteId = base.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
            }
        }
    }
}
