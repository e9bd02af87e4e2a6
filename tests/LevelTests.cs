/*
 * Drives the first level through scripted input commands and checks what it restores from the save
 * and writes back to it. The areas covered are the player's position and unlocked sites, owned
 * vehicles placed into delivery bays or queued until one frees, settings, the player's name on
 * plates, a vehicle's saved customisation and state, and the day and night modes. LevelHarness
 * writes a save with Own before a start, then StartLevel, Enter, Exit and Restart step the game.
 * Each test reads the result back from scene objects found by path and from SaveLoadSystem.
 */
using System;
using System.IO;
using TruckGame.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TruckGame.Tests
{
    // What the Level1 tests share: a save owning vehicles (with the vehicle files the garage writes on buying),
    // entering a truck and restarting the game.
    public abstract class LevelHarness : Harness
    {
        /// <summary>
        /// Builds and saves a player status that marks each listed truck and trailer index as owned
        /// (status 1) and puts the driver at (0, 0, -10). The change callback runs last, just
        /// before the save is written, so it can override any of these fields. A truck's vehicle
        /// file is written only when none loads under "Truck" plus its index, which keeps a file a
        /// test saved beforehand; a trailer's file is rewritten on every call.
        /// </summary>
        protected PlayerStatus Own(int[] trucks, int[] trailers, Action<PlayerStatus> change = null)
        {
            PlayerStatus status = new PlayerStatus();
            status.PlayerPos = new float[] { 0, 0, -10 };
            foreach (int t in trucks)
            {
                status.TrucksStatus[t] = 1;
                if (SaveLoadSystem.LoadVehicleStatus("Truck" + t) == null) SaveLoadSystem.SaveVehicleStatus(VehicleFile(VehicleKit.Truck(t), "OwnedTruck"));
            }
            foreach (int t in trailers)
            {
                status.TrailersStatus[t] = 1;
                SaveLoadSystem.SaveVehicleStatus(VehicleFile(VehicleKit.Trailer(t), "OwnedTrailer"));
            }
            change?.Invoke(status);
            SaveLoadSystem.SavePlayerStatus(status);
            return status;
        }

        // A new truck's vehicle file, as the garage writes it when the truck is bought.
        protected static VehicleStatus TruckFile(int index) => VehicleFile(VehicleKit.Truck(index), "OwnedTruck");

        /// <summary>
        /// Sets the tag before VehicleStatus is built from the vehicle's transform, so it is
        /// already in place when the file is made.
        /// </summary>
        static VehicleStatus VehicleFile(GameObject vehicle, string tag)
        {
            vehicle.tag = tag;
            return new VehicleStatus(vehicle.transform);
        }

        /// <summary>
        /// Sixty frames let the level finish loading: the first test finds the loading panel gone
        /// by then.
        /// </summary>
        protected void StartLevel()
        {
            Start();
            Do("frames 60");
        }

        protected void Enter(string truck) => Do("touch Driver " + truck + "/Door", "click Canvas/Driver/Enter");

        protected void Exit() => Do("click Canvas/HUD/DriverMenuButton", "click Canvas/HUD/DriverMenu/Exit");

        // Pause, back to the main menu (which saves), and a new start in the same data folder.
        protected void Restart()
        {
            Do("click Canvas/PauseButton", "click Canvas/Pause/MainMenu");
            StartLevel();
        }

        protected static Vector3 At(string path) => Find(path).transform.position;
        /// <summary>
        /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden; checks
        /// on an object's own flag, such as the driver inside a cab, use activeSelf instead.
        /// </summary>
        protected static bool Shown(string path) => Find(path).activeInHierarchy;
        protected static Color32 Colour(string path) => Get<Image>(path).color;
        /// <summary>
        /// Colours the function toggles take, compared in the ABS and diff-lock checks.
        /// </summary>
        protected static readonly Color32 Green = new Color32(76, 175, 80, 255), White = new Color32(255, 255, 255, 255);
    }

    public class LevelTests : LevelHarness
    {
        [Fact]
        public void LevelStartMakesTheSaveOnFirstPlayAndLoadsItLater()
        {
            Start();
            // Right after Start the loading panel still shows; once 60 frames pass, showing it
            // gives an empty string, so the panel is gone.
            Assert.Contains("Info  text=\"Loading Environment\"", Do("show Canvas/Loading"));
            Do("frames 60");
            Assert.Equal("", Do("show Canvas/Loading"));
            // With no save, the driver stands at (0, 0, -10), Site1 stays hidden and a save
            // holding the name Player is written.
            Assert.StartsWith("Driver  at (0.00, 0.00, -10.00)", Do("show Driver"));
            Assert.False(Shown("Sites/Site1"));
            PlayerStatus saved = SaveLoadSystem.LoadPlayerStatus();
            Assert.Equal("Player", saved.playerName);

            // An edited save: the unlocked site 1 and the moved, turned driver must be picked up
            // by the next start.
            saved.SitesStatus[1] = 1;
            saved.PlayerPos = new float[] { 5, 0, 7 };
            saved.PlayerRot = new float[] { 0, 90, 0 };
            SaveLoadSystem.SavePlayerStatus(saved);
            StartLevel();
            Assert.True(Shown("Sites/Site1"));
            Assert.False(Shown("Sites/Site0"));
            Assert.Equal(new Vector3(5, 0, 7), At("Driver"));
            // Compared to 2 decimal places, since the angle is read back from the transform as a
            // float.
            Assert.Equal(90f, Find("Driver").transform.eulerAngles.y, 2);
        }

        [Fact]
        public void OwnedVehiclesTakeFreeBaysWaitWhenTheyAreFullAndComeBackAtTheirPoses()
        {
            // Three trucks and one trailer meet bays at x = 20, 30 and 40. The trailer takes 20
            // and trucks 0 and 1 take 30 and 40, so truck 2 has no bay, is not spawned, and both
            // bays-full notices appear. Truck 1 is the one the player starts in.
            Own(new[] { 0, 1, 2 }, new[] { 0 }, s => s.TruckToDriveInStartIndex = 1);
            StartLevel();
            Assert.Equal(new Vector3(20, 0, 0), At("TR0_EU"));
            Assert.Equal(new Vector3(30, 0, 0), At("NN0_4X2"));
            Assert.Equal(new Vector3(40, 0, 0), At("NN1_6X4"));
            // Find throws ArgumentException when no object is at the path, which is how an
            // unspawned vehicle is detected.
            Assert.Throws<ArgumentException>(() => Find("NN2_8X4"));
            Assert.True(Shown("Canvas/BaysFull") && Shown("Canvas/BaysFullSign"));
            // The start truck is entered: the cab's controls are up and the driver rides in it.
            Assert.True(Shown("Canvas/HUD") && Shown("Canvas/Pedals"));
            Assert.False(Find("NN1_6X4/Driver").activeSelf);

            // Once the trailer's point leaves Bay0, queued truck 2 takes that bay within 6
            // seconds; the notices clear only a few seconds later.
            Do("leave Bays/Bay0 TR0_EU/Point", "wait 6");
            Assert.Equal(new Vector3(20, 0, 0), At("NN2_8X4"));
            Do("wait 5");
            Assert.False(Shown("Canvas/BaysFull") || Shown("Canvas/BaysFullSign"));

            // After a restart every vehicle keeps the spot it had, with truck 2 and the trailer
            // both at x = 20. No bays-full notice appears since nothing waits, and the player is
            // back in truck 1.
            Restart();
            Assert.Equal(new Vector3(30, 0, 0), At("NN0_4X2"));
            Assert.Equal(new Vector3(40, 0, 0), At("NN1_6X4"));
            Assert.Equal(new Vector3(20, 0, 0), At("NN2_8X4"));
            Assert.Equal(new Vector3(20, 0, 0), At("TR0_EU"));
            Assert.False(Shown("Canvas/BaysFull"));
            Assert.True(Shown("Canvas/HUD"));
            Assert.False(Find("NN1_6X4/Driver").activeSelf);
        }

        [Fact]
        public void DeliveryBaysFillLowestFreeFirstAndQueuedVehiclesTakeFreedBaysInOrder()
        {
            // With Bay1 marked taken in the save, trucks 0 and 1 go to the lowest free bays, Bay0
            // (x = 20) and Bay2 (x = 40), while trucks 2 and 3 queue in that order.
            Own(new[] { 0, 1, 2, 3 }, new int[0], s => s.DeliveryBaysEmpty[1] = false);
            StartLevel();
            Assert.Equal(new Vector3(20, 0, 0), At("NN0_4X2"));
            Assert.Equal(new Vector3(40, 0, 0), At("NN1_6X4"));
            Assert.True(Shown("Canvas/BaysFull"));
            // Closing the dialog hides it but leaves the sign up while vehicles still wait.
            Do("click Canvas/BaysFull/Close");
            Assert.False(Shown("Canvas/BaysFull"));
            Assert.True(Shown("Canvas/BaysFullSign"));

            // Freeing Bay2 gives truck 2, first in the queue, x = 40, while truck 3 keeps waiting
            // and the sign stays.
            Do("leave Bays/Bay2 NN1_6X4/Body", "wait 6");
            Assert.Equal(new Vector3(40, 0, 0), At("NN2_8X4"));
            Assert.Throws<ArgumentException>(() => Find("UU3_4X2"));
            Do("wait 6");
            Assert.True(Shown("Canvas/BaysFullSign"));

            // Freeing Bay0 then gives truck 3 x = 20; with the queue empty the sign goes a few
            // seconds later.
            Do("leave Bays/Bay0 NN0_4X2/Body", "wait 6");
            Assert.Equal(new Vector3(20, 0, 0), At("UU3_4X2"));
            Do("wait 5");
            Assert.False(Shown("Canvas/BaysFullSign"));
        }

        [Fact]
        public void SettingsAreAppliedSavedAndShownOnTheNextStart()
        {
            Own(new[] { 0 }, new int[0]);
            // Setting the save's write time back to a fixed older value shows whether starting the
            // level or changing settings writes the file.
            string save = Path.Combine(DataFolder, "MyPlayerStatus.dat");
            DateTime old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(save, old);
            StartLevel();
            // Loading the settings at startup does not write the save.
            Assert.Equal(old, File.GetLastWriteTimeUtc(save));

            // Each select picks an option index, and the write time has changed right after, with
            // the menu still open.
            Do("click Canvas/PauseButton", "click Canvas/Pause/SettingsButton",
                "select Canvas/Pause/Settings/Quality 1", "select Canvas/Pause/Settings/Transmission 1",
                "select Canvas/Pause/Settings/TreeShadows 0", "select Canvas/Pause/Settings/ViewDistance 4",
                "select Canvas/Pause/Settings/Mileage 1");
            Assert.NotEqual(old, File.GetLastWriteTimeUtc(save));
            // The choices take effect in the running scene: tree shadows off, quality level 1 and
            // the truck's mileage unit. View distance option 4 is stored in the save as 200.
            Assert.False(Shown("TreeShadows"));
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.Equal(1, Get<VehicleParts>("NN0_4X2/Parts").MilageCounterUnitType);
            PlayerStatus saved = SaveLoadSystem.LoadPlayerStatus();
            Assert.Equal(1, saved.graphicsQualityStatus);
            Assert.Equal(1, saved.transmissionType);
            Assert.False(saved.treeShadowsStatus);
            Assert.Equal(200, saved.cameraViewDistance);
            Assert.Equal(1, saved.milageCounterUnitType);

            // A manual gearbox takes each shift up.
            Do("click Canvas/Pause/Settings/Close", "click Canvas/Pause/Close");
            // With the manual gearbox chosen, starting the engine and shifting up three times
            // gives third gear.
            Enter("NN0_4X2");
            Do("click Canvas/HUD/Engine", "click Canvas/HUD/ShiftUp", "click Canvas/HUD/ShiftUp", "click Canvas/HUD/ShiftUp");
            Assert.Contains("Gear  value=3", Do("show Canvas/HUD/Gauges"));

            // After a restart the settings panel shows the same option indexes and the scene
            // applies them again.
            Restart();
            Do("click Canvas/PauseButton", "click Canvas/Pause/SettingsButton");
            string shown = Do("show Canvas/Pause/Settings");
            foreach (string value in new[] { "Quality  value=1", "Transmission  value=1", "TreeShadows  value=0", "ViewDistance  value=4", "Mileage  value=1" })
                Assert.Contains(value, shown);
            Assert.False(Shown("TreeShadows"));
            Assert.Equal(1, Get<VehicleParts>("NN0_4X2/Parts").MilageCounterUnitType);
        }

        [Fact]
        public void PauseMenuStopsTimeShowsStatsPutsTheNameOnPlatesAndOpensTheGarage()
        {
            Own(new[] { 0 }, new[] { 0 });
            StartLevel();
            Do("click Canvas/PauseButton");
            string pause = Do("show Canvas/Pause");
            foreach (string value in new[] { "Cash  text=\"$999,999,999\"", "Name  text=\"Player\"", "Level  text=\"1\"", "Target  text=\"2000\"", "XPBar  fill=0.00" })
                Assert.Contains(value, pause);
            // The AI car staying put over 2 seconds of waiting shows the pause stops time; it
            // moves again 1 second after the pause closes.
            Vector3 car = At("Traffic/Route/Cars/Car0");
            Do("wait 2");
            Assert.Equal(car, At("Traffic/Route/Cars/Car0"));

            // A saved new name shows in the pause panel, on the truck's front and back plates and
            // the trailer's plate, and in the save file.
            Do("click Canvas/Pause/EditName", "type Canvas/Pause/NameEditor/Input Bob", "click Canvas/Pause/NameEditor/Save");
            Assert.Equal("Bob", Get<Text>("Canvas/Pause/Name").text);
            Assert.Equal("Bob", Get<TMPro.TextMeshPro>("NN0_4X2/Plates/Front").text);
            Assert.Equal("Bob", Get<TMPro.TextMeshPro>("NN0_4X2/Plates/Back").text);
            Assert.Equal("Bob", Get<TMPro.TextMeshPro>("TR0_EU/Plate").text);
            Assert.Equal("Bob", SaveLoadSystem.LoadPlayerStatus().playerName);

            Do("click Canvas/Pause/Close", "wait 1");
            Assert.NotEqual(car, At("Traffic/Route/Cars/Car0"));

            // The Garage button loads the Customization scene; starting the level again from there
            // still shows the new name on the plates.
            Do("click Canvas/PauseButton", "click Canvas/Pause/Garage");
            Assert.Equal("Customization", Do("scene"));
            StartLevel();
            Assert.Equal("Bob", Get<TMPro.TextMeshPro>("NN0_4X2/Plates/Front").text);
            Assert.Equal("Bob", Get<TMPro.TextMeshPro>("TR0_EU/Plate").text);
        }

        [Fact]
        public void AVehiclesSavedStateIsRestoredWhenTheLevelLoads()
        {
            // Saved before Own, which writes a truck's file only when none loads under its name,
            // so these values are what the level has to restore.
            VehicleStatus file = TruckFile(0);
            file.FirstTimeInLevel = false;
            file.BodyAttachmentsStatus[0] = new[] { 1, 2, 0 };
            file.RimsAttachmentsStatus[0] = 1;
            file.RimsAttachmentsStatus[1] = 2;
            file.VehicleTyresStatus[0] = 1;
            file.VehicleTyresStatus[2] = 2;
            file.DriverSeatPos = new float[] { 0, 0.05f, 0 };
            file.ABSStatus = false;
            file.DiffLocksStatus = true;
            file.FuelLevel = 50;
            file.OverAllBodyDamage = 0.5f;
            file.LightsStatus = new[] { false, true, true, true, true, true };
            file.MeshesArray = new float[1][][];
            file.MeshesArray[0] = new float[8][];
            // Builds eight vertices with integer arithmetic: i % 2, i / 2 % 2 and i / 4 each give
            // 0 or 1, and the middle term is lowered by 0.25. So i = 0 gives (0, -0.25, 0) and i =
            // 3 gives (1, 0.75, 0); vertex 0's y is checked below.
            for (int i = 0; i < 8; i++) file.MeshesArray[0][i] = new float[] { i % 2, i / 2 % 2 - 0.25f, i / 4 };
            file.CurrNormalColour = new byte[] { 200, 10, 10, 255 };
            SaveLoadSystem.SaveVehicleStatus(file);
            Own(new[] { 0 }, new int[0]);
            StartLevel();

            // Body, rim and tyre choices, seat height, light switches, paint colour and mesh shape
            // must all be back on the spawned truck; the first light entry, set false, leaves the
            // left headlight off.
            Assert.True(Find("NN0_4X2/Attachments/Body/Front/Part1").activeSelf);
            Assert.False(Find("NN0_4X2/Attachments/Body/Front/Stock").activeSelf);
            Assert.True(Find("NN0_4X2/Attachments/Wheel0/Rim1").activeSelf);
            Assert.False(Find("NN0_4X2/Attachments/Wheel0/Rim0").activeSelf);
            Assert.Equal("Tyres2", Get<MeshRenderer>("NN0_4X2/Attachments/Wheel0/Tyre").sharedMaterial.mainTexture.name);
            Assert.Equal(0.05f, Find("NN0_4X2/Functions/Seat").transform.localPosition.y, 3);
            Assert.False(Find("NN0_4X2/Attachments/Lights/HeadLights/Left").activeSelf);
            Assert.True(Find("NN0_4X2/Attachments/Lights/HeadLights/Right").activeSelf);
            Assert.Equal(new Color32(200, 10, 10, 255), (Color32)Get<MeshRenderer>("NN0_4X2/Paints/Shell").sharedMaterial.color);
            Assert.Equal(-0.25f, Get<MeshFilter>("NN0_4X2/Paints/Shell").mesh.vertices[0].y, 3);

            // Gauges and lamps are read only from the cab: fuel level 50 shows as fill 0.03 with
            // the low-fuel lamp lit. ABS off leaves its lamp dark and its toggle white, while the
            // diff lock's toggle is green.
            Enter("NN0_4X2");
            Do("frames 2");
            string hud = Do("show Canvas/HUD");
            Assert.Contains("Fuel  fill=0.03", hud);
            Assert.Contains("LowFuel  lit", hud);
            Assert.DoesNotContain("ABS  lit", hud);
            Assert.Contains("TCS  lit", hud);
            Assert.Equal(White, Colour("Canvas/HUD/FuncsMenu/ABS"));
            Assert.Equal(Green, Colour("Canvas/HUD/FuncsMenu/DiffLock"));
        }

        [Fact]
        public void DayNightAndRunningCycleFollowTheSavedTimeMode()
        {
            // Mode 0 gives full sun at a fixed angle, no city lights and bright tree emission;
            // mode 1 turns the sun off, lights the city and dims the trees.
            PlayerPrefs.SetInt("TimeSettings", 0);
            StartLevel();
            Light sun = Get<Light>("Sun");
            Assert.Equal(1f, sun.intensity);
            Assert.Equal(50.4f, sun.transform.eulerAngles.x, 1);
            Assert.False(Shown("CityLights"));
            Assert.Equal(0.34f, Get<MeshRenderer>("Trees/Tree0").material.GetColor("_Emission").g, 2);

            PlayerPrefs.SetInt("TimeSettings", 1);
            StartLevel();
            Assert.Equal(0f, Get<Light>("Sun").intensity);
            Assert.True(Shown("CityLights"));
            Assert.Equal(0.1f, Get<MeshRenderer>("Trees/Tree2").material.GetColor("_Emission").g, 2);

            // The running cycle resumes from its saved time of day, 0.2 (72 degrees).
            PlayerPrefs.SetInt("TimeSettings", 2);
            PlayerPrefs.SetFloat("CurrDayTime", 0.2f);
            StartLevel();
            float before = Find("Sun").transform.eulerAngles.x;
            Assert.Equal(72.4f, before, 1);
            // Over 30 seconds of waiting the sun climbs 9 degrees, which is 0.3 degrees a second,
            // and the mode stays 2 in PlayerPrefs.
            Do("wait 30");
            Assert.Equal(before + 9f, Find("Sun").transform.eulerAngles.x, 1);
            Assert.Equal(2, PlayerPrefs.GetInt("TimeSettings"));
        }
    }
}
