// Stands in for the game's remote server: the command-line start of GameServerHost.
using System;
using System.Runtime.InteropServices;
using System.Threading;

public static class Program
{
	/// <summary>Usage: GameServer [--port N] (default 8085); the database connection comes from GAME_DB.</summary>
	public static void Main(string[] args)
	{
		int port = 8085;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--port")
				port = int.Parse(args[i + 1]);
		}

		ManualResetEventSlim stop = new ManualResetEventSlim();
		Action<PosixSignalContext> onSignal = context => { context.Cancel = true; stop.Set(); };
		using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
		using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
		using (GameServerHost.Running server = GameServerHost.Start(port, GameServerHost.ConnectionStringFromEnvironment()))
		{
			Console.WriteLine("[GameServer] listening on 127.0.0.1:" + server.Port);
			stop.Wait();
		}
	}
}
