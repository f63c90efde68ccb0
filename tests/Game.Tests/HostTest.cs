using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test plays the game through the example host: a fresh engine, a saved game, a scene, then commands;
/// what the game printed is kept.
/// </summary>
public abstract class HostTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected HostTest()
	{
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	/// <summary>
	/// Each setup line is a host command run before the scene loads, e.g. "set WallLvl 4".
	/// </summary>
	protected void Start(string scene, params string[] setup)
	{
		Host.Start(null);
		Run(setup);
		Host.Run("scene " + scene);
	}

	/// <summary>
	/// What the commands printed.
	/// </summary>
	protected string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands)
		{
			Host.Run(command);
		}
		return output.ToString().Substring(from);
	}

	protected static T Get<T>(string name)
	{
		GameObject go = Host.Find(name);
		Assert.True(go != null, "no active object " + name);
		return go.GetComponent<T>();
	}
}
