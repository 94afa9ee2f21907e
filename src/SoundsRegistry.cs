/*
 * Static helpers that load audio clips from the Resources "Sounds" folder, either by a given name
 * or as a randomly numbered variant.
 */
using System;
using UnityEngine;

public static class SoundsRegistry
{
    public static AudioClip GetRandomZombieSound()
    {
        // Integer Random.Range excludes its max, so the suffix runs 0 to 4; `as` returns null if
        // the asset is missing or is not an AudioClip.
        return Resources.Load("Sounds/monster_voice" + UnityEngine.Random.Range(0, 5)) as AudioClip;
    }

    public static AudioClip GetRandomZombieHurtSound()
    {
        return Resources.Load("Sounds/Punch_Boxing_FaceHit" + UnityEngine.Random.Range(0, 2)) as AudioClip;
    }

    public static AudioClip GetRandomCoinSound()
    {
        return Resources.Load("Sounds/Coin_TossIntoTipGlass" + UnityEngine.Random.Range(0, 2)) as AudioClip;
    }

    public static AudioClip GetSound(string soundName)
    {
        return Resources.Load("Sounds/" + soundName) as AudioClip;
    }
}
