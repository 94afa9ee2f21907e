/*
 * Key strings for the plist hashtable; CatapultsRegistry.InitFromPlist reads CATAPULTS_COSTS from
 * it as an ArrayList.
 */
using System;

public static class PlistCategories
{
    public static String WEAPONS = "Weapons";
    public static String ZOMBIES = "Zombies";
    public static String ZOMBIE_BOSSES = "ZombieBosses";
    public static String LOCATIONS = "locations";
    public static String AVAILABLE_ZOMBIE_TYPES = "AvailableZombieTypes";
    public static String CATAPULTS_COSTS = "CatapultsCosts";
}
