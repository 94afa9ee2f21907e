using UnityEngine;

/// <summary>
/// Small helpers shared by the game scripts.
/// </summary>
public static class Utils
{
	/// <summary>
	/// Distance on the x and y axes only; z is ignored.
	/// </summary>
	public static float Get2DDistance(Vector3 a, Vector3 b)
	{
		return new Vector2(a.x - b.x, a.y - b.y).magnitude;
	}

	/// <summary>
	/// A copy of the vector with x replaced; the vector itself is not changed.
	/// </summary>
	public static Vector3 SetX(this Vector3 v, float x)
	{
		v.x = x;
		return v;
	}

	public static Vector3 SetY(this Vector3 v, float y)
	{
		v.y = y;
		return v;
	}

	public static Vector3 SetZ(this Vector3 v, float z)
	{
		v.z = z;
		return v;
	}

	public static float GetSceneAspect()
	{
		return DeviceTypes.GetSceneAspect();
	}

	public static string GetNewLine()
	{
		return "\n";
	}

	/// <summary>
	/// Stops every audio source that is playing in a loop, such as footsteps and countdowns.
	/// </summary>
	public static void StopSoondsLoop()
	{
		foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
		{
			if (source.loop)
			{
				source.Stop();
			}
		}
	}
}
