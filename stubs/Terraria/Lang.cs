// Stand-in for the game's Terraria.Lang (the game is not rebuilt): the translated item names are the plain ones,
// and the variants (negative ids) have none.
namespace Terraria
{
    public class Lang
    {
        public static string itemName(int netID)
        {
            return netID >= 0 ? Main.itemName[netID] : "";
        }
    }
}
