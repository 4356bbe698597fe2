/*
 * Runs the tAPIInstaller executable as a separate process, with HOME set to a fresh temporary
 * folder. Each test checks the exit code and output of one command: genhash, hash, gli or isGL3.
 * CompiledTerraria builds small real executables named Terraria.exe so that isGL3 has genuine
 * assemblies to inspect.
 */
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using Xunit;

namespace Tests
{
	public class InstallerTests
	{
		/// <summary>
		/// The upper-case hex digest, 64 digits, that the installer is expected to give for the
		/// three-byte file FileOfAbc writes.
		/// </summary>
		const string AbcHash = "BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD";

		/// <summary>
		/// Each call writes to its own new temporary folder, so no two tests share the file.
		/// </summary>
		static string FileOfAbc()
		{
			string file = Path.Combine(Tool.TempDir(), "abc.bin");
			File.WriteAllText(file, "abc");
			return file;
		}

		[Fact]
		public void GenhashPrintsTheUpperCaseSha256()
		{
			var run = Tool.Run("tAPIInstaller", Tool.TempDir(), "genhash", FileOfAbc());
			Assert.Equal(0, run.code);
			// Trim drops the line ending printed after the digest.
			Assert.Equal(AbcHash, run.output.Trim());
		}

		[Fact]
		public void HashOfAnotherFileThanTheSupportedTerrariaIs2()
		{
			// Exit code 2 is kept apart from 1, which BadArgumentsExitWith1 uses for malformed
			// command lines.
			Assert.Equal(2, Tool.Run("tAPIInstaller", Tool.TempDir(), "hash", FileOfAbc()).code);
		}

		[Fact]
		public void GliWritesTheLauncherEntryUnderTheHome()
		{
			string home = Tool.TempDir(), dir = Tool.TempDir();
			File.WriteAllText(Path.Combine(dir, "tAPI.exe"), "abc");
			// The gli command gets the folder holding tAPI.exe and a release tag. Its output file
			// lands under the HOME that Tool.Run sets, which is why it is read back from home.
			Assert.Equal(0, Tool.Run("tAPIInstaller", home, "gli", dir, "r14").code);
			string gli = File.ReadAllText(Path.Combine(home, "My Games", "Terraria", "Game Launcher", "tAPI.gli3"));
			// tAPI.exe contains "abc", so its hash is AbcHash.
			Assert.Contains("\"appHash\" : \"" + AbcHash + "\"", gli);
			Assert.Contains("\"appPath\" : \"" + Path.Combine(dir, "tAPI.exe") + "\"", gli);
			Assert.Contains("\"appVersion\" : \"1.2.2 r14\"", gli);
		}

		/// <summary>
		/// Appends an empty entry point so the source compiles as an exe, and returns the folder
		/// holding Terraria.exe.
		/// </summary>
		static string CompiledTerraria(string source)
		{
			string dir = Tool.TempDir();
			var options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(dir, "Terraria.exe") };
			using (var provider = new CSharpCodeProvider())
				Assert.False(provider.CompileAssemblyFromSource(options, source + "class P { static void Main() { } }").Errors.HasErrors);
			return dir;
		}

		[Fact]
		public void IsGL3TellsTheGameLauncherByItsFileDescription()
		{
			// The compiler turns AssemblyTitle into the version resource's file description, which
			// is what isGL3 inspects.
			string launcher = CompiledTerraria("[assembly: System.Reflection.AssemblyTitle(\"Game Launcher\")]\n");
			Assert.Equal(0, Tool.Run("tAPIInstaller", Tool.TempDir(), "isGL3", launcher).code);
			Assert.Equal(1, Tool.Run("tAPIInstaller", Tool.TempDir(), "isGL3", CompiledTerraria("")).code);
			// A folder with no Terraria.exe and one whose Terraria.exe is not an assembly. Both
			// must give 1 and write nothing to standard error.
			string missing = Tool.TempDir(), plain = Tool.TempDir();
			File.WriteAllText(Path.Combine(plain, "Terraria.exe"), "abc");
			foreach (string dir in new[] { missing, plain })
			{
				var run = Tool.Run("tAPIInstaller", Tool.TempDir(), "isGL3", dir);
				Assert.Equal(1, run.code);
				Assert.Equal("", run.error);
			}
		}

		[Fact]
		public void BadArgumentsExitWith1()
		{
			// In order: no command, genhash with no file, gli with one argument instead of two,
			// and an unknown command.
			Assert.Equal(1, Tool.Run("tAPIInstaller", Tool.TempDir()).code);
			Assert.Equal(1, Tool.Run("tAPIInstaller", Tool.TempDir(), "genhash").code);
			Assert.Equal(1, Tool.Run("tAPIInstaller", Tool.TempDir(), "gli", Tool.TempDir()).code);
			Assert.Equal(1, Tool.Run("tAPIInstaller", Tool.TempDir(), "unknown", "x").code);
		}
	}
}
