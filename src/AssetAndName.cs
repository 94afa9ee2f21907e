using UnityEngine;

/// <summary>
/// A loaded asset bundle together with the name it was loaded under.
/// </summary>
public class AssetAndName
{
	public AssetBundle assetBundle;
	public string name;

	public AssetAndName(AssetBundle assetBundle, string name)
	{
		this.assetBundle = assetBundle;
		this.name = name;
	}
}
