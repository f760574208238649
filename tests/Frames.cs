using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine and runs frames itself.
public abstract class Frames
{
	protected Frames() => Engine.Reset();

	protected static void Run(int frames = 1)
	{
		for (int i = 0; i < frames; i++) Engine.Frame();
	}

	protected static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();
}
