/*
 * Drives the level with scripted input steps and checks what the screen, the scene and the saves
 * show afterwards. Each test sets up ownership with Own, starts the level, and then sends steps
 * such as click, press, drag, frames and wait through Do. A "show" step returns text that the
 * asserts search for entries like "ABS  lit" or "sound=Steps". Steps build on the state earlier
 * steps left, so a held pedal or an open menu carries on until it is released or closed. Checks
 * made after Restart show what survives a new start of the level.
 */
using PELLANOR.VehiclePhysics2;
using UnityEngine;
using Xunit;

namespace TruckGame.Tests
{
    public class DrivingTests : LevelHarness
    {
        /// <summary>
        /// Starts the engine, shifts up once, holds the throttle and runs the given number of
        /// frames. The throttle stays pressed afterwards, so a caller that needs the truck stopped
        /// sends "release Canvas/Pedals/Throttle" and then brakes, as the exit checks below do.
        /// </summary>
        void Drive(int frames) => Do("click Canvas/HUD/Engine", "click Canvas/HUD/ShiftUp", "press Canvas/Pedals/Throttle", "frames " + frames);

        [Fact]
        public void DriverWalksAndLooksWithTheSticksAndEntersAStoppedTruck()
        {
            // Owns truck 0 and no trailer, so NN0_4X2 is the only truck in play, and the driver
            // starts on foot.
            Own(new[] { 0 }, new int[0]);
            StartLevel();
            // Holding the move stick forward for 50 frames walks the driver, and the driver's show
            // text carries the step sound while walking.
            Do("drag Canvas/Driver/Move 0 1", "frames 50");
            Assert.Contains("Steps  sound=Steps", Do("show Driver"));
            // Lifting the stick and running 5 more frames lets the driver come to rest, so the z
            // read next is a resting position and the step sound has stopped.
            Do("lift Canvas/Driver/Move", "frames 5");
            Assert.Equal(-4.9f, At("Driver").z, 1);
            Assert.DoesNotContain("sound=Steps", Do("show Driver"));
            // A sideways look drag held for 20 frames turns the driver about the vertical axis.
            // The yaw is read from eulerAngles.y, which Unity reports in the range 0 to 360.
            Do("drag Canvas/Driver/Look 1 0", "frames 20", "lift Canvas/Driver/Look");
            Assert.Equal(31.5f, Find("Driver").transform.eulerAngles.y, 1);

            // After the restart the driver is at the same spot and facing the same way, so both
            // position and yaw carry over into the new start.
            Restart();
            Assert.Equal(-4.9f, At("Driver").z, 1);
            Assert.Equal(31.5f, Find("Driver").transform.eulerAngles.y, 1);

            // The minimap follows the driver; its arrow sits on the bays while they are in view and on the
            // map's edge towards them once the driver walks out of range.
            Assert.Equal(At("Bays"), At("MiniMap/Pointer/Arrow"));
            // Walking backwards for 16 seconds carries the driver beyond 70 units from the world
            // origin, far enough for the bays to leave the minimap's range.
            Do("drag Canvas/Driver/Move 0 -1", "wait 16", "lift Canvas/Driver/Move", "frames 5");
            Vector3 driver = At("Driver"), arrow = At("MiniMap/Pointer/Arrow");
            Assert.True(driver.magnitude > 70, "driver at " + driver);
            // The two conditions together rule out both the arrow staying on the bays and the
            // arrow left out at the origin: it has moved more than 10 away from the bays and is
            // nearer the driver than the origin is.
            Assert.True(Vector3.Distance(arrow, At("Bays")) > 10 && Vector3.Distance(arrow, driver) < driver.magnitude, "arrow at " + arrow);

            Assert.False(Shown("Canvas/Driver/Enter"));
            // The enter button follows the door trigger. Touching the door shows it and leaving
            // hides it, so entering is only offered while the driver stands at the door.
            Do("touch Driver NN0_4X2/Door");
            Assert.True(Shown("Canvas/Driver/Enter"));
            Do("leave Driver NN0_4X2/Door");
            Assert.False(Shown("Canvas/Driver/Enter"));
            // Entering swaps the on-foot sticks for the HUD and pedals, and the truck's own Driver
            // child is set inactive.
            Enter("NN0_4X2");
            Assert.True(Shown("Canvas/HUD") && Shown("Canvas/Pedals"));
            Assert.False(Shown("Canvas/Driver/Move"));
            Assert.False(Find("NN0_4X2/Driver").activeSelf);
        }

        [Fact]
        public void DriverFallsAsFastWhenThePhysicsStepsSlowerThanTheFrames()
        {
            // Owns nothing and sets PlayerPos to (0, 20, -10) in the save, so the driver starts on
            // foot 20 units up.
            Own(new int[0], new int[0], s => s.PlayerPos = new float[] { 0, 20, -10 });
            // A step of 0.04 s is 25 physics steps a second, fewer than the frames run in that
            // second, so the fall must not depend on one step per frame.
            Time.fixedDeltaTime = 0.04f;
            Start();
            // Starting from y = 20, a fall of about 5 leaves the driver near 15, hence the band
            // from 14.5 to 15.5.
            Do("wait 1");
            // About 5 metres in the first second, as at one physics step a frame.
            Assert.InRange(At("Driver").y, 14.5f, 15.5f);
        }

        [Fact]
        public void HudAndDashboardShowSpeedGearFuelAndWarningLights()
        {
            // The truck's saved choice of gearbox: the second one is fitted.
            VehicleStatus file = TruckFile(0);
            // In the gearbox row of VehiclePartsStatus, 2 marks the fitted part and 1 one that is
            // owned but not fitted. So Part1 must be shown and Part0 hidden.
            file.VehiclePartsStatus[1][0] = 1;
            file.VehiclePartsStatus[1][1] = 2;
            SaveLoadSystem.SaveVehicleStatus(file);
            Own(new[] { 0 }, new int[0]);
            StartLevel();
            Assert.True(Shown("NN0_4X2/Parts/Gearbox/Part1") && Shown("NN0_4X2/Parts/Engine/Part0"));
            Assert.False(Shown("NN0_4X2/Parts/Gearbox/Part0"));
            Enter("NN0_4X2");
            // Runs 100 frames from a standstill in first gear. The exact gear, speed, rpm and fuel
            // readings below depend on that frame count.
            Drive(100);
            string gauges = Do("show Canvas/HUD/Gauges"), lights = Do("show Canvas/HUD/Lights"), dash = Do("show NN0_4X2/Functions/Dash");
            // The HUD gauges and the dashboard must agree, so each reading is checked in both
            // texts.
            foreach (string value in new[] { "Gear  value=1", "Speed  value=15.8", "Rpm  value=2195.61" })
            {
                Assert.Contains(value, gauges);
                Assert.Contains(value, dash);
            }
            // At a fuel fill of 0.32 the low-fuel warning must stay dark, while ABS and TCS, on by
            // default, light on both the HUD and the dashboard.
            Assert.Contains("Fuel  fill=0.32", gauges);
            Assert.Contains("ABS  lit", lights);
            Assert.Contains("TCS  lit", lights);
            Assert.DoesNotContain("LowFuel  lit", lights);
            Assert.Contains("ABS  lit", dash);
            Assert.Contains("TCS  lit", dash);
            // The controller's Speed is in metres per second, and × 3.6 gives the 15.8 km/h shown
            // on the gauges.
            Assert.Equal(15.8f, Get<VehicleController>("NN0_4X2").Speed * 3.6f, 1);
            // The parts wear down with the distance driven.
            Assert.All(Get<VehicleParts>("NN0_4X2/Parts").PartsLifeLeft, life => Assert.InRange(life, 99f, 99.99f));
        }

        [Fact]
        public void FunctionsMenuSwitchesEachTrucksOwnFunctions()
        {
            // Two trucks are owned so that the shared menu buttons can be checked against each
            // truck's own function states.
            Own(new[] { 0, 1 }, new int[0]);
            StartLevel();
            Enter("NN1_6X4");
            // Each click toggles one function of NN1_6X4. ABS and TCS, on at the start, turn off
            // and go white, while diff lock, tag lift and engine brake turn on and go green.
            Do("click Canvas/HUD/FuncsMenuButton", "click Canvas/HUD/FuncsMenu/ABS", "click Canvas/HUD/FuncsMenu/TCS",
                "click Canvas/HUD/FuncsMenu/DiffLock", "click Canvas/HUD/FuncsMenu/TagLift", "click Canvas/HUD/FuncsMenu/EngineBrake",
                "click Canvas/HUD/FuncsMenu/Wipers");
            Assert.Equal(White, Colour("Canvas/HUD/FuncsMenu/ABS"));
            Assert.Equal(White, Colour("Canvas/HUD/FuncsMenu/TCS"));
            Assert.Equal(Green, Colour("Canvas/HUD/FuncsMenu/DiffLock"));
            Assert.Equal(Green, Colour("Canvas/HUD/FuncsMenu/TagLift"));
            Assert.Equal(Green, Colour("Canvas/HUD/FuncsMenu/EngineBrake"));
            // The wipers button takes its own colour for its first state, not the shared green
            // used by the other buttons.
            Assert.Equal(new Color32(76, 175, 80, 255), Colour("Canvas/HUD/FuncsMenu/Wipers"));
            // Switched off mid-sweep (states 1, 2, then 3), the wipers finish the sweep and park.
            Do("frames 10", "click Canvas/HUD/FuncsMenu/Wipers", "click Canvas/HUD/FuncsMenu/Wipers", "click Canvas/HUD/FuncsMenu/Wipers", "wait 2");
            // Two seconds after the third click the left wiper is back at local z 0 to two places,
            // which is its parked angle.
            Assert.Equal(0f, Find("NN1_6X4/Functions/WiperL").transform.localEulerAngles.z, 2);
            string lights = Do("show Canvas/HUD/Lights");
            // With ABS and TCS switched off, their warning lights no longer show lit.
            Assert.DoesNotContain("ABS  lit", lights);
            Assert.DoesNotContain("TCS  lit", lights);

            // Pressing window-down starts the window sound at once.
            Do("press Canvas/HUD/FuncsMenu/WindowDown");
            Assert.Contains("sound=Window", Do("show NN1_6X4/Functions/Window"));
            // After 3.2 s of holding, the window rests at local y −0.4. The tag axle raised
            // earlier sits at 0.3.
            Do("wait 3.2", "release Canvas/HUD/FuncsMenu/WindowDown");
            Assert.Equal(-0.4f, Find("NN1_6X4/Functions/Window").transform.localPosition.y, 3);
            Assert.Equal(0.3f, Find("NN1_6X4/Functions/TagLift").transform.localPosition.y, 3);
            // Flash shows the high-beam flash only while the button is held.
            Do("press Canvas/HUD/FuncsMenu/Flash");
            Assert.True(Shown("NN1_6X4/HighBeamFlash"));
            Do("release Canvas/HUD/FuncsMenu/Flash");
            Assert.False(Shown("NN1_6X4/HighBeamFlash"));
            // Driving 20 frames leaves the truck in gear, so the Neutral click visibly changes the
            // gear gauge to N.
            Drive(20);
            Do("click Canvas/HUD/FuncsMenu/Neutral");
            Assert.Contains("Gear  value=N", Do("show Canvas/HUD/Gauges"));

            // The shared buttons show each truck's own states after switching trucks.
            Do("release Canvas/Pedals/Throttle", "press Canvas/Pedals/Brake", "wait 5", "release Canvas/Pedals/Brake");
            // Five seconds of braking with the throttle released stops the truck, and the driver
            // menu only offers Exit once the truck has stopped.
            Exit();
            Enter("NN0_4X2");
            // NN0 was never changed, so its default states show: ABS and TCS on, diff lock and
            // engine brake off.
            Assert.Equal(Green, Colour("Canvas/HUD/FuncsMenu/ABS"));
            Assert.Equal(Green, Colour("Canvas/HUD/FuncsMenu/TCS"));
            Assert.Equal(White, Colour("Canvas/HUD/FuncsMenu/DiffLock"));
            Assert.Equal(White, Colour("Canvas/HUD/FuncsMenu/EngineBrake"));
            Exit();
            // Back in NN1, its own toggled states come back. Switching trucks repaints the buttons
            // instead of keeping the last truck's colours.
            Enter("NN1_6X4");
            Assert.Equal(White, Colour("Canvas/HUD/FuncsMenu/ABS"));
            Assert.Equal(Green, Colour("Canvas/HUD/FuncsMenu/DiffLock"));
            Assert.Equal(Green, Colour("Canvas/HUD/FuncsMenu/EngineBrake"));

            // At a load every truck paints the shared buttons, NN1 last. The first entry shows NN0's own
            // states: on foot, and at a start inside NN0, which is entered before the trucks load.
            Exit();
            Restart();
            Enter("NN0_4X2");
            // The first pass checks an entry from foot. The Restart at the end of that pass
            // happens while seated in NN0, so the second pass checks a start inside the truck.
            for (int start = 0; start < 2; start++)
            {
                Assert.Equal(Green, Colour("Canvas/HUD/FuncsMenu/ABS"));
                Assert.Equal(Green, Colour("Canvas/HUD/FuncsMenu/TCS"));
                Assert.Equal(White, Colour("Canvas/HUD/FuncsMenu/TagLift"));
                Assert.Equal(White, Colour("Canvas/HUD/FuncsMenu/DiffLock"));
                Assert.Equal(White, Colour("Canvas/HUD/FuncsMenu/EngineBrake"));
                // Each of these restarts again begins inside NN0, which is the state the ABS click
                // below runs in.
                Restart();
            }
            // Clicking ABS turns NN0's own ABS off and darkens its light. So the buttons act on
            // NN0, although NN1 painted them last at load.
            Do("click Canvas/HUD/FuncsMenuButton", "click Canvas/HUD/FuncsMenu/ABS");
            Assert.Equal(White, Colour("Canvas/HUD/FuncsMenu/ABS"));
            Assert.DoesNotContain("ABS  lit", Do("show Canvas/HUD/Lights"));
        }

        [Fact]
        public void LightsAndCamerasMenusSwitchTheTrucksLightsAndCameras()
        {
            Own(new[] { 0, 1 }, new int[0]);
            StartLevel();
            Enter("NN0_4X2");
            Do("click Canvas/HUD/LightsMenuButton");
            // The beacon is off as the truck's state says, and the first press switches it on.
            GameObject beacon = Find("NN0_4X2/Attachments/Body/DriveCabRoof/Part2/Beacon");
            Assert.False(beacon.activeSelf);
            Do("click Canvas/HUD/LightsMenu/Beacon");
            Assert.True(beacon.activeSelf);
            Assert.Equal(Green, Colour("Canvas/HUD/LightsMenu/Beacon"));
            // The second beacon click turns it off again, while fog and cabin each turn on and
            // their buttons go green.
            Do("click Canvas/HUD/LightsMenu/Beacon", "click Canvas/HUD/LightsMenu/Fog", "click Canvas/HUD/LightsMenu/Cabin");
            Assert.False(beacon.activeSelf);
            Assert.Equal(Green, Colour("Canvas/HUD/LightsMenu/Fog"));
            Assert.Equal(White, Colour("Canvas/HUD/LightsMenu/Beacon"));
            Assert.Equal(Green, Colour("Canvas/HUD/LightsMenu/Cabin"));
            Assert.True(Shown("NN0_4X2/Attachments/Lights/FogLights"));
            // The cabin button switches both interior lights together.
            Assert.True(Shown("NN0_4X2/Attachments/Interior/InteriorLight0") && Shown("NN0_4X2/Attachments/Interior/InteriorLight1"));

            // Two frames run after the low beam, hazard and handbrake clicks before the indicator
            // panel is read.
            Do("click Canvas/HUD/LowBeam", "click Canvas/HUD/Hazard", "click Canvas/HUD/HandBrake", "frames 2");
            string lights = Do("show Canvas/HUD/Lights");
            // Hazard lights both the left and right indicators. High beam stays dark because only
            // the low beam was switched.
            foreach (string lit in new[] { "LowBeam  lit", "Left  lit", "Right  lit", "HandBrake  lit" }) Assert.Contains(lit, lights);
            Assert.DoesNotContain("HighBeam  lit", lights);

            // A truck whose camera changer reports no camera (-1) when the menu first opens.
            Get<PELLANOR.Common.Cameras.CameraChanger>("NN0_4X2/Cameras").currentCameraIndex = -1;
            // Opening the cameras menu closes the lights menu that was open.
            Do("click Canvas/HUD/CamerasMenuButton");
            Assert.False(Shown("Canvas/HUD/LightsMenu"));
            Do("click Canvas/HUD/CamerasMenu/Chase");
            // The cameras node's show text lists Chase under it. "\r" is removed so the comparison
            // does not depend on the line ending used.
            Assert.Equal("Cameras\n  Chase", Do("show NN0_4X2/Cameras").Replace("\r", ""));
            Assert.Equal(Green, Colour("Canvas/HUD/CamerasMenu/Chase"));

            // The lights menu shows the entered truck's own lights after switching trucks.
            Exit();
            Enter("NN1_6X4");
            Do("click Canvas/HUD/LightsMenuButton");
            // NN1's fog and cabin lights were never switched, so its buttons show white.
            // Re-entering NN0 brings back its green fog and cabin.
            Assert.Equal(White, Colour("Canvas/HUD/LightsMenu/Fog"));
            Assert.Equal(White, Colour("Canvas/HUD/LightsMenu/Cabin"));
            Exit();
            Enter("NN0_4X2");
            Assert.Equal(Green, Colour("Canvas/HUD/LightsMenu/Fog"));
            Assert.Equal(Green, Colour("Canvas/HUD/LightsMenu/Cabin"));
        }

        [Fact]
        public void DriverMenuAdjustsSeatAndMirrorsShowsStatusAndExitsOnlyWhenStopped()
        {
            Own(new[] { 0 }, new int[0]);
            StartLevel();
            Enter("NN0_4X2");
            // Status opens the report panel inside the driver menu.
            Do("click Canvas/HUD/DriverMenuButton", "click Canvas/HUD/DriverMenu/Status");
            Assert.True(Shown("Canvas/HUD/DriverMenu/StatusReport"));
            // MirrorR and MirrorL select which mirror the Left, Up and Down buttons move. Each
            // adjustment runs while its button is held, so every angle checked below follows from
            // these frame counts.
            Do("click Canvas/HUD/DriverMenu/Adjust", "press Canvas/HUD/DriverMenu/Adjustments/SeatUp", "frames 30",
                "release Canvas/HUD/DriverMenu/Adjustments/SeatUp", "click Canvas/HUD/DriverMenu/Adjustments/MirrorR",
                "press Canvas/HUD/DriverMenu/Adjustments/MirrorLeft", "frames 30", "release Canvas/HUD/DriverMenu/Adjustments/MirrorLeft",
                "press Canvas/HUD/DriverMenu/Adjustments/MirrorDown", "frames 24", "release Canvas/HUD/DriverMenu/Adjustments/MirrorDown",
                "click Canvas/HUD/DriverMenu/Adjustments/MirrorL", "press Canvas/HUD/DriverMenu/Adjustments/MirrorUp", "frames 4",
                "release Canvas/HUD/DriverMenu/Adjustments/MirrorUp", "click Canvas/HUD/DriverMenu/Adjustments/MirrorR",
                "press Canvas/HUD/DriverMenu/Adjustments/MirrorDown", "release Canvas/HUD/DriverMenu/Adjustments/MirrorDown",
                "click Canvas/HUD/DriverMenu/Adjustments/Close");
            Assert.Equal(0.06f, Find("NN0_4X2/Functions/Seat").transform.localPosition.y, 2);
            // Holding Left for 30 frames turned mirror R to a local y of 7.44.
            Assert.Equal(7.44f, Find("NN0_4X2/Functions/MirrorR").transform.localEulerAngles.y, 2);
            // Mirror R, tilted to -6 degrees, resumes from there after L was moved.
            Assert.Equal(-6.24f, Mathf.DeltaAngle(0, Find("NN0_4X2/Functions/MirrorR").transform.localEulerAngles.x), 2);
            // Four frames of Up gave mirror L a tilt of 1.2 while mirror R kept its own angle.
            Assert.Equal(1.2f, Find("NN0_4X2/Functions/MirrorL").transform.localEulerAngles.x, 2);

            Drive(50);
            // While the truck moves, the driver menu offers no Exit.
            Assert.False(Shown("Canvas/HUD/DriverMenu/Exit"));
            // Releasing the throttle that Drive left held and braking for 5 s brings the truck to
            // a stop, after which Exit appears.
            Do("release Canvas/Pedals/Throttle", "press Canvas/Pedals/Brake", "wait 5", "release Canvas/Pedals/Brake");
            Assert.True(Shown("Canvas/HUD/DriverMenu/Exit"));
            Vector3 exitPoint = At("NN0_4X2/ExitPoint");
            Do("click Canvas/HUD/DriverMenu/Exit");
            Assert.False(Shown("Canvas/HUD"));
            Assert.True(Shown("Driver"));
            // Exit puts the driver exactly at the truck's ExitPoint and hides the HUD.
            Assert.Equal(exitPoint, At("Driver"));
            // Exit also writes Truck0's file: FirstTimeInLevel is cleared and DriverSeatPos[1]
            // holds the seat height 0.06.
            VehicleStatus saved = SaveLoadSystem.LoadVehicleStatus("Truck0");
            Assert.False(saved.FirstTimeInLevel);
            Assert.Equal(0.06f, saved.DriverSeatPos[1], 2);

            Restart();
            // The restart loads the saved seat height back onto the seat.
            Assert.Equal(0.06f, Find("NN0_4X2/Functions/Seat").transform.localPosition.y, 2);

            // A seat moved with the adjustments still open is saved by Exit.
            Enter("NN0_4X2");
            // Nine frames of SeatDown lower the seat from 0.06, and Exit is clicked while the
            // adjustments panel is still open.
            Do("click Canvas/HUD/DriverMenuButton", "click Canvas/HUD/DriverMenu/Adjust", "press Canvas/HUD/DriverMenu/Adjustments/SeatDown",
                "frames 9", "release Canvas/HUD/DriverMenu/Adjustments/SeatDown", "click Canvas/HUD/DriverMenu/Exit");
            Assert.Equal(0.04f, SaveLoadSystem.LoadVehicleStatus("Truck0").DriverSeatPos[1], 2);
            Restart();
            Assert.Equal(0.04f, Find("NN0_4X2/Functions/Seat").transform.localPosition.y, 2);

            // The left mirror, turned 10 degrees, tilts on from its own angle at its first adjustment.
            Enter("NN0_4X2");
            Do("click Canvas/HUD/DriverMenuButton", "click Canvas/HUD/DriverMenu/Adjust", "press Canvas/HUD/DriverMenu/Adjustments/MirrorUp",
                "release Canvas/HUD/DriverMenu/Adjustments/MirrorUp");
            Assert.Equal(10f, Find("NN0_4X2/Functions/MirrorL").transform.localEulerAngles.y, 2);
        }

        [Fact]
        public void TrailerAttachesAtItsPointAndIsReattachedOnTheNextStart()
        {
            // Owns truck 0 and trailer 0, so TR0_EU is in the level next to the truck.
            Own(new[] { 0 }, new[] { 0 });
            StartLevel();
            Enter("NN0_4X2");
            // Touching the truck's detector to the trailer's point is what offers AttachTrailer.
            Do("touch NN0_4X2/Detector TR0_EU/Point");
            Assert.True(Shown("Canvas/HUD/AttachTrailer"));
            // Once attached, the attach button hides and the driver menu offers Detach in its
            // place.
            Do("click Canvas/HUD/AttachTrailer", "click Canvas/HUD/DriverMenuButton");
            Assert.False(Shown("Canvas/HUD/AttachTrailer"));
            Assert.True(Shown("Canvas/HUD/DriverMenu/Detach"));
            // The trailer's offset from the truck is taken before driving. After the truck has
            // moved past z = 3, the offset must be exactly the same.
            Vector3 gap = At("TR0_EU") - At("NN0_4X2");
            Drive(100);
            Assert.True(At("NN0_4X2").z > 3);
            Assert.Equal(gap, At("TR0_EU") - At("NN0_4X2"));

            Restart();
            // The connection is saved: connectedTrailersIDs[0] names trailer 0, and the restart
            // begins inside the truck with the HUD up.
            Assert.Equal(0, SaveLoadSystem.LoadPlayerStatus().connectedTrailersIDs[0]);
            Assert.True(Shown("Canvas/HUD"));
            // With the trailer already attached, touching the point again offers no AttachTrailer.
            Do("touch NN0_4X2/Detector TR0_EU/Point", "click Canvas/HUD/DriverMenuButton");
            Assert.False(Shown("Canvas/HUD/AttachTrailer"));
            Assert.True(Shown("Canvas/HUD/DriverMenu/Detach"));
            Do("click Canvas/HUD/DriverMenu/Detach");
            Assert.False(Shown("Canvas/HUD/DriverMenu/Detach"));
            // After Detach the trailer stays exactly where it was while the truck drives 50
            // frames.
            Vector3 trailer = At("TR0_EU");
            Drive(50);
            Assert.Equal(trailer, At("TR0_EU"));
        }

        [Fact]
        public void EngineBrakeAndExhaustSoundsPlayWhenTheyShould()
        {
            Own(new[] { 0 }, new int[0]);
            StartLevel();
            Enter("NN0_4X2");
            // The engine brake is switched on before driving.
            Do("click Canvas/HUD/FuncsMenuButton", "click Canvas/HUD/FuncsMenu/EngineBrake");
            Drive(150);
            // Under throttle the exhaust sound plays and the engine brake sound does not.
            string truck = Do("show NN0_4X2");
            Assert.Contains("sound=Exhaust", truck);
            Assert.DoesNotContain("sound=EngineBrake", truck);
            // Letting go of the throttle with the engine brake on starts its sound. Switching the
            // engine brake off stops that sound.
            Do("release Canvas/Pedals/Throttle");
            Assert.Contains("sound=EngineBrake", Do("show NN0_4X2"));
            Do("click Canvas/HUD/FuncsMenu/EngineBrake");
            Assert.DoesNotContain("sound=EngineBrake", Do("show NN0_4X2"));
            // The Engine button, clicked in Drive to start the engine, now stops it, and the
            // exhaust sound goes with it.
            Do("click Canvas/HUD/Engine");
            Assert.DoesNotContain("sound=Exhaust", Do("show NN0_4X2"));
        }
    }
}
