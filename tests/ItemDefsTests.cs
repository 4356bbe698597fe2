/*
 * Tests how items are set up by name and by net id through Item, ItemVanillaDefs and TAPI.Defs.
 * The constructor names three item types in the static Main.itemName; xUnit builds a new instance
 * for each test, so these names are set before every test runs. Defs.items is static too, so an
 * entry added by one test stays visible to the others.
 */
using Microsoft.Xna.Framework;
using TAPI;
using Terraria;
using Xunit;

namespace Tests
{
	public class ItemDefsTests
	{
		public ItemDefsTests()
		{
			Main.itemName[1] = "Iron Pickaxe";
			Main.itemName[4] = "Iron Broadsword";
			Main.itemName[20] = "Copper Bar";
		}

		[Fact]
		public void AVariantByNameIsItsBaseTypeWithItsOwnStats()
		{
			var item = new Item();
			item.SetDefaults("Gold Pickaxe");
			Assert.Equal(1, item.type);
			Assert.Equal(-1, item.netID);
			Assert.Equal("Gold Pickaxe", item.name);
			Assert.Equal(55, item.pick);
			Assert.Equal(17, item.useTime);
			Assert.Equal(new Color(210, 190, 0, 100), item.color);
			Assert.Equal("Can mine Meteorite", item.toolTip);
		}

		[Fact]
		public void NetDefaultsGivesTheVariantOfANegativeIdAndTheTypeOfAnother()
		{
			var item = new Item();
			// A negative id selects a variant, here on base type 4, with damage 15.
			ItemVanillaDefs.netDefaults(item, -44);
			Assert.Equal("Platinum Broadsword", item.name);
			Assert.Equal(4, item.type);
			Assert.Equal(-44, item.netID);
			Assert.Equal(15, item.damage);
			// A positive id gives the plain type. Damage falls back to 0, so none of the variant's
			// stats carry over.
			ItemVanillaDefs.netDefaults(item, 20);
			Assert.Equal(20, item.netID);
			Assert.Equal("Copper Bar", item.name);
			Assert.Equal(0, item.damage);
		}

		[Fact]
		public void ANameInDefsGivesACopyOfItsDefinition()
		{
			// 1970 lies past the 1966 game names, as a mod's type would.
			Defs.items["Test:Blade"] = new Item { name = "Test:Blade", type = 1970, netID = 1970, damage = 42 };
			var item = new Item();
			item.SetDefaults("Test:Blade");
			Assert.Equal("Test:Blade", item.name);
			Assert.Equal(1970, item.type);
			Assert.Equal(42, item.damage);
		}

		[Fact]
		public void AVanillaNameGivesThatType()
		{
			var item = new Item();
			item.SetDefaults("Gold Pickaxe");
			// The second call must clear the first item's pick of 55.
			item.SetDefaults("Copper Bar");
			Assert.Equal(20, item.type);
			Assert.Equal(20, item.netID);
			Assert.Equal("Copper Bar", item.name);
			Assert.Equal(0, item.pick);
		}

		[Fact]
		public void AnUnknownNameGivesTheUnloadedItemUnderThatName()
		{
			var item = new Item();
			item.SetDefaults("NoMod:Thing");
			// The unloaded item's type is Main.itemName.Length, yet the requested name is kept in
			// both name and displayName.
			Assert.Equal(Defs.items["TAPI:Unloaded Item"].type, item.type);
			Assert.Equal("NoMod:Thing", item.name);
			Assert.Equal("NoMod:Thing", item.displayName);
			var blank = new Item();
			// An empty name gives type 0, not the unloaded item.
			blank.SetDefaults("");
			Assert.Equal(0, blank.type);
			Assert.Equal("", blank.name);
		}
	}
}
