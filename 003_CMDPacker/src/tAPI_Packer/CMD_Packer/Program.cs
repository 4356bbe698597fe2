/*
 * Builds mod source folders into packed mods, either for folder names given as arguments or
 * through a console menu that repeats until the process is closed. Both modes start the same way:
 * TAPI is set up, the stored mod hashes are loaded from a JSON file in the sources folder (or an
 * empty object is used), and the source and output folders are created if missing. Each chosen
 * folder is passed to TAPI.ModCompile.Compile, with an output path in the unsorted mods folder
 * named after the source folder. A CompileException is printed as one line per file, relative to
 * its base path, with each message indented below it; any other exception is printed whole.
 */
using System;
using TAPI;
using System.IO;
using LitJson;
using System.Collections.Generic;

namespace tAPI_Packer
{
    public class Program
    {
        public static void Main(string[] args)
        {
            try
            {
                TAPI.API.SetupVariablesOnce();
                string pathBase = TAPI.Mods.pathDirModsSources;
                string pathToSave = TAPI.Mods.pathDirModsUnsorted;
                // The hashes file is read before the folder checks, so when pathBase does not
                // exist yet, File.Exists is false and an empty JSON object is used.
                TAPI.Mods.modHashes = File.Exists(pathBase + "/.ModHashes.json") ?
                    JsonMapper.ToObject(File.ReadAllText(pathBase + "/.ModHashes.json")) : JsonMapper.ToObject("{}");
                if (!Directory.Exists(pathBase))
                    Directory.CreateDirectory(pathBase);

                if (!Directory.Exists(pathToSave))
                    Directory.CreateDirectory(pathToSave);

                string response = "";

                // When there are any arguments, only those folders are built and the program
                // returns without showing the menu; each argument is a folder name under pathBase.
                if (args.Length > 0) //ARGUMENTS
                {
                    for (int i = 0; i < args.Length; i++)
                    {
                        string mod = args[i];
                        if (!Directory.Exists(pathBase + Path.DirectorySeparatorChar + mod)) { Console.Error.Write("Directory " + mod + " does not exist!"); continue; }
                        Console.WriteLine("Trying to build mod " + mod + "...");
                        try
                        {
                            TAPI.ModCompile.Compile(pathBase + Path.DirectorySeparatorChar + mod, pathToSave + Path.DirectorySeparatorChar + mod);
                            Console.Write("Built " + mod + " successfully!");
                        }
                        catch (Exception e)
                        {
                            if (e is TAPI.ModCompile.CompileException)
                            {
                                TAPI.ModCompile.CompileException e_ = (TAPI.ModCompile.CompileException)e;
                                // Both paths are changed to backslashes so that
                                // Substring(basePath.Length) removes the shared prefix; for
                                // example, base "C:/Src/Foo" and problem
                                // "C:/Src/Foo/Items/Sword.cs" print "\Items\Sword.cs".
                                string basePath = e_.basePath.Replace('/', '\\');
                                foreach (var problem in e_.problems)
                                {
                                    string path = problem.Item1.Replace('/', '\\');
                                    Console.Error.WriteLine(path.Substring(basePath.Length));
                                    // Item2 can hold several messages joined by newlines, and each
                                    // one gets its own tab-indented line.
                                    string[] problems = problem.Item2.Split('\n');
                                    foreach (string m in problems)
                                    {
                                        Console.Error.WriteLine("\t" + m);
                                    }
                                }
                            }
                            else
                                Console.Error.WriteLine(e);
                        }
                    }
                    // Returning here after the last argument keeps scripted runs from waiting for
                    // input.
                    return;
                }
                
                
                // Each pass clears the screen and scans the folders again, so folders added
                // between builds show up in the list.
                while (true)
                {
                    Console.Clear();
                    Console.WriteLine($"{TAPI.API.MyName()} mod packer");
                    string[] subdirs = Directory.GetDirectories(pathBase);
                    if (subdirs.Length == 0)
                    {
                        // With no source folders, the program waits for Enter and then scans
                        // again.
                        Console.WriteLine("No mod sources. Press Enter to refresh");
                        Console.ReadLine();
                        continue;
                    }
                    Console.WriteLine("Type help or choose a mod to build:");

                    for (int i = 0; i < subdirs.Length; i++)
                    {
                        // Shows 1-based numbers and the last path segment as the name; for
                        // example, ".../Src/MyMod" at index 0 prints "1: MyMod".
                        Console.WriteLine(i + 1 + ": " + subdirs[i].Split(Path.DirectorySeparatorChar)[subdirs[i].Split(Path.DirectorySeparatorChar).Length - 1]);
                    }
                    List<int> choices = new List<int>();

                    // Input is read until at least one comma-separated token parses as an integer;
                    // choices are stored 0-based, so "2,5" becomes 1 and 4. Tokens that are not
                    // numbers, such as "help", are dropped, so the prompt just waits again, and a
                    // repeated number is built twice.
                    while (choices.Count < 1)
                    {
                        try
                        {
                            response = Console.ReadLine();

                            string[] splits = response.Split(',');

                            foreach (string s in splits)
                            {
                                int r;
                                // int.TryParse with default styles allows whitespace around the
                                // number, so "1, 3" parses as both choices.
                                if (int.TryParse(s, out r))
                                    choices.Add(r - 1);
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message + "\n" + e.StackTrace);
                            choices = new List<int>();
                        }
                    }
                    try
                    {
                        // Both lists hold 0-based indices that the summary after the last choice
                        // turns back into menu numbers.
                        List<int> failed = new List<int>();
                        List<int> notFound = new List<int>();
                        for (int i = 0; i < choices.Count; i++)
                        {
                            int index = choices[i];
                            // Numbers outside the listed range, including 0 and negatives, are
                            // recorded as not found and are not built.
                            if (index < subdirs.Length && index > -1)
                            {
                                Console.WriteLine("Trying to build mod " + (index + 1) + "...");

                                try
                                {
                                    string[] paths = subdirs[index].Split(Path.DirectorySeparatorChar);
                                    TAPI.ModCompile.Compile(subdirs[index], pathToSave+"/"+paths[paths.Length - 1]);

                                }
                                catch (Exception e)
                                {
                                    if (e is TAPI.ModCompile.CompileException)
                                    {
                                        TAPI.ModCompile.CompileException e_ = (TAPI.ModCompile.CompileException)e;
                                        string basePath = e_.basePath.Replace('/', '\\');
                                        foreach (var problem in e_.problems)
                                        {
                                            string path = problem.Item1.Replace('/', '\\');
                                            Console.Error.WriteLine(path.Substring(basePath.Length));
                                            string[] problems = problem.Item2.Split('\n');
                                            foreach (string m in problems)
                                            {
                                                Console.Error.WriteLine("\t" + m);
                                            }
                                        }
                                    }
                                    else
                                        Console.Error.WriteLine(e);


                                    // A choice counts as failed only when Compile throws; a normal
                                    // return counts as a successful build.
                                    failed.Add(index);
                                }
                            }
                            else
                                notFound.Add(index);

                            Console.WriteLine();
                            // The summary is printed once, after the last choice. For example,
                            // notFound [9] and failed [1] for folder "B" produce "There were some
                            // problems... couldn't find choices: 10 and failed to compile: 2 (B)".
                            if (i == choices.Count - 1)
                            {
                                if (notFound.Count == 0 && failed.Count == 0)
                                {
                                    Console.WriteLine("All mods built successfully!");
                                }
                                else
                                {
                                    string message = "There were some problems...";
                                    if (notFound.Count > 0)
                                    {
                                        message += " couldn't find choices: " + (notFound[0] + 1);
                                        for (int j = 1; j < notFound.Count; j++)
                                        {
                                            message += "," + (notFound[j] + 1);
                                        }

                                    }
                                    if (notFound.Count > 0 && failed.Count > 0)
                                        message += " and";
                                    if (failed.Count > 0)
                                    {
                                        string[] paths = subdirs[failed[0]].Split(Path.DirectorySeparatorChar);
                                        string file = paths[paths.Length - 1];
                                        message += " failed to compile: " + (failed[0] + 1) + " (" + file + ")";
                                        for (int j = 1; j < failed.Count; j++)
                                        {
                                            paths = subdirs[failed[j]].Split(Path.DirectorySeparatorChar);
                                            string file2 = paths[paths.Length - 1];

                                            message += "," + (failed[j] + 1) + " (" + file2 + ")";
                                        }
                                    }
                                    Console.Error.WriteLine(message);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception outside a single build ends this pass only; the menu comes
                        // back after Enter.
                        Console.Error.WriteLine("\n" + e + "\n\n");
                    }

                    Console.WriteLine("Press Enter to clear console");
                    Console.ReadLine();
                }
            }

            catch (Exception ex)
            {
                // Errors during setup, or during a menu pass outside the caught sections, reach
                // this handler and end the program.
                Console.Error.WriteLine("Error:\n " + ex);
                Console.Error.WriteLine("Press Enter to exit");
                // The program waits for Enter only in interactive mode, so runs with arguments
                // exit without blocking.
                if (args.Length == 0)
                    Console.ReadLine();
            }
        }
    }
}
