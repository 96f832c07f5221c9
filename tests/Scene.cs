using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a cleared scene, at full sound volume.</summary>
public abstract class Scene
{
	protected Scene()
	{
		Host.Clear();
		GameManager1.sound_volume = 1f;
	}

	protected static AudioClip clip(string name, float seconds = 1f)
	{
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}
}
