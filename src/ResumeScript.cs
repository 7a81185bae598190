/*
 * Waits for a left-click release whose physics raycast hits ButtonResume. It then re-enables the
 * UICamera component that OnEnable turned off, sends InitializeOnResume to GameCore and
 * deactivates its own object.
 */
using UnityEngine;

public class ResumeScript : MonoBehaviour {

	public GameObject GameCore;
	public Transform ButtonResume;
	public Camera cam;
	public Transform UICamera;
	// Use this for initialization

	void OnEnable(){
		UICamera.GetComponent<UICamera> ().enabled = false;
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonUp (0)) {
						Ray ray = cam.ScreenPointToRay (Input.mousePosition);
						RaycastHit hit;
			if(Physics.Raycast(ray,out hit)){
				if(hit.transform == ButtonResume){
					UICamera.GetComponent<UICamera>().enabled = true;
					GameCore.SendMessage("InitializeOnResume");
					this.gameObject.SetActive(false);
				}
			}
				}
	}
}
