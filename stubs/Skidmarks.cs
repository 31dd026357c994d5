// Stand-in for the game's skid-mark script on FL_WheelCollider: skidmarksstop turns it off.
using UnityEngine;

public class Skidmarks : MonoBehaviour {

	void skidmarksstop() {
		enabled = false;
	}
}
