/*
 * Holds sound names as compile-time string constants, alongside a shared directory prefix.
 */
using UnityEngine;

public static class SoundNames
{
		/// <summary>
		/// Ends with a slash, so a sound name can be appended directly to form a path.
		/// </summary>
		public const string SOUND_DIR = "Sounds/";
		public const string SOUND_CLICK = "click";
		public const string WEAPON_SHUT = "weapon_shut";
		public const string MONSTER_EATING_SQUIRREL = "monster_eating_squirrel";
		public const string MONSTER_FOOTSTEPS = "monster_footsteps";
		public const string WEAPON_COLLISION_SHURIKEN = "weapon_collision_shuriken";
		public const string WEAPON_COLLISION_GROUND = "weapon_collision_ground";
		public const string WEAPON_COLLISION_AXE = "weapon_collision_axe";
		public const string MONSTER_EATING_STONE = "monster_eating_stone";
}
