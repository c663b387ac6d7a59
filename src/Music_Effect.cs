/*
 * Measures how loud the audio output is each frame and publishes it as the static packagedData,
 * which other components read to pulse their sprites. Here it widens and fades the blurred
 * columns, and it scales the menu items until Game_Manager.game_ready is set.
 */
using UnityEngine;

public class Music_Effect : MonoBehaviour {

	public int detail = 500;
	public float amplitude = 0.001f;
	public static float packagedData;

	Vector3 startScale;
	public SpriteRenderer clone_rend;

	public Transform[] columns;			//Columns which are scaling shake//
	public SpriteRenderer[] blured_columns;

	public Transform start;             //Start->Container//
	public SpriteRenderer start_rend;
	public SpriteRenderer start_blur_rend;
	public Transform watch_ad;
	public SpriteRenderer watch_ad_glow;
	public Transform music_icon;
	public Transform NEW;


	void Start(){
		startScale = transform.localScale;
	}


	void Update () {

		float[] spectrum = new float[detail];
		// Fills the buffer with detail samples from channel 0, then sums their absolute values;
		// 500 samples of magnitude 0.1 give a sum of 50.
		AudioListener.GetOutputData(spectrum , 0);
		packagedData = 0.0f ;

		for(int i = 0 ; i < spectrum.Length ; i++){
			packagedData += System.Math.Abs(spectrum[i]);
        }
        
        //Columns shake//
        for(int i = 0 ; i < columns.Length ; i++){
            // With packagedData at 50 the blur alpha is 0.35. The loop bound is columns.Length, so
            // blured_columns must be at least as long, and the x scale is added to this object's
            // own start scale.
            blured_columns[i].color = new Color(1,1,1,packagedData*0.007f);
            blured_columns[i].transform.localScale = new Vector3 (packagedData*0.005f + startScale.x , startScale.y , startScale.z);
        }

        //Start shake//
        if(!Game_Manager.game_ready){
            start.localScale = new Vector3 (packagedData/1500f + 1, packagedData/1500f + 1 , 1); 
            watch_ad.localScale = new Vector3 (packagedData/670f + 0.76f, packagedData/670f + 0.76f , 1); 
            music_icon.localScale = new Vector3 (packagedData/270f + 0.7f, packagedData/270f + 0.7f , 1); 
            NEW.localScale = new Vector3 (packagedData/8000f + 0.02f, packagedData/8000f + 0.02f , 1); 
        }
	}
}
