/*
 * Tests of LibRENRABEX's file and log helpers, run against the random data folder that Setup sets
 * before DTF is first used. They check that Init makes the folders, run log and keys file, that
 * DTF saves, loads and deletes plain, base64 and XML-attribute files and keys, and that Program
 * logs errors and refuses a wrong admin password. xUnit builds a new instance for each test, so
 * the constructor's Program.Init runs before every test and they can rely on the folders.
 */
using System;
using System.IO;
using LibRENRABEX;
using UnityEngine;
using Xunit;

public class LibraryTests {
	/// <summary>
	/// The folder the tests read raw files from, where DTF's relative paths such as logs/logs.txt
	/// are expected to land.
	/// </summary>
	static readonly string DP = Path.Combine(Setup.Folder, "TBM SP");

	[Fact]
	public void InitLeavesTheFoldersTheRunLogAndTheKeysFile() {
		Program.Init();
		Assert.True(DTF.FolderExist("logs") && DTF.FolderExist("data") && DTF.FolderExist("Cache") && DTF.FolderExist("Temp"));
		Assert.Contains("RENRABEXLibVersion: " + Program.getLibVersion(), File.ReadAllText(Path.Combine(DP, "logs/logs.txt")));
		Assert.Equal("<RENRABEX />", DTF.LoadSingle64("data/keys.TBM"));
	}

	public LibraryTests() {
		Program.Init();
	}

	static string Read(string dir) {
		return File.ReadAllText(Path.Combine(DP, dir));
	}

	[Fact]
	public void LogsAddsToTheRunLogAndLogsBugToBothLogs() {
		Program.Logs("primera entrada");
		Program.LogsBug("un fallo");
		Assert.Contains("primera entrada", Read("logs/logs.txt"));
		// The run log is expected to mark the bug line with "*Error* " and a newline before the
		// message.
		Assert.Contains("*Error* \nun fallo", Read("logs/logs.txt"));
		Assert.Contains("un fallo", Read("logs/error.txt"));
		Assert.True(Program.Error);
	}

	[Fact]
	public void PlainFilesLoadBackWhatWasSavedAndCanBeDeleted() {
		DTF.Save("Temp/lista.txt", new[] { "a", "b" });
		// Each saved line ends with a newline, so splitting on "\n" leaves a trailing empty entry.
		Assert.Equal(new[] { "a", "b", "" }, DTF.Load("Temp/lista.txt", "\n"));
		DTF.SaveSingle("Temp/uno.txt", "a,b");
		Assert.Equal("a,b", DTF.LoadSingle("Temp/uno.txt"));
		// Load splits a single saved line on the given separator too.
		Assert.Equal(new[] { "a", "b" }, DTF.Load("Temp/uno.txt", ","));
		DTF.DeleteFile("Temp/uno.txt");
		Assert.False(DTF.FileExist("Temp/uno.txt"));
		Assert.True(DTF.FileExist("Temp/lista.txt"));
	}

	[Fact]
	public void Base64FilesHoldBase64AndLoadBackWhatWasSaved() {
		DTF.Save64("Temp/lista.TBM", new[] { "a", "b" });
		// The file holds the base64 of the UTF-8 text "a\nb\n", not the plain lines.
		Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("a\nb\n")), Read("Temp/lista.TBM"));
		Assert.Equal(new[] { "a", "b", "" }, DTF.Load64("Temp/lista.TBM", "\n"));
		DTF.SaveSingle64("Temp/uno.TBM", "ñ|b");
		Assert.Equal("ñ|b", DTF.LoadSingle64("Temp/uno.TBM"));
		// The ñ checks that non-ASCII text survives the base64 round trip.
		Assert.Equal(new[] { "ñ", "b" }, DTF.Load64("Temp/uno.TBM", "||"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void XmlAttributesAreCreatedChangedAndDeleted(bool base64) {
		string dir = base64 ? "Temp/atributos.TBM" : "Temp/atributos.xml";
		Action<string, string> save = base64 ? (a, d) => DTF.SaveAttributeXml64(dir, a, d) : (a, d) => DTF.SaveAttributeXml(dir, a, d);
		Func<string, string> load = base64 ? a => DTF.LoadAttributeXml64(dir, a) : a => DTF.LoadAttributeXml(dir, a);
		// Clears what the other theory case or an earlier run left, so the first save creates the
		// file.
		if (DTF.FileExist(dir))
			DTF.DeleteFile(dir);
		save("nivel", "1");
		save("nombre", "Ana");
		// Saving an attribute that already exists replaces its value.
		save("nivel", "2");
		Assert.Equal("2", load("nivel"));
		Assert.Equal("Ana", load("nombre"));
		if (base64)
			DTF.DeleteAttributeXml64(dir, "nombre");
		else
			DTF.DeleteAttributeXml(dir, "nombre");
		// A deleted or missing attribute loads as an empty string.
		Assert.Equal("", load("nombre"));
		Assert.Equal("2", load("nivel"));
		// The plain XML shows nivel as text, and the base64 file hides it.
		Assert.Equal(base64, !Read(dir).Contains("nivel"));
	}

	[Fact]
	public void KeysSurviveASaveAndLoadAndCanBeDeleted() {
		DTF.SaveKey("volumen", "7");
		DTF.SaveKey("idioma", "es");
		Assert.Equal("7", DTF.LoadKey("volumen"));
		DTF.DeleteKey("volumen");
		Assert.Equal("", DTF.LoadKey("volumen"));
		Assert.Equal("es", DTF.LoadKey("idioma"));
		// Keys are kept in data/keys.TBM, which loads back through the base64 reader.
		Assert.Contains("idioma", DTF.LoadSingle64("data/keys.TBM"));
	}

	[Fact]
	public void AFolderExistsOnceCreatedWithItsMarker() {
		// The folder is random for each run and only this test creates partidas, so it cannot
		// exist yet.
		Assert.False(DTF.FolderExist("Temp/partidas"));
		DTF.CreateDirectory("Temp/partidas");
		Assert.True(DTF.FolderExist("Temp/partidas"));
		DTF.SaveSingle("Temp/partidas/1.txt", "x");
		Assert.True(DTF.FileExist("Temp/partidas/1.txt"));
	}

	[Fact]
	public void OpenFolderSavedOpensTheDataFolder() {
		Assert.Contains("OpenURL: " + Application.persistentDataPath + "/TBM SP/", Setup.Output(DTF.OpenFolderSaved));
	}

	[Fact]
	public void AWrongAdminPasswordIsRefused() {
		string output = Setup.Output(() => {
			Program.IsAdmin("1234");
			// Logging still works after the refusal and is echoed to the console with a "Logs: "
			// prefix.
			Program.Logs("sigue en la consola");
		});
		Assert.Contains("El Modo Administrador solo es accesible", output);
		Assert.Contains("Logs: sigue en la consola", output);
	}
}
