using UnityEngine;

public static class SetLayerRecursivelyX
{
	/// <summary>
	/// Sets the layer of the object and of all its children.
	/// </summary>
	public static void SetLayerRecursively(GameObject gameObject, int layer)
	{
		SetLayerRecursively(gameObject.transform, layer);
	}

	public static void SetLayerRecursively(Transform transform, int layer)
	{
		transform.gameObject.layer = layer;
		foreach (Transform child in transform)
		{
			SetLayerRecursively(child, layer);
		}
	}
}
