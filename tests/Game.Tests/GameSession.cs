using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The server stand-in on a free loopback port, reached by the game through http_proxy.</summary>
public sealed class ServerFixture : IDisposable
{
	readonly GameServerHost.Running server;

	public ServerFixture()
	{
		server = GameServerHost.Start(0, GameServerHost.ConnectionStringFromEnvironment());
		Environment.SetEnvironmentVariable("http_proxy", "http://localhost:" + server.Port);
	}

	public void Dispose()
	{
		server.Dispose();
	}
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture>
{
}

/// <summary>
/// One player's game, built as the start builds it, on its own device id and data folder. Frames
/// step with a fixed time, a little slower than five times real time so the server can answer.
/// </summary>
public sealed class GameSession
{
	public const float FrameTime = 0.05f;
	public readonly List<string> Log = new List<string>();
	readonly GameConsole console = new GameConsole();

	public GameSession(string deviceId = null, string dataPath = null)
	{
		DeviceId = deviceId ?? "test-" + Guid.NewGuid().ToString("N").Substring(0, 12);
		DataPath = dataPath ?? Directory.CreateTempSubdirectory("gamedata").FullName;
		Engine.DeviceId = DeviceId;
		Engine.PersistentDataPath = DataPath;
		Engine.Log = line => { lock (Log) Log.Add(line); };
		GameScene.Build();
	}

	public string DeviceId { get; private set; }
	public string DataPath { get; private set; }

	public static T Script<T>(string objectName) where T : Component
	{
		return GameObject.Find(objectName).GetComponent<T>();
	}

	public static MainRoot Root
	{
		get { return Script<MainRoot>("MainRoot"); }
	}

	public static GameDataManager Data
	{
		get { return Script<GameDataManager>("GameDataManager"); }
	}

	public static PuzzleManager Board
	{
		get { return Script<PuzzleManager>("PuzzleManager"); }
	}

	public void Frame()
	{
		console.Tick();
		Engine.Step(FrameTime);
		Thread.Sleep(10);
	}

	/// <summary>Types a line as a player would, and runs the frames a touch or a wait takes.</summary>
	public void Type(string line)
	{
		float wait = console.Execute(line);
		for (float t = 0; t < wait; t += FrameTime)
			Frame();
		while (console.Busy)
			Frame();
		Frame();
	}

	/// <summary>Runs frames until the condition holds; fails after that much game time.</summary>
	public void Until(Func<bool> done, float seconds = 30)
	{
		for (float t = 0; !done(); t += FrameTime)
		{
			Assert.True(t < seconds, "timed out; last lines:\n" + string.Join("\n", Tail(15)));
			Frame();
		}
	}

	/// <summary>The last printed lines other than label changes.</summary>
	public IEnumerable<string> Tail(int count)
	{
		lock (Log)
		{
			List<string> lines = Log.FindAll(line => !line.StartsWith("[label]"));
			return lines.GetRange(Math.Max(0, lines.Count - count), Math.Min(count, lines.Count));
		}
	}

	/// <summary>From start-up to the start menu of a connected player.</summary>
	public void ToStartMenu()
	{
		Until(() => Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene, 60);
		Frame();
	}
}
