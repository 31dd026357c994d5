using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the car through the example's Host, as the engine would.
public class PlayerCarTests {

	static Host Play(Host host, params string[] lines) {
		foreach (string line in lines)
			host.Frame(line);
		return host;
	}

	/// <summary>
	/// n frames whose only word is air, so the FL wheel is off the ground in each.
	/// </summary>
	static string[] Air(int frames) {
		return Enumerable.Repeat("air", frames).ToArray();
	}

	[Fact]
	public void StartShowsTheControlsOfTheModeAndResetsTheStatics() {
		// Setting non-default values beforehand shows that Start resets all three statics, to 0, 1
		// and 0.
		PlayerCar_Script.value__break = 1;
		PlayerCar_Script.value__race = -1;
		PlayerCar_Script.value__Angle = 30;
		PlayerCar_Script car = new Host("sound=1").car;
		Assert.True(car.gb_Driving.active);
		Assert.False(car.gb_Simulation.active);
		Assert.True(car.gb_Steering.active);
		Assert.True(car.engine_sound.isPlaying);
		Assert.Equal(new Vector3(0, -1.5f, 0.1f), car.rigidbody.centerOfMass);
		Assert.Equal(0, PlayerCar_Script.value__break);
		Assert.Equal(1, PlayerCar_Script.value__race);
		Assert.Equal(0, PlayerCar_Script.value__Angle);

		car = new Host("simulator", "sensor", "sound=2").car;
		Assert.False(car.gb_Driving.active);
		Assert.True(car.gb_Simulation.active);
		Assert.False(car.gb_Steering.active);
		Assert.False(car.engine_sound.isPlaying);
	}

	[Fact]
	public void ManualTouchDrivesOnTheRightReversesOnTheLeftAndRollsWhenNotHeld() {
		// Manual mode: a held touch at x 600, right of the middle, is expected to give +225 on
		// both front wheels and light the race button.
		Host host = new Host("simulation=0");
		PlayerCar_Script car = host.car;
		host.Frame("touch=600:Stationary");
		Assert.Equal(225, car.FrontLeftWheel.motorTorque);
		Assert.Equal(225, car.FrontRightWheel.motorTorque);
		Assert.Same(car.tex_race[1], car.gui_race.texture);
		Assert.Same(car.tex_break[0], car.gui_break.texture);

		host.Frame("touch=100:Moved");
		Assert.Equal(-225, car.FrontLeftWheel.motorTorque);
		Assert.Same(car.tex_race[0], car.gui_race.texture);
		Assert.Same(car.tex_break[1], car.gui_break.texture);

		host.Frame("touch=100:Moved,600:Ended");
		Assert.Equal(0.75f, car.FrontLeftWheel.motorTorque, 4);
		Assert.Same(car.tex_race[0], car.gui_race.texture);
		Assert.Same(car.tex_break[0], car.gui_break.texture);
	}

	[Fact]
	public void AutomaticTouchReversesOnALeftHoldAndDrivesWhenLifted() {
		// With simulation=1, a left hold reverses at -225 and hides the race button; a held right
		// touch keeps reversing, and lifting it gives +225.
		Host host = new Host("simulation=1");
		PlayerCar_Script car = host.car;
		host.Frame("touch=100:Moved");
		Assert.Equal(-225, car.FrontLeftWheel.motorTorque);
		Assert.Same(car.tex_break[1], car.gui_break.texture);
		Assert.False(car.gui_race.active);

		host.Frame("touch=600:Stationary");
		Assert.Equal(-225, car.FrontRightWheel.motorTorque);

		host.Frame("touch=600:Ended");
		Assert.Equal(225, car.FrontRightWheel.motorTorque);
		Assert.Same(car.tex_break[0], car.gui_break.texture);
	}

	[Fact]
	public void SimulationTakesTheDirectionFromValueRaceAndBrakesAllFourWheels() {
		PlayerCar_Script car = Play(new Host("simulator"), "value1=1 race=-1 brake=1").car;
		Assert.Equal(-150, car.FrontLeftWheel.motorTorque);
		Assert.Equal(-150, car.FrontRightWheel.motorTorque);
		foreach (WheelCollider wheel in new[] { car.FrontLeftWheel, car.FrontRightWheel, car.RearLeftWheel, car.RearRightWheel })
			Assert.Equal(3000, wheel.brakeTorque);
	}

	[Fact]
	public void SpeedTextIsTheFlooredMagnitudeAndDragGrowsWithIt() {
		// 12.7 is floored to 12 for the text, and drag is 12.7 / 250 = 0.0508.
		PlayerCar_Script car = Play(new Host(), "speed=12.7").car;
		Assert.Equal("12", car.text_speed.text);
		Assert.Equal(12.7f / 250, car.rigidbody.drag, 5);
	}

	[Fact]
	public void AJumpOf50FramesEarns27AndLandingStartsTheCountAgain() {
		// 50 airborne frames score 27; one grounded frame, the empty line, ends the jump, and 30
		// more airborne frames add 6.
		Host host = Play(new Host(), Air(50));
		Assert.Equal("27", host.car.text_score.text);
		Play(host, "");
		Play(host, Air(30));
		Assert.Equal("33", host.car.text_score.text);
	}

	[Fact]
	public void TimerCountsDownFrom180Seconds() {
		// One frame of 54.3 s leaves 180 - 54.3 = 125.7 s, shown as 2:05 with the fraction
		// dropped.
		Assert.Equal("2:05", Play(new Host(), "dt=54.3").car.text_time.text);
	}

	[Fact]
	public void GameOverSavesABeatenBestPaysTheWalletAndFreezesTheRound() {
		// With best 10 and wallet 5 stored, 124 airborne frames are expected to score 250; the
		// round ends on the dt=0.6 frame, saves 250 as best and raises the wallet to 7.
		Host host = Play(new Host("sound=1", "best_score=10", "Total_Doller=5"), Air(124));
		PlayerCar_Script car = host.car;
		host.Frame("dt=176");
		Assert.False(car.gamerover_window.active);
		host.Frame("dt=0.6");
		Assert.True(car.gamerover_window.active);
		Assert.Equal("250", car.textgv_score.text);
		Assert.Equal("250", car.textgv_bscore.text);
		Assert.Equal(250, PlayerPrefs.GetInt("best_score"));
		Assert.Equal(7, PlayerPrefs.GetInt("Total_Doller"));
		Assert.False(car.engine_sound.isPlaying);
		Assert.False(host.skidmarks.enabled);
		Assert.Equal(0, Time.timeScale);

		// After the end, timeScale 0 gives deltaTime 0, and an airborne frame with a touch is
		// expected to change neither score, torque nor wallet.
		host.Frame("air touch=600:Moved");
		Assert.Equal("250", car.text_score.text);
		Assert.Equal(0, car.FrontLeftWheel.motorTorque);
		Assert.Equal(7, PlayerPrefs.GetInt("Total_Doller"));

		// A best of 1000 is not beaten, so it stays stored and shown, and the wallet stays 0.
		car = Play(new Host("best_score=1000", "Total_Doller=0"), "dt=179.5").car;
		Assert.Equal("1000", car.textgv_bscore.text);
		Assert.Equal(1000, PlayerPrefs.GetInt("best_score"));
		Assert.Equal(0, PlayerPrefs.GetInt("Total_Doller"));
	}

	[Fact]
	public void GearboxShiftsUpAndDownAndStaysWhenNoGearFits() {
		// rpm 2000 picks gear 3; 5000 and 100 leave it there, as no gear is expected to fit, and
		// 300 picks gear 0.
		Host host = new Host();
		host.Frame("rpm=2000");
		Assert.Equal(3, host.car.CurrentGear);
		host.Frame("rpm=5000");
		Assert.Equal(3, host.car.CurrentGear);
		host.Frame("rpm=100");
		Assert.Equal(3, host.car.CurrentGear);
		host.Frame("rpm=300");
		Assert.Equal(0, host.car.CurrentGear);
	}

	[Fact]
	public void EnginePitchHasAFloorFollowsTheRpmAndIsCapped() {
		Host host = new Host();
		host.Frame("rpm=0");
		Assert.Equal(0.35f, host.car.engine_sound.pitch, 5);
		host.Frame("rpm=-300");
		Assert.Equal(0.75f, host.car.engine_sound.pitch, 5);
		host.Frame("rpm=600");
		Assert.Equal(1, host.car.engine_sound.pitch);
	}

	[Fact]
	public void SteeringFollowsTheAxisOnDesktopTheTiltOrTheWheelOnAndroid() {
		Assert.Equal(new[] { 10f, 10f }, Steering("sensor"));
		Assert.Equal(new[] { 8f, 8f }, Steering("android", "sensor"));
		Assert.Equal(8f, Play(new Host("android", "sensor"), "dt=0.04 tilt=0.5").car.FrontLeftWheel.steerAngle, 4);
		Assert.Equal(new[] { -15f, -15f }, Steering("android"));
	}

	/// <summary>
	/// Rounds both front angles to 4 places so the arrays compare exactly despite float error.
	/// </summary>
	static float[] Steering(params string[] args) {
		PlayerCar_Script car = Play(new Host(args), "axis=1 tilt=0.5 angle=30").car;
		return new[] { (float)System.Math.Round(car.FrontLeftWheel.steerAngle, 4), (float)System.Math.Round(car.FrontRightWheel.steerAngle, 4) };
	}

	[Fact]
	public void EngineStopsAndStartsOnlyWithSound() {
		// Only with sound=1 do enginestop and engine_start change the engine; with sound=0,
		// engine_start leaves it silent.
		PlayerCar_Script car = new Host("sound=1").car;
		car.enginestop();
		Assert.False(car.engine_sound.isPlaying);
		car.engine_start();
		Assert.True(car.engine_sound.isPlaying);
		car = new Host("sound=0").car;
		car.engine_start();
		Assert.False(car.engine_sound.isPlaying);
	}
}
