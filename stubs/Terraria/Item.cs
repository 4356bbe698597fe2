// Stand-in for the game's Terraria.Item (the game is not rebuilt): the fields that tAPI's item code sets or reads,
// and the methods it calls.
using System.Reflection;
using Microsoft.Xna.Framework;

namespace Terraria
{
    public class Item
    {
        public string name = "", displayName = "", toolTip = "";
        public int type, netID, useTime, useAnimation, pick, axe, hammer, damage, value, tileBoost, rare;
        public float scale = 1f;
        public Color color;
        public bool autoReuse, useTurn, material;

        /// <summary>
        /// Unlike the game, this gives a type no stats, only its name.
        /// </summary>
        public void SetDefaults(int type)
        {
            Copy(new Item());
            this.type = netID = type;
            name = Main.itemName[type];
        }

        public void SetDefaults(string name)
        {
            ItemVanillaDefs.SetDefaults(this, name);
        }

        public void Copy(Item item)
        {
            foreach (FieldInfo field in typeof(Item).GetFields())
                field.SetValue(this, field.GetValue(item));
        }

        // The game's recipes, item hooks and tooltips: the stand-in has none, so an item is no material here.
        public void checkMat() { }
        public void Initialize() { }
        public void CheckTip() { }
    }
}
