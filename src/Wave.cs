/// <summary>
/// Stores one wave's integer time, which LevelInfo.GetWaveTime returns.
/// </summary>
public class Wave
{
	private int time;

	public Wave ( int time )
	{
		this.time = time;
	}

	public int GetTime ()
	{
		return time;
	}
}
