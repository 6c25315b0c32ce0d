/// <summary>
/// Three flags, one each for the default, rolling-rock and fly player.
/// </summary>
[System.Serializable]
public class Players{

	public bool defaultPlayer;
	public bool rollingRockPlayer;
	public bool flyPlayer;
	
}
