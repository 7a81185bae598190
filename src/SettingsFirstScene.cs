/*
 * Runs a settings panel with two on/off sliders, for sounds and notifications, and buttons picked
 * by raycasting the pointer through cam. On press, Update animates a button or starts a slider
 * drag, recording the knob and pointer positions and the time. While the button is held the knob
 * follows the pointer; on release a short press toggles the option and a longer one sets it from
 * the knob's side. The kliknuto or pushteno flag then glides the knob to an end, swaps its two
 * child graphics and saves. Option state lives in the sounds and notif flags, mirrored to
 * PlayerPrefs, InitMobile and AudioListener.volume.
 */
using UnityEngine;

public class SettingsFirstScene : MonoBehaviour {

	/// <summary>
	/// True from a press on a slider until the release that ends it; gates the drag branch and the
	/// release decision.
	/// </summary>
	bool SliderStarted = false;
	public Camera cam;
	/// <summary>
	/// World x of the pointer at the press; the knob moves by how far the pointer has travelled
	/// from here.
	/// </summary>
	float PocetnaMisX;
	/// <summary>
	/// Knob local x at the press, the base that pointer travel is added to.
	/// </summary>
	float PocetnaSliderSabiranje;
	/// <summary>
	/// Slider currently being handled; OnEnable points it at the notifications slider so the
	/// animation branches have an object before the first press.
	/// </summary>
	GameObject SliderSabiranje;
	
	public GameObject SliderSabiranjePravi;
	public GameObject SliderOduzimanje;
	
	/// <summary>
	/// Set after a tap: the knob glides to the side that matches the toggled flag, then settles and
	/// saves.
	/// </summary>
	bool kliknuto = false;
	/// <summary>
	/// Set after a drag: the knob glides to whichever side it was released on, then settles, plays
	/// a sound and saves.
	/// </summary>
	bool pushteno = false;
	
	/// <summary>
	/// Press time in real seconds, unaffected by Time.timeScale, used to tell a tap (under 0.2 s)
	/// from a drag.
	/// </summary>
	float vremezaklik;
	/// <summary>
	/// 0 selects the sounds flag and 1 the notifications flag, for VratiOperaciju, PostaviTrue,
	/// PostaviFalse and ToggleOperacije.
	/// </summary>
	int operacija = 0;
	
	bool sounds = false;
	bool notif = false;

	/// <summary>
	/// Name of the object hit on press, kept until release so a button only fires if the release
	/// lands on the same object.
	/// </summary>
	string rez = string.Empty;

	public TextMesh supportIDTxt;
	public TextMesh versionNOTxt;
	
	void OnEnable(){
		supportIDTxt.text = "Support ID : " + Communication.mID;
		versionNOTxt.text = "Version: " + InitMobile.version;
		SliderSabiranje = SliderOduzimanje;
		
		ProveriStanje();
	}
	
	/// <summary>
	/// A key's presence, not its stored value, means on. On shows the knob at +0.28 with child 0
	/// active; off puts it at -0.28 with child 1 active, the same layout the settle code in Update
	/// produces.
	/// </summary>
	void ProveriStanje(){
		if(PlayerPrefs.HasKey("Sounds")){ sounds = true; SliderSabiranjePravi.transform.localPosition = new Vector3(.28f,SliderSabiranjePravi.transform.localPosition.y,SliderSabiranjePravi.transform.localPosition.z);
			SliderSabiranjePravi.transform.GetChild(1).gameObject.SetActive(false);
			SliderSabiranjePravi.transform.GetChild(0).gameObject.SetActive(true);
				}else{ sounds = false; SliderSabiranjePravi.transform.localPosition = new Vector3(-.28f,SliderSabiranjePravi.transform.localPosition.y,SliderSabiranjePravi.transform.localPosition.z);
			SliderSabiranjePravi.transform.GetChild(1).gameObject.SetActive(true);
			SliderSabiranjePravi.transform.GetChild(0).gameObject.SetActive(false);
		}
		
		if(PlayerPrefs.HasKey("Notifications")){ notif = true; SliderOduzimanje.transform.localPosition = new Vector3(0.28f,SliderOduzimanje.transform.localPosition.y,SliderOduzimanje.transform.localPosition.z);
			SliderOduzimanje.transform.GetChild(1).gameObject.SetActive(false);
			SliderOduzimanje.transform.GetChild(0).gameObject.SetActive(true);
				}else{ notif = false; SliderOduzimanje.transform.localPosition = new Vector3(-.28f,SliderOduzimanje.transform.localPosition.y,SliderOduzimanje.transform.localPosition.z);
			SliderOduzimanje.transform.GetChild(1).gameObject.SetActive(true);
			SliderOduzimanje.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Called once a knob has settled; unlike SaveStanje it also calls PlayerPrefs.Save, so this is
	/// where the choices are flushed to storage.
	/// </summary>
	void SacuvajPodesavanja(){
		if(sounds){ PlayerPrefs.SetString("Sounds","a"); InitMobile.soundOn = true; AudioListener.volume = 1f;}else{ if(PlayerPrefs.HasKey("Sounds")){ PlayerPrefs.DeleteKey("Sounds"); } InitMobile.soundOn = false;AudioListener.volume = 0f; } 
		if(notif){ PlayerPrefs.SetString("Notifications","a"); InitMobile.notificationOn = true;}else{ if(PlayerPrefs.HasKey("Notifications")){ PlayerPrefs.DeleteKey("Notifications"); } InitMobile.notificationOn = false; }
		PlayerPrefs.Save();
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			rez = RaycastFunct(Input.mousePosition);
			// Any named hit other than a slider is treated as a button press; slider names other
			// than the two below are ignored.
			if (rez != string.Empty && !rez.Contains("Slider")) {
				AnimateButton(GameObject.Find(rez),1);
			}else if(rez == "SliderSounds"){
				SliderSabiranje = SliderSabiranjePravi;
				operacija = 0;
				PocetnaSliderSabiranje = SliderSabiranje.transform.localPosition.x;
				PocetnaMisX = cam.ScreenToWorldPoint(Input.mousePosition).x;
				vremezaklik = Time.realtimeSinceStartup;
				
				SliderStarted = true;
				kliknuto = false;
				pushteno = false;
			}else if(rez == "SliderNotifications"){
				SliderSabiranje = SliderOduzimanje;
				operacija = 1;
				PocetnaSliderSabiranje = SliderSabiranje.transform.localPosition.x;
				PocetnaMisX = cam.ScreenToWorldPoint(Input.mousePosition).x;
				vremezaklik = Time.realtimeSinceStartup;
				
				SliderStarted = true;
				kliknuto = false;
				pushteno = false;
			}
		}else if(Input.GetMouseButton(0)){
			if(SliderStarted){
				// Knob follows pointer travel: knob at -0.28, press at world x 1.0, pointer now at
				// 1.2 gives -0.28 - (1.0 - 1.2) = -0.08, clamped to ±0.28 and reached at most 0.1
				// per frame.
				float newPos = PocetnaSliderSabiranje - (PocetnaMisX - cam.ScreenToWorldPoint(Input.mousePosition).x);
				SliderSabiranje.transform.localPosition = Vector3.MoveTowards(SliderSabiranje.transform.localPosition,new Vector3(Mathf.Clamp(newPos,-.28f,.28f),SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z),.1f);
			}
		}else if(Input.GetMouseButtonUp(0)){
			// The pressed animation is cleared on every release; the action runs only when a fresh
			// raycast names the same object as the press, so sliding off a button cancels it.
			if (rez != string.Empty) {
				AnimateButton(GameObject.Find(rez),2);
				string strRez = RaycastFunct(Input.mousePosition);
				if(rez == strRez ){
					if(strRez == "RateButton"){
						SoundController.soundController.PlaySound(0);
						Communication.kom.Rate();
					}else if(strRez == "ShareButton"){
						SoundController.soundController.PlaySound(0);
						Communication.kom.Share();
					}else if(strRez == "PrivacyButton"){
						SoundController.soundController.PlaySound(0);
						Communication.kom.PrivacyPolicy();
					}else if(strRez == "xButton"){
						SoundController.soundController.PlaySound(0);
						this.gameObject.SetActive(false);
					}
				}
			}
			// Under 0.2 s counts as a tap and flips the option however far the knob moved;
			// otherwise the knob's side decides, with x of exactly 0 counting as on.
			if(Time.realtimeSinceStartup - vremezaklik < .2f && SliderStarted ){
				SoundController.soundController.PlaySound(0);
				ToggleOperacije(operacija);
				SliderStarted = false;
				kliknuto = true;
				pushteno = false;
			}else if(SliderStarted){
				pushteno = true;
				kliknuto = false;
				SliderStarted = false;
				
				if(SliderSabiranje.transform.localPosition.x < 0){
					PostaviFalse(operacija);
				}else{
					PostaviTrue(operacija);
				}
			}
		}
		
		// Tap animation moves 0.15 per frame toward +0.28 or -0.28 according to the flag. From
		// -0.28 toward on: -0.13, 0.02, 0.17, 0.28, so it lands on the fourth frame.
		if(kliknuto){
			if(VratiOperaciju() == true){
				SliderSabiranje.transform.localPosition = Vector3.MoveTowards(SliderSabiranje.transform.localPosition,new Vector3(.28f,SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z),.15f);
			}else{
				SliderSabiranje.transform.localPosition = Vector3.MoveTowards(SliderSabiranje.transform.localPosition,new Vector3(-.28f,SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z),.15f);
			}
			// The (0.27, 0.29) window around the end stop is the settle test; once inside, the
			// knob is snapped exactly, its children swapped and the flags saved, which also ends
			// the animation.
			if(Mathf.Abs(SliderSabiranje.transform.localPosition.x) > .27f ){
				if(Mathf.Abs(SliderSabiranje.transform.localPosition.x) < .29f ){
					if(SliderSabiranje.transform.localPosition.x > 0){ 
						SliderSabiranje.transform.localPosition = new Vector3(.28f,SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z);
						SliderSabiranje.transform.GetChild(1).gameObject.SetActive(false);
						SliderSabiranje.transform.GetChild(0).gameObject.SetActive(true);
					}else{ 
						SliderSabiranje.transform.localPosition = new Vector3(-.28f,SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z);
						SliderSabiranje.transform.GetChild(1).gameObject.SetActive(true);
						SliderSabiranje.transform.GetChild(0).gameObject.SetActive(false); 
					}
					kliknuto = false;
					SacuvajPodesavanja();
				}
			}
		}

		// Drag animation: same settle rule as the tap branch, but it plays the click sound here
		// because the release path did not.
		if(pushteno){
			if(SliderSabiranje.transform.localPosition.x < 0){
				SliderSabiranje.transform.localPosition = Vector3.MoveTowards(SliderSabiranje.transform.localPosition,new Vector3(-.28f,SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z),.15f);
			}else{
				SliderSabiranje.transform.localPosition = Vector3.MoveTowards(SliderSabiranje.transform.localPosition,new Vector3(.28f,SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z),.15f);
			}
			if(Mathf.Abs(SliderSabiranje.transform.localPosition.x) > .27f ){
				if(Mathf.Abs(SliderSabiranje.transform.localPosition.x) < .29f ){
					if(SliderSabiranje.transform.localPosition.x > 0){ 
						SliderSabiranje.transform.localPosition = new Vector3(.28f,SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z);
						SliderSabiranje.transform.GetChild(1).gameObject.SetActive(false);
						SliderSabiranje.transform.GetChild(0).gameObject.SetActive(true);
					}else{ 
						SliderSabiranje.transform.localPosition = new Vector3(-.28f,SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z);
						SliderSabiranje.transform.GetChild(1).gameObject.SetActive(true);
						SliderSabiranje.transform.GetChild(0).gameObject.SetActive(false); 
					}
					SoundController.soundController.PlaySound(0);
					pushteno = false;
					SacuvajPodesavanja();
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the flag selected by operacija; any other value reads as off.
	/// </summary>
	bool VratiOperaciju(){
		if(operacija == 0){
			return sounds;
		}else if(operacija == 1){
			return notif;
		}
		return false;
	}
	
	void PostaviTrue(int oper){
		if(oper == 0){
			sounds = true;
		}else if(oper == 1){
			notif = true;
		}
		SaveStanje();
	}
	
	void PostaviFalse(int oper){
		if(oper == 0){
			sounds = false;
		}else if(oper == 1){
			notif = false;
		}
		SaveStanje();
	}
	
	/// <summary>
	/// Used for taps; PostaviTrue and PostaviFalse set the flag outright for drags. All three write
	/// through SaveStanje at once.
	/// </summary>
	void ToggleOperacije(int oper){
		if(oper == 0){
			sounds = !sounds;
		}else if(oper == 1){
			notif = !notif;
		}
		SaveStanje();
	}
	
	/// <summary>
	/// Applies the flags right away to PlayerPrefs, InitMobile and AudioListener.volume (1 or 0)
	/// without flushing; SacuvajPodesavanja in the settle code saves them.
	/// </summary>
	void SaveStanje(){
		if(sounds){ PlayerPrefs.SetString("Sounds","a"); InitMobile.soundOn = true; AudioListener.volume = 1f; }else{ PlayerPrefs.DeleteKey("Sounds"); InitMobile.soundOn = false; AudioListener.volume = 0f;}
		if(notif){ PlayerPrefs.SetString("Notifications","a"); InitMobile.notificationOn = true; }else{ PlayerPrefs.DeleteKey("Notifications"); InitMobile.notificationOn = false;}
	}
	
	/// <summary>
	/// Onoff 1 sets the animator's dugmePritisnuto to true, any other value to false; objects whose
	/// name lacks "Button" or that have no Animator are left alone.
	/// </summary>
	void AnimateButton(GameObject btn,int Onoff){
		if(Onoff == 1){
			if(btn.name.Contains("Button") && btn.GetComponent<Animator>() != null){
				btn.GetComponent<Animator>().SetBool("dugmePritisnuto",true);
			}
		}else{
			if(btn.name.Contains("Button") && btn.GetComponent<Animator>() != null){
				btn.GetComponent<Animator>().SetBool("dugmePritisnuto",false);
			}
		}
	}
	
	string RaycastFunct(Vector3 tach){
		RaycastHit hit;
		// Casts from the pointer's screen position, with z raised by 4.71, up to 30 units; returns
		// the hit object's name or an empty string, and all routing in Update compares these
		// names.
		Ray ray = cam.ScreenPointToRay(tach + Vector3.forward * 4.71f);
		if (Physics.Raycast(ray, out hit, 30f)) {
			return hit.transform.name;
		}
		return string.Empty;
	}
}
