/*
 * Each test's constructor resets the static values a scene load leaves alone; the helpers then
 * play through the host: Play loads a scene and runs commands, Do runs more, Printed returns what
 * they print, and Get finds a component by object name.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's state is static: each test starts from cleared PlayerPrefs and plays through the host.
/// </summary>
public abstract class HostTest
{
	protected HostTest()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Input.acceleration = Vector3.zero;
		Advertisement.shown = 0;
		UnityEngine.Random.InitState(7);
	}

	protected static void Play(string scene, params string[] commands)
	{
		Program.Start(scene);
		Do(commands);
	}

	protected static void Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			Program.Command(c);
		}
	}

	protected static string Printed(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Do(commands);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static T Get<T>(string name) where T : Component
	{
		// Throws if no active object has the name, as Find then returns null.
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static string Sprite(Transform t)
	{
		return t.GetComponent<Image>().sprite.name;
	}
}
