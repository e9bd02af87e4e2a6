/*
 * Checks the garage's rules against a save written before the level starts. These include refusals
 * when cash is short, the bought-to-fitted status cycle, browsing wrap-around, the damage lock and
 * repair price, the shop's handling of owned vehicles, and the paint-shop text tab reset. Each
 * test writes the save with Own, may damage a truck with Damage, then calls Start and EnterGarage
 * before sending steps through Do. Steps chain on the screen the previous ones left, so the click
 * order is part of each check. Results are read from the screen and from the saved player and
 * vehicle files.
 */
using System.Linq;
using TruckGame.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TruckGame.Tests
{
    // The garage's rules, branches and error paths that the jobs rest on.
    public class GarageRuleTests : GarageHarness
    {
        [Fact]
        public void PurchasesAreRefusedWhenCashIsShortAndLeaveCashAndPartsUnchanged()
        {
            // 150 cash is below every price tried here. Truck 2 is damaged so that its repair,
            // tried last, is refused as well.
            Own(150, new[] { 0, 2 }, new int[0]);
            Damage(2, 0.37f);
            Start();
            EnterGarage();
            string menu = "Canvas/AttachmentsMenu/";
            // Each row is one attempted purchase that starts where the previous row left the
            // screen. Rows beginning with Close first leave the menu the last row opened. The last
            // row browses to the damaged truck, whose locked attachments menu brings up the Repair
            // offer, and clicks it.
            string[][] refusals =
            {
                new[] { "click Canvas/MenuButtons/Attachments", "click " + menu + "Truck/Exterior/BodyEU/Front", "click " + menu + "EU/Front/Part2", "click " + menu + "EU/Front/Buy" },
                new[] { "click " + menu + "Rims", "click " + menu + "RimsMenu/Rim2", "click " + menu + "RimsMenu/Buy" },
                new[] { "click " + menu + "Truck/Exterior/Lights", "click " + menu + "Truck/Exterior/LightGroups/HeadLights", "click " + menu + "Lights/HeadLights/Colour3", "click " + menu + "Lights/HeadLights/Buy" },
                new[] { "click Canvas/Close", "click Canvas/MenuButtons/Colours", "click Canvas/ColoursMenu/Colour5", "click Canvas/ColoursMenu/Buy" },
                new[] { "click Canvas/Close", "click Canvas/MenuButtons/Parts", "click Canvas/PartsMenu/Truck/Tyres", "click Canvas/PartsMenu/TyresMenu/Tyre2", "click Canvas/PartsMenu/TyresMenu/Buy" },
                new[] { "click Canvas/Close", "click Canvas/MenuButtons/PaintShop", "click Canvas/PaintShopMsg/BuyPaintShop" },
                new[] { "click Canvas/Browse/Next", "click Canvas/MenuButtons/Attachments", "click Canvas/Repair" },
            };
            // Every row must end on the no-cash panel with cash still $150. The row's last step
            // names it in the assert message, and closing the panel readies the screen for the
            // next row.
            foreach (string[] steps in refusals)
            {
                Do(steps);
                Assert.True(Shown("Canvas/NoCash"), steps.Last());
                Assert.Equal("$150", TextOf("Canvas/Cash"));
                Do("click Canvas/NoCash/Close");
            }
            // The paint shop stays locked and the repair is still offered, because nothing was
            // bought.
            Assert.True(Shown("Canvas/MenuButtons/PaintShop/Lock"));
            Assert.True(Shown("Canvas/Repair"));
            Do("click Canvas/Exit", "frames 1");

            // None of the refused purchases reached the saves. Cash, the paint shop flag, the
            // colour and light entries, and the stock statuses [2, 0, 0] are all unchanged.
            PlayerStatus saved = SaveLoadSystem.LoadPlayerStatus();
            Assert.Equal(150, saved.playerCash);
            Assert.False(saved.purchasedPaintShop);
            Assert.False(saved.AllQColoursStatus[0][5]);
            Assert.False(saved.AllLightsColoursStatus[3]);
            VehicleStatus first = File("Truck0");
            Assert.Equal(new[] { 2, 0, 0 }, first.BodyAttachmentsStatus[0].Take(3));
            Assert.Equal(new[] { 2, 0, 0 }, first.RimsAttachmentsStatus.Take(3));
            Assert.Equal(new[] { 2, 0, 0 }, first.VehicleTyresStatus.Take(3));
            // Truck2's damage is still 0.37 because the repair was refused.
            Assert.Equal(0.37f, File("Truck2").OverAllBodyDamage);
        }

        [Fact]
        public void PartStatusesGoFromBoughtToInstalledAndTheOldPartIsDemoted()
        {
            // In the status arrays, 2 marks the fitted part, 1 one bought but not fitted, and 0
            // one not owned. A fresh file has stock part 0 fitted.
            Own(999999999, new[] { 0 }, new int[0]);
            Start();
            EnterGarage();
            string front = "Canvas/AttachmentsMenu/EU/Front/", dash = "Canvas/AttachmentsMenu/Cab/Dashboard/";
            string open = "click Canvas/MenuButtons/Attachments";
            Do(open, "click Canvas/AttachmentsMenu/Truck/Exterior/BodyEU/Front", "click " + front + "Part1");
            // An unowned part offers only Buy, and buying swaps that button for Install.
            Assert.True(Shown(front + "Buy"));
            Assert.False(Shown(front + "Install"));
            Do("click " + front + "Buy");
            Assert.False(Shown(front + "Buy"));
            Assert.True(Shown(front + "Install"));
            // The stock part is fitted: its first open offers neither Buy nor Install.
            Do("click Canvas/AttachmentsMenu/Truck/Inside", "click Canvas/AttachmentsMenu/Truck/Interior/Dashboard");
            Assert.False(Shown(dash + "Buy"));
            Assert.False(Shown(dash + "Install"));
            // Dash1 is bought and installed at once, so stock Dash0 drops from 2 to 1 while Dash1
            // becomes 2.
            Do("click " + dash + "Dash1", "click " + dash + "Buy", "click " + dash + "Install", "click Canvas/Close");
            Assert.Equal(new[] { 2, 1, 0 }, File("Truck0").BodyAttachmentsStatus[0].Take(3));
            Assert.Equal(new[] { 1, 2, 0 }, File("Truck0").InteriorAttachmentsStatus[1].Take(3));

            // Installing the front Part1 bought earlier fits it, turning [2, 1, 0] into [1, 2, 0],
            // and Install hides because the part is now on.
            Do(open, "click Canvas/AttachmentsMenu/Truck/Exterior/BodyEU/Front", "click " + front + "Part1", "click " + front + "Install");
            Assert.False(Shown(front + "Install"));
            Do("click Canvas/Close");
            Assert.Equal(new[] { 1, 2, 0 }, File("Truck0").BodyAttachmentsStatus[0].Take(3));

            // Going back to owned stock parts: the fitted one is demoted, so exactly one part stays fitted.
            Do(open, "click Canvas/AttachmentsMenu/Truck/Exterior/BodyEU/Front", "click " + front + "Part0", "click " + front + "Install",
                "click Canvas/AttachmentsMenu/Truck/Inside", "click Canvas/AttachmentsMenu/Truck/Interior/Dashboard",
                "click " + dash + "Dash0", "click " + dash + "Install", "click Canvas/Close");
            Assert.Equal(new[] { 2, 1, 0 }, File("Truck0").BodyAttachmentsStatus[0].Take(3));
            Assert.Equal(new[] { 2, 1, 0 }, File("Truck0").InteriorAttachmentsStatus[1].Take(3));
            Assert.True(Shown("NN0_4X2/Attachments/Body/Front/Stock"));
            Assert.False(Shown("NN0_4X2/Attachments/Body/Front/Part1"));
            // Only the two purchases are paid: 2,500 for the front part and 600 for Dash1.
            // Reinstalling parts already owned costs nothing.
            Assert.Equal(999999999 - 2500 - 600, Cash());
        }

        [Fact]
        public void BrowsingWrapsAroundBothEndsOfTheOwnedList()
        {
            // Owning trucks 0, 2 and 4 gives a list of three, with NN0_4X2 shown first and UU4_4X2
            // last.
            Own(999999999, new[] { 0, 2, 4 }, new int[0]);
            Start();
            EnterGarage();
            Assert.True(Shown("NN0_4X2"));
            Do("click Canvas/Browse/Previous");
            Assert.True(Shown("UU4_4X2"));
            Assert.False(Shown("NN0_4X2"));
            Do("click Canvas/Browse/Next");
            Assert.True(Shown("NN0_4X2"));
            // Two Nexts from the first truck pass the middle one and reach the last, and one more
            // wraps back to the first.
            Do("click Canvas/Browse/Next", "click Canvas/Browse/Next");
            Assert.True(Shown("UU4_4X2"));
            Do("click Canvas/Browse/Next");
            Assert.True(Shown("NN0_4X2"));
            Assert.False(Shown("UU4_4X2"));
        }

        [Fact]
        public void DamageFromTheThresholdUpLocksMenusAndSetsTheRepairPrice()
        {
            // Damage of 0.049, 0.05 and 0.125 sits on both sides of the lock threshold. The repair
            // prices seen are damage × 10,000: 0.05 gives $500 and 0.125 gives $1,250.
            Own(999999999, new[] { 0, 2, 4 }, new int[0]);
            Damage(0, 0.049f);
            Damage(2, 0.05f);
            Damage(4, 0.125f);
            Start();
            EnterGarage();
            // Below the threshold: the menu opens and the dents are not loaded.
            Do("click Canvas/MenuButtons/Attachments");
            Assert.True(Shown("Canvas/AttachmentsMenu"));
            Assert.False(Shown("Canvas/Repair"));
            // Damage wrote vertex v as (v, 0.5, −v), so vertex 3 is (3, 0.5, −3). It shows up in
            // the shell mesh only when the dents are loaded.
            Assert.NotEqual(new Vector3(3, 0.5f, -3), Get<MeshFilter>("NN0_4X2/Paints/Shell").sharedMesh.vertices[3]);
            Do("click Canvas/Close", "click Canvas/Browse/Next", "click Canvas/MenuButtons/Attachments");
            Assert.False(Shown("Canvas/AttachmentsMenu"));
            Assert.Equal("$500", TextOf("Canvas/Repair/Cost"));
            Assert.Equal(new Vector3(3, 0.5f, -3), Get<MeshFilter>("NN2_8X4/Paints/Shell").sharedMesh.vertices[3]);
            // The tyres menu is not locked by damage.
            Do("click Canvas/MenuButtons/Parts");
            Assert.True(Shown("Canvas/PartsMenu"));
            Do("click Canvas/Close", "click Canvas/Browse/Previous", "click Canvas/MenuButtons/Colours");
            Assert.True(Shown("UU4_4X2"));
            Assert.False(Shown("Canvas/ColoursMenu"));
            Assert.Equal("$1,250", TextOf("Canvas/Repair/Cost"));
            // No trailer is owned: the empty list shows no repair button.
            Do("click Canvas/VehicleTabs/Trailers");
            Assert.True(Shown("Canvas/NoVehicle"));
            Assert.False(Shown("Canvas/Repair"));
        }

        [Fact]
        public void ShopSkipsOwnedVehiclesAndAListAllOwnedShowsTheOwnedLabel()
        {
            // Owns trucks 0, 3, 5 and 8 and trailer 0. Trucks 3, 5 and 8 are the used trucks that
            // must be skipped below.
            Own(999999999, new[] { 0, 3, 5, 8 }, new[] { 0 });
            Start();
            EnterGarage();
            Do("click Canvas/MenuButtons/Shop");
            // Every vehicle of these lists is owned: Next and Previous stay on it with the owned label.
            foreach (string step in new[] { "click Canvas/Browse/Next", "click Canvas/Browse/Previous", "click Canvas/Shop/Trailers", "click Canvas/Browse/Next" })
            {
                Do(step);
                Assert.True(Shown("Canvas/Shop/Owned"), step);
                Assert.False(Shown("Canvas/Shop/BuyItems"), step);
            }
            Assert.True(Shown("TR0_EU"));
            // Switches to the used-trucks list, where some trucks are still for sale.
            Do("click Canvas/Shop/Trucks", "click Canvas/Shop/TruckLists/UsedTrucks");
            string[] owned = { "UU3_4X2", "UU5_4X2", "UU8_6X4" };
            // Twelve Nexts through the used list never land on an owned truck, and every truck
            // shown offers BuyItems.
            for (int i = 0; i < 12; i++)
            {
                Do("click Canvas/Browse/Next");
                // Single requires exactly one truck to be active, so it fails if none or several
                // are shown.
                GameObject shown = VehicleKit.TruckNames.Select(n => Find(n)).Single(t => t.activeSelf);
                Assert.DoesNotContain(shown.name, owned);
                Assert.True(Shown("Canvas/Shop/BuyItems"));
            }
        }

        [Fact]
        public void TextTabResetHidesThePreviewAndResetsTheFontStyle()
        {
            Own(999999999, new[] { 0 }, new int[0], paintShop: true);
            Start();
            EnterGarage();
            string tab = "Canvas/PaintShop/TextTab/";
            // Types HELLO and picks Font1 and the italic style. The italic button's outline marks
            // it as selected.
            Do("click Canvas/MenuButtons/PaintShop", "click Canvas/PaintShop/Tabs/Text", "type " + tab + "Input HELLO",
                "click " + tab + "Font1", "click " + tab + "Italic");
            Assert.True(Shown(tab + "Preview"));
            Assert.Equal("HELLO", TextOf(tab + "Preview"));
            Assert.True(Get<Outline>(tab + "Italic").enabled);
            // Rotate clears the text tab: the preview and the text brush hide, and the italic
            // outline goes off.
            Do("click Canvas/PaintShop/Rotate");
            Assert.False(Shown(tab + "Preview"));
            Assert.False(Shown("Brushes/TextBrush"));
            Assert.False(Get<Outline>(tab + "Italic").enabled);
            // The style index has no mark on screen of its own, so it is read from the tab.
            Assert.Equal(0, SceneKit.Get<int>(Get<TextPaintWorks>("Canvas/PaintShop/TextTab"), "CurrFontStyleIndex"));
        }
    }
}
