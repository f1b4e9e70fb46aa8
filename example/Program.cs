// The host example: starts the game at the Loader scene and plays it from typed commands.
using System;

Scenes.Register();
Shell.Start();
Console.WriteLine("Ready. Commands: tap, press PATH, toggle PATH, swipe PATH up|down, wait SECONDS, pause, resume, show, quit");
while (Console.ReadLine() is string line && Shell.Run(line)) { }
Shell.Quit();
