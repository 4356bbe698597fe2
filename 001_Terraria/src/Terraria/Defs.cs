using System.Collections.Generic;
using Terraria;

namespace TAPI
{
    public static class Defs
    {
        // The items defined by name. tAPI's own unloaded item, the first type past the game's, stands for an item
        // whose mod is not loaded.
        public static Dictionary<string, Item> items = new Dictionary<string, Item>
        {
            { "TAPI:Unloaded Item", new Item { name = "TAPI:Unloaded Item", type = Main.itemName.Length, netID = Main.itemName.Length } }
        };
    }
}
