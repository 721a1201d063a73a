using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs the frames in real time and carries each typed line to the
/// game between frames.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		GameScene.Build();
		var console = new GameConsole();
		var lines = new BlockingCollection<string>();
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0, resume = 0;
		while (true)
		{
			double now = clock.Elapsed.TotalSeconds;
			console.Tick();
			Engine.Step((float)Math.Min(now - last, 0.1));
			last = now;
			if (Engine.Exited)
				return 0;

			if (!console.Busy && now >= resume)
			{
				string line;
				if (lines.TryTake(out line))
				{
					Engine.Log("> " + line);
					float wait = console.Execute(line);
					if (wait < 0)
						return 0;
					resume = now + wait;
				}
				else if (lines.IsCompleted)
					return 0;
			}
			Thread.Sleep(15);
		}
	}
}
