/*
 * Builds an Item's default fields from a name or a network id. SetDefaults(Item, string) checks
 * registered definitions in Defs.items first. It then tries a fixed set of named variants, each
 * built on a numeric base type with its own negative netID. Next it scans Main.itemName for the
 * name, and last it falls back to a placeholder item. netDefaults goes the other way: a
 * non-negative id goes to the integer overload of item.SetDefaults, and a negative id from -1 to
 * -48 becomes the variant name that carries that netID. The netIDs assigned in the switch and the
 * cases in netDefaults must stay paired one to one, or a variant sent by id comes back as a
 * different item.
 */
using Microsoft.Xna.Framework;
using TAPI;

namespace Terraria
{
    public static partial class ItemVanillaDefs
    {
        /// <summary>
        /// Resolves ItemName in a fixed priority order: a registered definition, then a hard-coded
        /// variant, then an exact match in Main.itemName, then a placeholder. Only the variant
        /// cases, and an empty name on an item whose type is already non-zero, reach the shared
        /// tail that sets name, displayName and the tooltip; every other path returns early.
        /// </summary>
        public static void SetDefaults(Item item, string ItemName)
        {
            // The name is cleared first. For an empty ItemName the tail assigns ItemName back, so
            // name ends up "" there too.
            item.name = "";
            // Only the phasesaber cases set this flag. When it is true, the tail forces material
            // to false instead of calling checkMat.
            bool autoMat = false;
            // Registered definitions win over every hard-coded case below. A Defs entry named
            // "Gold Pickaxe" would be copied in, and the variant case would never run for that
            // name.
            if (Defs.items.ContainsKey(ItemName))
            {
                // The order is copy, then checkMat, then Initialize. The return skips the tail, so
                // name and displayName are whatever Copy brought over from the definition.
                item.Copy(Defs.items[ItemName]);
                item.checkMat();
                item.Initialize();
                return;
            }
            switch (ItemName)
            {
                // Each variant case calls item.SetDefaults with a base type first and then
                // overrides fields. The overrides must come after that call, or the base defaults
                // would overwrite them. Any field not assigned here, such as useTime on the
                // broadswords, keeps the base type's value.
                case "Gold Pickaxe":
                    // Base types are the same in every metal group: 1 for pickaxes, 4 for
                    // broadswords, 6 for shortswords, 10 for axes, 7 for hammers and 99 for bows.
                    item.SetDefaults(1);
                    // Each metal group repeats its tint in every case rather than sharing one
                    // value. Changing a group's color means editing each of its cases.
                    item.color = new Color(210, 190, 0, 100);
                    item.useTime = 17;
                    item.pick = 55;
                    item.useAnimation = 20;
                    item.scale = 1.05f;
                    item.damage = 6;
                    item.value = 10000;
                    item.toolTip = "Can mine Meteorite";
                    // This negative netID is the key netDefaults maps back to "Gold Pickaxe". Each
                    // variant's number must be unique and must match its case in netDefaults.
                    item.netID = -1;
                    break;
                case "Gold Broadsword":
                    item.SetDefaults(4);
                    item.color = new Color(210, 190, 0, 100);
                    item.useAnimation = 20;
                    item.damage = 13;
                    item.scale = 1.05f;
                    item.value = 9000;
                    item.netID = -2;
                    break;
                case "Gold Shortsword":
                    item.SetDefaults(6);
                    item.color = new Color(210, 190, 0, 100);
                    item.damage = 11;
                    item.useAnimation = 11;
                    item.scale = 0.95f;
                    item.value = 7000;
                    item.netID = -3;
                    break;
                case "Gold Axe":
                    item.SetDefaults(10);
                    item.color = new Color(210, 190, 0, 100);
                    item.useTime = 18;
                    item.axe = 11;
                    item.useAnimation = 26;
                    item.scale = 1.15f;
                    item.damage = 7;
                    item.value = 8000;
                    item.netID = -4;
                    break;
                case "Gold Hammer":
                    item.SetDefaults(7);
                    item.color = new Color(210, 190, 0, 100);
                    item.useAnimation = 28;
                    item.useTime = 23;
                    item.scale = 1.25f;
                    item.damage = 9;
                    item.hammer = 55;
                    item.value = 8000;
                    item.netID = -5;
                    break;
                case "Gold Bow":
                    // The bow cases set useAnimation and useTime to the same value, for example 26
                    // and 26 here.
                    item.SetDefaults(99);
                    item.useAnimation = 26;
                    item.useTime = 26;
                    item.color = new Color(210, 190, 0, 100);
                    item.damage = 11;
                    item.value = 7000;
                    item.netID = -6;
                    break;

                // The Silver group uses netIDs -7 to -12, in the same order as Gold: pickaxe,
                // broadsword, shortsword, axe, hammer, bow.
                case "Silver Pickaxe":
                    item.SetDefaults(1);
                    item.color = new Color(180, 180, 180, 100);
                    item.useTime = 11;
                    item.pick = 45;
                    item.useAnimation = 19;
                    item.scale = 1.05f;
                    item.damage = 6;
                    item.value = 5000;
                    item.netID = -7;
                    break;
                case "Silver Broadsword":
                    // The Silver Broadsword sets no scale, so it keeps whatever scale base type 4
                    // leaves.
                    item.SetDefaults(4);
                    item.color = new Color(180, 180, 180, 100);
                    item.useAnimation = 21;
                    item.damage = 11;
                    item.value = 4500;
                    item.netID = -8;
                    break;
                case "Silver Shortsword":
                    item.SetDefaults(6);
                    item.color = new Color(180, 180, 180, 100);
                    item.damage = 9;
                    item.useAnimation = 12;
                    item.scale = 0.95f;
                    item.value = 3500;
                    item.netID = -9;
                    break;
                case "Silver Axe":
                    item.SetDefaults(10);
                    item.color = new Color(180, 180, 180, 100);
                    item.useTime = 18;
                    item.axe = 10;
                    item.useAnimation = 26;
                    item.scale = 1.15f;
                    item.damage = 6;
                    item.value = 4000;
                    item.netID = -10;
                    break;
                case "Silver Hammer":
                    item.SetDefaults(7);
                    item.color = new Color(180, 180, 180, 100);
                    item.useAnimation = 29;
                    item.useTime = 19;
                    item.scale = 1.25f;
                    item.damage = 9;
                    item.hammer = 45;
                    item.value = 4000;
                    item.netID = -11;
                    break;
                case "Silver Bow":
                    item.SetDefaults(99);
                    item.useAnimation = 27;
                    item.useTime = 27;
                    item.color = new Color(180, 180, 180, 100);
                    item.damage = 9;
                    item.value = 3500;
                    item.netID = -12;
                    break;

                // The Copper group uses netIDs -13 to -18. It is the only group that sets
                // tileBoost, to -1, and only on the pickaxe, axe and hammer.
                case "Copper Pickaxe":
                    item.SetDefaults(1);
                    item.color = new Color(180, 100, 45, 80);
                    item.useTime = 15;
                    item.pick = 35;
                    item.useAnimation = 23;
                    item.damage = 4;
                    item.scale = 0.90f;
                    item.tileBoost = -1;
                    item.value = 500;
                    item.netID = -13;
                    break;
                case "Copper Broadsword":
                    item.SetDefaults(4);
                    item.color = new Color(180, 100, 45, 80);
                    item.useAnimation = 23;
                    item.damage = 8;
                    item.value = 450;
                    item.netID = -14;
                    break;
                case "Copper Shortsword":
                    item.SetDefaults(6);
                    item.color = new Color(180, 100, 45, 80);
                    item.damage = 5;
                    item.useAnimation = 13;
                    item.scale = 0.8f;
                    item.value = 350;
                    item.netID = -15;
                    break;
                case "Copper Axe":
                    item.SetDefaults(10);
                    item.color = new Color(180, 100, 45, 80);
                    item.useTime = 21;
                    item.axe = 7;
                    item.useAnimation = 30;
                    item.scale = 1f;
                    item.damage = 3;
                    item.tileBoost = -1;
                    item.value = 400;
                    item.netID = -16;
                    break;
                case "Copper Hammer":
                    item.SetDefaults(7);
                    item.color = new Color(180, 100, 45, 80);
                    item.useAnimation = 33;
                    item.useTime = 23;
                    item.scale = 1.1f;
                    item.damage = 4;
                    item.hammer = 35;
                    item.tileBoost = -1;
                    item.value = 400;
                    item.netID = -17;
                    break;
                case "Copper Bow":
                    item.SetDefaults(99);
                    item.useAnimation = 29;
                    item.useTime = 29;
                    item.color = new Color(180, 100, 45, 80);
                    item.damage = 6;
                    item.value = 350;
                    item.netID = -18;
                    break;

                // The phasesaber cases set no color or value, so those come from base types 198 to
                // 203. Each one sets autoMat, so the tail marks it non-material instead of running
                // checkMat. They use netIDs -19 to -24.
                case "Blue Phasesaber":
                    item.SetDefaults(198);
                    item.damage = 41;
                    item.scale = 1.15f;
                    // Read in the tail, after the switch breaks.
                    autoMat = true;
                    item.autoReuse = true;
                    item.useTurn = true;
                    item.rare = 4;
                    item.netID = -19;
                    break;
                case "Red Phasesaber":
                    item.SetDefaults(199);
                    item.damage = 41;
                    item.scale = 1.15f;
                    autoMat = true;
                    item.autoReuse = true;
                    item.useTurn = true;
                    item.rare = 4;
                    item.netID = -20;
                    break;
                case "Green Phasesaber":
                    item.SetDefaults(200);
                    item.damage = 41;
                    item.scale = 1.15f;
                    autoMat = true;
                    item.autoReuse = true;
                    item.useTurn = true;
                    item.rare = 4;
                    item.netID = -21;
                    break;
                case "Purple Phasesaber":
                    item.SetDefaults(201);
                    item.damage = 41;
                    item.scale = 1.15f;
                    autoMat = true;
                    item.autoReuse = true;
                    item.useTurn = true;
                    item.rare = 4;
                    item.netID = -22;
                    break;
                case "White Phasesaber":
                    item.SetDefaults(202);
                    item.damage = 41;
                    item.scale = 1.15f;
                    autoMat = true;
                    item.autoReuse = true;
                    item.useTurn = true;
                    item.rare = 4;
                    item.netID = -23;
                    break;
                case "Yellow Phasesaber":
                    item.SetDefaults(203);
                    item.damage = 41;
                    item.scale = 1.15f;
                    autoMat = true;
                    item.autoReuse = true;
                    item.useTurn = true;
                    item.rare = 4;
                    item.netID = -24;
                    break;

                // The Tin group uses netIDs -25 to -30 in the usual tool order.
                case "Tin Pickaxe":
                    item.SetDefaults(1);
                    item.color = new Color(170, 150, 80, 110);
                    item.useTime = 14;
                    item.pick = 35;
                    item.useAnimation = 21;
                    item.damage = 5;
                    item.scale = 0.95f;
                    item.value = 750;
                    item.netID = -25;
                    break;
                case "Tin Broadsword":
                    item.SetDefaults(4);
                    item.color = new Color(170, 150, 80, 110);
                    item.useAnimation = 22;
                    item.damage = 9;
                    item.value = 675;
                    item.netID = -26;
                    break;
                case "Tin Shortsword":
                    item.SetDefaults(6);
                    item.color = new Color(170, 150, 80, 110);
                    item.damage = 7;
                    item.useAnimation = 12;
                    item.scale = 0.85f;
                    item.value = 525;
                    item.netID = -27;
                    break;
                case "Tin Axe":
                    item.SetDefaults(10);
                    item.color = new Color(170, 150, 80, 110);
                    item.useTime = 20;
                    item.axe = 8;
                    item.useAnimation = 28;
                    item.scale = 1.05f;
                    item.damage = 4;
                    item.value = 600;
                    item.netID = -28;
                    break;
                case "Tin Hammer":
                    item.SetDefaults(7);
                    item.color = new Color(170, 150, 80, 110);
                    item.useAnimation = 31;
                    item.useTime = 21;
                    item.scale = 1.15f;
                    item.damage = 6;
                    item.hammer = 38;
                    item.value = 600;
                    item.netID = -29;
                    break;
                case "Tin Bow":
                    item.SetDefaults(99);
                    item.useAnimation = 28;
                    item.useTime = 28;
                    item.color = new Color(170, 150, 80, 110);
                    item.damage = 7;
                    item.value = 525;
                    item.netID = -30;
                    break;

                // The Lead group uses netIDs -31 to -36.
                case "Lead Pickaxe":
                    item.SetDefaults(1);
                    item.color = new Color(90, 100, 110, 170);
                    item.useTime = 12;
                    item.pick = 43;
                    item.useAnimation = 19;
                    item.damage = 6;
                    item.scale = 1.025f;
                    item.value = 3000;
                    item.netID = -31;
                    break;
                case "Lead Broadsword":
                    item.SetDefaults(4);
                    // This case uses a different tint from the rest of the Lead group.
                    item.color = new Color(80, 90, 170, 160);
                    item.useAnimation = 21;
                    item.damage = 11;
                    item.value = 2700;
                    item.netID = -32;
                    break;
                case "Lead Shortsword":
                    item.SetDefaults(6);
                    item.color = new Color(90, 100, 110, 170);
                    item.damage = 9;
                    item.useAnimation = 12;
                    item.scale = 0.925f;
                    item.value = 2100;
                    item.netID = -33;
                    break;
                case "Lead Axe":
                    item.SetDefaults(10);
                    item.color = new Color(90, 100, 110, 170);
                    item.useTime = 19;
                    item.axe = 10;
                    item.useAnimation = 28;
                    item.scale = 1.125f;
                    item.damage = 6;
                    item.value = 2400;
                    item.netID = -34;
                    break;
                case "Lead Hammer":
                    item.SetDefaults(7);
                    item.color = new Color(90, 100, 110, 170);
                    item.useAnimation = 29;
                    item.useTime = 19;
                    item.scale = 1.225f;
                    item.damage = 8;
                    item.hammer = 43;
                    item.value = 2400;
                    item.netID = -35;
                    break;
                case "Lead Bow":
                    item.SetDefaults(99);
                    item.useAnimation = 27;
                    item.useTime = 27;
                    item.color = new Color(90, 100, 110, 170);
                    item.damage = 9;
                    item.value = 2100;
                    item.netID = -36;
                    break;


                // The Tungsten group uses netIDs -37 to -42. Here the toolTip is set after netID,
                // but the order of these plain assignments makes no difference.
                case "Tungsten Pickaxe":
                    item.SetDefaults(1);
                    item.color = new Color(130, 180, 130, 100);
                    item.useTime = 19;
                    item.pick = 50;
                    item.useAnimation = 21;
                    item.scale = 1.05f;
                    item.damage = 6;
                    item.value = 7500;
                    item.netID = -37;
                    item.toolTip = "Can mine Meteorite";
                    break;
                case "Tungsten Broadsword":
                    item.SetDefaults(4);
                    item.color = new Color(130, 180, 130, 100);
                    item.useAnimation = 20;
                    item.damage = 12;
                    // This multiplies the scale left by base type 4 instead of replacing it. If
                    // that base scale were 1, the result would be 1.025.
                    item.scale *= 1.025f;
                    item.value = 6750;
                    item.netID = -38;
                    break;
                case "Tungsten Shortsword":
                    item.SetDefaults(6);
                    item.color = new Color(130, 180, 130, 100);
                    item.damage = 10;
                    item.useAnimation = 11;
                    item.scale = 0.95f;
                    item.value = 5250;
                    item.netID = -39;
                    break;
                case "Tungsten Axe":
                    item.SetDefaults(10);
                    item.color = new Color(130, 180, 130, 100);
                    item.useTime = 18;
                    item.axe = 11;
                    item.useAnimation = 26;
                    item.scale = 1.15f;
                    item.damage = 7;
                    item.value = 4000;
                    item.netID = -40;
                    break;
                case "Tungsten Hammer":
                    item.SetDefaults(7);
                    item.color = new Color(130, 180, 130, 100);
                    item.useAnimation = 28;
                    item.useTime = 25;
                    item.scale = 1.25f;
                    item.damage = 9;
                    item.hammer = 50;
                    item.value = 6000;
                    item.netID = -41;
                    break;
                case "Tungsten Bow":
                    item.SetDefaults(99);
                    item.useAnimation = 26;
                    item.useTime = 26;
                    item.color = new Color(130, 180, 130, 100);
                    item.damage = 10;
                    item.value = 5250;
                    item.netID = -42;
                    break;

                // The Platinum group uses netIDs -43 to -48, the last ids netDefaults maps.
                case "Platinum Pickaxe":
                    item.SetDefaults(1);
                    item.color = new Color(110, 140, 200, 80);
                    item.useTime = 15;
                    item.pick = 59;
                    item.useAnimation = 19;
                    item.scale = 1.05f;
                    item.damage = 7;
                    item.value = 15000;
                    item.toolTip = "Can mine Meteorite";
                    item.netID = -43;
                    break;
                case "Platinum Broadsword":
                    item.SetDefaults(4);
                    item.color = new Color(110, 140, 200, 80);
                    item.useAnimation = 19;
                    item.damage = 15;
                    item.scale = 1.075f;
                    item.value = 13500;
                    item.netID = -44;
                    break;
                case "Platinum Shortsword":
                    item.SetDefaults(6);
                    item.color = new Color(110, 140, 200, 80);
                    item.damage = 13;
                    item.useAnimation = 10;
                    item.scale = 0.975f;
                    item.value = 10500;
                    item.netID = -45;
                    break;
                case "Platinum Axe":
                    item.SetDefaults(10);
                    item.color = new Color(110, 140, 200, 80);
                    item.useTime = 17;
                    item.axe = 12;
                    item.useAnimation = 25;
                    item.scale = 1.175f;
                    item.damage = 8;
                    item.value = 12000;
                    item.netID = -46;
                    break;
                case "Platinum Hammer":
                    item.SetDefaults(7);
                    item.color = new Color(110, 140, 200, 80);
                    item.useAnimation = 27;
                    item.useTime = 21;
                    item.scale = 1.275f;
                    item.damage = 10;
                    item.hammer = 59;
                    item.value = 12000;
                    item.netID = -47;
                    break;
                case "Platinum Bow":
                    item.SetDefaults(99);
                    item.useAnimation = 25;
                    item.useTime = 25;
                    item.color = new Color(110, 140, 200, 80);
                    item.damage = 13;
                    item.value = 10500;
                    item.netID = -48;
                    break;

                // Handles every name that is neither registered nor a variant. A non-empty name
                // always returns from inside this block. An empty name falls through to the tail.
                default:
                    if (ItemName != "")
                    {
                        // A linear scan of ids 0 to 1965 that compares names by exact,
                        // case-sensitive equality. The first matching id wins.
                        for (int i = 0; i < 1966; i++)
                        {
                            if (Main.itemName[i] == ItemName)
                            {
                                // Returns right after checkMat, so the tail is skipped. name,
                                // displayName and the tooltip stay as set by the integer overload.
                                item.SetDefaults(i);
                                item.checkMat();
                                return;
                            }
                        }
                        // When no id matches, the item becomes the placeholder item registered as
                        // "TAPI:Unloaded Item".
                        item.SetDefaults("TAPI:Unloaded Item");
                        // The placeholder takes the requested name for both name and displayName,
                        // so the missing name stays on the item instead of the placeholder's own
                        // name.
                        item.name = item.displayName = ItemName;
                        return;
                    }
                    // Only an empty ItemName gets here. It reaches the tail without any
                    // SetDefaults call, so the tail runs only if the item already had a non-zero
                    // type.
                    break;
            }
            // Type 0 skips naming entirely, which leaves name as the "" set at the start.
            if (item.type != 0)
            {
                // Phasesabers are forced to material = false. Every other path here recomputes the
                // flag with checkMat.
                if (autoMat) item.material = false;
                else item.checkMat();
                // The base SetDefaults call left the base item's name, so the requested variant
                // name replaces it. For example, "Gold Pickaxe" replaces whatever type 1 set.
                item.name = ItemName;
                // The display name is looked up by netID, which for variants is the negative id
                // assigned in the case. For example, Gold Pickaxe is looked up with -1.
                item.displayName = Lang.itemName(item.netID);
                // Called last, after name and displayName are final.
                item.CheckTip();
            }
        }

        /// <summary>
        /// Rebuilds an item from a network id. Variants are sent as their negative netID because
        /// they share a numeric type with their base item.
        /// </summary>
        public static void netDefaults(Item item, int type)
        {
            // Zero and all positive ids go directly to the integer overload, without any name
            // lookup.
            if (type >= 0)
            {
                item.SetDefaults(type);
            }
            else
            {
                // Maps each negative id from -1 to -48 to its variant name, passed to the string
                // overload of item.SetDefaults. A negative id outside that range matches no case,
                // and the item is left unchanged.
                switch (type)
                {
                    // -1 to -6 are the Gold tools, in the same order as their cases in
                    // SetDefaults.
                    case -1: item.SetDefaults("Gold Pickaxe"); break;
                    case -2: item.SetDefaults("Gold Broadsword"); break;
                    case -3: item.SetDefaults("Gold Shortsword"); break;
                    case -4: item.SetDefaults("Gold Axe"); break;
                    case -5: item.SetDefaults("Gold Hammer"); break;
                    case -6: item.SetDefaults("Gold Bow"); break;

                    // -7 to -12 are the Silver tools.
                    case -7: item.SetDefaults("Silver Pickaxe"); break;
                    case -8: item.SetDefaults("Silver Broadsword"); break;
                    case -9: item.SetDefaults("Silver Shortsword"); break;
                    case -10: item.SetDefaults("Silver Axe"); break;
                    case -11: item.SetDefaults("Silver Hammer"); break;
                    case -12: item.SetDefaults("Silver Bow"); break;

                    // -13 to -18 are the Copper tools.
                    case -13: item.SetDefaults("Copper Pickaxe"); break;
                    case -14: item.SetDefaults("Copper Broadsword"); break;
                    case -15: item.SetDefaults("Copper Shortsword"); break;
                    case -16: item.SetDefaults("Copper Axe"); break;
                    case -17: item.SetDefaults("Copper Hammer"); break;
                    case -18: item.SetDefaults("Copper Bow"); break;

                    // -19 to -24 are the six phasesabers, base types 198 to 203.
                    case -19: item.SetDefaults("Blue Phasesaber"); break;
                    case -20: item.SetDefaults("Red Phasesaber"); break;
                    case -21: item.SetDefaults("Green Phasesaber"); break;
                    case -22: item.SetDefaults("Purple Phasesaber"); break;
                    case -23: item.SetDefaults("White Phasesaber"); break;
                    case -24: item.SetDefaults("Yellow Phasesaber"); break;

                    // -25 to -30 are the Tin tools.
                    case -25: item.SetDefaults("Tin Pickaxe"); break;
                    case -26: item.SetDefaults("Tin Broadsword"); break;
                    case -27: item.SetDefaults("Tin Shortsword"); break;
                    case -28: item.SetDefaults("Tin Axe"); break;
                    case -29: item.SetDefaults("Tin Hammer"); break;
                    case -30: item.SetDefaults("Tin Bow"); break;

                    // -31 to -36 are the Lead tools.
                    case -31: item.SetDefaults("Lead Pickaxe"); break;
                    case -32: item.SetDefaults("Lead Broadsword"); break;
                    case -33: item.SetDefaults("Lead Shortsword"); break;
                    case -34: item.SetDefaults("Lead Axe"); break;
                    case -35: item.SetDefaults("Lead Hammer"); break;
                    case -36: item.SetDefaults("Lead Bow"); break;

                    // -37 to -42 are the Tungsten tools.
                    case -37: item.SetDefaults("Tungsten Pickaxe"); break;
                    case -38: item.SetDefaults("Tungsten Broadsword"); break;
                    case -39: item.SetDefaults("Tungsten Shortsword"); break;
                    case -40: item.SetDefaults("Tungsten Axe"); break;
                    case -41: item.SetDefaults("Tungsten Hammer"); break;
                    case -42: item.SetDefaults("Tungsten Bow"); break;

                    // -43 to -48 are the Platinum tools. Adding a new variant needs a new id both
                    // here and in the switch above.
                    case -43: item.SetDefaults("Platinum Pickaxe"); break;
                    case -44: item.SetDefaults("Platinum Broadsword"); break;
                    case -45: item.SetDefaults("Platinum Shortsword"); break;
                    case -46: item.SetDefaults("Platinum Axe"); break;
                    case -47: item.SetDefaults("Platinum Hammer"); break;
                    case -48: item.SetDefaults("Platinum Bow"); break;

                }
            }
        }
    }
}
