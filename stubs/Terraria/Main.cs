// Stand-in for the game's Terraria.Main (the game is not rebuilt): only the members that tAPI's tools use.
using System;
using System.IO;
using System.Linq;
using FluentPath;

namespace Terraria
{
    public class Main
    {
        // tAPI's save folder, under the Personal folder ($HOME under Mono).
        public static FPath SavePath = new FPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Games", "Terraria", "tAPI"));

        // Set by tAPI's mod builder window before it starts.
        public static bool modBuilder;

        // The game's names of its item types: the game fills them, the stand-in starts with empty ones.
        public static string[] itemName = Enumerable.Repeat("", 1966).ToArray();
    }
}
