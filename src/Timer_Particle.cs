/*
 * Each Boom method plays the particle burst and this object's audio; they differ only in the start
 * color they apply.
 */
using UnityEngine;

public class Timer_Particle : MonoBehaviour {

	public ParticleSystem psystem;
	
	public Color color_3;
	public Color color_2;
	public Color color_1;

	public void Boom_3(){
		psystem.Play();
		psystem.startColor = color_3;
		audio.Play();
	}

	public void Boom_2(){
		psystem.Play();
		psystem.startColor = color_2;
		audio.Play();
	}

	public void Boom_1(){
		psystem.Play();
		psystem.startColor = color_1;
		audio.Play();
	}
}
