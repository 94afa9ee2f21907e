using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the host's part from the first scene: builds each scene whose only object is its scene
/// script, steps frames at 30 a second, and stops at the first scene that comes from a scene file
/// or prefab, which are not part of this source.
/// </summary>
public static class Start
{
	static readonly Dictionary<string, Type> sceneScripts = new Dictionary<string, Type> {
		{ LevelNames.lorriNo, typeof(LorriNoController) },
		{ LevelNames.forestZombiesSplash, typeof(ForestZombiesSplash) },
		{ LevelNames.startup, typeof(StartupController) },
		{ LevelNames.assetsDownloader, typeof(AssetsDownloader) },
		{ LevelNames.downloadFailed, typeof(DownloadFailedController) },
	};

	public static void Main(string[] args)
	{
		Application.persistentDataPath = args.Length > 0 ? args[0] : "data";
		bool sceneFileNeeded = false;
		EngineHost.SceneLoader = name => {
			Console.WriteLine("-- scene " + name + " at " + Time.time.ToString("0.00") + " s");
			if (sceneScripts.ContainsKey(name))
				new GameObject(name).AddComponent(sceneScripts[name]);
			else
				sceneFileNeeded = true;
		};
		EngineHost.SceneLoader(LevelNames.lorriNo);
		while (!sceneFileNeeded && !EngineHost.QuitRequested && Time.time < 60f)
			EngineHost.Step(1f / 30f);
		if (sceneFileNeeded)
			Console.WriteLine("-- its objects come from a scene file, which this source does not hold; the start ends here");
	}
}
