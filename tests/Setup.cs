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
}
