// The host's part, as the Unity player would do it: points the app at the web API given as the
// argument, loads the scene from src/ through the engine stand-in and runs its frames on the
// commands typed (click TARGET, type TARGET TEXT, key escape, wait SECONDS, quit).
using System;
using UnityEngine;

if (args.Length != 1)
{
	Console.WriteLine("Usage: dotnet run --project example -- http://127.0.0.1:PORT/emazineapi.php?");
	return 1;
}
ConfigStatics.ServerIP = args[0];
Host.Load(MainScene.Build);
Host.Run(Console.In);
return 0;
