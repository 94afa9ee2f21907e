/*
 * Static lookup from each zombie type to its star rating, display text and prefab name. It is
 * filled once by the static constructor before the first getter call. Each getter indexes the
 * dictionary directly, so a type not added in the constructor raises KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ZombieRegistry {

	static Dictionary<ZombieTypes,ZombieInfo> zombies;

	static ZombieRegistry(){
		zombies = new Dictionary<ZombieTypes, ZombieInfo>();
		string linebreak="\n";
		// Descriptions use the platform newline, so they break as "\r\n" on Windows and "\n"
		// elsewhere.
		linebreak=System.Environment.NewLine;
		// Arguments are stars, description, then prefab name. Prefab names need not match the enum
		// names, and Dictionary.Add throws on a repeated type, so each type may appear only once.
		zombies.Add(ZombieTypes.Chompsky,new ZombieInfo(3,"Chompsky - he loves "+linebreak+"squirrels, especially "+linebreak+"when fried in hot sauce","Hunter"));
		zombies.Add(ZombieTypes.CreepyMcCreep,new ZombieInfo(4,"Creepy McCreep - "+linebreak+"destroys squirrels with "+linebreak+"his creepiness","FatMo"));
		zombies.Add(ZombieTypes.GardenerOtto,new ZombieInfo(1,"Gardener Otto - "+linebreak+"He once ate an"+linebreak+"entire garden","Gardener"));
		zombies.Add(ZombieTypes.InertBert,new ZombieInfo(2,"Inert Bert - Former "+linebreak+"Employer of mikki jaws","Esthelle"));
		zombies.Add(ZombieTypes.JakkiDeForest,new ZombieInfo(1,"Jakki  Deforest - From Hawaii","LameJoe"));
		zombies.Add(ZombieTypes.JohnyRedHood,new ZombieInfo(5,"Johny RedHood - "+linebreak+"Was sent to bring pies"+linebreak+" to his granny - didn't return","Redhood"));
		zombies.Add(ZombieTypes.MadRusty,new ZombieInfo(1,"Mad Rusty  - "+linebreak+"Do you wanna play?","Clown"));
		zombies.Add(ZombieTypes.MikkiJaws,new ZombieInfo(3,"MikkiJaws  - friend of mmrgh","MikkiJaws"));
		zombies.Add(ZombieTypes.Mmrg,new ZombieInfo(2,"Mmrg - He just"+linebreak+" saves earth from alive","Mmrgh"));
		zombies.Add(ZombieTypes.PlumyMcClane,new ZombieInfo(0,"Plumy McClane - "+linebreak+"Defender of squirrels","BunnyAnimation"));
		zombies.Add(ZombieTypes.QuarterbackShea,new ZombieInfo(1,"Quarterback Shea - "+linebreak+"He loves football"+linebreak+"to death","Football"));
		zombies.Add(ZombieTypes.ShotgunStopper,new ZombieInfo(4,"Shotgun Stopper -"+linebreak+" The creation of"+linebreak+" an evil doctor","ShotgunStopper"));
		zombies.Add(ZombieTypes.WaffleBro1,new ZombieInfo(0,"First Wafflel Brother- "+linebreak+"Chief forrest rescue"+linebreak+"officer","Chip"));
		zombies.Add(ZombieTypes.WaffleBro2,new ZombieInfo(0,"Second Wafflel Brother-"+linebreak+" Forrest rescue support","Dale"));
		zombies.Add(ZombieTypes.Wilma,new ZombieInfo(1,"Witch"+linebreak+"zombie witches are"+linebreak+"am dime a dozen"+linebreak+"these days","Witch"));
		zombies.Add(ZombieTypes.Woopsie,new ZombieInfo(0,"Woopsie  - "+linebreak+"harmless squirrel","Squirrel"));
	}

	public static string GetZombieDescription(ZombieTypes zombie){
		if(zombies[zombie]==null){
			Debug.Log(zombie+" not present in dictionary");
		}
		return zombies[zombie].GetDescription();
	}

	public static int GetZombieStars(ZombieTypes zombie){
		// Star values in this table range from 0 to 5.
		return zombies[zombie].GetStars();
	}

	public static string GetZombiePrefabName(ZombieTypes zombie){
		return zombies[zombie].GetPrefabName();
	}
}
