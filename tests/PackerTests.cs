/*
 * Tests the mod packer in two ways: through the CMD_Packer executable, and by calling ModCompile
 * directly. Mod writes source files under the home's Mods/Sources folder, and Unsorted gives where
 * built .tapi packages land. The interactive test routes the process's output and error lines into
 * one StringBuilder. WaitFor and Choice read it under a lock, since the data events arrive on
 * other threads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using FluentPath;
using TAPI;
using Xunit;

namespace Tests
{
	public class PackerTests
	{
		/// <summary>
		/// A string.Format pattern: {0} is the namespace and the doubled braces are literal. The
		/// code calls TAPI.API, so it compiles only against tAPI's API.
		/// </summary>
		const string GoodMod = "namespace {0} {{ public class Thing {{ public string Name() {{ return TAPI.API.MyName(); }} }} }}";

		// Writes a mod's files into the folder of mod sources under home, and gives the mod's folder.
		public static string Mod(string home, string name, params string[] pathsAndTexts)
		{
			string mod = Path.Combine(home, "My Games", "Terraria", "tAPI", "Mods", "Sources", name);
			// The arguments come in pairs of relative path and text. An odd count throws on i + 1.
			for (int i = 0; i < pathsAndTexts.Length; i += 2)
			{
				string file = Path.Combine(mod, pathsAndTexts[i]);
				// Creates subfolders such as Code for paths like "Code/Broken.cs".
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, pathsAndTexts[i + 1]);
			}
			return mod;
		}

		static string Unsorted(string home, string file)
		{
			return Path.Combine(home, "My Games", "Terraria", "tAPI", "Mods", "Unsorted", file);
		}

		[Fact]
		public void BuildsTheModsNamedAsArguments()
		{
			string home = Tool.TempDir();
			Mod(home, "ModA", "Thing.cs", string.Format(GoodMod, "ModA"));
			Mod(home, "Broken", "Code/Broken.cs", "class Broken { int X() { return missing; } }");
			var run = Tool.Run("CMD_Packer", home, "ModA", "Broken", "Nope");
			Assert.Contains("Built ModA successfully!", run.output);
			Assert.True(File.Exists(Unsorted(home, "ModA.tapi")));
			Assert.Contains("Code\\Broken.cs\n\t(1,", run.error.Replace(Path.DirectorySeparatorChar, '\\'));
			Assert.Contains("CS0103", run.error);
			// No absolute path may leak into the messages.
			Assert.DoesNotContain(home, run.error);
			Assert.Contains("Directory Nope does not exist!", run.error);
			Assert.False(File.Exists(Unsorted(home, "Broken.tapi")));
		}

		[Fact]
		public void WithoutArgumentsBuildsTheChosenModsAndTellsWhatFailed()
		{
			string home = Tool.TempDir();
			var seen = new StringBuilder();
			using (Process packer = StartSeen(home, seen))
			{
				// The packer starts with no sources, and Enter makes it list them again.
				WaitFor(seen, "No mod sources. Press Enter to refresh");
				Mod(home, "ModA", "Thing.cs", string.Format(GoodMod, "ModA"));
				Mod(home, "ModB", "Thing.cs", string.Format(GoodMod, "ModB"));
				Mod(home, "Broken", "Broken.cs", "class Broken {");
				packer.StandardInput.WriteLine();
				WaitFor(seen, "Type help or choose a mod to build:");
				// Mods are chosen by the numbers shown in the menu, separated by commas.
				packer.StandardInput.WriteLine(Choice(seen, "ModA") + "," + Choice(seen, "ModB"));
				WaitFor(seen, "All mods built successfully!");
				Assert.True(File.Exists(Unsorted(home, "ModA.tapi")) && File.Exists(Unsorted(home, "ModB.tapi")));
				packer.StandardInput.WriteLine();
				// 9 is meant as a number that is not in the menu, so it is reported among choices
				// that could not be found.
				packer.StandardInput.WriteLine("9," + Choice(seen, "Broken"));
				WaitFor(seen, "There were some problems... couldn't find choices: 9 and failed to compile: " + Choice(seen, "Broken") + " (Broken)");
				// The packer keeps waiting for input, so it is killed.
				packer.Kill();
			}
		}

		static string Choice(StringBuilder seen, string mod)
		{
			lock (seen)
				return Regex.Match(seen.ToString(), @"(\d+): " + mod + "\n").Groups[1].Value;
		}

		static Process StartSeen(string home, StringBuilder seen)
		{
			Process process = Tool.Start("CMD_Packer", home);
			// A single handler serves both streams. At the end of a stream e.Data is null, which
			// appends just "\n".
			DataReceivedEventHandler add = (sender, e) => { lock (seen) seen.Append(e.Data + "\n"); };
			process.OutputDataReceived += add;
			process.ErrorDataReceived += add;
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			return process;
		}

		static void WaitFor(StringBuilder seen, string text)
		{
			// Polls every 100 ms for up to 60 seconds, then fails and shows everything seen so
			// far.
			for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 60; Thread.Sleep(100))
				lock (seen)
					if (seen.ToString().Contains(text))
						return;
			lock (seen)
				Assert.Fail("Never saw \"" + text + "\" in:\n" + seen);
		}

		[Fact]
		public void ThePackageHoldsTheAssemblyTheModInfoAndTheOtherFiles()
		{
			string home = Tool.TempDir(), output = Path.Combine(Tool.TempDir(), "ModA");
			string modA = Mod(home, "ModA", "Thing.cs", string.Format(GoodMod, "ModA"), "ModInfo.json", "{\"internalName\":\"ModA\"}", "Images/Sword.png", "png");
			ModCompile.Compile(modA, output);
			using (ZipArchive zip = ZipFile.OpenRead(output + ".tapi"))
			{
				// The package is a zip of the built assembly as Mod.tapimod, ModInfo.json and the
				// other files. The .cs sources are left out.
				Assert.Equal(new[] { "Images/Sword.png", "Mod.tapimod", "ModInfo.json" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n));
				Assert.Equal("{\"internalName\":\"ModA\"}", new StreamReader(zip.GetEntry("ModInfo.json").Open()).ReadToEnd());
				var assembly = new MemoryStream();
				zip.GetEntry("Mod.tapimod").Open().CopyTo(assembly);
				Assert.NotNull(Assembly.Load(assembly.ToArray()).GetType("ModA.Thing"));
			}
			// Only the .tapi remains; the intermediate .tapimod is removed.
			Assert.False(File.Exists(output + ".tapimod"));

			string modB = Mod(home, "ModB", "Thing.cs", string.Format(GoodMod, "ModB"));
			// ModB has no ModInfo.json, so one is generated naming it. Reusing the same output
			// path replaces ModA's package.
			ModCompile.Compile(modB, output);
			using (ZipArchive zip = ZipFile.OpenRead(output + ".tapi"))
				Assert.Contains("\"internalName\": \"ModB\"", new StreamReader(zip.GetEntry("ModInfo.json").Open()).ReadToEnd());
		}

		[Fact]
		public void ACompileErrorThrowsTheProblemsOfEachFileUnderTheSource()
		{
			string mod = Mod(Tool.TempDir(), "Broken", "Good.cs", "class Good { }", "Code/Broken.cs", "class Broken {\n int X() { return a + b; } }");
			string output = Path.Combine(Tool.TempDir(), "Broken");
			var e = Assert.Throws<ModCompile.CompileException>(() => ModCompile.Compile(mod, output));
			Assert.Equal(mod, e.basePath);
			// Good.cs has no errors, so only Broken.cs is listed. Its two undefined names, a and
			// b, give two lines.
			var problem = Assert.Single(e.problems);
			Assert.Equal(Path.Combine(mod, "Code", "Broken.cs"), problem.Item1);
			Assert.Equal(2, problem.Item2.Split('\n').Length);
			// A failed build leaves no files in the output folder.
			Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(output)));
		}

		[Fact]
		public void TheBuilderWindowsFormWritesEachSourceAndTheProblemsToItsLog()
		{
			string mod = Mod(Tool.TempDir(), "Broken", "Good.cs", "class Good { }", "Broken.cs", "class Broken {");
			var log = new StringWriter();
			var progress = new System.Collections.Generic.List<float>();
			TextWriter console = Console.Out;
			Console.SetOut(log);
			// detailBuild and Console.Out are static, shared across tests, so the finally block
			// restores both.
			ModCompile.detailBuild = true;
			try
			{
				var status = ModCompile.Compile(new FPath(mod), new FPath(Path.Combine(Tool.TempDir(), "Broken.tapimod")), progress.Add);
				Assert.Equal(Path.Combine(mod, "Broken.cs"), Assert.Single(status.problems).Item1);
			}
			finally
			{
				ModCompile.detailBuild = false;
				Console.SetOut(console);
			}
			Assert.Contains(Path.Combine(mod, "Good.cs"), log.ToString());
			Assert.Contains(Path.Combine(mod, "Broken.cs") + Environment.NewLine + "(1,", log.ToString());
			// Progress is reported only at 0 and at 1.
			Assert.Equal(new[] { 0f, 1f }, progress);
		}
	}
}
