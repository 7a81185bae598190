/*
 * Handles taps on a dialog seen through camera cam: a press raycasts for the touched object's name
 * and sets its Animator's dugmePritisnuto flag, and a release over the same object counts as a
 * click. UpdateNowButton plays sound 0 and calls Communication.kom.RegularUpdate, while
 * AskMeLaterButton plays the same sound and deactivates this dialog's GameObject.
 */
using UnityEngine;

public class UpdateRegularDialog : MonoBehaviour
{	
	private string rez2dKamera;
	void Start()
	{
	
	}

	public Camera cam;
	private string pom=string.Empty;
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			rez2dKamera = RaycastFunct2DCamera(Input.mousePosition);
			AnimacijaDugmeta(rez2dKamera,0);
		}
		else if(Input.GetMouseButtonUp(0))
		{
			string rez2dKamera1 = RaycastFunct2DCamera(Input.mousePosition);
			if(rez2dKamera == rez2dKamera1) 
			{
				KlikNa2DObjekat(rez2dKamera1);
			}
			
			AnimacijaDugmeta(rez2dKamera,1);
		}
	}
	void KlikNa2DObjekat(string imeObjekta)
	{
		if(imeObjekta == "UpdateNowButton")
		{
			SoundController.soundController.PlaySound(0);
			Communication.kom.RegularUpdate();
		
		}
		if(imeObjekta == "AskMeLaterButton")
		{
			SoundController.soundController.PlaySound(0);
			this.gameObject.SetActive(false);
		}



	}
	void AnimacijaDugmeta(string arg,int on)
	{
		if(on == 0)	{
			// Remembering the pressed name in pom makes the release clear the flag on the pressed
			// object even if the pointer ended elsewhere.
			pom = arg;
			if(GameObject.Find(pom) != null && GameObject.Find(pom).GetComponent<Animator>() != null) 
			{
				GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto",true);
			}
		}							
		else
		{
			if(GameObject.Find(pom) != null && GameObject.Find(pom).GetComponent<Animator>() != null) 
			{
				GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto",false);
			}
		}				
	}
	private string RaycastFunct2DCamera(Vector3 tach)
	{
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(tach + Vector3.forward*4.71f); 
		if (Physics.Raycast (ray, out hit, 30f))   { return hit.transform.name; }
		return string.Empty;
	}
}
