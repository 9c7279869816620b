using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// DTF, Program and the game keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup {
	/// <summary>The folder that DTF reads its persistentDataPath from, made before DTF is first used.</summary>
	public static readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	[ModuleInitializer]
	internal static void FreshDataPath() {
		Application.persistentDataPath = Folder;
	}

	/// <summary>What the action writes to the console.</summary>
	public static string Output(Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
