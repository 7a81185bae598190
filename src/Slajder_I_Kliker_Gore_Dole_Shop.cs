/*
 * Scrolls a list of buttons vertically by mouse drag, with all input handled in Update through
 * raycasts from cam. A press on a child of parent_od_dugmica or on pozadina_za_kliktanje starts a
 * gesture; released without moving past granica_za_klik, it reports the button under the pointer,
 * otherwise the content's local y follows the drag. After release the content glides with a
 * decaying speed, snaps its target onto a grid of step korak between levo_kraj and desno_kraj, and
 * stops. bool_prst_dole marks a held pointer and bool_prst_gore a running glide.
 */
using UnityEngine;

public class Slajder_I_Kliker_Gore_Dole_Shop : MonoBehaviour {

	//==============================================================================================================//
	//==============================================================================================================//
	// PROMENLJIVE U EDITORU UNITIJA                                                                                //
	//==============================================================================================================//
	//==============================================================================================================//
	public Transform objekat_koji_se_pomera;
	/// <summary>
	/// Its direct children are the buttons; a child's sibling index is what Kliknuto_Dugme
	/// receives.
	/// </summary>
	public Transform parent_od_dugmica;
	public Transform pozadina_za_kliktanje;

	//==============================================================================================================//
	//==============================================================================================================//
	// INTERNE VARIJABLE                                                                                            //
	//==============================================================================================================//
	//==============================================================================================================//

	private bool pustena_animacija_dugmeta = false;
	/// <summary>
	/// Set by Klik_na_dole_na_dugme; the release handler replays this transform's Bounce3 clip from
	/// time zero when pustena_animacija_dugmeta is true.
	/// </summary>
	private Transform transform_koji_se_animira;

	//BROAC I OPSTE VARIJABLE KOJE SE KORISTE
	private bool prosao_kroz_petlju = false;
	private float granicna_brzina = 2f;
	private float korak;
	private float levo_kraj;
	/// <summary>
	/// Upper y bound; negative-speed snaps count steps down from here, so they match levo_kraj's
	/// grid only when the range is a whole number of korak.
	/// </summary>
	private float desno_kraj;
	/// <summary>
	/// Sign memory of the last nonzero release speed, true after negative; it chooses the snap
	/// direction when the speed is exactly zero.
	/// </summary>
	private bool prethodno_isao_na_desno = true;
	private float granica_za_klik = 0.03f;

	//TELEFON VARIJABLE
	private float razlika_po_x;
	private float razlika_po_y;
	/// <summary>
	/// Signed glide speed, positive toward higher y; it loses 10% per gliding frame and also serves
	/// as the fling distance at release.
	/// </summary>
	private float brzina_kretanja;
	
	//"DA LI JE PRST NA EKRANU" VARIJABLE
	private bool bool_prst_gore;
	/// <summary>
	/// Static, so every instance shares one value; OnDisable clears it.
	/// </summary>
	public static bool bool_prst_dole = false;
	/// <summary>
	/// Set on a press from rest, cleared once the pointer moves past granica_za_klik on either
	/// axis, though only y moves the content.
	/// </summary>
	private bool potencijalni_klik;

	//VEKTORI TELEFON VARIJABLE
	private Vector3 pocetna_pozicija_misa;
	private Vector3 trenutna_pozicija_misa;

	private Vector3 pocetna_pozicija_objekta_koji_se_pomera;
	private Vector3 trenutna_pozicija_objekta_koji_se_pomera;
	private Vector3 krajnja_pozicija_objekta_koji_se_pomera;
	
	private Vector3 temp_pozicija_misa;
	private Vector3 granica_pozicije;

	private void Prst_Dole_Na_Dugme(int indeks){
	}

	private void Prst_Gore_Dugme(){
	}

	public void Dugme_Selektovano(int indeks){
	}

	public void Deselektuj_Sve_Dugmice(){
	}

	private void Klik_na_dole_na_dugme(Transform dugme){
		transform_koji_se_animira = dugme;
	}

	private void Kliknuto_Dugme(int indeks_dugmeta){
	}

	private void Kliknuto_OK(){
	}

	private void Kliknuto_Back(){
	}

	private void OnEnable(){
		Setuj_Vrednosti(30);
	}
	
	/// <summary>
	/// Puts the content at levo_kraj and aligns the press, drag and glide vectors with it, so the
	/// glide that follows has nowhere to go.
	/// </summary>
	private void Setuj_Vrednosti(int broj_elemenata){
		korak = 0.2745f;
		levo_kraj = granica_1;
		desno_kraj = granica_2;
		objekat_koji_se_pomera.localPosition = new Vector3(objekat_koji_se_pomera.localPosition.x, levo_kraj, objekat_koji_se_pomera.localPosition.z);
		
		trenutna_pozicija_objekta_koji_se_pomera = new Vector3(objekat_koji_se_pomera.localPosition.x, objekat_koji_se_pomera.localPosition.y, objekat_koji_se_pomera.localPosition.z);
		pocetna_pozicija_objekta_koji_se_pomera = new Vector3(objekat_koji_se_pomera.localPosition.x, objekat_koji_se_pomera.localPosition.y, objekat_koji_se_pomera.localPosition.z);
		krajnja_pozicija_objekta_koji_se_pomera = new Vector3(objekat_koji_se_pomera.localPosition.x, objekat_koji_se_pomera.localPosition.y, objekat_koji_se_pomera.localPosition.z);
	}
	
	/// <summary>
	/// Leaves the component in the glide phase, so after re-enabling Update eases toward the target
	/// OnEnable set instead of continuing a drag.
	/// </summary>
	private void OnDisable(){
		bool_prst_dole = false;
		bool_prst_gore = true;
	}

	public float granica_1;
	public float granica_2;
	//okidanje operacija na klik i touch i mouse up-down-other stuff
	public Camera cam;
	/// <summary>
	/// Phases are exclusive per frame: press, release, held, then glide; with both flags false
	/// Update does nothing.
	/// </summary>
	void Update(){
		if(Input.GetMouseButtonDown(0)){
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)){
				// One pass beyond childCount: the extra last index tests the background.
				for(int i = 0; i < parent_od_dugmica.childCount + 1; i++){
					if(i < parent_od_dugmica.childCount){
						if( hit.transform == parent_od_dugmica.GetChild(i) ){
							// A press during a glide leaves potencijalni_klik unchanged; only a
							// press from rest marks a new possible click.
							if(!bool_prst_gore)
							{
								potencijalni_klik = true;
								Prst_Dole_Na_Dugme(i);
							}
							bool_prst_dole = true;
							bool_prst_gore = false;
							
							pocetna_pozicija_misa = cam.ScreenToWorldPoint(Input.mousePosition);
							trenutna_pozicija_misa = pocetna_pozicija_misa;
							
							trenutna_pozicija_objekta_koji_se_pomera = new Vector3(objekat_koji_se_pomera.localPosition.x, objekat_koji_se_pomera.localPosition.y, objekat_koji_se_pomera.localPosition.z);
							pocetna_pozicija_objekta_koji_se_pomera = new Vector3(objekat_koji_se_pomera.localPosition.x, objekat_koji_se_pomera.localPosition.y, objekat_koji_se_pomera.localPosition.z);
							razlika_po_x = 0f;
							razlika_po_y = 0f;
						}
					}else{
						if( hit.transform == pozadina_za_kliktanje){
							if(!bool_prst_gore)
							{
								potencijalni_klik = true;
							}
							bool_prst_dole = true;
							bool_prst_gore = false;
							
							pocetna_pozicija_misa = cam.ScreenToWorldPoint(Input.mousePosition);
							trenutna_pozicija_misa = pocetna_pozicija_misa;
							
							trenutna_pozicija_objekta_koji_se_pomera = new Vector3(objekat_koji_se_pomera.localPosition.x, objekat_koji_se_pomera.localPosition.y, objekat_koji_se_pomera.localPosition.z);
							pocetna_pozicija_objekta_koji_se_pomera = new Vector3(objekat_koji_se_pomera.localPosition.x, objekat_koji_se_pomera.localPosition.y, objekat_koji_se_pomera.localPosition.z);
							razlika_po_x = 0f;
							razlika_po_y = 0f;
						}
					}
				}
			}
		}else if(Input.GetMouseButtonUp(0)){
			Prst_Gore_Dugme();
			if(pustena_animacija_dugmeta){
				transform_koji_se_animira.GetComponent<Animation>()["Bounce3"].time = 0;
				transform_koji_se_animira.GetComponent<Animation>().Play("Bounce3");
				pustena_animacija_dugmeta = false;				
			}
			// Release within the click distance: raycast again and report the button under the
			// release point; a release over the background reports nothing.
			if(bool_prst_dole && potencijalni_klik){
				bool_prst_dole = false;
				bool_prst_gore = true;
				Ray ray = cam.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit)){
					for(int i = 0; i < parent_od_dugmica.childCount; i++){
						if(i < parent_od_dugmica.childCount){
							if( hit.transform == parent_od_dugmica.GetChild(i) ){
								Kliknuto_Dugme(i);
							}
						}
					}
				}
			}
			else if(bool_prst_dole){
				prosao_kroz_petlju = false;
				// Speed is the content's remaining lag behind the drag target: target 1.0, content
				// 0.9, deltaTime 0.02 gives 0.05 × 0.1 / 0.02 = 0.25.
				brzina_kretanja = 0.05f*(trenutna_pozicija_objekta_koji_se_pomera.y - objekat_koji_se_pomera.localPosition.y)/Time.deltaTime;
				bool_prst_dole = false;
				bool_prst_gore = true;
				// Released past a bound: the target is that bound exactly, which is not strictly
				// inside, so no grid snap runs and the stop check pulls it in.
				if(objekat_koji_se_pomera.localPosition.y < levo_kraj){
					krajnja_pozicija_objekta_koji_se_pomera.y = levo_kraj;
					brzina_kretanja = 0.1f;
				}else if(objekat_koji_se_pomera.localPosition.y > desno_kraj){
					krajnja_pozicija_objekta_koji_se_pomera.y = desno_kraj;
					brzina_kretanja = -0.1f;
				}else{
					krajnja_pozicija_objekta_koji_se_pomera.y = objekat_koji_se_pomera.localPosition.y + brzina_kretanja;
				}
				if(brzina_kretanja > 0){
					prethodno_isao_na_desno = false;
				}else if(brzina_kretanja < 0){
					prethodno_isao_na_desno = true;
				}
			}
		}else if(bool_prst_dole){
			
			trenutna_pozicija_misa = cam.ScreenToWorldPoint(Input.mousePosition);
			
			razlika_po_x = trenutna_pozicija_misa.x - pocetna_pozicija_misa.x;
			razlika_po_y = trenutna_pozicija_misa.y - pocetna_pozicija_misa.y;
			
			if(potencijalni_klik){
				if(razlika_po_x > granica_za_klik || razlika_po_x < - granica_za_klik || razlika_po_y > granica_za_klik || razlika_po_y < - granica_za_klik){
					potencijalni_klik = false;
					Prst_Gore_Dugme();
				}
			}
			if(!potencijalni_klik){

				trenutna_pozicija_objekta_koji_se_pomera.y = razlika_po_y + pocetna_pozicija_objekta_koji_se_pomera.y;
				// Past 0.25 beyond a bound the target is reset to 0.1 beyond it: with levo_kraj 0,
				// −0.3 becomes −0.1 while −0.2 is kept.
				if(trenutna_pozicija_objekta_koji_se_pomera.y < levo_kraj - 0.25f)
				{
					trenutna_pozicija_objekta_koji_se_pomera.y = levo_kraj - 0.1f;
				}
				
				if(trenutna_pozicija_objekta_koji_se_pomera.y > desno_kraj + 0.25f)
				{
					trenutna_pozicija_objekta_koji_se_pomera.y = desno_kraj + 0.1f;
				}
				
				objekat_koji_se_pomera.localPosition = Vector3.Lerp(objekat_koji_se_pomera.localPosition, trenutna_pozicija_objekta_koji_se_pomera, 0.2f);
			}
		}else if(bool_prst_gore){
				
			// Per frame, not per second: speed keeps 90% and the content covers 17% of its gap to
			// the glide target.
			brzina_kretanja = Mathf.Lerp(brzina_kretanja, 0, 0.1f);
			objekat_koji_se_pomera.localPosition = Vector3.Lerp(objekat_koji_se_pomera.localPosition, krajnja_pozicija_objekta_koji_se_pomera, 0.17f);
			
			if(Mathf.Abs(brzina_kretanja) < granicna_brzina && !prosao_kroz_petlju && krajnja_pozicija_objekta_koji_se_pomera.y > levo_kraj && krajnja_pozicija_objekta_koji_se_pomera.y < desno_kraj){
				if(Mathf.Abs(brzina_kretanja) > 0.2f){
					int i = 0;
					if(brzina_kretanja > 0){
						// Rounds the target up onto levo_kraj's grid: levo_kraj 0, target 0.6
						// stops at i = 3, giving 0.8235; the negative branch mirrors this from
						// desno_kraj.
						for(;krajnja_pozicija_objekta_koji_se_pomera.y > levo_kraj+i*korak;i++){
						}
						krajnja_pozicija_objekta_koji_se_pomera.y = i*korak + levo_kraj;
						prosao_kroz_petlju = true;
					}else if( brzina_kretanja < 0){
						for(;krajnja_pozicija_objekta_koji_se_pomera.y < desno_kraj-i*korak;i++){
						}
						krajnja_pozicija_objekta_koji_se_pomera.y = desno_kraj - i*korak;
						prosao_kroz_petlju = true;
					}
				}else{
					int i = 0;
					// Slow release: speed becomes ±1.5 toward the snap, using
					// prethodno_isao_na_desno at exactly zero; decaying 10% a frame it falls below
					// 0.15 after 22 frames.
					if(brzina_kretanja > 0 || (brzina_kretanja == 0 && !prethodno_isao_na_desno)){
						brzina_kretanja = 1.5f;
						for(;krajnja_pozicija_objekta_koji_se_pomera.y > levo_kraj+i*korak;i++){
						}
						krajnja_pozicija_objekta_koji_se_pomera.y = i*korak + levo_kraj;
						prosao_kroz_petlju = true;
					}else if(brzina_kretanja < 0 || (brzina_kretanja == 0 && prethodno_isao_na_desno)){
						brzina_kretanja = -1.5f;
						for(;krajnja_pozicija_objekta_koji_se_pomera.y < desno_kraj-i*korak;i++){
						}
						krajnja_pozicija_objekta_koji_se_pomera.y = desno_kraj - i*korak;
						prosao_kroz_petlju = true;
					}
				}
			}else if(Mathf.Abs(brzina_kretanja) < 0.15f){
				// Once slow, a position still more than 0.001 outside a bound retargets to that
				// bound; otherwise the glide ends and any gap closes in one jump.
				if(objekat_koji_se_pomera.localPosition.y < levo_kraj - 0.001f){
					krajnja_pozicija_objekta_koji_se_pomera.y = levo_kraj;
				}else if(objekat_koji_se_pomera.localPosition.y > desno_kraj + 0.001f){
					krajnja_pozicija_objekta_koji_se_pomera.y = desno_kraj;
				}else{
					brzina_kretanja = 0;
					bool_prst_gore = false;
					if(objekat_koji_se_pomera.localPosition != krajnja_pozicija_objekta_koji_se_pomera){
						objekat_koji_se_pomera.localPosition = krajnja_pozicija_objekta_koji_se_pomera;
					}
				}
			}
			// Hard limit 0.5 beyond a bound: the content is pinned there, taking x and z from the
			// press-time drag vector, and retargeted to the bound.
			if(objekat_koji_se_pomera.localPosition.y > desno_kraj + 0.5f){
				trenutna_pozicija_objekta_koji_se_pomera.y = desno_kraj + 0.5f;
				objekat_koji_se_pomera.localPosition = trenutna_pozicija_objekta_koji_se_pomera;
				krajnja_pozicija_objekta_koji_se_pomera.y = desno_kraj;
			}else if(objekat_koji_se_pomera.localPosition.y < levo_kraj - 0.5f){
				trenutna_pozicija_objekta_koji_se_pomera.y = levo_kraj - 0.5f;
				objekat_koji_se_pomera.localPosition = trenutna_pozicija_objekta_koji_se_pomera;
				krajnja_pozicija_objekta_koji_se_pomera.y = levo_kraj;
			}
		}
	}
}
