/// <summary>
/// Serializable enum of eight named states, from Play_ to Share.
/// </summary>
[System.Serializable]
public enum status_gameplay
{
	Play_,
	Rate,
	More,
	Facebook,
	Start, 
	Back, 
	Race, 
	Share
}
