/*
 * Pairs a ZombieTypes value with a float time. Both are set only by the constructor and read back
 * through two getters.
 */
using UnityEngine;

public class ZombieEvent {
    private ZombieTypes zombieType;
    private float time;
    public ZombieEvent (ZombieTypes zombieType, float time)
    {
        this.zombieType = zombieType;
        this.time = time;
    }

    public ZombieTypes GetZombie() {
        return zombieType;
    }
    public float GetTime ()
    {
        return time;
    }
}
