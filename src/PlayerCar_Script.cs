/*
 * Drives a car built on four wheel colliders. Each Update turns touch input, or the public static
 * inputs value1, value__race and value__break in simulator mode, into front-wheel motor torque and
 * brake torque. It then sets speed-based drag, shows speed, score and a countdown, and steers from
 * the keyboard, from tilt or from value__Angle. Score grows while the front-left wheel is off the
 * ground. When the countdown reaches one second, the best score and wallet are saved to
 * PlayerPrefs, the engine sound stops and Time.timeScale goes to 0, after which Update returns at
 * once.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerCar_Script : MonoBehaviour {

	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider RearLeftWheel;
	public WheelCollider RearRightWheel;
	
	public float[] GearRatio;
	public int CurrentGear = 0;	
	public float EngineTorque = 600.0f;	
	public float BrakeTorgue = 400;	
	public float MaxEngineRPM = 3000.0f;
	public float MinEngineRPM = 1000.0f;
	private float EngineRPM = 0.0f;
	public bool is_simulator;
	public GUITexture gui_race;
	public GUITexture gui_break;
	public Texture2D[] tex_race;
	public Texture2D[] tex_break;
	public Vector3 dir = Vector3.zero;	
	int AccelerateVal = 40;	
	public static float value1;	
	public static bool is_press_race;
	public static bool Is_gear_forward = true;		
	public static int value__break = 0;	
	public static int value__Angle;	
	public static int value__race = 1;
	public float temp_no;
	public GameObject gb_Driving;
	public GameObject gb_Simulation;
	public bool is_sensor;
	public GameObject gb_Steering;
	public GUIText text_score;
	public GUIText text_time;
	public GUIText text_speed;
	int no_score;
	public GUIText textgv_score;
	public GUIText textgv_bscore;
	int no_air_frames;
	public GameObject gamerover_window;		
	int best_score;
	public AudioSource engine_sound;	
	int minute;
	int seconds;
	float timers;
	float remaining_time = 1800;	
	bool is_game_over;
	
	void Start () {
		//...< declaration && initialization >............//
		is_game_over = false;
		
		if (PlayerPrefs.GetInt("sound") == 1)
			engine_sound.Play();
				
		best_score = PlayerPrefs.GetInt("best_score");
		
		rigidbody.centerOfMass = rigidbody.centerOfMass + new Vector3(0,-1.5f,0.1f); // to stable the car	
		// Static fields keep their values across scene reloads, so Start resets value__break,
		// value__race and value__Angle for each new run.
		value__break = 0;
		value__race = 1;
		//...< alternate between drving and simulation game modes >................//
		if (!is_simulator) {
			gb_Driving.active = true;
			gb_Simulation.active = false;
		} else {
			gb_Driving.active = false;
			gb_Simulation.active = true;
		}
		
		//...< alternate between input game modes >....................//
		if (!is_sensor)
			gb_Steering.active = true;
		else
			gb_Steering.active = false;
			
		value__Angle = 0;
	}
	
	
	public void enginestop() {
		engine_sound.Stop();
	}
	
	/// <summary>
	/// Plays only when the "sound" preference is exactly 1, the same check Start uses.
	/// </summary>
	public void engine_start() {
		
		if (PlayerPrefs.GetInt("sound") == 1)
			engine_sound.Play();
	}
	
	void Update (){
		
		//...< game over condition checker >...............//
		if (is_game_over)
			return;
		
		//...< car inclination checker >................//
		RaycastHit hit;
		if (Physics.Raycast(transform.position, -Vector3.up, out hit))
		{
			Debug.DrawRay(transform.position, -Vector3.up, Color.red);
		}
		
		//...< touch handler >................//
		if (!is_simulator) {	
			
			// manual simulation mode
			if (PlayerPrefs.GetInt("simulation") == 0) {
					
				if (Input.touchCount > 0) {
					foreach(Touch touch in Input.touches) {			
						if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {		
							
							// The left half of the screen gives -1.5 and the right half 1.5; a
							// touch exactly on the centre line sets neither and keeps the previous
							// value1.
							if (touch.position.x < Screen.width/2) {		
								value1 = -1.5f;
								gui_race.texture = tex_race[0];
								gui_break.texture = tex_break[1];
							} else if (touch.position.x > Screen.width/2) {
								value1 = 1.5f;
								gui_race.texture = tex_race[1];
								gui_break.texture = tex_break[0];
							}		
							
						}
						
						else {													
							// Touches that began, ended or were cancelled this frame leave only a
							// tiny forward factor, so the car almost coasts.
							value1 = 0.005f;
							gui_race.texture = tex_race[0];
							gui_break.texture = tex_break[0];
						}				
						
						// Torque is recomputed for each touch, so with several touches the last
						// one wins; e.g. EngineTorque 600 over ratio 2, times 1.5, gives 450.
						// GearRatio must have an entry at CurrentGear.
						FrontLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * value1;
						FrontRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * value1;
					}
				}				
				
			} else {	// (automatic mode)
				
				if (Input.touchCount > 0) {
					foreach(Touch touch1 in Input.touches) {			
						if (touch1.phase == TouchPhase.Moved || touch1.phase == TouchPhase.Stationary) {							
							// In automatic mode any held touch hides the accelerate button; only a
							// left-half touch reverses, and a right-half touch keeps value1 as it
							// was.
							gui_race.active = false;
							
							if (touch1.position.x < Screen.width/2) {		
								value1 = -1.5f;
								gui_break.texture = tex_break[1];
							} 							
						}
						
						else {													
							// Starting or lifting a touch drives forward at the full factor.
							value1 = 1.5f;							
							gui_break.texture = tex_break[0];
						}				
						
						FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * value1;
						FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * value1;
					}
				}				

			}
		} else {
		//----------< for simulation game mode >--------------//	
			temp_no = value1 * value__race; //<--- for forward and backward 
			// value__race scales, and with a negative value flips, the direction of value1; Start
			// sets it to 1.
			FrontLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * temp_no;
			FrontRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * temp_no;
			
			// Brakes act on all four wheels: value__break 1 gives 3000 per wheel, and 0 releases
			// them.
			RearRightWheel.brakeTorque = 3000 * value__break;
			RearLeftWheel.brakeTorque = 3000 * value__break;
			FrontLeftWheel.brakeTorque = 3000 * value__break;
			FrontRightWheel.brakeTorque = 3000 * value__break;			
		}//------------< ends >-----------------//
		
		//...< add drags to limit the max velocity >.......//
		rigidbody.drag = rigidbody.velocity.magnitude / 250;
		//...< display the current car speed >...............//
		text_speed.text = "" + Mathf.FloorToInt(rigidbody.velocity.magnitude);
		
		//...< score calculation >...............//
		if (FrontLeftWheel.isGrounded)
			no_air_frames = 0;
			else {
				no_air_frames++;
				// Points depend on how long the car stays airborne: frames 1 to 24 add 0 each,
				// frame 30 adds 1 (30 × 0.04 = 1.2) and frame 60 adds 2, so longer jumps pay more
				// per frame.
				no_score = no_score + (int)(no_air_frames * 0.04f);
			}
        
		//...< display the player score >...................// 
        text_score.text = no_score + ""; 
		
		//...< time countdown/cleanup >.................//		
		timers += Time.deltaTime;
		// Counts down from 180 seconds of scaled game time, so the countdown stops once timeScale
		// is 0.
		remaining_time = 180 - timers;
		// E.g. timers at 65.5 leaves 114.5, which is shown as 1:54.
		minute = Mathf.FloorToInt(remaining_time/60);
		seconds = Mathf.FloorToInt(remaining_time % 60);
		text_time.text = string.Format("{0:0}:{1:00}", minute, seconds);
		
		//...< display game over window >............//
		if (remaining_time <= 1 && !is_game_over) {			
			// Needs a scene object named FL_WheelCollider, since GameObject.Find returns null
			// otherwise and the SendMessage call would throw.
			GameObject.Find("FL_WheelCollider").SendMessage("skidmarksstop"); //<-- skidmakes handler
			
			//...< updating player best_score >.............................//
			best_score = PlayerPrefs.GetInt("best_score");
			// Only a higher score replaces the stored best; a tie keeps the old value.
			if (best_score < no_score) {
				PlayerPrefs.SetInt("best_score", no_score);
				best_score = no_score;
			}
			
			//...< display game over window >....................//
			gamerover_window.active = true;
				textgv_score.text = "" + no_score; //<--- display player score
				textgv_bscore.text = "" + best_score; //<---- display player best_score
			
			//...< updating player wallet >.............//			
			int no_wallet = PlayerPrefs.GetInt("Total_Doller");
			no_wallet = no_wallet + (int)(no_score * 0.01f); //<--- for every 100 score, player will receive $1 
			PlayerPrefs.SetInt("Total_Doller", no_wallet);			
			
			enginestop(); //<--- sound
			is_game_over = true;
			
			//...< stop all game activity >................//
			Time.timeScale = 0;
		}
		
		//...< display player RPMs >................//
		EngineRPM = ((FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2) * GearRatio[CurrentGear];
		// ShiftGears reads the EngineRPM just computed, so a new gear affects torque only from the
		// next frame.
		ShiftGears();
		 
		//...< engine sound handler >....................//
		engine_sound.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 0.35f;
		 // E.g. 1500 RPM against a 3000 maximum gives pitch 0.85; the clamp keeps the pitch at
		 // most 1, and 0 RPM still leaves 0.35.
		 if (engine_sound.pitch > 1)
		 	engine_sound.pitch = 1.0f;
			
		//...< desktop steering >....................//
		if (!IsMobile()) {
			// The horizontal axis maps to at most ±10 degrees of steering.
			FrontLeftWheel.steerAngle = 10 * Input.GetAxis("Horizontal");
			FrontRightWheel.steerAngle = 10 * Input.GetAxis("Horizontal");
		}
		
		//...< mobile steering >..........................//
		if (IsMobile())
		if (is_sensor) {			
			// Tilt steering: x=0.5 gives dir.x 0.2 and 8 degrees, at any frame rate.
			dir.x = Input.acceleration.x * AccelerateVal * 0.01f;			
			FrontLeftWheel.steerAngle = AccelerateVal * dir.x;
			FrontRightWheel.steerAngle = AccelerateVal * dir.x;
		} else {
			// Button steering halves value__Angle and flips its sign, so value__Angle 20 steers
			// -10 degrees.
			FrontLeftWheel.steerAngle = -value__Angle * 0.5f;
			FrontRightWheel.steerAngle = -value__Angle * 0.5f;
		}		
	}
	
	
    void ShiftGears() {
        // this function shifts the gears of the vehicle, it loops through all the gears, checking which will make
    	// the engine RPM fall within the desired range. The gear is then set to this "appropriate" value.
    	if ( EngineRPM > MaxEngineRPM ) {
    		int AppropriateGear = CurrentGear;
    			    	
    		// Upshift picks the lowest gear that brings the front-left wheel's RPM under the
    		// maximum; e.g. ratios {4,2,1} at 1000 wheel RPM skip gear 0 (4000) and choose gear 1
    		// (2000). If no gear fits, CurrentGear stays.
    		for ( int i = 0; i < GearRatio.Length; i ++ ) {
    			if ( FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM ) {
    				AppropriateGear = i;
    				break;
    			}
    		}
    		
    		CurrentGear = AppropriateGear;
    	}
    	
    	if ( EngineRPM < MinEngineRPM ) {
    		int AppropriateGear = CurrentGear;
    		
    		// Downshift searches from the highest gear down and takes the first one above the
    		// minimum, keeping CurrentGear when none qualifies; unlike EngineRPM, both searches
    		// use only the front-left wheel.
    		for ( int j = GearRatio.Length-1; j >= 0; j-- ) {
    			if ( FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM ) {
    				AppropriateGear = j;
    				break;
    			}
    		}
    		
    		CurrentGear = AppropriateGear;
    	}
    }
    
	/// <summary>
	/// Only Android counts as mobile, so every other platform, iOS included, uses axis steering.
	/// </summary>
	public bool IsMobile() {
		if (Application.platform == RuntimePlatform.Android)
			return true;
		else
			return false;
	}
    
}
