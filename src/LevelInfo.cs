using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level infos are used in the game to determine the behavior of the game
/// </summary>
public class LevelInfo
{
	private int gameLength;
	private int squirrelsAmount;
	private int wavesAmount;
	private int backgroundNumber;
	private int gravesAmount;
	private Wave[] waves;
	private List<ZombieEvent> zombieEventsList;
	private int zombieEventsAmount;
	private int currentZombieEvent;
	private int levelNumber;
	private ZombieTypes bossType;



	String rescuedSquirrelsRecordString = "rescuedSquirrelsRecordString";
	String story = String.Empty;




	/// <summary>
	/// Keeps the given waves array; the parameter is reassigned afterwards, which does not affect
	/// the field.
	/// </summary>
	public LevelInfo ( int levelNumber, int gameLength, int wavesAmount, int backgroundNumber, int gravesAmount, int zombieEventsAmount,
		ZombieTypes bossType, List<ZombieEvent> zombieEventsList, Wave[] waves )
	{
		this.waves = waves;
		this.zombieEventsList = zombieEventsList;
		this.levelNumber = levelNumber;
		this.gameLength = gameLength;
		// Every level gets four squirrels regardless of the arguments.
		squirrelsAmount = 4;
		this.wavesAmount = wavesAmount;
		this.backgroundNumber = backgroundNumber;
		this.gravesAmount = gravesAmount;
		this.zombieEventsAmount = zombieEventsAmount;
		waves = new Wave[wavesAmount];
		this.bossType = bossType;
	}

    ///<sumamry>
    ///Returns when the final wave is shown
    ///</sumamry>
	public float GetFinalWaveTime()
	{
		// Asks for index wavesAmount minus 1, so with zero waves it asks for index -1.
		return GetWaveTime( GetWavesAmount() - 1 );
	}

	public String GetStory()
	{
		return this.story;
	}

    ///<sumamry>
    ///How many events are there in this level
    ///</sumamry>
	public int GetZombieEventsAmount()
	{
		return this.zombieEventsAmount;
	}

	public void SetStory( String story )
	{
		this.story = story;
	}

    ///<sumamry>
    ///Returns waves amount in this level
    ///</sumamry>
	public int GetWavesAmount()
	{
		return this.wavesAmount;
	}

    ///<sumamry>
    ///Returns the level number of this level info
    ///</sumamry>
	public int GetLevelNumber()
	{
		return this.levelNumber;
	}

    /// <summary>
    /// Saves a record of rescued squirrels for the given level. Squirrels are rescued in the game
    /// by guiding catapults to them
    /// </summary>
    // <param name="rescuedSquirrels">How many squirrels were rescued during the level. 4 is max amount</param>
	public void SetRescuedSquirrelsRecord ( int rescuedSquirrels)
	{
		// The key joins the numbers with no separator, so background 1 level 12 and background 11
		// level 2 share "…112".
		PlayerPrefs.SetInt( rescuedSquirrelsRecordString + this.backgroundNumber + this.levelNumber, rescuedSquirrels );
	}

    /// <summary>
    /// Returns a wave timing in the given level
    /// </summary>
    /// <returns>The wave timing in float for the game's internal use</returns>
    /// <param name="waveNumber">The index of the wave</param>
	public float GetWaveTime(int waveNumber)
	{
        // Reads waves.Length before any null check, so a null array throws here.
        if(waves.Length == 0)
        {
            // A return of -2 means no waves at all; -1 means the index is out of range.
            return -2.0f;
        }

		// Negative indexes pass this test and throw.
		if ( (waveNumber < waves.Length) && (waves != null) )
		{
			return waves[waveNumber].GetTime();
		}
		else
		{
			return -1.0f;
		}
	}

	/*Checks whether this level's current zombie event has arrived*/
	public bool HasCurrentEventArrived( float currentTime )
	{
		bool hasArrived = false;

		// The list must have an entry at currentZombieEvent, or the indexer throws before the null
		// check.
		if ( zombieEventsList[currentZombieEvent] != null )
		{
			hasArrived = zombieEventsList[currentZombieEvent].GetTime() < currentTime;
		}

		return hasArrived;
	}

    ///<sumamry>
    ///Returns the current event's type
    ///</sumamry>
	public ZombieTypes GetCurrentEventsZombie()
	{
		return zombieEventsList[currentZombieEvent].GetZombie();
	}

    ///<sumamry>
    ///How many squirrels are there in this level
    ///</sumamry>
	public int GetSquirrelsAmount()
	{
		return squirrelsAmount;
	}

    ///<sumamry>
    ///Returns this level boss type
    ///</sumamry>
	public ZombieTypes GetBossType()
	{
		return bossType;
	}

    ///<sumamry>
    ///Returns how long is this game
    ///</sumamry>
	public int GetGameLength()
	{
		return gameLength;
	}

    ///<sumamry>
    ///Returns background number in this level
    ///</sumamry>
	public int GetBackgroundNumber()
	{
		return backgroundNumber;
	}

    ///<sumamry>
    ///Returns how many graves there are in this level
    ///</sumamry>
	public int GetGravesAmount()
	{
		return gravesAmount;
	}

    /// <summary>
    /// Determines the current event (of a wave event arriving) and sets the next one that is to be 
    /// expected
    /// </summary>
	public void SetNextEvent()
	{
		// Stops at the last event; further calls leave it there.
		if ( currentZombieEvent < zombieEventsAmount - 1 )
		{
			currentZombieEvent++;
		}
	}

    ///<sumamry>
    ///Sets the waves for this current levelInfo
    ///</sumamry>
	public void SetWave( int waveNumber, Wave wave )
	{
		// Negative indexes pass this check and throw.
		if ( waveNumber < wavesAmount )
		{
			waves[waveNumber] = wave;
		}
		else
		{
			Debug.Log( "wave array out of bounds for waveNumber " + waveNumber );
		}
	}

    ///<sumamry>
    ///Fills zombie events with a given zombie type
    ///</sumamry>
	public void FillZombieEvents ( ZombieTypes zombie )
	{
		// The first event comes at 5 seconds, then each one 30 to 40 seconds later; for example 5,
		// then about 38, then about 72.
		float time = 5.00f;

		for ( int i = 0; i < zombieEventsAmount; i++ )
		{
			// Assigns by index, so the list must already hold zombieEventsAmount entries.
			zombieEventsList[i] = new ZombieEvent( zombie, time );

			time = time + 30 + UnityEngine.Random.value * 10;
		}
	}

	/// <summary>
	/// The hasCoin argument is ignored.
	/// </summary>
	public void SetZombieEvent ( int eventNumber, ZombieTypes zombieType, int time, bool hasCoin )
	{
			zombieEventsList[eventNumber] = new ZombieEvent( zombieType, time );
	}

    /*fill randomized events on all 8 different stuff*/
	public void FillZombieEvents ()
	{
		float time = 5.00f;
		ZombieTypes[] randomSelection = new ZombieTypes[]
			{
				ZombieTypes.Chompsky,
				ZombieTypes.CreepyMcCreep,
				ZombieTypes.GardenerOtto,
				ZombieTypes.InertBert,
				ZombieTypes.JakkiDeForest,
				ZombieTypes.MadRusty,
				ZombieTypes.QuarterbackShea,
				ZombieTypes.Wilma
			};

		for ( int i = 0; i < zombieEventsAmount; i++ )
		{
			// The int overload of Range excludes its upper bound, so all eight types can be
			// picked.
			ZombieTypes zombieType = randomSelection[UnityEngine.Random.Range( 0, randomSelection.Length )];
			zombieEventsList[i] = new ZombieEvent( zombieType, time );

			time = time + 30 + UnityEngine.Random.value * 10;
		}
	}
}
