/*
 * Draws the catapult rope through a list of transforms with a LineRenderer created by Init. Update
 * does nothing before Init and hides the rope once the controller has a destroyed catapult.
 */
using UnityEngine;

public class DrawCatapultRopes : MonoBehaviour
{
	public Transform[] catapultRopePoints;
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	public int lengthOfLineRenderer = 4;
	LineRenderer ropeRenderer;	
	public CatapultController catapultController;
	bool inited;
	
	/// <summary>
	/// Must run before any drawing; it adds the renderer with a vertex-colored shader, a c1-to-c2
	/// gradient and width 4.
	/// </summary>
	public void Init()
	{
		ropeRenderer = gameObject.AddComponent<LineRenderer>();
		ropeRenderer.material = new Material(Shader.Find("Mobile/Vertex Colored"));	
		ropeRenderer.SetColors(c1, c2);
		ropeRenderer.SetWidth(4f,4f);
		ropeRenderer.SetVertexCount(lengthOfLineRenderer);
		inited = true;
	}
	
	public void SetRopeTransform(int pointNumber, Transform newTransform)
	{
		catapultRopePoints[pointNumber] = newTransform;
	}
	
	void Update()
	{		
		if(!inited)
		{
			return;
		}
		
		// Unity object truthiness: this is true once DestroyCatapult has instantiated the
		// destroyed prefab.
		if(catapultController.catapultDestroyed)
		{
			ropeRenderer.enabled = false;
			return;
		}
		
		LineRenderer lineRenderer = GetComponent<LineRenderer>();
		// catapultRopePoints needs at least lengthOfLineRenderer entries.
		for (int i = 0; i < lengthOfLineRenderer; i++)
		{
			if(i == 3)
			{
				Vector3 pointPosition = catapultRopePoints[i].transform.position;
				// Point 3's z is forced to 120.
				pointPosition.z = 120;
				lineRenderer.SetPosition(i, pointPosition);		
			}
			else
			{
				lineRenderer.SetPosition(i, catapultRopePoints[i].transform.position);		
			}
		}
	}
}
