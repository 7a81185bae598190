using UnityEngine;

[ExecuteInEditMode]
public class SetButtonWidth : MonoBehaviour {

	public bool setButton;
	public float width;
	public Transform left;
	public Transform right;
	public Transform center;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (setButton) {
			// One-shot Inspector trigger: clearing the flag applies the layout once, in edit mode
			// too because of ExecuteInEditMode.
			setButton = false;
			left.localPosition = new Vector3 (-width/100f, 0f, 0f);
			right.localPosition = new Vector3 (width/100f, 0f, 0f);
			center.localScale = new Vector3 (width * 12.43f, 1f, 1f);
		}
	}
}
