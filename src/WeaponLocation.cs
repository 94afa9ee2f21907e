/*
 * Marks a background and level pair. MatchesLocation needs both to be equal, while
 * ExistsOnLocation accepts that place or any later one.
 */
using UnityEngine;

public class WeaponLocation
{
	private int background;
	private int level;

	public WeaponLocation ( int background, int level )
	{
		this.background = background;
		this.level = level;
	}

	public bool MatchesLocation ( int background, int level )
	{
		if ( (this.background == background) && (this.level == level) )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public bool ExistsOnLocation ( int background, int level )
	{
		// For a stored (2,5): (3,0) and (2,5) return true, while (2,4) and (1,9) return false.
		if( this.background < background )
		{
			return true;
		}
		else if ( ( this.background == background ) && ( this.level <= level ) ) 
		{ 
			return true;
		}
		else
		{
			return false;
		}
	}
}
