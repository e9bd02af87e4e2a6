/*
 * Sets up garage saves and runs the garage screens end to end: browsing owned vehicles, the shop,
 * attachments, tyres, quick colours, the paint shop, damage and repair, and exit back to Level1.
 * GarageHarness writes the player save and one vehicle file per owned vehicle before Start. So Own
 * must come before Damage or any File edit, and Start before EnterGarage. Several tests change
 * something, call Reenter so the garage reads the save again, and then check both the scene and
 * the saved files. Most start with 999,999,999 so cash is never short, and their cash checks
 * subtract the prices paid.
 */
using System.Linq;
using TruckGame.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TruckGame.Tests
{
    // Garage helpers: a save set up before Start(), the way into the garage, and short reads of the screen.
    public abstract class GarageHarness : Harness
    {
        /// <summary>
        /// The button colour that marks a fitted part or a switched-on choice in these checks.
        /// </summary>
        protected static readonly Color32 Green = new Color32(45, 255, 0, 255);

        // A save owning the given trucks and trailers, each with a fresh vehicle file.
        protected static PlayerStatus Own(int cash, int[] trucks, int[] trailers, bool paintShop = false)
        {
            PlayerStatus status = new PlayerStatus();
            status.playerCash = cash;
            status.purchasedPaintShop = paintShop;
            foreach (int i in trucks)
            {
                // A 1 in TrucksStatus marks truck i as owned. Its vehicle file is saved from the
                // object VehicleKit returns, so later File reads and Damage have a file to load.
                status.TrucksStatus[i] = 1;
                SaveLoadSystem.SaveVehicleStatus(VehicleKit.Truck(i).transform);
            }
            foreach (int i in trailers)
            {
                status.TrailersStatus[i] = 1;
                SaveLoadSystem.SaveVehicleStatus(VehicleKit.Trailer(i).transform);
            }
            // The player save is written after all vehicle files.
            SaveLoadSystem.SavePlayerStatus(status);
            return status;
        }

        // A truck file with a dented 8-vertex shell and six broken lights.
        protected static void Damage(int truck, float damage)
        {
            // Loads the file Own wrote, so Own must already have run for this truck. Each call
            // replaces the damage, mesh data and light states.
            VehicleStatus file = SaveLoadSystem.LoadVehicleStatus("Truck" + truck);
            file.OverAllBodyDamage = damage;
            // One mesh of 8 vertices with vertex v at (v, 0.5, −v), so a test can tell from one
            // vertex whether the dents were applied.
            file.MeshesArray = new[] { Enumerable.Range(0, 8).Select(v => new float[] { v, 0.5f, -v }).ToArray() };
            // A new bool array is all false, so all six lights read as broken.
            file.LightsStatus = new bool[6];
            SaveLoadSystem.SaveVehicleStatus(file);
        }

        /// <summary>
        /// Opens pause, picks Garage and runs one frame so the garage is up before the next step.
        /// </summary>
        protected void EnterGarage() => Do("click Canvas/PauseButton", "click Canvas/Pause/Garage", "frames 1");

        // Closes the open menu, goes back to Level1 and comes in again, so the garage reads the save afresh.
        protected void Reenter()
        {
            Do("click Canvas/Close", "click Canvas/Exit", "frames 1");
            EnterGarage();
        }

        protected static bool Shown(string path) => Find(path).activeSelf;
        protected static string TextOf(string path) => Get<Text>(path).text;
        /// <summary>
        /// targetGraphic.color is a Color. The conversion to Color32 rounds each channel to 0–255,
        /// so the buttons compare exactly against Green.
        /// </summary>
        protected static Color32 Colour(string path) => Get<Button>(path).targetGraphic.color;
        protected static Color32 Paint(string vehicle) => Get<Renderer>(vehicle + "/Paints/Shell").sharedMaterial.color;
        protected static VehicleStatus File(string name) => SaveLoadSystem.LoadVehicleStatus(name);
        protected static int Cash() => SaveLoadSystem.LoadPlayerStatus().playerCash;
    }

    public class GarageTests : GarageHarness
    {
        [Fact]
        public void GarageStartRestoresOwnedVehiclesAndBrowsesThem()
        {
            // Owns trucks 0 and 2 and trailer 1. Truck2's file is edited to fit rim 2 and a custom
            // colour before Start reads it.
            Own(999999999, new[] { 0, 2 }, new[] { 1 });
            VehicleStatus second = File("Truck2");
            // Rim statuses become [1, _, 2]: rim 0 is kept as owned and rim 2 is fitted.
            second.RimsAttachmentsStatus[0] = 1;
            second.RimsAttachmentsStatus[2] = 2;
            second.CurrNormalColour = new byte[] { 10, 20, 30, 255 };
            SaveLoadSystem.SaveVehicleStatus(second);
            Start();
            EnterGarage();

            // At entry only the first owned truck is shown, and the menus are usable because a
            // vehicle is owned.
            Assert.True(Shown("NN0_4X2"));
            Assert.False(Shown("NN2_8X4"));
            Assert.False(Shown("Canvas/NoVehicle"));
            Assert.True(Get<Button>("Canvas/MenuButtons/Parts").interactable);
            Do("click Canvas/Browse/Next");
            Assert.False(Shown("NN0_4X2"));
            Assert.True(Shown("NN2_8X4"));
            Assert.True(Shown("NN2_8X4/Attachments/Wheel0/Rim2"));
            Assert.False(Shown("NN2_8X4/Attachments/Wheel0/Rim0"));
            Assert.Equal(new Color32(10, 20, 30, 255), Paint("NN2_8X4"));

            // The camera's distance to the turntable is the zoom. It is 20 on the trailers tab, 12
            // after a swipe back on trucks, and 10 after a pinch of 100.
            Transform camera = Find("Camera").transform, turntable = Find("Turntable").transform;
            Assert.True(Shown("Canvas/PartsMenu/Truck"));
            // The trailers tab shows TR1_US and swaps the parts menu from its truck panel to its
            // trailer panel.
            Do("click Canvas/VehicleTabs/Trailers", "frames 1");
            Assert.False(Shown("NN2_8X4"));
            Assert.True(Shown("TR1_US"));
            Assert.True(Shown("Canvas/PartsMenu/Trailer"));
            Assert.False(Shown("Canvas/PartsMenu/Truck"));
            Assert.Equal(20f, Vector3.Distance(camera.position, turntable.position), 3);

            Do("click Canvas/VehicleTabs/Trucks", "frames 1");
            Assert.True(Shown("NN0_4X2"));
            Assert.False(Shown("TR1_US"));
            Assert.True(Shown("Canvas/PartsMenu/Truck"));
            Assert.False(Shown("Canvas/PartsMenu/Trailer"));
            Vector3 before = camera.position;
            Do("swipe 100 0");
            Assert.NotEqual(before, camera.position);
            Assert.Equal(12f, Vector3.Distance(camera.position, turntable.position), 3);
            Do("pinch 100");
            Assert.Equal(10f, Vector3.Distance(camera.position, turntable.position), 3);
        }

        [Fact]
        public void ShopListsBuysATruckAndATrailerAndRefusesWhenCashIsShort()
        {
            // With 100,000 cash and nothing owned, the garage opens on the NoVehicle message with
            // menus disabled and browsing hidden.
            Own(100000, new int[0], new int[0]);
            Start();
            EnterGarage();
            Assert.Equal("You own no vehicle of this kind: buy one in the shop.", TextOf("Canvas/NoVehicle"));
            Assert.True(Shown("Canvas/NoVehicle"));
            Assert.False(Get<Button>("Canvas/MenuButtons/Attachments").interactable);
            Assert.False(Shown("Canvas/Browse"));

            // The shop opens on NN0_4X2 at $60,000. Buying it leaves $40,000 and swaps BuyItems
            // for the owned label.
            Do("click Canvas/MenuButtons/Shop");
            Assert.True(Shown("NN0_4X2"));
            Assert.Equal("Euro NN0_4X2\n400HP\nGearBox1\nTurbo1", TextOf("Canvas/Shop/BuyItems/Info"));
            Assert.Equal("$60,000", TextOf("Canvas/Shop/BuyItems/Price"));
            Do("click Canvas/Shop/BuyItems/Buy");
            Assert.True(Shown("Canvas/Shop/Owned"));
            Assert.False(Shown("Canvas/Shop/BuyItems"));
            Assert.Equal("$40,000", TextOf("Canvas/Cash"));

            // $120,000 is more than the $40,000 left, so NoCash shows, cash stays the same, and
            // the offer stays up.
            Do("click Canvas/Shop/TruckLists/New/6X4");
            Assert.True(Shown("NN1_6X4"));
            Assert.False(Shown("NN0_4X2"));
            Assert.Equal("$120,000", TextOf("Canvas/Shop/BuyItems/Price"));
            Do("click Canvas/Shop/BuyItems/Buy");
            Assert.True(Shown("Canvas/NoCash"));
            Assert.Equal("$40,000", TextOf("Canvas/Cash"));
            Assert.True(Shown("Canvas/Shop/BuyItems"));
            Do("click Canvas/NoCash/Close");
            Assert.False(Shown("Canvas/NoCash"));

            Do("click Canvas/Shop/TruckLists/UsedTrucks");
            GameObject used = VehicleKit.TruckNames.Select(n => Find(n)).Single(t => t.activeSelf);
            Assert.StartsWith("UU", used.name);
            // The price text is the shown truck's VehiclePrice with "n0" digit grouping, e.g.
            // 60000 shown as 60,000.
            Assert.Equal("$" + used.GetComponent<VehicleProfiles>().VehiclePrice.ToString("n0"), TextOf("Canvas/Shop/BuyItems/Price"));

            Do("click Canvas/Shop/Trailers");
            Assert.True(Shown("TR0_EU"));
            Assert.Equal("$20,000", TextOf("Canvas/Shop/BuyItems/Price"));
            // The EU trailer is bought for $20,000, leaving $20,000. The US trailer at $25,000 is
            // then only browsed.
            Do("click Canvas/Shop/BuyItems/Buy");
            Assert.Equal("$20,000", TextOf("Canvas/Cash"));
            Do("click Canvas/Shop/TrailerLists/US");
            Assert.True(Shown("TR1_US"));
            Assert.Equal("$25,000", TextOf("Canvas/Shop/BuyItems/Price"));

            // Closing the shop brings back the garage with the bought truck and usable menus. The
            // trailers tab holds the bought trailer.
            Do("click Canvas/Close");
            Assert.False(Shown("Canvas/NoVehicle"));
            Assert.True(Get<Button>("Canvas/MenuButtons/Attachments").interactable);
            Assert.True(Shown("NN0_4X2"));
            Do("click Canvas/VehicleTabs/Trailers");
            Assert.True(Shown("TR0_EU"));

            PlayerStatus saved = SaveLoadSystem.LoadPlayerStatus();
            Assert.Equal(20000, saved.playerCash);
            // Only index 0 of each list is owned. The refused NN1 purchase was not recorded.
            Assert.Equal(new[] { 1, 0 }, saved.TrucksStatus.Take(2));
            Assert.Equal(new[] { 1, 0 }, saved.TrailersStatus.Take(2));
            // A fresh entry from Level1 still shows the bought truck, so the purchase survived
            // leaving the garage.
            Do("click Canvas/Exit", "frames 1");
            EnterGarage();
            Assert.True(Shown("NN0_4X2"));
            Assert.False(Shown("Canvas/NoVehicle"));
        }
        [Fact]
        public void AttachmentsBoughtAndInstalledAreSavedAndShownAfterAReload()
        {
            Own(999999999, new[] { 0 }, new int[0]);
            Start();
            EnterGarage();
            string menu = "Canvas/AttachmentsMenu/", truck = menu + "Truck/";
            Do("click Canvas/MenuButtons/Attachments", "click " + truck + "Exterior/BodyEU/Front", "click " + menu + "EU/Front/Part1");
            Assert.Equal("$2,500", TextOf(menu + "EU/Front/Price"));
            // The front part is bought, installed and painted black. After the reload, its
            // renderer's material name shows the black variant.
            Do("click " + menu + "EU/Front/Buy", "click " + menu + "EU/Front/Install", "click " + menu + "EU/Front/Colours/Black",
                "click " + truck + "Exterior/BodyEU/Sides");
            Do("click " + menu + "Rims", "click " + menu + "RimsMenu/Rim1", "click " + menu + "RimsMenu/Buy",
                "click " + menu + "RimsMenu/Install", "click " + menu + "RimsMenu/Colours/Colour3");
            Do("click " + truck + "Inside", "click " + truck + "Interior/SteeringWheel", "click " + menu + "Cab/SteeringWheel/Wheel2",
                "click " + menu + "Cab/SteeringWheel/Buy", "click " + menu + "Cab/SteeringWheel/Install", "click " + menu + "Cab/SteeringWheel/Colours/Colour1");
            Do("click " + truck + "Interior/Dashboard", "click " + menu + "Cab/Dashboard/Dash1", "click " + menu + "Cab/Dashboard/Buy", "click " + menu + "Cab/Dashboard/Install");
            Do("click " + truck + "Outside", "click " + truck + "Exterior/Lights", "click " + truck + "Exterior/LightGroups/HeadLights",
                "click " + menu + "Lights/HeadLights/Colour3");
            Assert.Equal("$200", TextOf(menu + "Lights/HeadLights/Buy/Price"));
            Do("click " + menu + "Lights/HeadLights/Buy", "click " + menu + "Lights/HeadLights/Install");
            // Sides, seen on the first visit, bought on the second.
            Do("click Canvas/Close", "click Canvas/MenuButtons/Attachments", "click " + truck + "Exterior/BodyEU/Sides",
                "click " + menu + "EU/Sides/Part2", "click " + menu + "EU/Sides/Buy", "click " + menu + "EU/Sides/Install");
            Reenter();

            string body = "NN0_4X2/Attachments/Body/";
            Assert.True(Shown(body + "Front/Part1/Lamp"));
            Assert.False(Shown(body + "Front/Stock"));
            Assert.Equal("EUFrontBlack1", Get<Renderer>(body + "Front/Part1").sharedMaterial.name);
            Assert.True(Shown(body + "Sides/Part2"));
            Assert.False(Shown(body + "Sides/Stock"));
            Assert.True(Shown("NN0_4X2/Attachments/Wheel0/Rim1"));
            Assert.False(Shown("NN0_4X2/Attachments/Wheel0/Rim0"));
            Assert.True(Shown("NN0_4X2/Attachments/Interior/SteeringWheel2"));
            Assert.False(Shown("NN0_4X2/Attachments/Interior/SteeringWheel0"));
            VehicleStatus file = File("Truck0");
            // Body row 0 is the front and row 1 the sides. Each shows its new part fitted (2) and
            // stock part 0 kept as owned (1).
            Assert.Equal(new[] { 1, 2, 0 }, file.BodyAttachmentsStatus[0].Take(3));
            Assert.Equal(new[] { 1, 0, 2 }, file.BodyAttachmentsStatus[1].Take(3));
            Assert.Equal(new[] { 1, 2, 0 }, file.RimsAttachmentsStatus.Take(3));
            Assert.Equal(new[] { 1, 0, 2 }, file.InteriorAttachmentsStatus[0].Take(3));
            Assert.Equal(new[] { 1, 2, 0 }, file.InteriorAttachmentsStatus[1].Take(3));
            // ExteriorLightsStatus[0] holds 3, the headlight colour picked and installed above.
            Assert.Equal(3, file.ExteriorLightsStatus[0]);
            // Six purchases are deducted: the front part at $2,500 and the headlight colour at
            // $200, both shown above, plus the rims, steering wheel, dashboard and sides.
            Assert.Equal(999999999 - 2500 - 1200 - 1200 - 600 - 200 - 4000, Cash());

            // On reopening, the fitted part is green and its colour marked, and neither Buy nor
            // Install is offered.
            Do("click Canvas/MenuButtons/Attachments", "click " + truck + "Exterior/BodyEU/Front");
            Assert.Equal(Green, Colour(menu + "EU/Front/Part1"));
            Assert.True(Get<Outline>(menu + "EU/Front/Colours/Black").enabled);
            Assert.False(Shown(menu + "EU/Front/Buy"));
            Assert.False(Shown(menu + "EU/Front/Install"));
            Do("click " + truck + "Exterior/Lights");
            Assert.True(Shown(truck + "Exterior/LightGroups/FrontLamps"));
            Do("click " + truck + "Exterior/LightGroups/HeadLights");
            Assert.True(Get<Outline>(menu + "Lights/HeadLights/Colour3").enabled);
        }
        [Fact]
        public void TyresBoughtForTheShownTruckAreInstalledAndSavedInItsOwnFile()
        {
            Own(999999999, new[] { 0, 2 }, new int[0]);
            Start();
            EnterGarage();
            // Menu 1 on the first truck leaves its file as the manager's; menu 0 must take the shown truck's.
            Do("click Canvas/MenuButtons/Colours", "click Canvas/Close", "click Canvas/Browse/Next");
            Assert.True(Shown("NN2_8X4"));
            string tyres = "Canvas/PartsMenu/TyresMenu/";
            Do("click Canvas/MenuButtons/Parts", "click Canvas/PartsMenu/Truck/Tyres", "click " + tyres + "Tyre2");
            // The tyres menu shows its price without a $ sign.
            Assert.Equal("1,100", TextOf(tyres + "Price"));
            // Here Buy and Install are enabled and disabled rather than hidden. After Install,
            // Install turns off.
            Assert.True(Get<Button>(tyres + "Buy").enabled);
            Do("click " + tyres + "Buy");
            Assert.True(Get<Button>(tyres + "Install").enabled);
            Do("click " + tyres + "Install");
            Assert.False(Get<Button>(tyres + "Install").enabled);
            // The fitted tyre shows in the wheel's material texture name.
            Assert.Equal("Tyres2", Get<Renderer>("NN2_8X4/Attachments/Wheel0/Tyre").sharedMaterial.mainTexture.name);
            Reenter();

            // Only Truck2's file changes, to tyres [1, 0, 2]. Truck0 keeps stock [2, 0, 0], and
            // 1,100 is deducted once.
            Assert.Equal(new[] { 1, 0, 2 }, File("Truck2").VehicleTyresStatus.Take(3));
            Assert.Equal(new[] { 2, 0, 0 }, File("Truck0").VehicleTyresStatus.Take(3));
            Assert.Equal(999999999 - 1100, Cash());
            Do("click Canvas/Browse/Next");
            Assert.Equal("Tyres2", Get<Renderer>("NN2_8X4/Attachments/Wheel0/Tyre").sharedMaterial.mainTexture.name);
            // On a later visit with Tyre2 fitted, no price is shown and both buttons are off.
            Do("click Canvas/MenuButtons/Parts", "click Canvas/PartsMenu/Truck/Tyres");
            Assert.False(Shown(tyres + "Price"));
            Assert.False(Get<Button>(tyres + "Buy").enabled);
            Assert.False(Get<Button>(tyres + "Install").enabled);
            Assert.Equal("Tyres2", Get<Renderer>("NN2_8X4/Attachments/Wheel0/Tyre").sharedMaterial.mainTexture.name);
        }

        [Fact]
        public void QuickColourBoughtAndInstalledIsRestoredOnReload()
        {
            Own(999999999, new[] { 0 }, new int[0]);
            Start();
            EnterGarage();
            // Picks Colour7 in the Matte set. Its outline marks the choice, priced at $500.
            Do("click Canvas/MenuButtons/Colours", "click Canvas/ColoursMenu/Matte", "click Canvas/ColoursMenu/Colour7");
            Assert.True(Get<Outline>("Canvas/ColoursMenu/Colour7").enabled);
            Assert.Equal("$500", TextOf("Canvas/ColoursMenu/Buy/Price"));
            Do("click Canvas/ColoursMenu/Buy");
            // 999,999,999 − 500 = 999,999,499, shown at once after Buy.
            Assert.Equal("$999,999,499", TextOf("Canvas/Cash"));
            Do("click Canvas/ColoursMenu/Install");
            Assert.False(Shown("Canvas/ColoursMenu/Install"));
            Reenter();

            // After the reload the shell carries the colour, in a material whose name starts with
            // QColNN0_4X2.
            Assert.Equal(new Color32(115, 167, 33, 255), Paint("NN0_4X2"));
            Assert.StartsWith("QColNN0_4X2", Get<Renderer>("NN0_4X2/Paints/Shell").sharedMaterial.name);
            Assert.Equal(999999499, Cash());
            // AllQColoursStatus[1][7] records Colour7 as bought in the Matte set picked above.
            Assert.True(SaveLoadSystem.LoadPlayerStatus().AllQColoursStatus[1][7]);
        }

        [Fact]
        public void PaintShopIsBoughtAndASavedSkinOfStrokesAndADecalIsShownAfterAReload()
        {
            Own(999999999, new[] { 0 }, new int[0]);
            Start();
            EnterGarage();
            Assert.True(Shown("Canvas/MenuButtons/PaintShop/Lock"));
            Do("click Canvas/MenuButtons/PaintShop");
            Assert.True(Shown("Canvas/PaintShopMsg"));
            Assert.False(Shown("Canvas/PaintShop"));
            // Buying the paint shop costs 50,000, giving 999,999,999 − 50,000 = 999,949,999, and
            // purchasedPaintShop is saved at once.
            Do("click Canvas/PaintShopMsg/BuyPaintShop");
            Assert.False(Shown("Canvas/MenuButtons/PaintShop/Lock"));
            Assert.False(Shown("Canvas/PaintShopMsg"));
            Assert.Equal("$999,949,999", TextOf("Canvas/Cash"));
            Assert.True(SaveLoadSystem.LoadPlayerStatus().purchasedPaintShop);

            // Half-opacity colour strokes at three places (screen 1000 x 1000 over the 256 x 256 skin), a narrower
            // pattern stroke over the start of the third.
            string colour = "Canvas/PaintShop/ColourTab/", pattern = "Canvas/PaintShop/PatternTab/";
            // A screen point maps to the skin at 256/1000, e.g. 800 becomes 204.8. Pixel (28, 230)
            // lies under the pattern stroke at the third stroke's start, and (60, 230) lies beyond
            // it on the colour stroke.
            Do("click Canvas/MenuButtons/PaintShop", "click " + colour + "Colour3", "slide " + colour + "Adjust/Opacity 0.5",
                "swipe 100 0 100 100", "swipe 0 100 800 700", "swipe 100 0 100 900", "click Canvas/PaintShop/Tabs/Pattern",
                "click " + pattern + "Pattern2", "slide " + pattern + "Adjust/Radius 0.05", "swipe 20 0 100 900");
            Do("click Canvas/PaintShop/Tabs/Decal", "click Canvas/PaintShop/DecalTab/Decal1");
            // While a brush is up the camera stays still; the rotate button frees it again.
            Transform camera = Find("Camera").transform;
            Vector3 before = camera.position;
            Do("swipe 100 0", "pinch 100");
            Assert.Equal(before, camera.position);
            Do("click Canvas/PaintShop/DecalTab/Colour3", "slide Canvas/PaintShop/DecalTab/Radius 0.3", "click Canvas/PaintShop/DecalTab/Apply",
                "click Canvas/PaintShop/Save");
            Assert.True(Shown("Canvas/PaintShop/Saved"));
            Assert.Equal("Skin saved", TextOf("Canvas/PaintShop/Saved"));
            Do("click Canvas/PaintShop/Rotate", "swipe 100 0");
            Assert.NotEqual(before, camera.position);
            Reenter();

            Material skin = Get<Renderer>("NN0_4X2/Paints/Shell").sharedMaterial;
            Assert.StartsWith("SkinNN0_4X2", skin.name);
            Texture2D picture = (Texture2D)skin.mainTexture;
            Assert.Equal(256, picture.width);
            // The decal in Colour3 covers the centre pixel at full strength with (159, 35, 197).
            Assert.Equal(new Color32(159, 35, 197, 255), (Color32)picture.GetPixel(128, 128));
            // Both corners stay white because no stroke or decal reaches them.
            Assert.Equal(new Color32(255, 255, 255, 255), (Color32)picture.GetPixel(0, 0));
            Assert.Equal(new Color32(255, 255, 255, 255), (Color32)picture.GetPixel(255, 255));
            // Half opacity over white gives each channel 255 − (255 − c) / 2. For Colour3 (159,
            // 35, 197) that is (207, 145, 226).
            Color32 stroke = new Color32(207, 145, 226, 255);
            Assert.Equal(stroke, (Color32)picture.GetPixel(30, 20));
            Assert.Equal(stroke, (Color32)picture.GetPixel(220, 190));
            Assert.Equal(stroke, (Color32)picture.GetPixel(60, 230));
            Assert.Equal(new Color32(255, 255, 255, 255), (Color32)picture.GetPixel(28, 230));
            // Truck0's ActiveVehicleMaterial is 1 once the skin is saved.
            Assert.Equal(1, File("Truck0").ActiveVehicleMaterial);
            Do("click Canvas/Exit", "frames 2");
            // In Level1 the truck shows the same stroke pixel, so the saved skin goes with it.
            Assert.Equal(stroke, (Color32)((Texture2D)Get<Renderer>("NN0_4X2/Paints/Shell").sharedMaterial.mainTexture).GetPixel(220, 190));
        }

        [Fact]
        public void ADamagedBodyLocksMenusOneToThreeUntilItIsRepairedWithCash()
        {
            // Truck2 is damaged to 0.37, so repair costs $3,700 (0.37 × 10,000). The paint shop is
            // bought so that only the damage keeps it closed.
            Own(999999999, new[] { 0, 2 }, new int[0], paintShop: true);
            Damage(2, 0.37f);
            Start();
            EnterGarage();
            Assert.False(Shown("Canvas/Repair"));
            Do("click Canvas/Browse/Next");
            // The lights Damage wrote as broken keep the left headlight hidden until the repair.
            Assert.False(Shown("NN2_8X4/Attachments/Lights/HeadLights/Left"));
            foreach (string refused in new[] { "Attachments", "Colours", "PaintShop" })
            {
                Do("click Canvas/MenuButtons/" + refused);
                // Each of the three menus is refused on the damaged truck.
                Assert.False(Shown("Canvas/" + (refused == "Attachments" ? "AttachmentsMenu" : refused == "Colours" ? "ColoursMenu" : "PaintShop")));
                // The damaged truck stays on screen with its repair price.
                Assert.True(Shown("NN2_8X4"));
                Assert.False(Shown("NN0_4X2"));
                Assert.True(Shown("Canvas/Repair"));
                Assert.Equal("$3,700", TextOf("Canvas/Repair/Cost"));
            }
            Do("click Canvas/Repair");
            Assert.False(Shown("Canvas/Repair"));
            // 999,999,999 − 3,700 = 999,996,299.
            Assert.Equal("$999,996,299", TextOf("Canvas/Cash"));
            Assert.True(Shown("NN2_8X4/Attachments/Lights/HeadLights/Left"));
            VehicleStatus repaired = File("Truck2");
            Assert.Equal(0f, repaired.OverAllBodyDamage);
            // Repair resets Truck2's damage to 0 and sets all six lights working.
            Assert.All(repaired.LightsStatus, Assert.True);
            Assert.Equal(0f, File("Truck0").OverAllBodyDamage);
            // Truck0 was never damaged, so it has no damage and no mesh data.
            Assert.Null(File("Truck0").MeshesArray);
            Assert.Equal(999996299, Cash());
            // Once repaired, the attachments menu opens on the same truck.
            Do("click Canvas/MenuButtons/Attachments");
            Assert.True(Shown("Canvas/AttachmentsMenu"));
            Assert.True(Shown("NN2_8X4"));
        }

        [Fact]
        public void ExitTakesTheChangesToLevel1AndTheAddCashPanelOpens()
        {
            Own(999999999, new[] { 0 }, new int[0]);
            Start();
            EnterGarage();
            // Add Cash opens its panel, and the panel's Close hides it.
            Do("click Canvas/AddCash");
            Assert.True(Shown("Canvas/AddCashPanel"));
            Do("click Canvas/AddCashPanel/Close");
            Assert.False(Shown("Canvas/AddCashPanel"));

            Do("click Canvas/MenuButtons/Colours", "click Canvas/ColoursMenu/Matte", "click Canvas/ColoursMenu/Colour7",
                "click Canvas/ColoursMenu/Buy", "click Canvas/ColoursMenu/Install", "click Canvas/Exit", "frames 1");
            // Exit goes to Level1. The matte colour is in Truck0's file as bytes, and cash is down
            // by the 500 paid.
            Assert.Equal("Level1", Do("scene"));
            Assert.Equal(new byte[] { 115, 167, 33, 255 }, File("Truck0").CurrNormalColour);
            Assert.Equal(999999499, Cash());
        }
        [Fact]
        public void PaintShopGalleryAppliesThePickedImageAndACancelledPickLeavesTheSlotEmpty()
        {
            Own(999999999, new[] { 0 }, new int[0], paintShop: true);
            // A 4 × 4 all-blue PNG is written into the data folder for the picker to return.
            Texture2D blue = new Texture2D(4, 4);
            blue.SetPixels32(Enumerable.Repeat(new Color32(0, 0, 255, 255), 16).ToArray());
            string image = System.IO.Path.Combine(DataFolder, "blue.png");
            System.IO.File.WriteAllBytes(image, blue.EncodeToPNG());
            Start();
            EnterGarage();
            string tab = "Canvas/PaintShop/GalleryTab/";
            // With no image set, the two clicks on the empty slot bring up no brush.
            Do("click Canvas/MenuButtons/PaintShop", "click Canvas/PaintShop/Tabs/Gallery", "click " + tab + "Image0", "click " + tab + "Image0");
            Assert.False(Shown("Brushes/GalleryBrush"));

            // The environment variable names the file that the picker returns.
            System.Environment.SetEnvironmentVariable("TRUCKGAME_GALLERY_IMAGE", image);
            // The first click fills the slot with the 4-pixel-wide image, and a click on the
            // filled slot raises the gallery brush.
            Do("click " + tab + "Image0");
            Assert.Equal(4, Get<Image>(tab + "Image0").material.mainTexture.width);
            Do("click " + tab + "Image0");
            Assert.True(Shown("Brushes/GalleryBrush"));
            Do("slide " + tab + "Radius 0.2", "click " + tab + "Apply", "click Canvas/PaintShop/Save");
            Reenter();

            Texture2D skin = (Texture2D)Get<Renderer>("NN0_4X2/Paints/Shell").sharedMaterial.mainTexture;
            // Applied at radius 0.2 and saved, the image covers the centre pixel but not the
            // corner.
            Assert.Equal(new Color32(0, 0, 255, 255), (Color32)skin.GetPixel(128, 128));
            Assert.Equal(new Color32(255, 255, 255, 255), (Color32)skin.GetPixel(0, 0));
        }

        [Fact]
        public void AttachmentMenusOnAnotherTruckStartFromItsOwnFittedPartsAndButtons()
        {
            Own(999999999, new[] { 0, 1, 2 }, new int[0]);
            VehicleStatus first = File("Truck0");
            // Before Start, Truck0's file fits side part 2, rim 2 and steering wheel 2, each as
            // [1, 0, 2].
            first.BodyAttachmentsStatus[1][0] = 1;
            first.BodyAttachmentsStatus[1][2] = 2;
            first.RimsAttachmentsStatus[0] = 1;
            first.RimsAttachmentsStatus[2] = 2;
            first.InteriorAttachmentsStatus[0][0] = 1;
            first.InteriorAttachmentsStatus[0][2] = 2;
            SaveLoadSystem.SaveVehicleStatus(first);
            Start();
            EnterGarage();
            string menu = "Canvas/AttachmentsMenu/", wheel = menu + "Cab/SteeringWheel/";
            Do("click Canvas/MenuButtons/Attachments", "click " + menu + "Rims");
            // On Truck0 its own fitted rim and steering wheel are green.
            Assert.Equal(Green, Colour(menu + "RimsMenu/Rim2"));
            Do("click " + menu + "Truck/Inside", "click " + menu + "Truck/Interior/SteeringWheel");
            Assert.Equal(Green, Colour(wheel + "Wheel2"));
            // The USA truck shows its own body buttons only, then the second EU truck its own fitted side.
            Do("click Canvas/Close", "click Canvas/Browse/Next", "click Canvas/MenuButtons/Attachments");
            Assert.True(Shown(menu + "Truck/Exterior/BodyUSA"));
            Assert.False(Shown(menu + "Truck/Exterior/BodyEU"));
            Do("click Canvas/Close", "click Canvas/Browse/Next", "click Canvas/Browse/Next", "click Canvas/MenuButtons/Attachments",
                "click " + menu + "Truck/Outside", "click " + menu + "Truck/Exterior/BodyEU/Sides");
            Assert.False(Shown(menu + "Truck/Exterior/BodyUSA"));
            // The second EU truck shows its stock side part 0 as fitted, not Truck0's part 2.
            Assert.Equal(Green, Colour(menu + "EU/Sides/Part0"));
            Assert.NotEqual(Green, Colour(menu + "EU/Sides/Part2"));
            Do("click " + menu + "Rims");

            Assert.Equal(Green, Colour(menu + "RimsMenu/Rim0"));
            // Read now, checked last: the first truck's fitted rim must not stay highlighted here.
            Color32 firstTrucksRim = Colour(menu + "RimsMenu/Rim2");
            // Rim1 is bought and installed on this truck, and Wheel1 is fitted the same way below,
            // each turning [2, 0, 0] into [1, 2, 0].
            Do("click " + menu + "RimsMenu/Rim1", "click " + menu + "RimsMenu/Buy", "click " + menu + "RimsMenu/Install");
            Assert.True(Shown("NN2_8X4/Attachments/Wheel0/Rim1"));
            Assert.False(Shown("NN2_8X4/Attachments/Wheel0/Rim0"));
            Do("click " + menu + "Truck/Inside", "click " + menu + "Truck/Interior/SteeringWheel");
            Assert.Equal(Green, Colour(wheel + "Wheel0"));
            Assert.NotEqual(Green, Colour(wheel + "Wheel2"));
            Do("click " + wheel + "Wheel1", "click " + wheel + "Buy", "click " + wheel + "Install");
            Assert.True(Shown("NN2_8X4/Attachments/Interior/SteeringWheel1"));
            Assert.False(Shown("NN2_8X4/Attachments/Interior/SteeringWheel0"));
            Reenter();

            VehicleStatus second = File("Truck2");
            Assert.Equal(new[] { 1, 2, 0 }, second.RimsAttachmentsStatus.Take(3));
            Assert.Equal(new[] { 1, 2, 0 }, second.InteriorAttachmentsStatus[0].Take(3));
            // Truck0's rims stay at [1, 0, 2], untouched by the other truck's changes.
            Assert.Equal(new[] { 1, 0, 2 }, File("Truck0").RimsAttachmentsStatus.Take(3));
            Do("click Canvas/Browse/Next", "click Canvas/Browse/Next");
            Assert.True(Shown("NN2_8X4/Attachments/Wheel0/Rim1"));
            Assert.True(Shown("NN2_8X4/Attachments/Interior/SteeringWheel1"));
            Assert.False(Shown("NN2_8X4/Attachments/Interior/SteeringWheel0"));
            Assert.NotEqual(Green, firstTrucksRim);
        }
    }
}
