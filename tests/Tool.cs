using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
	// Starts a built program of the solution as a process, as a user would, with HOME at a folder of the test's own.
	static class Tool
	{
		public static string TempDir()
		{
			// A random name keeps tests that run at once out of each other's folders.
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static Process Start(string exe, string home, params string[] args)
		{
			var info = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe + ".exe"),
				string.Join(" ", args.Select(a => "\"" + a + "\"")))
			{
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			// Under Mono, the Personal folder, and so tAPI's save folder, follows HOME.
			info.EnvironmentVariables["HOME"] = home;
			return Process.Start(info);
		}

		public static (int code, string output, string error) Run(string exe, string home, params string[] args)
		{
			using (Process process = Start(exe, home, args))
			{
				// Standard error is read at the same time as standard output, so that neither pipe
				// can fill up and stall the program.
				var error = process.StandardError.ReadToEndAsync();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return (process.ExitCode, output, error.Result);
			}
		}
	}
}
