using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The engine is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene the start builds, driven by the start's typed commands.</summary>
public static class Scene
{
	public static void Build(bool debug = false)
	{
		Engine.Reset();
		Program.BuildScene(debug);
		Engine.Frame();
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands) Engine.Command(command);
	}

	/// <summary>What the commands print.</summary>
	public static string Output(params string[] commands)
	{
		TextWriter old = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try {
			Run(commands);
		} finally {
			Console.SetOut(old);
		}
		return writer.ToString();
	}

	public static BaseAvatar Avatar(string name) { return GameObject.Find(name).GetComponent<BaseAvatar>(); }

	public static BasePopup Popup(string name) { return GameObject.Find(name).GetComponent<BasePopup>(); }

	/// <summary>A part's menu button, from its row in the menu (top-left pixels).</summary>
	public static string Pick(string part)
	{
		int row = Array.IndexOf(new[] { "FullView", "PowerCore", "Head", "Sternum", "Arm", "Boots", "Back", "TurnBuckles", "Mat", "FightDeck" }, part);
		return "click 150 " + (row == 0 ? 384 : 382 + 35 * row);
	}

	/// <summary>The player-service stand-in on a free loopback port; returns its base URL.</summary>
	public static string StartService()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		new GameService(port);
		return "http://127.0.0.1:" + port + "/";
	}
}
