/*
 * Runs the in-game settings panel, with the same sounds and notifications sliders and Rate, Share,
 * Privacy and close buttons, found by raycasting the pointer through cam. While enabled it turns
 * off the UICamera component on cam and turns it back on when disabled. A short press toggles an
 * option, and a longer drag sets it from the knob's side. The kliknuto or pushteno flag then
 * glides the knob to an end, swaps its child graphics, plays feedback through SettingsUIMediator
 * and saves. Here the flags reach only PlayerPrefs, and the sounds value is passed to
 * SettingsUIMediator.SoundClicked.
 */
using UnityEngine;
using Assets.Scripts._Views.Mediators.Dialogs;

public class SettingsGamePlay : MonoBehaviour {

	/// <summary>
	/// True between a press on a slider and its release; enables dragging and the release decision.
	/// </summary>
	bool SliderStarted = false;
	public Camera cam;
	/// <summary>
	/// Pointer world x at the press; together with the knob's start x it sets the drag target as
	/// start plus pointer travel.
	/// </summary>
	float PocetnaMisX;
	float PocetnaSliderSabiranje;
	/// <summary>
	/// Slider being handled; preset in OnEnable to the notifications slider so the animation code
	/// has an object before any press.
	/// </summary>
	GameObject SliderSabiranje;

	public GameObject SliderSabiranjePravi;
	public GameObject SliderOduzimanje;
	
	bool SabiranjeUkljuceno = false;
	
	/// <summary>
	/// Tap path: glide toward the side the toggled flag names.
	/// </summary>
	bool kliknuto = false;
	/// <summary>
	/// Drag path: glide toward the side the knob was released on.
	/// </summary>
	bool pushteno = false;
	
	/// <summary>
	/// Real-time press stamp; releases within 0.2 s of it count as taps.
	/// </summary>
	float vremezaklik;
	/// <summary>
	/// 0 means sounds and 1 notifications; picks the flag the helpers read and write.
	/// </summary>
	int operacija = 0;
	
	bool Otkljucano = false;
	
	bool sounds = false;
	bool notif = false;

	bool optionSounds;
	bool optionNotif;

	/// <summary>
	/// Object name hit on press; a button acts only if the release raycast returns the same name.
	/// </summary>
	string rez = string.Empty;

	public TextMesh supportIDTxt;
	public TextMesh versionNOTxt;

	void OnEnable(){
		cam.GetComponent<UICamera>().enabled = false;
		supportIDTxt.text = "Support ID : " + Communication.mID;
		versionNOTxt.text = "Version: " + InitMobile.version;
		SliderSabiranje = SliderOduzimanje;
		
		ProveriStanje();
	}

	/// <summary>
	/// Restores the UICamera component that OnEnable turned off, pairing each enable with a
	/// restore; skipped when cam is null.
	/// </summary>
	void OnDisable(){
		if(cam != null)
			cam.GetComponent<UICamera>().enabled = true;
	}

	/// <summary>
	/// Presence of a key means on, with the knob at +0.28 and child 0 shown; absence means -0.28
	/// with child 1 shown.
	/// </summary>
	void ProveriStanje(){
		if(PlayerPrefs.HasKey("Sounds")){ sounds = true; SliderSabiranjePravi.transform.localPosition = new Vector3(.28f,SliderSabiranjePravi.transform.localPosition.y,SliderSabiranjePravi.transform.localPosition.z);
										  SliderSabiranjePravi.transform.GetChild(1).gameObject.SetActive(false); 
										  SliderSabiranjePravi.transform.GetChild(0).gameObject.SetActive(true);
		}else{ sounds = false; SliderSabiranjePravi.transform.localPosition = new Vector3(-.28f,SliderSabiranjePravi.transform.localPosition.y,SliderSabiranjePravi.transform.localPosition.z);
			   SliderSabiranjePravi.transform.GetChild(1).gameObject.SetActive(true );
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
	/// Runs after the knob settles; writes the keys and flushes them with PlayerPrefs.Save. Unlike
	/// SettingsFirstScene, it does not touch InitMobile or the volume.
	/// </summary>
	void SacuvajPodesavanja(){
		if(sounds){ PlayerPrefs.SetString("Sounds","a");} else if(PlayerPrefs.HasKey("Sounds")){ PlayerPrefs.DeleteKey("Sounds"); } 
		if(notif){ PlayerPrefs.SetString("Notifications","a");} else if(PlayerPrefs.HasKey("Notifications")){ PlayerPrefs.DeleteKey("Notifications"); } 
		PlayerPrefs.Save();
	}
	

	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			rez = RaycastFunct(Input.mousePosition);
			// Non-slider hits get the pressed animation; slider names other than the two below do
			// nothing.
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
				// Example: knob at 0.28, pressed at world x 2.0, pointer now at 1.7 gives 0.28 -
				// 0.3 = -0.02, clamped to ±0.28 and approached by at most 0.1 per frame.
				float newPos = PocetnaSliderSabiranje - (PocetnaMisX - cam.ScreenToWorldPoint(Input.mousePosition).x);
				SliderSabiranje.transform.localPosition = Vector3.MoveTowards(SliderSabiranje.transform.localPosition,new Vector3(Mathf.Clamp(newPos,-.28f,.28f),SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z),.1f);
			}
		}else if(Input.GetMouseButtonUp(0)){
			// Every release clears the pressed animation; the action fires only if the release
			// lands on the same named object.
			if (rez != string.Empty) {
				AnimateButton(GameObject.Find(rez),2);
				string strRez = RaycastFunct(Input.mousePosition);
				if(rez == strRez ){
					// Each button calls its Communication action and then the mediator's click
					// sound; xButton closes the panel, which re-enables UICamera through
					// OnDisable.
					if(strRez == "RateButton"){
						Communication.kom.Rate();
						transform.GetComponent<SettingsUIMediator>().PlayButtonSound();
					}else if(strRez == "ShareButton"){
						Communication.kom.Share();
						transform.GetComponent<SettingsUIMediator>().PlayButtonSound();
					}else if(strRez == "PrivacyButton"){
						Communication.kom.PrivacyPolicy();
						transform.GetComponent<SettingsUIMediator>().PlayButtonSound();
					}else if(strRez == "xButton"){
						transform.GetComponent<SettingsUIMediator>().PlayButtonSound();
						this.gameObject.SetActive(false);
					}
				}
			}
			// A tap under 0.2 s flips the option whatever the drag; a longer hold uses the knob's
			// side, with x = 0 counting as on. No sound plays here, because feedback waits for the
			// settle.
			if(Time.realtimeSinceStartup - vremezaklik < .2f && SliderStarted ){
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
		
		// Glides 0.15 per frame to the end matching the flag. From 0.28 after turning off: 0.13,
		// -0.02, -0.17, -0.28, settling on the fourth frame.
		if(kliknuto){
			if(VratiOperaciju() == true){
				SliderSabiranje.transform.localPosition = Vector3.MoveTowards(SliderSabiranje.transform.localPosition,new Vector3(.28f,SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z),.15f);
			}else{
				SliderSabiranje.transform.localPosition = Vector3.MoveTowards(SliderSabiranje.transform.localPosition,new Vector3(-.28f,SliderSabiranje.transform.localPosition.y,SliderSabiranje.transform.localPosition.z),.15f);
			}
			// Settles once |x| is inside (0.27, 0.29): snaps to ±0.28, swaps children, stops the
			// animation and saves.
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
					// The notifications slider gets the plain click; the sounds slider hands the
					// new sounds value to SoundClicked.
					if(SliderSabiranje == SliderOduzimanje){ 
						transform.GetComponent<SettingsUIMediator>().PlayButtonSound();
					}else{
						transform.GetComponent<SettingsUIMediator>().SoundClicked(sounds);
					}
					SacuvajPodesavanja();
				}
			}
		}
		
		// Drag settle, with the same end test, feedback and save as the tap branch.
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
					if(SliderSabiranje == SliderOduzimanje){ 
						transform.GetComponent<SettingsUIMediator>().PlayButtonSound();
					}else{
						transform.GetComponent<SettingsUIMediator>().SoundClicked(sounds);
					}
					pushteno = false;
					SacuvajPodesavanja();
				}
			}
		}


	}
	




	
	/// <summary>
	/// Flag chosen by operacija; any other value gives false.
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
	/// Toggle for taps, while PostaviTrue and PostaviFalse set the flag outright for drags; all
	/// three write through SaveStanje.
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
	/// Writes the keys at once without PlayerPrefs.Save; SacuvajPodesavanja flushes them when the
	/// knob settles.
	/// </summary>
	void SaveStanje(){
		if(sounds){ PlayerPrefs.SetString("Sounds","a"); }else{ PlayerPrefs.DeleteKey("Sounds"); }
		if(notif){ PlayerPrefs.SetString("Notifications","a"); }else{ PlayerPrefs.DeleteKey("Notifications"); }
	}

	/// <summary>
	/// Onoff 1 sets dugmePritisnuto true and other values false; only objects named with "Button"
	/// that carry an Animator change.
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
		// Screen position with z raised by 4.71, cast up to 30 units; yields the hit name or an
		// empty string.
		Ray ray = cam.ScreenPointToRay(tach + Vector3.forward * 4.71f);
		if (Physics.Raycast(ray, out hit, 30f)) {
			return hit.transform.name;
		}
		return string.Empty;
	}
}
