using System;
using Terraria;

namespace Example
{
    // Plays the game's part for tAPI's item code: names the few item types it uses, then asks for items as the game does.
    class Program
    {
        static void Main()
        {
            Terraria.Main.itemName[1] = "Iron Pickaxe";
            Terraria.Main.itemName[4] = "Iron Broadsword";
            Terraria.Main.itemName[20] = "Copper Bar";

            Item item = new Item();
            item.SetDefaults("Gold Pickaxe");
            Print("SetDefaults(\"Gold Pickaxe\")", item);
            ItemVanillaDefs.netDefaults(item, -44);
            Print("netDefaults(-44)", item);
            item.SetDefaults("Copper Bar");
            Print("SetDefaults(\"Copper Bar\")", item);
            item.SetDefaults("SomeMod:Laser Pickaxe");
            Print("SetDefaults(\"SomeMod:Laser Pickaxe\")", item);
        }

        static void Print(string call, Item item)
        {
            Console.WriteLine(call + ": " + item.name + " (type " + item.type + ", netID " + item.netID + ", damage " + item.damage
                + ", pick " + item.pick + ", value " + item.value + ", tooltip \"" + item.toolTip + "\")");
        }
    }
}
