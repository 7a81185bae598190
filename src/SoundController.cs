/*
 * Plays audio sources by index; Awake publishes the last awakened instance through a static field.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public static SoundController soundController;
	
	public AudioSource[] Zvuci;

	void Awake() {
		soundController = this;
	}
	
	public void PlaySound(int zvuk){
		if(Zvuci[zvuk] != null){
			Zvuci[zvuk].Play();
		}

	}
}
