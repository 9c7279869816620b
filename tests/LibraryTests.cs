using System.IO;
using LibRENRABEX;
using Xunit;

public class LibraryTests {
	static readonly string DP = Path.Combine(Setup.Folder, "TBM SP");

	[Fact]
	public void InitLeavesTheFoldersTheRunLogAndTheKeysFile() {
		Program.Init();
		Assert.True(DTF.FolderExist("logs") && DTF.FolderExist("data") && DTF.FolderExist("Cache") && DTF.FolderExist("Temp"));
		Assert.Contains("RENRABEXLibVersion: " + Program.getLibVersion(), File.ReadAllText(Path.Combine(DP, "logs/logs.txt")));
		Assert.Equal("<RENRABEX />", DTF.LoadSingle64("data/keys.TBM"));
	}
}
