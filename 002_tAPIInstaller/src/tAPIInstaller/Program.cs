/*
 * A command-line helper picks its action from args[0] and reports the result as an exit code: 0
 * for success, 1 for missing arguments, an unknown command or a failed check, and 2 for a hash
 * mismatch. "hash" and "genhash" both use ComputeHash to check or print a file's SHA-256. "gli"
 * hashes tAPI.exe and writes a JSON descriptor into the launcher folder. "isGL3" tests
 * Terraria.exe's file description.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Diagnostics;

namespace TAPI {
	internal class Program {
		public static readonly String GLPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games/Terraria/Game Launcher";
		public const String CurrentTerrariaHash = "C3C5478A4B8E88FE81AE948965949A6563DE5CD841B20C4B391E8489FB65AE17";

		static int Main(string[] args) {
			if (args.Length < 2)
				return 1;

			if (args[0] == "hash") {
				string hash = ComputeHash(args[1]);
				// The comparison is case-sensitive, so it relies on ComputeHash producing
				// uppercase hex.
				if (hash != CurrentTerrariaHash)
					return 2;
				return 0;
			}
			if (args[0] == "genhash") {
				string hash = ComputeHash(args[1]);
				Console.WriteLine(hash);
				return 0;
			}
			if (args[0] == "gli") {
				if (args.Length < 3)
					return 1;
				string path = args[1];
				string version = args[2];
				GenerateGLI(path, version);
				return 0;
			}
			if (args[0] == "isGL3") {
				string pathToCheck = Path.Combine(args[1], "Terraria.exe");
				if (!File.Exists(pathToCheck))
					return 1;
				FileVersionInfo info = FileVersionInfo.GetVersionInfo(pathToCheck);
				// Calling Equals on the literal makes a null FileDescription return 1 instead of
				// throwing.
				if (!"Game Launcher".Equals(info.FileDescription))
					return 1;
				return 0;
			}

			return 1;
		}
		public static string ComputeHash(string filepath) {
			byte[] contents = File.ReadAllBytes(filepath);
			SHA256 sha = new SHA256Managed();
			byte[] hash = sha.ComputeHash(contents);
			// "X2" gives two uppercase hex digits per byte, so a 32-byte digest becomes 64
			// characters.
			string ret = String.Concat(Array.ConvertAll(hash, x => x.ToString("X2")));
			return ret;
		}
		public static void GenerateGLI(string path, string version) {
			path = Path.Combine(path, "tAPI.exe");
			var hash = ComputeHash(path);
			// Backslashes in the path are doubled because JSON reads a single backslash as an
			// escape; a version of "r5" becomes "1.2.2 r5".
			string json = 
"{\n" +
"    \"appAuthor\" : \"Example Mod Crew\",\n" +
"    \"appHash\" : \"" + hash + "\",\n" +
"    \"appName\" : \"tAPI\",\n" +
"    \"appPath\" : \"" + path.Replace(@"\", @"\\") + "\",\n" +
"    \"appVersion\" : \"1.2.2 " + version + "\"\n" +
"}";
			//Directory
			Directory.CreateDirectory(GLPath);

			//File
			StreamWriter f = new StreamWriter(Path.Combine(GLPath, "tAPI.gli3"));
			f.Write(json);
			f.Close();				
		}
	}
}
