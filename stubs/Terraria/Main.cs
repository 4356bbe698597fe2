// Stand-in for the game's Terraria.Main (the game is not rebuilt): only the members that tAPI's tools use.
using System.Linq;

namespace Terraria
{
    public class Main
    {
        // The game's names of its item types: the game fills them, the stand-in starts with empty ones.
        public static string[] itemName = Enumerable.Repeat("", 1966).ToArray();
    }
}
