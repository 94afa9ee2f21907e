/*
 * Pauses or resumes every pool in the pools array; rockPool and anvilPool are paused only if they
 * are also listed there.
 */
using UnityEngine;

public class Pools:MonoBehaviour {
	
	public ObjectPool[] pools;
	public ObjectPool rockPool;
	public ObjectPool anvilPool;

	public void SetPoolsPaused(bool isPaused)
	{
		for (int i=0;i<pools.Length;i++)
		{
			pools[i].SetObjectsPaused(isPaused);
		}
	}
}
