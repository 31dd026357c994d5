/// <summary>
/// Serializable enum of eight named states, from Next to simulation_manual.
/// </summary>
[System.Serializable]
public enum Status {
	Next,
	More,
	More_games,
	Setting, 
	Start, 
	home, 
	simulation_auto,
	simulation_manual,
	
}
