/*
 * On iPad, with a collection name set, Start replaces the tk2dSprite's collection and then
 * restores the previous sprite by name. The collection comes either from an asset bundle fetched
 * through Loader or from Resources.
 */
using System;
using UnityEngine;

public class Tk2dSetSpriteIpad : MonoBehaviour
{
    public bool loadFromAssets;

    public string atlasCollectionName = string.Empty;

    public string assetBundleName = string.Empty;

    public string assetsExportPathFlash = string.Empty;

    private void Start()
    {
        // Because the flag is reset here, the Resources branch below always runs, whatever the
        // inspector value.
        this.loadFromAssets = false;
        if (DeviceTypes.GetDeviceType() == DeviceTypesList.Ipad && this.atlasCollectionName != string.Empty)
        {
            string collectionPath = string.Empty;
            tk2dSpriteCollectionData collectionData = null;
            if (this.loadFromAssets)
            {
                AssetBundle assetBundle = Loader.GetAssetBundle(this.assetBundleName);
                // The collection data is read from the loaded prefab, not from the instantiated
                // copy.
                GameObject collectionPrefab = assetBundle.Load("data") as GameObject;
                UnityEngine.Object.Instantiate(collectionPrefab);
                collectionData = collectionPrefab.GetComponent<tk2dSpriteCollectionData>();
            }
            else if (!this.loadFromAssets)
            {
                // For example, an export path of "Menu/Menu" gives
                // "AssetBundlesExport/Menu/Menu_Data/data".
                collectionPath = "AssetBundlesExport/" + this.assetsExportPathFlash + "_Data/data";
                collectionData = (tk2dSpriteCollectionData)Resources.Load(collectionPath, typeof(tk2dSpriteCollectionData));
            }
            // The name is saved first because SwitchCollectionAndSprite sets sprite 0; the id is
            // then looked up by that same name in the new collection.
            string spriteName = base.GetComponent<tk2dSprite>().GetSpriteName();
            base.GetComponent<tk2dSprite>().SwitchCollectionAndSprite(collectionData, 0);
            base.GetComponent<tk2dSprite>().spriteId = base.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
        }
    }
}
