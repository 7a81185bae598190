/*
 * Raycasts a screen point through a given camera and returns the hit object's name within 30
 * units, else an empty string.
 */
using UnityEngine;

public class TestClickOn : MonoBehaviour
{	
	private string rez2dKamera;
	void Start()
	{
	
	}
	
	public Camera cam0;
	public Camera cam1;
	public Camera cam2;
	private string pom=string.Empty;
	
	void Update()
	{
	
	}
	private string RaycastFunct2DCamera(Vector3 tach, Camera cam)
	{
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(tach + Vector3.forward*4.71f); 
		if (Physics.Raycast (ray, out hit, 30f))   { return hit.transform.name; }
		return string.Empty;
	}
}
