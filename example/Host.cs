// Does the Unity host's part for PlayerCar_Script: builds the scene in code, calls Start, then plays one frame
// per line of standard input into Update and prints what the player would see.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// Input, Time, PlayerPrefs and the PlayerCar_Script statics are static, so they carry over from
/// one Host to the next in the same process.
/// </summary>
public class Host {

	public PlayerCar_Script car;
	public Skidmarks skidmarks;
	int frame;

	public Host(params string[] args) {
		// Reset because Time is static and a game over is expected to set timeScale to 0, which
		// would zero every later deltaTime.
		Time.timeScale = 1;
		Application.platform = RuntimePlatform.LinuxPlayer;
		// The tests touch at x 600 and x 100, on either side of 400, half this width.
		Screen.width = 800;
		GameObject body = new GameObject("Car");
		body.AddComponent<Rigidbody>();
		car = body.AddComponent<PlayerCar_Script>();
		// Above the stub's ground plane, so a downward Physics.Raycast from here reports a hit.
		car.transform.position = new Vector3(0, 0.5f, 0);
		car.engine_sound = body.AddComponent<AudioSource>();
		car.FrontLeftWheel = Make<WheelCollider>("FL_WheelCollider");
		skidmarks = car.FrontLeftWheel.gameObject.AddComponent<Skidmarks>();
		car.FrontRightWheel = Make<WheelCollider>("FR_WheelCollider");
		car.RearLeftWheel = Make<WheelCollider>("RL_WheelCollider");
		car.RearRightWheel = Make<WheelCollider>("RR_WheelCollider");
		car.GearRatio = new float[] { 4, 2.5f, 1.8f, 1.3f, 1 };
		// In each pair element 0 is shown when the button is idle and element 1 when it is
		// pressed; Frame prints lit for element 1.
		car.tex_race = new Texture2D[] { new Texture2D(), new Texture2D() };
		car.tex_break = new Texture2D[] { new Texture2D(), new Texture2D() };
		car.gui_race = Make<GUITexture>("Race");
		car.gui_race.texture = car.tex_race[0];
		car.gui_break = Make<GUITexture>("Break");
		car.gui_break.texture = car.tex_break[0];
		car.gb_Driving = new GameObject("Driving");
		car.gb_Simulation = new GameObject("Simulation");
		car.gb_Steering = new GameObject("Steering");
		car.gamerover_window = new GameObject("GameOver");
		// Starts hidden so Frame can spot the one frame in which it turns on.
		car.gamerover_window.active = false;
		car.text_score = Make<GUIText>("Score");
		car.text_time = Make<GUIText>("Time");
		car.text_speed = Make<GUIText>("Speed");
		car.textgv_score = Make<GUIText>("GameOverScore");
		car.textgv_bscore = Make<GUIText>("GameOverBest");
		// The flags simulator, sensor and android stand alone; any other argument must be key=int
		// and goes to PlayerPrefs, e.g. best_score=10. A word without '=' throws at pair[1].
		foreach (string arg in args) {
			string[] pair = arg.Split('=');
			if (arg == "simulator")
				car.is_simulator = true;
			else if (arg == "sensor")
				car.is_sensor = true;
			else if (arg == "android")
				Application.platform = RuntimePlatform.Android;
			else
				PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
		}
		// Sent last, so Start sees the flags and the PlayerPrefs values stored above.
		body.SendMessage("Start");
	}

	static T Make<T>(string name) where T : Component, new() {
		return new GameObject(name).AddComponent<T>();
	}

	static float F(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public string Started() {
		return string.Format("Driving {0}, Simulation {1}, Steering {2}, engine {3}, centre of mass {4}",
			On(car.gb_Driving.active), On(car.gb_Simulation.active), On(car.gb_Steering.active),
			car.engine_sound.isPlaying ? "playing" : "stopped", car.rigidbody.centerOfMass);
	}

	static string On(bool b) {
		return b ? "on" : "off";
	}

	/// <summary>
	/// Each frame starts from dt 0.02 s, no touches and a grounded FL wheel, which the line's words
	/// override; axis, tilt, rpm, velocity and the statics keep their last value, and unknown keys
	/// are ignored.
	/// </summary>
	public string Frame(string line) {
		float dt = 0.02f;
		Input.touches = new Touch[0];
		car.FrontLeftWheel.isGrounded = true;
		// Read before Update so the game-over details print once, on the frame the window opens.
		bool wasOver = car.gamerover_window.active;
		foreach (string word in line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
			string[] pair = word.Split('=');
			// Words without '=' get an empty value; only air needs none, and dt with no value
			// throws in F.
			string value = pair.Length > 1 ? pair[1] : "";
			switch (pair[0]) {
			case "dt": dt = F(value); break;
			case "touch":
				// Comma-separated x:Phase items, e.g. touch=100:Moved,600:Ended gives two touches
				// at x 100 and 600; y stays 0, and the phase name must match a TouchPhase member
				// exactly.
				Input.touches = Array.ConvertAll(value.Split(','), t => new Touch {
					position = new Vector2 { x = F(t.Split(':')[0]) },
					phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), t.Split(':')[1]) });
				break;
			case "axis": Input.axes["Horizontal"] = F(value); break;
			case "tilt": Input.acceleration.x = F(value); break;
			case "rpm": car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = F(value); break;
			case "air": car.FrontLeftWheel.isGrounded = false; break;
			// Along x alone, so the velocity's magnitude is the given value, e.g. speed=12.7 gives
			// 12.7.
			case "speed": car.rigidbody.velocity = new Vector3(F(value), 0, 0); break;
			case "angle": PlayerCar_Script.value__Angle = int.Parse(value); break;
			case "value1": PlayerCar_Script.value1 = F(value); break;
			case "race": PlayerCar_Script.value__race = int.Parse(value); break;
			case "brake": PlayerCar_Script.value__break = int.Parse(value); break;
			}
		}
		// Scaled so that once timeScale is 0, as after a game over, every later frame passes 0
		// seconds; e.g. dt=0.6 then gives deltaTime 0.
		Time.deltaTime = dt * Time.timeScale;
		car.gameObject.SendMessage("Update");
		frame++;
		string shown = string.Format("{0}: time {1} speed {2} score {3} gear {4} torque {5} brake {6} steer {7} pitch {8} drag {9} textures race {10} brake {11}, race button {12}",
			frame, car.text_time.text, car.text_speed.text, car.text_score.text, car.CurrentGear,
			car.FrontLeftWheel.motorTorque, car.FrontLeftWheel.brakeTorque, car.FrontLeftWheel.steerAngle,
			car.engine_sound.pitch, car.rigidbody.drag, Lit(car.gui_race.texture == car.tex_race[1]),
			Lit(car.gui_break.texture == car.tex_break[1]), On(car.gui_race.active));
		if (car.gamerover_window.active && !wasOver)
			shown += string.Format("\nGame over: score {0} best {1}; best_score {2} Total_Doller {3}; engine {4}, skid marks {5}, timeScale {6}",
				car.textgv_score.text, car.textgv_bscore.text, PlayerPrefs.GetInt("best_score"), PlayerPrefs.GetInt("Total_Doller"),
				car.engine_sound.isPlaying ? "playing" : "stopped", On(skidmarks.enabled), Time.timeScale);
		return shown;
	}

	static string Lit(bool b) {
		return b ? "lit" : "off";
	}

	/// <summary>
	/// Makes printed floats use a point as the decimal separator; frames are then read until
	/// standard input ends.
	/// </summary>
	static void Main(string[] args) {
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Host host = new Host(args);
		Console.WriteLine(host.Started());
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.WriteLine(host.Frame(line));
	}
}
