using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: a fresh data folder and scene, the scenes asked for, and
/// stepped frames.
/// </summary>
static class Host
{
	public static readonly List<string> Loaded = new List<string>();

	public static void Fresh(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		Application.platform = platform;
		Screen.width = 1024;
		Screen.height = 768;
		EngineHost.Reset();
		Loaded.Clear();
		EngineHost.SceneLoader = Loaded.Add;
	}

	public static T Add<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	public static void Run(float seconds, float frame = 1f / 30f)
	{
		for (float t = 0f; t < seconds; t += frame)
			EngineHost.Step(frame);
	}
}
