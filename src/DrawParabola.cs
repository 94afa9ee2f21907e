/*
 * Builds a chain of 25 empty point objects while turning a pivot between them, then draws a
 * LineRenderer through them as the aiming trajectory. Init must run first: it creates the points
 * and the line and parents every point under the first, so ReDrawParabola can scale the whole
 * chain and move it to the loaded ammo by changing that first point. Each redraw pulls the last
 * point toward the ground and shows line and arrow only while ammo is dragged with a distance of
 * at least 60.
 */
using UnityEngine;

/// <summary>
/// Draws the final trajectory dependent on the next compute data.
/// This script is then used in each draw loop when in charge phase.
/// </summary>

public class DrawParabola : MonoBehaviour {
	public Transform[] points; // Array that contains parabola points.
	public Controllers controllers;
	public Transform parabola;
	public Transform pivotPoint;
	public Transform pointPosition;
	public GameObject sphere; //dummymesh
	private int pointsNumber = 25;  // Maximum sum of scripted points.
	
	private LineRenderer lineRenderer;
	private int pointsRotation = -5; // Rotation degree per point drawn.
	
	
	public Transform container;

	public Transform finalParabola;
		

	public float originalCameraSize;

	public Transform arrow;

	public Renderer arrowRenderer;

	public Color c1 = Color.white;
	public Color c2 = Color.red;
	
	//Initiate procedural trajectory path
	public void Init() {
		var pointTemplate = new GameObject();
		points = new Transform[pointsNumber];

		// Each point is placed before the next turn, so points are created at pivot angles of -30,
		// -35 and so on down to -150 degrees from its start.
		pivotPoint.Rotate(new Vector3(0,0,-30));


		for (int i = 0; i < pointsNumber; i++) {
			GameObject newPoint = Instantiate (pointTemplate, pointPosition.position, Quaternion.identity) as GameObject;
			newPoint.transform.parent = container;
			pivotPoint.Rotate(new Vector3(0,0,pointsRotation));
			points[i] = newPoint.transform;
		}


		lineRenderer = gameObject.AddComponent<LineRenderer> ();
		lineRenderer.material = new Material (Shader.Find ("Mobile/Vertex Colored"));
		lineRenderer.SetColors (c1,c2);
		lineRenderer.SetWidth (10, 10);
		lineRenderer.SetVertexCount (pointsNumber);


		container.transform.position = pivotPoint.position;

		for (int i = 1; i < pointsNumber; i ++) {
			// With points 1 to 24 under point 0, scaling or moving point 0 carries the whole
			// curve, and the line follows because it reads world positions.
			points[i].transform.parent = points[0].transform;
		}
		
		
		finalParabola = points[0].transform;


		DrawPolyParabola();

	}
	
	//Draw parabola
	void DrawPolyParabola()
	{
		for (int i = 0; i < pointsNumber; i++)
		{
			GetComponent<LineRenderer>().SetPosition(i, points[i].transform.position);
		}    	
	}
	
	void Update () {

	}

	public void ClearParabola()
	{

		arrowRenderer.enabled = false;
		renderer.enabled = false;

	}

	public void SetFinalPointNearGround()
	{

		float groundHeight = controllers.gameView.catapultPosition.position.y;

		
		Transform finalPoint = points[points.Length-1].transform;
		
		// Example: second-to-last point at y 100 and ground at 0 gives height 60, so the last
		// point goes 42 to the right and 60 below it, at y 40.
		float height = (points[points.Length-2].position.y - groundHeight) * 0.6f;

		finalPoint.position = new Vector3(points[points.Length-2].transform.position.x + height*0.7f, points[points.Length-2].transform.position.y - height, finalPoint.position.z);
	}

	
	//Redraw parabola in each draw loop/phase
	public void ReDrawParabola(float newParabolaScale) {

		finalParabola.localScale = new Vector3 (newParabolaScale, newParabolaScale, newParabolaScale);

		finalParabola.transform.position = controllers.catapultController.catapultParts.loadedAmmo.transform.position;

		SetFinalPointNearGround ();
		DrawPolyParabola ();
		if (controllers.catapultController.bunnyDragDistance < 60 || !controllers.catapultController.draggingBunny) {

			ClearParabola();

		} else {

			renderer.enabled = true;

			arrowRenderer.enabled = true;

			finalParabola.transform.position = controllers.catapultController.catapultParts.loadedAmmo.transform.position;

			arrow.transform.position = points[points.Length-1].transform.position;
			
		}
	}
}
