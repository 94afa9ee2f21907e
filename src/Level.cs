/*
 * Thin holder for a LevelInfo. SetRescuedSquirrels forwards to it, so SetInfo must run first or
 * that call meets a null reference.
 */
using System;
using UnityEngine;

public class Level
{
    public LevelInfo levelInfo;
    String isLockedString = "IsLocked";

	public Level ()
	{
	}

    public void SetInfo(LevelInfo levelInfo)
    {
        this.levelInfo = levelInfo;
    }

    public void SetRescuedSquirrels(int rescuedSquirrels)
    {
        levelInfo.SetRescuedSquirrelsRecord(rescuedSquirrels);
    }

    public LevelInfo GetInfo()
    {
        return levelInfo;
    }
}
