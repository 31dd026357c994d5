/// <summary>
/// Serializable enum of seven named states, Mainmenu first, camera last.
/// </summary>
[System.Serializable]
public enum sPause{
		Mainmenu,
		Replay,
		Play,
		Pause,
		Resume,
		Next,
		camera
}
