// Small working replacement of the magazine's web API, not the real server: starts it on a port.
using System;
using System.Threading;

namespace MagazineServer {

public static class Program {

	/// <summary>
	/// dotnet run --project stubs/MagazineServer -- PORT: serves until killed.
	/// </summary>
	public static void Main (string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		Server server = new Server();
		server.Start(port);
		Console.WriteLine("Magazine server listening on http://127.0.0.1:" + port + "/emazineapi.php?");
		Thread.Sleep(Timeout.Infinite);
	}
}

}
