/*
 * Keeps one audio controller alive across scenes. On Start, a newer instance copies the previous
 * one's volumes, destroys it, and pushes those volumes to its own sliders and sources.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {
	private static SoundManager instance;

	public AudioSource Music, Effect;

	public Slider MusicSlider;
	public float soundVolume;

	public Slider EffectSlider;
	public float effectVolume;

	private void Start()
	{
		// Copying before Destroy keeps the chosen levels when a newly loaded scene brings its own
		// manager.
		if (instance != null)
		{
			soundVolume = instance.soundVolume;
			effectVolume = instance.effectVolume;
			Destroy(instance.gameObject);
		}
			
		instance = this;
		
		DontDestroyOnLoad(this);
		
		initSliders();
		adjustVolume();
	}

	public void initSliders(){
		MusicSlider.value = (soundVolume);
		EffectSlider.value = (effectVolume);
	}

	public void refreshVolume(){
		soundVolume = MusicSlider.value;
		effectVolume = EffectSlider.value;
		adjustVolume ();
	}

	public void adjustVolume(){
		if (Music != null) {
			Music.volume = soundVolume;
		}
		if (Effect != null) {
			Effect.volume = effectVolume;
		}
	}
}
