/*
 * Turns a mod's source folder into a package. CompileSources compiles the .cs files found under
 * the folder and its subfolders into one assembly, and groups the non-warning errors by file. Pack
 * then zips that assembly, a ModInfo.json and the folder's other files. The string Compile runs
 * both, packs only when there were no errors, deletes the intermediate .tapimod in either case,
 * and then throws any problems. The FPath Compile only builds and prints the problems, and leaves
 * packing to its caller. Setting detailBuild makes the build print each file name first.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using FluentPath;
using LitJson;
using Microsoft.CSharp;

namespace TAPI
{
    // tAPI's mod compiler: compiles a mod's sources into its assembly, and packs that with the mod's other files.
    public static class ModCompile
    {
        public static bool detailBuild = false;

        public class CompileStatus
        {
            // One (file, its messages) for each file with errors; an error of no file is the source folder's.
            public List<Tuple<string, string>> problems = new List<Tuple<string, string>>();
        }

        public class CompileException : Exception
        {
            public string basePath;
            /// <summary>
            /// Same shape as CompileStatus.problems: one (file, joined messages) pair per file.
            /// </summary>
            public List<Tuple<string, string>> problems;

            public CompileException(string basePath, List<Tuple<string, string>> problems)
                : base("Failed to compile " + basePath)
            {
                this.basePath = basePath;
                this.problems = problems;
            }
        }

        /// <summary>
        /// Gives an object whose only key is internalName. Pack passes the source folder's name, so
        /// a folder named MyMod gives {"internalName": "MyMod"}.
        /// </summary>
        public static JsonData GenerateBlankModInfo(string name)
        {
            JsonData modInfo = new JsonData();
            modInfo["internalName"] = name;
            return modInfo;
        }

        public static CompileStatus Compile(FPath source, FPath output, Action<float> progress)
        {
            // Each problem prints as two lines: the file path, then its messages.
            CompileStatus status = CompileSources(source, output, progress);
            foreach (var problem in status.problems)
            {
                Console.WriteLine(problem.Item1);
                Console.WriteLine(problem.Item2);
            }
            return status;
        }

        // The packer's form: builds source into output + ".tapi", and throws the problems, if any.
        public static void Compile(string source, string output)
        {
            FPath mod = new FPath(output + ".tapimod");
            // A no-op progress callback, because this form reports no progress.
            CompileStatus status = CompileSources(new FPath(source), mod, f => { });
            if (status.problems.Count == 0)
                Pack(new FPath(source), mod, new FPath(output + ".tapi"), f => { });
            // The intermediate assembly is removed before any throw, so a failed build leaves no
            // .tapimod behind.
            mod.Delete();
            if (status.problems.Count > 0)
                throw new CompileException(source, status.problems);
        }

        static CompileStatus CompileSources(FPath source, FPath output, Action<float> progress)
        {
            progress(0f);
            string[] files = Directory.GetFiles((string)source, "*.cs", SearchOption.AllDirectories);
            if (detailBuild)
                foreach (string file in files)
                    Console.WriteLine("Compiling " + file);
            // References System, System.Core and the assembly holding ModCompile, so mod code can
            // use the types defined there. The output path is where the built assembly is written.
            var options = new CompilerParameters(new[] { "System.dll", "System.Core.dll", typeof(ModCompile).Assembly.Location }, (string)output);
            CompilerResults results;
            using (var compiler = new CSharpCodeProvider())
                results = compiler.CompileAssemblyFromFile(options, files);
            var status = new CompileStatus();
            // Warnings are dropped, so a build with only warnings has no problems and gets packed.
            // An error with no file name, such as a bad reference, is filed under the source
            // folder path. Each message reads like "(12,5) CS1002: ; expected".
            foreach (var file in results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).GroupBy(e => string.IsNullOrEmpty(e.FileName) ? (string)source : e.FileName))
                status.problems.Add(Tuple.Create(file.Key, string.Join("\n", file.Select(e => "(" + e.Line + "," + e.Column + ") " + e.ErrorNumber + ": " + e.ErrorText))));
            progress(1f);
            return status;
        }

        // Writes the mod's package: its assembly as Mod.tapimod, its ModInfo.json (a blank one where it has none)
        // and every other file under source but the sources, at its relative path.
        public static void Pack(FPath source, FPath mod, FPath output, Action<float> progress)
        {
            progress(0f);
            string root = (string)source;
            // The extension check is case-sensitive: "Foo.cs" is left out, but "Foo.CS" is packed
            // as an ordinary file.
            string[] files = Directory.GetFiles(root, "*", SearchOption.AllDirectories).Where(file => Path.GetExtension(file) != ".cs").ToArray();
            // ZipArchiveMode.Create fails if the file already exists, so an earlier package is
            // removed first. Deleting a missing file does not throw.
            File.Delete((string)output);
            using (ZipArchive zip = ZipFile.Open((string)output, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile((string)mod, "Mod.tapimod");
                // An existing ModInfo.json is packed by the loop below, like any other file.
                if (!source.Combine("ModInfo.json").Exists)
                    using (var writer = new StreamWriter(zip.CreateEntry("ModInfo.json").Open()))
                        writer.Write(GenerateBlankModInfo(source.FileName).ToJson());
                for (int i = 0; i < files.Length; i++)
                {
                    // The entry name is the path relative to root, with forward slashes. With root
                    // C:\Src\MyMod, the file C:\Src\MyMod\Images\Gun.png becomes Images/Gun.png.
                    // This assumes root has no trailing separator.
                    zip.CreateEntryFromFile(files[i], files[i].Substring(root.Length + 1).Replace(Path.DirectorySeparatorChar, '/'));
                    // With 3 files this reports 1/3, 2/3 and 1. An empty folder gives only the
                    // calls with 0 and 1.
                    progress((i + 1f) / files.Length);
                }
            }
            progress(1f);
        }
    }
}
