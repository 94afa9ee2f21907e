/*
 * Holds the ordered page transforms that ComixController indexes by page number.
 */
using UnityEngine;

public class ComixPages : MonoBehaviour {

	public Transform[] pages;
}
