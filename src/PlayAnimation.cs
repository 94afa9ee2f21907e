using UnityEngine;

/// <summary>
/// Does nothing; the Start and Update methods are empty.
/// </summary>
public class PlayAnimation : MonoBehaviour
{
	public PlayAnimation ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
