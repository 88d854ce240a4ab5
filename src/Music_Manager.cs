/*
 * Holds scene audio in three groups and, every frame, sets the pitch of music and sound effects to
 * Game_Time_Manager.fakeTimeScale so they slow with game time, leaving the time-independent group
 * untouched. ReInitialize rebuilds the music and time-independent lists from child objects, and
 * the Get methods look sources up by GameObject name.
 */
using UnityEngine;

public class Music_Manager : MonoBehaviour {

	public AudioSource[] allMusics;
	public AudioSource[] allSounds;
	public AudioSource[] soundsTimeIndependent;
	public Game_Time_Manager gtm;		//for Pitching of Musics

	void Update(){
		foreach (AudioSource a in allMusics) {
			a.pitch = gtm.fakeTimeScale;
		}
		foreach (AudioSource a in allSounds) {
			if(a != null)
				a.pitch = gtm.fakeTimeScale;
		}
	}

	//This is CALLED EVERY TIME WE HAVE TO RUN A MISSION !
	public void ReInitialize(){
		// Expects at least three children in this order. The roots are renamed before the arrays
		// are refilled from them, and allSounds is not refilled here.
		Transform musicRoot = transform.GetChild(0);
		musicRoot.name = "BG_Musics";
		Transform soundsRoot = transform.GetChild(1);
		soundsRoot.name = "Sound_Effects";
		Transform soundsTimeIndependentRoot = transform.GetChild(2);
		soundsTimeIndependentRoot.name = "Time_Indi_Sounds";

		allMusics = musicRoot.GetComponentsInChildren<AudioSource>();
		soundsTimeIndependent = soundsTimeIndependentRoot.GetComponentsInChildren<AudioSource>();
	}

	public AudioSource GetMusic(string name){

		bool foundIt = false;
		AudioSource requiredOne = null;

		// There is no break, so with duplicate names the last match is returned. Null comes back
		// when nothing matches.
		foreach (AudioSource music in allMusics) {
			if(music.name == name){
				requiredOne = music;
				foundIt = true;
			}
		}
		if(foundIt){
			return requiredOne;
		}
		else{
			return null;
		}
	}

	public AudioSource GetSound(string name){

		bool foundIt = false;
		AudioSource requiredOne = null;

		foreach (AudioSource music in allSounds) {
			if(music.name == name){
				requiredOne = music;
				foundIt = true;
			}
		}
		if(foundIt){
			return requiredOne;
		}
		else{
			return null;
		}
	}

	public AudioSource GetTimeIndependentSound(string name){

		bool foundIt = false;
		AudioSource requiredOne = null;

		foreach (AudioSource music in soundsTimeIndependent) {
			if(music.name == name){
				requiredOne = music;
				foundIt = true;
			}
		}
		if(foundIt){
			return requiredOne;
		}
		else{
			return null;
		}
	}

}
