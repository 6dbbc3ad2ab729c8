using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// each test starts on an empty scene with its own PlayerPrefs file
public abstract class GameTest : IDisposable
{
	protected readonly string m_PrefsFile = Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", m_PrefsFile);
		Host.Setup();
		Engine.Reset();
	}

	// a new run of the program: everything gone but the saved file
	protected void Restart()
	{
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(m_PrefsFile);
	}
}
