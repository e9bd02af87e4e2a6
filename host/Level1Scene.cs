// Builds the driving level ("Level1") as the Unity editor would have held it: the objects, their components and
// the inspector values the scripts read, with the child layouts the code indexes. Art is blank placeholders.
using System.Collections.Generic;
using PELLANOR.Common.Cameras;
using PELLANOR.Common.Input;
using PELLANOR.VehiclePhysics2;
using PELLANOR.VehiclePhysics2.Input;
using PELLANOR.VehiclePhysics2.Modules.ABS;
using PELLANOR.VehiclePhysics2.Modules.CruiseControl;
using PELLANOR.VehiclePhysics2.Modules.Fuel;
using PELLANOR.VehiclePhysics2.Modules.TCS;
using PELLANOR.VehiclePhysics2.Modules.Trailer;
using PELLANOR.VehiclePhysics2.VehicleGUI;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static TruckGame.Host.SceneKit;

namespace TruckGame.Host
{
    public static class Level1Scene
    {
        /// <summary>
        /// Builds the level in one pass: the world and traffic, the player on foot, helper and test
        /// objects, the canvas with the HUD and menus, then the truck and trailer prefabs.
        /// VehiclesManager is wired last, because its fields point at objects created throughout.
        /// </summary>
        public static void Build()
        {
            // The pipeline asset is set before any object is made.
            QualitySettings.renderPipeline = new UniversalRenderPipelineAsset { name = "URP" };
            // First root: its Awake sets VariablesHolder.instance before the vehicles' organizers read it.
            VehicleKit.Holder();

            // The world: sun, city lights, trees, their shadow and vegetation groups, sites and delivery bays.
            Light sun = Add<Light>("Sun", null);
            sun.type = LightType.Directional;
            GameObject cityLights = Obj("CityLights"), trees = Obj("Trees");
            for (int i = 0; i < 2; i++) Add<Light>("Lamp" + i, cityLights.transform);
            // The three trees share one material named Tree.
            for (int i = 0; i < 3; i++) Add<MeshRenderer>("Tree" + i, trees.transform).sharedMaterial = Mat("Tree");
            GameObject treeShadows = Obj("TreeShadows"), grassShadows = Obj("GrassShadows"), vegetation = Obj("Vegetation");
            Transform sitesRoot = Obj("Sites").transform, bays = Obj("Bays").transform;
            GameObject[] sites = new GameObject[3];
            // The sites start hidden at x = -50, -100 and -150. The manager gets them as AllSites.
            for (int i = 0; i < sites.Length; i++) sites[i] = Obj("Site" + i, sitesRoot, new Vector3(-50 * (i + 1), 0, 0), false);
            Transform[] bayPoints = new Transform[3];
            // The bays are trigger boxes at x = 20, 30 and 40. Their Transforms become the
            // manager's DeliveryBays, and each later gets a DeliveryBayCheck.
            for (int i = 0; i < bayPoints.Length; i++) bayPoints[i] = Zone("Bay" + i, "Untagged", bays, new Vector3(20 + 10 * i, 0, 0)).transform;

            // Traffic: a looping AI route (child 0 waypoints, 1 cars), speed zones and a two-way traffic light. The
            // horn is on the root.
            GameObject traffic = Obj("Traffic");
            Add<AudioSource>(traffic);
            // Waypoints is made before Cars, so they are the route's children 0 and 1, as the
            // comment above requires.
            Transform route = Obj("Route", traffic.transform).transform;
            Transform waypoints = Obj("Waypoints", route).transform, cars = Obj("Cars", route).transform;
            // The four points are the corners of a 100 by 100 square, in loop order.
            Vector3[] loop = { new Vector3(0, 0, 100), new Vector3(0, 0, 200), new Vector3(100, 0, 200), new Vector3(100, 0, 100) };
            for (int i = 0; i < loop.Length; i++) Obj("Point" + i, waypoints, loop[i]);
            // The car starts at z 90, 10 short of Point0 at z 100.
            GameObject car = Obj("Car0", cars, new Vector3(0, 0, 90));
            // Kinematic, so physics forces do not move the car.
            Add<Rigidbody>(car).isKinematic = true;
            Transform wheels = Obj("Wheels", car.transform).transform;
            for (int i = 0; i < 4; i++) Obj("Wheel" + i, wheels);
            // The car's children come in creation order: Wheels, BrakeLights, Trigger, HeadLights.
            // Both lights start hidden.
            Add<Light>("BrakeLights", car.transform, false);
            // The trigger box sits 3 ahead of the car's origin and carries AICarTrigger6.
            Add<AICarTrigger6>(Zone("Trigger", "Untagged", car.transform, new Vector3(0, 0, 3)));
            Add<Light>("HeadLights", car.transform, false);
            // The route script is added after its waypoints and car exist.
            Add<AICarRoute6>(route.gameObject);
            // Both zones sit halfway along an edge at z 150: the slow one on the edge from Point0
            // to Point1, the fast one on the edge from Point2 to Point3. Each is identified by its
            // SpeedDown or SpeedUp tag.
            Zone("SlowZone", "SpeedDown", traffic.transform, new Vector3(0, 0, 150));
            Zone("FastZone", "SpeedUp", traffic.transform, new Vector3(100, 0, 150));
            // Each signal: 0 green, 1 amber, 2 red, 3 the stop trigger the red light moves onto the road (local z 0).
            Transform signals = Obj("Signals", traffic.transform, new Vector3(50, 0, 200)).transform;
            for (int s = 0; s < 2; s++)
            {
                Transform signal = Obj("Signal" + s, signals).transform;
                Add<Light>("Green", signal, false);
                Add<Light>("Amber", signal, false);
                // RedLightTrig6 sits on the red light's own object.
                Add<RedLightTrig6>(Add<Light>("Red", signal, false).gameObject);
                // The stop trigger starts 10 ahead of its signal and is tagged AICAR.
                Zone("Stop", "AICAR", signal, new Vector3(0, 0, 10));
            }
            // RoadSignals6 goes on the holder once both signals exist.
            Add<RoadSignals6>(signals.gameObject);
            DayNightController6 dayNight = Add<DayNightController6>(Obj("DayNight"));
            dayNight.sun = sun;
            dayNight.AllAICarRoutesObject = traffic.transform;
            dayNight.AllCityLightsObject = cityLights;
            dayNight.AllTreesObject = trees.transform;

            // The player on foot (MyTruckDriver brings its Rigidbody and capsule); the sticks and Enter are on the canvas.
            GameObject driver = Obj("Driver", null, new Vector3(0, 0, -10));
            MyTruckDriver truckDriver = Add<MyTruckDriver>(driver);
            // GetComponent relies on the Rigidbody that MyTruckDriver brings; the driver weighs
            // 80.
            driver.GetComponent<Rigidbody>().mass = 80;
            GameObject driverBody = Obj("Body", driver.transform);
            Add<MeshRenderer>(driverBody);
            // The head camera is the one the office sign turns towards.
            Camera head = Add<Camera>("Head", driver.transform);

            // Small helpers: the minimap with its arrow to the bays, the office window, a waving flag, a test ball and
            // the editor's test objects.
            GameObject miniMap = Obj("MiniMap");
            // Wire sets each field, value pair, so the minimap follows the driver's transform.
            Wire(Add<FollowPosition>(miniMap), "ThisObject", miniMap.transform, "ObjectToFollow", driver.transform);
            Camera miniMapCamera = Add<Camera>("Camera", miniMap.transform);
            // Placed 100 above and pitched 90 degrees, so it looks straight down.
            miniMapCamera.transform.localPosition = new Vector3(0, 100, 0);
            miniMapCamera.transform.localEulerAngles = new Vector3(90, 0, 0);
            DirectionPointer pointer = Add<DirectionPointer>("Pointer", miniMap.transform);
            pointer.PointerArrow = Obj("Arrow", pointer.transform).transform;
            // The pointer's target is the Bays root, not a single bay.
            Wire(pointer, "ThisTransform", pointer.transform, "Target", bays, "MiniMapCamera", miniMapCamera);

            InteriorWindow office = Add<InteriorWindow>(Obj("Office", null, new Vector3(-20, 0, 0)));
            Set(office, "MyWindow", Obj("Window", office.transform, new Vector3(0, 1.2f, 0)).transform);
            // The two buttons call the window script's OpenWindow and CloseWindow directly.
            Button("Open", office.transform).onClick.AddListener(office.OpenWindow);
            Button("Close", office.transform).onClick.AddListener(office.CloseWindow);
            LookAtCam sign = Add<LookAtCam>("Sign", office.transform);
            Wire(sign, "ThisObject", sign.transform, "LookAtCamera", head.transform);

            GameObject flag = Obj("Flag", null, new Vector3(-20, 5, 10));
            MeshFilter flagMesh = Add<MeshFilter>(flag);
            flagMesh.sharedMesh = Mesh("Flag");
            // The assignments run right to left: the Flag material goes to ShaderScript.mat, and
            // then the same material to the renderer.
            Add<MeshRenderer>(flag).sharedMaterial = Add<ShaderScript>(flag).mat = Mat("Flag");
            Add<FlagTest>(flag);
            Add<MyFlag>(flag);
            Add<LockRotation>(flag).mymesh = flagMesh;

            GameObject ball = Obj("Ball", null, new Vector3(-30, 0, 10));
            JoystickPlayerExample ballExample = Add<JoystickPlayerExample>(ball);
            // One Rigidbody is shared by the joystick example and by DragTesting.
            ballExample.rb = Add<Rigidbody>(ball);
            ballExample.speed = 20;
            DragTesting ballDrag = Add<DragTesting>(ball);
            ballDrag.myvehicle = ballExample.rb;
            ballDrag.drag = 1;

            GameObject tests = Obj("Tests");
            ColourTesting colours = Add<ColourTesting>(tests);
            colours.NormalColour = VehicleKit.Palette(4, 0);
            colours.SpecularColour = VehicleKit.Palette(4, 1);
            ArraysAndListsTest listA = Add<ArraysAndListsTest>("ListA", tests.transform);
            listA.ItsFirstElement = true;
            listA.MyArray = new[] { 1, 2, 3 };
            listA.MyList = new List<int> { 4, 5 };
            // ListB keeps a reference to ListA.
            Add<ArraysAndListsTest>("ListB", tests.transform).OtherScript = listA;
            TestURPSettings rims = Add<TestURPSettings>("Rims", tests.transform);
            Transform[] rimHolders = new Transform[2];
            for (int h = 0; h < rimHolders.Length; h++)
            {
                rimHolders[h] = Obj("Wheel" + h, rims.transform).transform;
                // Each holder gets six children: child 0 Tyre, then Rim1 to Rim5.
                for (int r = 0; r < 6; r++) Obj(r == 0 ? "Tyre" : "Rim" + r, rimHolders[h]);
            }
            Set(rims, "RimsAttachHolderObjs", rimHolders);

            // The screen.
            Transform canvas = UI("Canvas", null).transform;
            GameObject loading = UI("Loading", canvas, false);
            Text loadingInfo = Text("Info", loading.transform);
            Animation loadingFade = Add<Animation>(loading);
            loadingFade.clip = new AnimationClip { name = "Fade", length = 1 };

            GameObject pedals = UI("Pedals", canvas, false);
            MobileVehicleInputProvider pedalInput = Add<MobileVehicleInputProvider>(pedals);
            // Fill reads "Name=field" pairs: Throttle becomes a child named Throttle whose
            // MobileInputButton goes into throttleButton.
            Fill<MobileInputButton>(pedalInput, pedals.transform, "Throttle=throttleButton Brake=brakeButton Left=steerLeftButton Right=steerRightButton");

            // The HUD is the cab's screen, shown while driving: gauges, warning lights, the shared buttons, the four
            // in-cab menus. The functions menu holds the ABS/TCS/tag-lift/diff-lock/wipers buttons every truck shares.
            Transform hud = UI("HUD", canvas, false).transform;
            MyOnScreenGUIs gui = Add<MyOnScreenGUIs>(hud.gameObject);
            Transform gauges = UI("Gauges", hud).transform;
            Fill<DigitalGauge>(gui, gauges, "Gear=digitalGearGauge Speed=digitalSpeedGauge");
            Fill<AnalogGauge>(gui, gauges, "Rpm=analogRpmGauge");
            Wire(gui, "FuelGauge", Add<MySpliceGuage>(Add<Image>("Fuel", gauges).gameObject),
                "EngineTempGauge", Add<MySpliceGuage>(Add<Image>("Temp", gauges).gameObject));
            Fill<DashLight>(gui, UI("Lights", hud).transform, "ABS=absLight TCS=tcsLight HighBeam=highBeamLight LowBeam=lowBeamLight " +
                "Left=leftBlinkerLight Right=rightBlinkerLight HandBrake=HandBrakeLight CheckEngine=checkEngineLight LowFuel=LowFuelLight " +
                "LowOil=LowOilLight HighTemp=HighEngTempLight LowBattery=LowBatteryLight LowTyre=LowTyrePressureLight");

            GameObject manager = Obj("VehiclesManager");
            VehiclesManager vm = Add<VehiclesManager>(manager);
            // These buttons sit directly on the HUD but are set into VehiclesManager's fields, not
            // the HUD script's.
            Fill<MobileInputButton>(vm, hud, "ShiftUp=ShiftUpButton ShiftDown=ShiftDownButton Engine=EngineOnOffButton HandBrake=HandBrakeButton " +
                "Cruise=CruiseControlButton LowBeam=LowBeamLightsButton HighBeam=HighBeamLightsButton Hazard=HazardLightsButton");
            // The attach-trailer button starts hidden.
            Set(vm, "AttachTrailerButton", Button("AttachTrailer", hud, false));
            // The four buttons the HUD opens its in-cab menus with. Menu below sets each menu and
            // its script into the HUD.
            Fill<Button>(gui, hud, "FuncsMenuButton=VehicleFunctionsMenuButt LightsMenuButton=VehicleLightsMenuButt " +
                "DriverMenuButton=DriverOptionsMenuButt CamerasMenuButton=CameraOptionsMenuButt");

            MyVehicleFuncsMenu funcs = Menu<MyVehicleFuncsMenu>("FuncsMenu", hud, gui, "VehicleFunctionsMenu", "VehicleFuncsMenuScript");
            // The child names ABS, TCS, TagLift, DiffLock and Wipers are what the Find calls below
            // look up.
            Fill<Button>(funcs, funcs.transform, "ABS=ABSButton TCS=TCSButton TagLift=TagLiftButton DiffLock=DiffLockButton Wipers=VipersButton");
            // WindowUp and WindowDown are hold buttons.
            Set(funcs, "OperateCabWindowButtons", Holds(funcs.transform, "WindowUp WindowDown"));
            Fill<MobileInputButton>(vm, funcs.transform, "EngineBrake=EngineBrakeButton Neutral=NeutralButton Flash=HighBeamFlashButton");
            Transform f = funcs.transform;
            // Find returns the Transforms of children made above, so this must follow the Fill
            // calls. TransmissionControlsButts takes ShiftUp and ShiftDown from the HUD and
            // Neutral from the functions menu.
            Wire(vm, "ABSButton", f.Find("ABS"), "TCSButton", f.Find("TCS"), "TagLiftButton", f.Find("TagLift"), "DiffLockButton", f.Find("DiffLock"),
                "VipersButton", f.Find("Wipers"), "TransmissionControlsButts", new[] { hud.Find("ShiftUp"), hud.Find("ShiftDown"), f.Find("Neutral") });

            MyVehicleLightsMenu lights = Menu<MyVehicleLightsMenu>("LightsMenu", hud, gui, "VehicleLightsMenu", "VehicleLightsMenuScript");
            // Fog, Beacon and Cabin, in that order.
            Set(lights, "FBCLightsButtons", new[] { Button("Fog", lights.transform), Button("Beacon", lights.transform), Button("Cabin", lights.transform) });

            MyVehicleDriverMenu driverMenu = Menu<MyVehicleDriverMenu>("DriverMenu", hud, gui, "DriverOptionsMenu", "DriverOptionsMenuScript");
            Transform d = driverMenu.transform;
            // The children Detach and Exit made here are what the Find calls below look up.
            Fill<Button>(driverMenu, d, "Adjust=AdjustmentsMenuButt Recovery=VehicleRecoveryButton Status=VehicleStatusButton " +
                "Audio=AudioPlayerButton Detach=DetachTrailerButton Exit=ExitVehicleButton");
            Transform adjust = UI("Adjustments", d, false).transform;
            Wire(driverMenu, "VehiclesManagerScript", vm, "DetachTrailerButtonGO", d.Find("Detach"), "ExitVehicleButtonGO", d.Find("Exit"),
                "VehicleStatusReport", Text("StatusReport", d, false), "AdjustmentsMenu", adjust, "AdjustmentsMenuCloseButton", Button("Close", adjust),
                "SelectMirrorButtons", new[] { Button("MirrorL", adjust), Button("MirrorR", adjust) },
                "MoveMirrorButtons", Holds(adjust, "MirrorUp MirrorDown MirrorLeft MirrorRight"),
                "MoveSeatButtons", Holds(adjust, "SeatUp SeatDown SeatForward SeatBack"));

            MyVehicleCamerasMenu camerasMenu = Menu<MyVehicleCamerasMenu>("CamerasMenu", hud, gui, "CameraOptionsMenu", "CameraOptionsMenuScript");
            // Cab comes first and Chase second, the same order as each truck's CameraChanger list.
            Set(camerasMenu, "AllCameraButtons", new[] { Button("Cab", camerasMenu.transform), Button("Chase", camerasMenu.transform) });

            // On foot: a fixed stick walks, a floating stick looks; Enter shows at a stopped truck's door.
            Transform onFoot = UI("Driver", canvas).transform;
            // The on-foot controls. Enter starts hidden, and VehiclesManager fills both the
            // manager and the changer fields.
            Wire(truckDriver, "MoveDriverJoystick", Stick<FixedJoystick>("Move", onFoot), "RotateDriverJoystick", Stick<FloatingJoystick>("Look", onFoot),
                "EnterVehcileButton", Button("Enter", onFoot, false), "DriverJoysticksObj", onFoot, "DriverGO", driverBody,
                "DriverRB", driver, "DriverT", driver.transform, "VehicleManagerScript", vm, "VehicleChangerScript", vm,
                "FootStepNoise", Add<AudioSource>("Steps", driver.transform));
            // The ball's stick sits directly on the canvas, outside the on-foot holder.
            ballExample.variableJoystick = Stick<VariableJoystick>("BallStick", canvas);
            Button<MyGUIButton>("GUIButton", canvas);

            Button pauseButton = Button("PauseButton", canvas);
            PauseMenu pause = Add<PauseMenu>(UI("Pause", canvas, false));
            Fill<Text>(pause, pause.transform, "Cash=PlayerCashText Name=PlayerNameText Level=CurrXPLevelText Target=TargetXPLevelEndPointText " +
                "Progress=CurrProgressInTargetXPLevelText");
            Fill<Button>(pause, pause.transform, "EditName=EditPlayerNameButt Garage=OpenGarageSceneButton MainMenu=OpenMainMenuButton " +
                "SettingsButton=SettingsMenuButton Close=CloseMenuButton");
            GameObject nameEditor = UI("NameEditor", pause.transform, false);
            SettingsMenu settings = Add<SettingsMenu>(UI("Settings", pause.transform, false));
            Wire(pause, "VehiclesManagerScript", vm, "PlayerXPBar", Add<Image>("XPBar", pause.transform), "EditPlayerNameMenuObj", nameEditor,
                "EditPlayerNameInpField", Add<InputField>("Input", nameEditor.transform), "SavePlayerNameButt", Button("Save", nameEditor.transform),
                "LoadingScreenSign", UI("LoadingSign", pause.transform, false), "SettingsMenu", settings);
            // Eleven dropdowns, one per setting.
            Fill<Dropdown>(settings, settings.transform, "Steering=SteeringControls Pedals=PaddleControls Transmission=TransmissionTypes " +
                "Mileage=MilageCounterUnit Quality=GraphicsQualityStatus Shadows=ShadowsStatus ShadowDistance=ShadowsDistance " +
                "ViewDistance=CameraViewDistance TreeShadows=TreeShadowsStatus GrassShadows=GrassShadowsStatus Vegetation=VegetationDetailsStatus");
            Wire(settings, "CloseMenuButton", Button("Close", settings.transform), "VehiclesmanagerScript", vm);

            DeliveryBaysFullMsg baysFull = Add<DeliveryBaysFullMsg>(UI("BaysFull", canvas, false));
            Set(baysFull, "CloseThisMenuButt", Button("Close", baysFull.transform));

            // The vehicles, in the garage's order: prefab assets the manager spawns.
            Transform[] trucks = new Transform[VehicleKit.TruckNames.Length], trailers = new Transform[VehicleKit.TrailerNames.Length];
            // Each built truck becomes a prefab Transform at its kit index, keeping the garage's
            // order.
            for (int i = 0; i < trucks.Length; i++) trucks[i] = Engine.MakePrefab(Truck(i));
            for (int i = 0; i < trailers.Length; i++) trailers[i] = Engine.MakePrefab(Trailer(i));

            // TruckDriver is a public field, set directly rather than through Set.
            vm.TruckDriver = driver.transform;
            Wire(vm, "LoadingLevelScreen", loading, "LoadingLevelScreenInfoObj", loadingInfo, "LoadingLevelScreenInfoTxt", loadingInfo,
                "LoadingLevelScreenAnim", loadingFade, "AllTrucksPrefabs", trucks, "AllTrailersPrefabs", trailers, "DeliveryBays", bayPoints,
                "EmptyDelBaysMsgObj", baysFull, "EmptyDelBaysTriangleObj", Add<Image>("BaysFullSign", canvas, false), "AllSites", sites,
                "TruckDriverScript", truckDriver, "TruckDoorSound", Add<AudioSource>("DoorSound", manager.transform), "OnScreenGUIScript", gui,
                "SteeringControlsObj", pedals, "PELLANORSteerControlsScript", pedalInput, "ButtonsControlsObj", hud,
                "AutoTransmissionControlsImg", new[] { Sprite("Drive"), Sprite("Reverse") }, "ManTransmissionControlsImg", new[] { Sprite("GearUp"), Sprite("GearDown") },
                "AllXtraVegetationObject", vegetation, "MyDirectionalLight", sun, "AllTreesShadowsObject", treeShadows, "AllGrassShadowsObject", grassShadows,
                "PauseMenuButton", pauseButton, "PauseMenu", pause, "PauseMenuScript", pause, "SettingsMenuScript", settings,
                "VipersButtonColours", new[] { new Color32(76, 175, 80, 255), new Color32(255, 193, 7, 255), new Color32(244, 67, 54, 255), new Color32(255, 255, 255, 255) });
            // The HUD's reference back to VehiclesManager is set once the manager is wired.
            Set(gui, "VehiclesManagerScript", vm);
            // Each bay gets its own DeliveryBayCheck pointing at the manager.
            foreach (Transform bay in bayPoints) Set(Add<DeliveryBayCheck>(bay.gameObject), "VehiclesMangScript", vm);
        }

        // A truck prefab: the shared body (children 0-3), the vehicle physics on the root, then 4 cab functions and
        // organizer, 5 cameras, 6 door, 7 body collider, 8 trailer detector, 9 exit point, 10 number plates, 11 flash.
        static Transform Truck(int index)
        {
            GameObject truck = VehicleKit.Truck(index);
            Transform t = truck.transform;
            // The controller goes on the root. Its sound manager's engine-brake and exhaust
            // components then get blank clips.
            VehicleController vc = Add<VehicleController>(truck);
            vc.soundManager.engineBrakeComponent.Clip = new AudioClip { name = "EngineBrake" };
            vc.soundManager.exhaustComponent.Clip = new AudioClip { name = "Exhaust" };
            Rigidbody rb = Add<Rigidbody>(truck);
            // 8000 mass with drag 0.01.
            rb.mass = 8000;
            rb.drag = 0.01f;
            Add<ABSModuleWrapper>(truck);
            Add<TCSModuleWrapper>(truck);
            Add<CruiseControlModuleWrapper>(truck);
            Add<TrailerHitchModuleWrapper>(truck);
            Add<FuelModuleWrapper>(truck);
            // Children 0 and 1 of the body are linked to the controller.
            Set(t.GetChild(0).GetComponent<VehicleParts>(), "ParentVehicle", vc);
            Set(t.GetChild(1).GetComponent<VehicleAttachments>(), "VehicleControllerScript", vc);

            // 4: what the cab's functions move and switch (seat, mirrors, window, wipers, levers, tag lift and the
            // body's fog, beacon and cabin lamps), and the dashboard.
            Transform f = Obj("Functions", t).transform;
            MyVehicleFunctions fn = Add<MyVehicleFunctions>(f.gameObject);
            // True except for trucks whose names end in 4X2; a name ending in 6X4 gives true.
            fn.TagLiftUser = !VehicleKit.TruckNames[index].EndsWith("4X2");
            Transform seat = Obj("Seat", f).transform, window = Obj("Window", f).transform, tagLift = Obj("TagLift", f).transform;
            Transform mirrorL = Obj("MirrorL", f).transform;
            mirrorL.localEulerAngles = new Vector3(0, 10, 0); // turned towards the driver
            AudioSource wipersSound = Add<AudioSource>("WipersSound", f);
            AudioSource[] sweeps = { wipersSound, wipersSound, wipersSound, wipersSound }; // one per wiper state, 3 (off) too
            // Limits: tag lift up to 0.3, mirrors 15 each way, seat 0.1 in each direction, window
            // down to -0.4. The Find paths must match names inside the kit's body.
            Wire(fn, "ThisVehicleScript", vc, "MyVehicleRB", rb, "MyTagLift", tagLift, "MyTagLiftSound", Add<AudioSource>(tagLift.gameObject),
                "TagLiftMaxUpPos", 0.3f, "MyLeftWiper", Obj("WiperL", f).transform, "MyRightWiper", Obj("WiperR", f).transform,
                "WipersSound", wipersSound, "MyWipers1stRotSounds", sweeps, "MyWipers2ndRotSounds", sweeps,
                "FogLights", new[] { t.Find("Attachments/Lights/FogLights") }, "BeaconLights", new[] { t.Find("Attachments/Body/DriveCabRoof/Part2/Beacon") },
                "InCabinLights", new[] { t.Find("Attachments/Interior/InteriorLight0"), t.Find("Attachments/Interior/InteriorLight1") },
                "MySideMirrors", new[] { mirrorL, Obj("MirrorR", f).transform },
                "MirrorsMaxUpPos", 15f, "MirrorsMaxDownPos", -15f, "MirrorsMaxLeftPos", -15f, "MirrorsMaxRightPos", 15f,
                "MyDriverSeat", seat, "SeatMaxUpPos", 0.1f, "SeatMaxDownPos", -0.1f, "SeatMaxForwardPos", 0.1f, "SeatMaxBackwardPos", -0.1f,
                "MyCabWindow", window, "MyWindowMaxDownPos", -0.4f, "CabWindowSound", Add<AudioSource>(window.gameObject),
                "LeverOperateSound", Add<AudioSource>("LeverSound", f), "IndicatorsLever", Obj("IndicatorLever", f).transform,
                "MyWipersLever", Obj("WiperLever", f).transform, "UsingHandBrakeLever", true, "HandBrakeLever", Obj("HandBrakeLever", f).transform);

            // The dashboard object is a child of Functions. Its display starts hidden.
            MyDashGUIs dash = Add<MyDashGUIs>(Obj("Dash", f));
            GameObject display = Obj("Display", dash.transform, false);
            Wire(dash, "ThisVehicleScript", vc, "DefaultDashDisplay", display, "useDigitalSpeedGauge", true);
            Fill<DashLight>(dash, display.transform, "ABS=absDashLight TCS=tcsDashLight CheckEngine=checkEngineDashLight HighBeam=highBeamDashLight " +
                "Left=leftBlinkerDashLight LowBeam=lowBeamDashLight Right=rightBlinkerDashLight LowFuel=LowFuelLight LowOil=LowOilLight " +
                "HighTemp=HighEngTempLight LowBattery=LowBatteryLight LowTyre=LowTyrePressureLight HandBrake=HandBrakeLight");
            Fill<AnalogGauge>(dash, display.transform, "Rpm=analogRpmGauge SpeedNeedle=analogSpeedGauge Fuel=FuelGauge Temp=EngineTempGauge");
            Fill<DigitalGauge>(dash, display.transform, "Battery=AnalogBatteryGauge Gear=digitalGearGauge Speed=digitalSpeedGauge");
            // The Find for HandBrake must follow the Fill that creates that light.
            Set(fn, "HandBrakeLight", display.transform.Find("HandBrake"));
            // The organizer sits on Functions. Its damage handler is the body's child 3 and its
            // driver seat is the seat above.
            Wire(Organizer(truck, f.gameObject, vc), "VehicleFunctionsScript", fn, "MyDamageHandlerScript", t.GetChild(3), "DriverSeat", seat);

            // 5: the cameras; the first is the cab camera the seat adjustment drags.
            CameraChanger cameras = Add<CameraChanger>(Obj("Cameras", t));
            GameObject cab = Obj("Cab", cameras.transform, new Vector3(-0.5f, 2.2f, 2)), chase = Obj("Chase", cameras.transform, new Vector3(0, 4, -12));
            Add<Camera>(cab);
            Add<CameraMouseDrag>(cab);
            Add<Camera>(chase);
            // The cab camera is first in the list, then the chase camera.
            cameras.cameras = new List<GameObject> { cab, chase };

            // 6 the door the driver walks up to, 7 the body AI cars stop for, 8 the trailer detector, 9-11.
            Zone("Door", "TruckDoor", t, new Vector3(-1.3f, 1, 2));
            // Body becomes child 7, a collider at the root's origin tagged Vehicle.
            Zone("Body", "Vehicle", t, Vector3.zero);
            // The detector becomes child 8, 3 behind. Its profile field is handed the truck
            // GameObject.
            Wire(Add<MyDetectTrailer>(Zone("Detector", "Untagged", t, new Vector3(0, 1, -3))), "TruckVCScript", vc, "ThisTruckProfileScript", truck);
            // The exit point becomes child 9, 2.5 to the left.
            Obj("ExitPoint", t, new Vector3(-2.5f, 0, 2));
            // Plates becomes child 10, holding a front and a back text.
            Transform plates = Obj("Plates", t).transform;
            Add<TextMeshPro>("Front", plates);
            Add<TextMeshPro>("Back", plates);
            // The flash light becomes child 11 and starts hidden.
            Add<Light>("HighBeamFlash", t, false);
            return t;
        }

        // A trailer prefab: the shared body (children 0-3), 4 organizer, 5 number plate, 6 the point a truck hitches at.
        // Trailers are vehicles of the physics asset too (their parts read the controller).
        static Transform Trailer(int index)
        {
            GameObject trailer = VehicleKit.Trailer(index);
            // Trailers get their own controller and the trailer module, but no Rigidbody is added
            // here.
            VehicleController vc = Add<VehicleController>(trailer);
            Add<TrailerModuleWrapper>(trailer);
            Set(trailer.transform.GetChild(0).GetComponent<VehicleParts>(), "ParentVehicle", vc);
            // The organizer's holder becomes child 4 after the body's four children.
            Organizer(trailer, Obj("Organizer", trailer.transform), vc);
            // The plate becomes child 5.
            Add<TextMeshPro>("Plate", trailer.transform);
            // The hitch point becomes child 6, 6 ahead of the root and tagged TrailerPoint.
            Zone("Point", "TrailerPoint", trailer.transform, new Vector3(0, 1, 6));
            return trailer.transform;
        }

        /// <summary>
        /// Adds a MyVehicleOrganizer to holder and points it at the vehicle's Transform, its
        /// children 0 to 2 and its controller. ParentVehicleProfScript is handed the vehicle
        /// GameObject.
        /// </summary>
        static MyVehicleOrganizer Organizer(GameObject vehicle, GameObject holder, VehicleController vc)
        {
            Transform t = vehicle.transform;
            return Wire(Add<MyVehicleOrganizer>(holder), "ParentVehicleT", t, "ParentVehicleProfScript", vehicle, "PartsScript", t.GetChild(0),
                "AttachmentsScript", t.GetChild(1), "PaintScript", t.GetChild(2), "ParentVehicleControllerScript", vc);
        }

        // A trigger volume with its tag.
        static GameObject Zone(string name, string tag, Transform parent, Vector3 position)
        {
            GameObject zone = Obj(name, parent, position);
            zone.tag = tag;
            // Each zone is a box collider with a tag, placed at the given local position.
            Add<BoxCollider>(zone);
            return zone;
        }

        // Inspector values given as field, value pairs.
        static T Wire<T>(T target, params object[] pairs)
        {
            // Even entries are field names and odd entries their values: "ABSButton",
            // f.Find("ABS") sets ABSButton. An odd count makes pairs[i + 1] run past the end and
            // throw.
            for (int i = 0; i < pairs.Length; i += 2) Set(target, (string)pairs[i], pairs[i + 1]);
            return target;
        }

        // One child per "Name=field" pair, each holding a T (buttons with their image), set into that field of the target.
        static void Fill<T>(Component target, Transform parent, string pairs) where T : Component
        {
            // Pairs are split on single spaces, so neither a child name nor a field name may
            // contain one.
            foreach (string pair in pairs.Split(' '))
            {
                string[] p = pair.Split('=');
                T c = Add<T>(p[0], parent);
                // Buttons also get an Image as their target graphic. Other component kinds are set
                // as made.
                if (c is Button b) b.targetGraphic = Add<Image>(b.gameObject);
                Set(target, p[1], c);
            }
        }

        // An in-cab menu of the HUD, closed at first, with its Close button; the HUD opens it with its button.
        static T Menu<T>(string name, Transform hud, MyOnScreenGUIs gui, string menuField, string scriptField) where T : Component
        {
            // Each menu starts hidden on the HUD.
            T menu = Add<T>(UI(name, hud, false));
            Wire(menu, "MyOnScreenGUIScript", gui, "ThisMenuCloseButton", Button("Close", menu.transform));
            // Both HUD fields receive the same component.
            Wire(gui, menuField, menu, scriptField, menu);
            return menu;
        }

        /// <summary>
        /// One MobileInputButton per space-separated name, in name order, under parent.
        /// </summary>
        static MobileInputButton[] Holds(Transform parent, string names) =>
            System.Array.ConvertAll(names.Split(' '), n => Button<MobileInputButton>(n, parent));

        // A joystick area with its background (the part the floating and dynamic sticks move and hide).
        static T Stick<T>(string name, Transform parent) where T : Joystick
        {
            // The stick component goes on a new UI object under parent.
            T stick = UI(name, parent).AddComponent<T>();
            // The stick's background is a child Image, passed as its Transform.
            Set(stick, "background", Add<Image>("Background", stick.transform).transform);
            return stick;
        }
    }
}
