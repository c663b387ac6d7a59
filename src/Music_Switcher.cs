/*
 * Plays music_clips on two alternating AudioSources. Each round starts the next clip on whichever
 * source is idle, waits until six seconds before that clip ends, then restarts itself so the next
 * clip overlaps the tail of the previous one.
 */
using System.Collections;
using UnityEngine;

public class Music_Switcher : MonoBehaviour {

	AudioClip current_music;
	AudioClip next_music;

	public AudioSource music_audio_a;
	public AudioSource music_audio_b;

	public AudioClip[] music_clips; 

	int ind;

	IEnumerator Set_Music(int index){
		// The index only toggles between 0 and 1, so only the first two clips ever play: an input
		// of 0 yields 1, and any other input yields 0.
		if(index < 1){
			index++;
			next_music = music_clips[index];
		}else{
			index = 0;
			next_music = music_clips[0];
		}

		if(!music_audio_a.isPlaying && !music_audio_b.isPlaying){
			current_music = music_clips[index];
			music_audio_a.clip = current_music;
			music_audio_a.Play();
		}else if (music_audio_a.isPlaying){
			music_audio_b.clip = next_music;
			music_audio_b.Play();
			current_music = next_music;
		}else if (music_audio_b.isPlaying){
			music_audio_a.clip = next_music;
			music_audio_a.Play();
			current_music = next_music;
		}	

		yield return new WaitForSeconds(current_music.length - 6);
		StartCoroutine("Set_Music" , index);

	}

	public void _Set_Music(int ind){
		StopCoroutine("Set_Music");
		StartCoroutine("Set_Music" , ind);
	}

	public void Stop_Switcher(){
		StopCoroutine("Set_Music");
		music_audio_a.Stop();
		music_audio_b.Stop();
	}


}
