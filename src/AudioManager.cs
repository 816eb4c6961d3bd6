/*
 * Keeps one audio object across scene loads and picks the background track per scene. The CNY clip
 * plays only on the Gameplay scene with stage CNY2015, and every other scene gets the standard
 * clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {
	public AudioSource defaultAS;
	public AudioSource bgAS;
	public AudioClip standardBg;
	public AudioClip cnyBg;

	/// <summary>
	/// Searches the scene on every access instead of caching a reference.
	/// </summary>
	public static AudioManager instance {
		get {
			return GameObject.FindObjectOfType<AudioManager>();
		}
	}
	
	void Awake(){
		DontDestroyOnLoad(this.gameObject);
		bgAS.audio.mute = GameState.instance.isMute;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {	
	}

	void OnLevelWasLoaded(int level)
	{
		if(Application.loadedLevelName == "Gameplay" && GameState.instance.currentStage == "CNY2015"){
			replaceClip(cnyBg);
		}else{
			replaceClip(standardBg);
		}
	}

	void replaceClip(AudioClip c){
		// Returning early keeps a track playing without restarting when two scenes share it.
		if(bgAS.clip==c)
			return;
		bgAS.clip = c;
		bgAS.Play();
	}
	
	public void PlayOneShot(AudioClip clip){
		defaultAS.PlayOneShot(clip);
	}
}
