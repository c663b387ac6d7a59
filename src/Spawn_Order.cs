/*
 * Picks a spawn pattern number for each wave from a weighted table and tunes Game_Manager's static
 * speed and spawn steps for that wave. Three variants cover different rule sets. Each call both
 * returns the pattern number and writes those static values.
 */
using UnityEngine;

public class Spawn_Order : MonoBehaviour {

	int[] array;

	void Awake(){
		array = new int[0];
	}

	public int GET_MODE( int wave){
       
		int mode = 1;

		if(wave < 15){
			mode = 1;
		}



		if(wave >= 15 && wave < 35){
			 array = new int[]{1,1,1,1,1,2,2,2,2,6};
			// Range with int bounds can return any index. At wave 20 this table gives 1 half the
			// time, 2 forty percent of the time and 6 ten percent of the time.
			mode = array[UnityEngine.Random.Range(0, array.Length)];
		}



		if(wave >= 35 && wave < 55){
		    array = new int[]{1,1,1,1,1,2,2,2,2,3,3,3,3,6};
			mode = array[UnityEngine.Random.Range(0, array.Length)];
		}



		if(wave >= 55 && wave < 75){
			array = new int[]{1,1,1 ,2,2,2, 3,3,3,3 ,4,4,4, 6};
			mode = array[UnityEngine.Random.Range(0, array.Length)];
		}



		if(wave >= 75){
			array = new int[]{1,1,1 ,2,2,2 ,3,3,3,3 ,4,4,4 ,5,5,5,5 , 6};
			mode = array[UnityEngine.Random.Range(0, array.Length)];
		}



		//step of speed limit//
		if(wave >= 0 && wave < 15){
			Game_Manager.speed_step = 0.07f;
			Game_Manager.spawn_step = 0.016f;
		}
		if(wave >= 15 && wave < 60){
			Game_Manager.speed_step = 0.045f;
			Game_Manager.spawn_step = 0.016f;
		}

		if(wave >= 60 && wave < 150){
			Game_Manager.speed_step = 0.03f;
			Game_Manager.spawn_step = 0.01f;
		}

		if(wave >= 150 && wave < 380){
			Game_Manager.speed_step = 0.006f;
			Game_Manager.spawn_step = 0.003f;
		}

		if(wave >= 380 && wave < 500){
			Game_Manager.speed_step = 0.008f;
			Game_Manager.spawn_step = 0.003f;
			Game_Manager.max_speed = 5.5f;
		}
		if(wave >= 500 && wave < 800){
			Game_Manager.speed_step = 0.005f;
			Game_Manager.spawn_step = 0.003f;
			Game_Manager.max_speed = 6f;
			Game_Manager.min_spawn_time = 0.63f;
		}

		if(wave >= 800){
			Game_Manager.speed_step = 0.003f;
			Game_Manager.spawn_step = 0.002f;
			Game_Manager.max_speed = 6.4f;
			Game_Manager.min_spawn_time = 0.6f;
		}

		return mode;

	} //GET_MODE//



	public int GET_MODE_2(int wave){

		int mode = 1;

		// Of the 46 entries, 2 are 7, so a 7 comes up about 4 percent of the time.
		array = new int[]{1,1,1,1,1,1,1,1,1, 2,2,2,2,2,2,2,2,2,2,2 , 3,3,3,3,3,3,3,3,3,3 ,4,4,4,4,4,4,4,4 , 5,5,5,5,5,5 , 7,7};
		mode = array[UnityEngine.Random.Range(0, array.Length)];



		// spawn_time is reset only on wave 1; every other wave keeps its current value.
		if(wave == 1){
			Game_Manager.spawn_time = 0.5f;
		}

		Game_Manager.spawn_step = 0.005f;

		if(wave >= 0 && wave < 100){
			Game_Manager.speed_step = 0.05f;
			
			
		}
		
		if(wave >= 100 && wave < 300){
			Game_Manager.speed_step = 0.02f;
			
		}
		
		if(wave >= 300 && wave < 500){
			Game_Manager.speed_step = 0.002f;
			
			
		}else if(wave >= 500){
			Game_Manager.speed_step = 0.001f;
			
		}
		

		return mode;


	}

	public int GET_MODE_3(int wave){

		int mode = 1;

		// Uses the same weights as GET_MODE_2 without the 7s, giving 44 entries.
		array = new int[]{1,1,1,1,1,1,1,1,1, 2,2,2,2,2,2,2,2,2,2,2 , 3,3,3,3,3,3,3,3,3,3 ,4,4,4,4,4,4,4,4 , 5,5,5,5,5,5};
		mode = array[UnityEngine.Random.Range(0, array.Length)];




		//barrier//
		Game_Manager.spawn_step = 0.0005f;
		Game_Manager.speed_step = 0.08f;
		Game_Manager.spawn_time = 1.8f;
		
		if(wave >= 60 && wave < 150){
			Game_Manager.speed_step = 0.02f;	
		}
		
		if(wave >= 150 && wave < 380){
			Game_Manager.speed_step = 0.006f;
			
		}
		
		if(wave >= 380 && wave < 500){
			Game_Manager.speed_step = 0.008f;
    	}
		if(wave >= 500 && wave < 800){
			Game_Manager.speed_step = 0.005f;

		}
		
		if(wave >= 800){
			Game_Manager.speed_step = 0.003f;	
		};
		
		return mode;


	}





	}
