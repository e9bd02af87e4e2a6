// Builds the garage scene ("Customization") as the Unity editor would have held it: the variables holder, the
// scene manager, the orbiting camera, the paint brushes, the canvas with its five menus and popups, and every
// truck and trailer (VehicleKit's body, child 4 the per-menu parts, child 5 the cab camera). Art is blank.
using System;
using System.Linq;
using PaintIn3D;
using UnityEngine;
using UnityEngine.UI;
using static TruckGame.Host.SceneKit;

namespace TruckGame.Host
{
    public static class CustomizationScene
    {
        /// <summary>
        /// Counts of buttons made for each choice row. Each goes through Names, so QuickColours =
        /// 12 gives Colour0 to Colour11. Pictures = 3 also sizes the pattern, decal and gallery
        /// picture arrays built with Enumerable.Range.
        /// </summary>
        const int QuickColours = 12, LightColours = 8, RimColours = 8, BrushColours = 8, Pictures = 3;

        /// <summary>
        /// Shared with the helper builders below. BuyMenu, LightMenu, BuyInstall and Popup copy
        /// these into every menu they make, so Build must fill manager, cash and reject before the
        /// first helper that reads them runs.
        /// </summary>
        static CustomizationSceneManager manager;
        /// <summary>
        /// The cash label. Menus that spend money get it as PlayerCashText, and the paint shop gets
        /// its GameObject.
        /// </summary>
        static Text cash;
        /// <summary>
        /// The NoCash popup. It is created before any buy menu because BuyMenu and BuyInstall hand
        /// it to each menu as RejectPurchaseMenu, and building a menu earlier would wire null.
        /// </summary>
        static GameObject reject;

        /// <summary>
        /// Creates every object of the garage in one pass and links them through named inspector
        /// fields. Objects made with a false flag start hidden. The vehicles are wired near the end
        /// because their per-vehicle managers point back at menus made above. The manager is wired
        /// last of all because it points at everything.
        /// </summary>
        public static void Build()
        {
            // First, so its Awake sets the instance before the manager's Awake reads it.
            VariablesHolder vars = VehicleKit.Holder();
            manager = Add<CustomizationSceneManager>("Manager", null);
            vars.CustomizationManagerScript = manager;

            // The turntable is the pivot: GRCamRotate sits on it, and it is MyPinchZoom's target.
            GameObject turntable = Obj("Turntable");
            Add<GRCamRotate>(turntable);
            // Placed 4 up and 12 back, then pitched down 15 degrees, so it looks down towards the
            // origin.
            GameObject camera = Obj("Camera", null, new Vector3(0, 4, -12));
            camera.transform.localEulerAngles = new Vector3(15, 0, 0);
            Add<Camera>(camera);
            // Set returns its target, so zoom is the MyPinchZoom itself. The paint shop, the shop
            // and the manager all receive it later as their camera script.
            MyPinchZoom zoom = Set(Add<MyPinchZoom>(camera), "target", turntable.transform);
            Transform brushes = Obj("Brushes").transform;
            // Starts hidden under the brushes holder. The paint shop's Mirror button is paired
            // with it as MirrorEffectObject.
            GameObject mirror = Obj("Mirror", brushes, false);

            Transform canvas = UI("Canvas", null).transform;
            cash = Text("Cash", canvas);
            Button addCash = Button("AddCash", canvas);
            GameObject addCashPanel = UI("AddCashPanel", canvas, false);
            // Only closing is wired here. The manager receives the add-cash button and this panel
            // as AddCashButton and AddCashItemsObj at the end of Build.
            Button("Close", addCashPanel.transform).onClick.AddListener(() => addCashPanel.SetActive(false));
            Button exit = Button("Exit", canvas);
            Button close = Button("Close", canvas, false);
            // Tab 0 lists trucks and tab 1 trailers. The same array becomes the manager's
            // VehiclesMenuButtons, and the parts menu also listens to it below.
            Button[] vehicleTabs = Buttons(UI("VehicleTabs", canvas).transform, new[] { "Trucks", "Trailers" });
            GameObject browse = UI("Browse", canvas);
            Button[] prevNext = Buttons(browse.transform, new[] { "Previous", "Next" });
            GameObject menuButtonsObj = UI("MenuButtons", canvas);
            // The order of these five buttons is the menu numbering used in the section comments
            // (0 Parts to 4 Shop). It must match the AllMenus array set at the end of Build.
            Button[] menuButtons = Buttons(menuButtonsObj.transform, new[] { "Parts", "Attachments", "Colours", "PaintShop", "Shop" });
            // The lock sign is a child of the PaintShop button, index 3 of menuButtons.
            GameObject paintShopLock = UI("Lock", menuButtons[3].transform);
            // The manager later fetches this text by its name with canvas.Find("NoVehicle"), so
            // the name must stay as it is.
            Text("NoVehicle", canvas, false).text = "You own no vehicle of this kind: buy one in the shop.";
            Button repair = Button("Repair", canvas, false);
            // The cost label is a child of the Repair button, so it is hidden and shown together
            // with it.
            Text repairCost = Text("Cost", repair.transform);
            GameObject loading = UI("Loading", canvas, false);
            // All five menus start hidden. AllMenus lists them in menu order.
            Transform parts = UI("PartsMenu", canvas, false).transform, attachments = UI("AttachmentsMenu", canvas, false).transform;
            Transform colours = UI("ColoursMenu", canvas, false).transform, paintShop = UI("PaintShop", canvas, false).transform;
            Transform shop = UI("Shop", canvas, false).transform;
            // Each Popup names the field its action button goes into. "BuyCashButton" yields a
            // button named BuyCash, set into the BuyCashButton field.
            reject = Popup<RejectPurchaseMenu>("NoCash", canvas, "BuyCashButton");
            GameObject damaged = Popup<RejectCustomizationMenu>("Damaged", canvas, "RepairBodyButton");
            GameObject paintShopMsg = Popup<BuyPaintShopMsgMenu>("PaintShopMsg", canvas, "BuyPaintShopButton");
            // Only the paint-shop popup is given the manager. The other two popups get just their
            // action and Close buttons.
            Set(paintShopMsg.GetComponent<BuyPaintShopMsgMenu>(), "CustomizationManagerScript", manager);

            // Menu 0: tyres, one menu for trucks and trailers, which PartsManager points at the shown vehicle.
            BuyPartsMenu partsMenu = parts.gameObject.AddComponent<BuyPartsMenu>();
            // One button holder per vehicle kind, with the trailer holder hidden. The parts menu
            // pairs them by index: 0 truck, 1 trailer.
            GameObject truckParts = UI("Truck", parts), trailerParts = UI("Trailer", parts, false);
            // Three tyre sets named Tyre0 to Tyre2, priced by index at 0, 700 and 1100, so the
            // first set costs nothing.
            TyresAttachmentsMenu tyres = BuyMenu<TyresAttachmentsMenu>("TyresMenu", parts, "Tyre", 3, "TyresButtons", "TyresPrices", "TyresPriceText", new[] { 0, 700, 1100 });
            Set(tyres, "VehicleTyresSetsTextures", VehicleKit.TyreTextures);
            Set(partsMenu, "VehiclesPartsButtonsObjs", new[] { truckParts, trailerParts });
            Set(partsMenu, "TruckPartsMenuButts", new[] { Button("Tyres", truckParts.transform) });
            // Trucks and trailers share this single tyres menu object, which is why it is also set
            // as TrailersTyresMenu.
            Set(partsMenu, "TruckPartsMenus", new[] { tyres.gameObject });
            Set(partsMenu, "TrailersTyresMenuButton", Button("Tyres", trailerParts.transform));
            Set(partsMenu, "TrailersTyresMenu", tyres.gameObject);
            // The list tabs also switch the parts buttons to that vehicle kind's.
            vehicleTabs[0].onClick.AddListener(() => partsMenu.SelectNewMenu(0));
            vehicleTabs[1].onClick.AddListener(() => partsMenu.SelectNewMenu(1));

            // Menu 1: body sections (a set of menus for EU trucks and one for USA trucks), rims, cab and lights.
            BuyAttachmentsMenu attachMenu = attachments.gameObject.AddComponent<BuyAttachmentsMenu>();
            // Truck-only buttons under one holder, which trailers hide: outside/inside, exterior and cab groups.
            GameObject view = UI("Truck", attachments);
            Button[] views = Buttons(view.transform, new[] { "Outside", "Inside" });
            GameObject exterior = UI("Exterior", view.transform);
            Button bodyButton = Button("Body", exterior.transform), lightsButton = Button("Lights", exterior.transform);
            // Index 0 holds the EU section buttons and index 1 the USA ones. This matches o in the
            // loop below and the usa ? 1 : 0 choice made for each truck.
            GameObject[] bodyGroups = { UI("BodyEU", exterior.transform, false), UI("BodyUSA", exterior.transform, false) };
            GameObject lightGroup = UI("LightGroups", exterior.transform, false);
            string[] lampNames = { "FrontLamps", "CabLamps", "Beacons", "SleeperLamps" };
            // Both rows go into the same light-group holder. The exterior buttons follow
            // VehicleKit.ExteriorLights order, which the exterior light menus and each truck's
            // light objects also follow, so index i of each refers to the same light.
            Button[] extLightButtons = Buttons(lightGroup.transform, VehicleKit.ExteriorLights), lampButtons = Buttons(lightGroup.transform, lampNames);
            foreach (Button b in lampButtons) b.gameObject.SetActive(false); // shown while a fitted part carries lamps
            // The rims button sits directly on the attachments menu, outside the truck-only
            // holder. Every truck's and trailer's attachments manager receives it.
            Button rimsButton = Button("Rims", attachments);
            GameObject interior = UI("Interior", view.transform, false);
            Button[] interiorButtons = Buttons(interior.transform, new[] { "SteeringWheel", "Dashboard", "Light0", "Light1" });
            // Indexed as bodyMenus[o][s]: o is 0 for EU and 1 for USA, and s is the index in
            // VehicleKit.BodySections.
            var bodyMenus = new BodyAttachmentsMenu[2][];
            for (int o = 0; o < 2; o++)
            {
                Transform holder = UI(o == 0 ? "EU" : "USA", attachments).transform;
                bodyMenus[o] = new BodyAttachmentsMenu[VehicleKit.BodySections.Length];
                for (int s = 0; s < bodyMenus[o].Length; s++)
                {
                    // Each section menu offers VehicleKit.Options parts, priced by index at 0,
                    // 2500 and 4000.
                    BodyAttachmentsMenu m = bodyMenus[o][s] = BuyMenu<BodyAttachmentsMenu>(VehicleKit.BodySections[s], holder, "Part", VehicleKit.Options, "AttachmentButtons", "AttachmentPrices", "AttachmentPriceText", new[] { 0, 2500, 4000 });
                    // The section index is cast straight to the enum, so BodySections must be in
                    // the order of AttachmentSectionType's underlying values. Likewise o maps 0
                    // and 1 to the OriginTypes members with those values.
                    m.AttachmentType = (BodyAttachmentsMenu.AttachmentSectionType)s;
                    m.MenuDesignedFor = (BodyAttachmentsMenu.OriginTypes)o;
                    ColourChoice(m, "BodyAttachsColMenuButtsObj", "BodyAttachsColoursButts", "BodyAttachsColButtsOutlines", new[] { "Chrome", "Black" });
                    // The section's button goes into the EU or USA group, in the same order as the
                    // section menus.
                    Button(VehicleKit.BodySections[s], bodyGroups[o].transform);
                }
            }
            // The rim row is sized by VehicleKit.RimSets and gets RimColours colour choices.
            RimsAttachmentsMenu rims = BuyMenu<RimsAttachmentsMenu>("RimsMenu", attachments, "Rim", VehicleKit.RimSets, "AttachmentButtons", "AttachmentPrices", "AttachmentPriceText", new[] { 0, 1200, 1800 });
            ColourChoice(rims, "RimsSetsColMenuButtsObj", "RimsSetsColoursButts", "RimsSetsColButtsOutlines", Names("Colour", RimColours));
            Transform cab = UI("Cab", attachments).transform, lights = UI("Lights", attachments).transform;
            InteriorAttachmentsMenu wheel = BuyMenu<InteriorAttachmentsMenu>("SteeringWheel", cab, "Wheel", VehicleKit.SteeringWheels, "AttachmentButtons", "AttachmentPrices", "AttachmentPriceText", new[] { 0, 800, 1200 });
            ColourChoice(wheel, "SteerWheelColMenuButtsObj", "SteerWheelColMatButts", "SteerWheelColMatButtsOutlines", Names("Colour", VehicleKit.WheelColours));
            InteriorAttachmentsMenu dash = BuyMenu<InteriorAttachmentsMenu>("Dashboard", cab, "Dash", VehicleKit.Dashboards, "AttachmentButtons", "AttachmentPrices", "AttachmentPriceText", new[] { 0, 600, 900 });
            // The dashboard menu differs from the steering-wheel menu only in the two values set
            // here: ThisMenuSeq 1 and its attachment type.
            Set(dash, "ThisMenuSeq", 1);
            dash.InteriorAttachmentType = InteriorAttachmentsMenu.AttachmentType.DashBoardAttachment;
            attachMenu.InteriorAttachmentsMenuScripts = new[] { wheel, dash };
            // LightMenu gives these two interior light menus LightsType values 0 and 1.
            attachMenu.InteriorLightsMenuScripts = new[] { LightMenu<InteriorLightsMenu>("Light0", cab, 0), LightMenu<InteriorLightsMenu>("Light1", cab, 1) };
            // Select passes each name with its index, so the menu for the i-th exterior light gets
            // LightsType i and the light's name.
            ExteriorLightsMenu[] extLights = VehicleKit.ExteriorLights.Select((n, i) => LightMenu<ExteriorLightsMenu>(n, lights, i)).ToArray();
            // The four lamp groups work the same way, in lampNames order: FrontLamps gets 0 and
            // SleeperLamps 3, matching the lamp buttons built from the same array.
            AttachmentsLightsMenu[] lamps = lampNames.Select((n, i) => LightMenu<AttachmentsLightsMenu>(n, lights, i)).ToArray();
            Set(attachMenu, "IntExtButtonsObj", view);
            Set(attachMenu, "IntExtButtons", views);
            Set(attachMenu, "IntExtCameras", new[] { camera, null });
            Set(attachMenu, "IntAttachmentsMenuObj", interior);
            Set(attachMenu, "IntAttachsMenuButts", interiorButtons);
            // The order is wheel, dash, light 0, light 1. This lines up with interiorButtons
            // (SteeringWheel, Dashboard, Light0, Light1), so button i pairs with menu i.
            Set(attachMenu, "InteriorAttachsMenus", new object[] { wheel, dash }.Concat(attachMenu.InteriorLightsMenuScripts).ToArray());
            Set(attachMenu, "ExteriorAttachmentsButtsObj", exterior);
            Set(attachMenu, "ExtLightsAttachsMenuButton", lightsButton);
            Set(attachMenu, "BodyAttachsMenuButton", bodyButton);

            // Menu 2: quick colours in three finishes.
            QuickColoursMenu quick = colours.gameObject.AddComponent<QuickColoursMenu>();
            Set(quick, "CustomizationManagerScript", manager);
            // The three finish buttons, in the order Gloss, Matte, Metallic.
            Set(quick, "ColourMenuButtons", Buttons(colours, new[] { "Gloss", "Matte", "Metallic" }));
            Button[] quickColours = Buttons(colours, Names("Colour", QuickColours));
            Set(quick, "AllColourButtons", quickColours);
            Set(quick, "AllColourButtsOutLines", Outlines(quickColours));
            Set(quick, "SpecularColours", VehicleKit.Palette(QuickColours, 3));
            // BuyInstall creates the Buy and Install buttons under the colours menu. It must run
            // before the next line, which finds "Buy" to hang the price text on.
            BuyInstall(quick, colours);
            Set(quick, "ColoursPriceText", Text("Price", colours.Find("Buy")));

            // Menu 3: the paint shop with its five tabs; each tab's brush is an object of the scene.
            SkinMakerMenu skin = paintShop.gameObject.AddComponent<SkinMakerMenu>();
            Set(skin, "CustomizationManagerScript", manager);
            // The paint shop gets the cash label's GameObject rather than its Text.
            Set(skin, "MoneyTextObj", cash.gameObject);
            string[] tabNames = { "Colour", "Pattern", "Decal", "Gallery", "Text" };
            // The tab buttons and the panels made next both follow tabNames, so button i pairs
            // with panel i.
            Set(skin, "PaintWorksMenuButtons", Buttons(UI("Tabs", paintShop).transform, tabNames));
            // Each panel is named after its tab plus "Tab", for example "ColourTab". Tab later
            // turns that into the brush name "ColourBrush".
            GameObject[] tabs = tabNames.Select(n => UI(n + "Tab", paintShop, false)).ToArray();
            Set(skin, "PaintWorksMenus", tabs);
            Set(skin, "MirrorButton", Button("Mirror", paintShop));
            Set(skin, "MirrorEffectObject", mirror);
            Set(skin, "MyPinchZoomCamScript", zoom);
            Set(skin, "MyCamRotationButt", Button("Rotate", paintShop));
            Set(skin, "SaveTextureButton", Button("Save", paintShop));
            Set(skin, "ClearTextureButton", Button("Clear", paintShop));
            Text saved = Text("Saved", paintShop, false);
            saved.text = "Skin saved";
            Set(skin, "SavedNewSkinMsg", saved.gameObject);
            // Only the Colour and Pattern tabs pass "OpacitySlider", which makes Tab give them a
            // paint sphere. Decal, Gallery and Text pass "AngleSlider" and get a decal brush.
            Tab<NormColPaintWorks>(tabs[0], brushes, skin, "ParentSkinMakerMenuScript", "ColourButtons", "ButtonsOutlines", Names("Colour", BrushColours), "OpacitySlider");
            // Tab returns the PatternPaintworks, so Set can fill AllPatterns at once: three white
            // pictures, Pattern0 to Pattern2, one per pattern button.
            Set(Tab<PatternPaintworks>(tabs[1], brushes, skin, "ParentSkinMakerMenuScript", "PatternsButtons", "ButtonsOutlines", Names("Pattern", Pictures), "OpacitySlider"),
                "AllPatterns", Enumerable.Range(0, Pictures).Select(i => Picture("Pattern" + i)).ToArray());
            DecalPaintWorks decal = Tab<DecalPaintWorks>(tabs[2], brushes, skin, "MainSkinMakerMenuScript", "DecalsButtons", "DecalsButtonsOutlines", Names("Decal", Pictures), "AngleSlider");
            // AllDecals has Pictures entries, the same count as the decal buttons Tab made.
            Set(decal, "AllDecals", Enumerable.Range(0, Pictures).Select(i => Picture("Decal" + i)).ToArray());
            Button[] decalColours = Buttons(tabs[2].transform, Names("Colour", BrushColours));
            Set(decal, "DecalColoursButtons", decalColours);
            Set(decal, "DecalColButtsOutlines", Outlines(decalColours));
            Set(decal, "DecalsApplyButton", Button("Apply", tabs[2].transform));
            GalImgPaintWorks gallery = Tab<GalImgPaintWorks>(tabs[3], brushes, skin, "ParentSkinMakerMenuScript", "GalImgsButtons", "GalImgsButtsOutlines", Names("Image", Pictures), "AngleSlider");
            Set(gallery, "DefaultGalImgButtsTexture", Picture("NoImage"));
            // Reads back the button array Tab just stored and takes each button's Image, so the
            // thumbnails line up with GalImgsButtons. This must follow the Tab call.
            Set(gallery, "GalImgButtsImages", Get<Button[]>(gallery, "GalImgsButtons").Select(b => b.image).ToArray());
            Set(gallery, "GalImgApplyButton", Button("Apply", tabs[3].transform));
            TextPaintWorks text = Tab<TextPaintWorks>(tabs[4], brushes, skin, "ParentSkinMakerMenuScript", "FontTypeButtons", "FontTypeButtonsOutlines", Names("Font", 2), "AngleSlider");
            // Two fonts, matching the two buttons Font0 and Font1.
            Set(text, "FontTypes", new[] { new Font { name = "Sans" }, new Font { name = "Serif" } });
            Button[] styles = Buttons(tabs[4].transform, new[] { "Normal", "Bold", "Italic" });
            Set(text, "FontStyleButtons", styles);
            Set(text, "FontStyleButtonsOutlines", Outlines(styles));
            Button[] textColours = Buttons(tabs[4].transform, Names("Colour", BrushColours));
            Set(text, "TextColoursButtons", textColours);
            Set(text, "TextColButtsOutlines", Outlines(textColours));
            // Called with a name and a parent, Add creates a new child holding the InputField.
            Set(text, "DisplayTextInpField", Add<InputField>("Input", tabs[4].transform));
            // The preview starts hidden. Its Text and its GameObject go into two separate fields.
            Text preview = Text("Preview", tabs[4].transform, false);
            Set(text, "DisplayText", preview);
            Set(text, "DisplayTextGO", preview.gameObject);
            Set(text, "TextApplyButton", Button("Apply", tabs[4].transform));

            // Menu 4: the shop. Trucks are listed by axle type (new) or from the used lists, trailers by origin.
            BuyVehiclesMenu buy = shop.gameObject.AddComponent<BuyVehiclesMenu>();
            Set(buy, "CustomizationManagerScript", manager);
            // The shop's Trucks and Trailers buttons pair by index with the two list holders set
            // as vehiclesMenusButtonsObj below.
            Set(buy, "VehiclesMenuButtons", Buttons(shop, new[] { "Trucks", "Trailers" }));
            Set(buy, "SceneCamScript", zoom);
            GameObject truckLists = UI("TruckLists", shop), trailerLists = UI("TrailerLists", shop, false);
            Set(buy, "vehiclesMenusButtonsObj", new[] { truckLists, trailerLists });
            Set(buy, "NewTrucksMenuButton", Button("NewTrucks", truckLists.transform));
            Set(buy, "UsedTrucksMenuButton", Button("UsedTrucks", truckLists.transform));
            GameObject newTrucks = UI("New", truckLists.transform);
            Set(buy, "NewTrucksMenuObj", newTrucks);
            // New trucks are grouped by axle type: 4X2, 6X4 and 8X4.
            Set(buy, "NewTrucksAxleTypesButtons", Buttons(newTrucks.transform, new[] { "4X2", "6X4", "8X4" }));
            Set(buy, "TrailerTypeButtons", Buttons(trailerLists.transform, new[] { "EU", "US" }));
            GameObject buyItems = UI("BuyItems", shop);
            Set(buy, "BuyVehicleButton", Button("Buy", buyItems.transform));
            // Made hidden. Its GameObject is kept because the manager takes it as
            // VehicleOwnedTextObj.
            GameObject owned = Text("Owned", shop, false).gameObject;
            owned.GetComponent<Text>().text = "Owned";
            // The site shop is its own component on a child of the shop, wired to the manager
            // separately from the vehicle shop.
            BuySitesMenu sites = Add<BuySitesMenu>("Sites", shop);
            Set(sites, "CustomizationManagerScript", manager);
            Set(sites, "SitesMenuButtons", Buttons(sites.transform, new[] { "Site0", "Site1" }));
            Set(sites, "BuySiteButton", Button("Buy", sites.transform));

            // The vehicles, in VehiclesManager's prefab order, each hidden until the garage shows it.
            GameObject[] trucks = VehicleKit.TruckNames.Select((n, i) => Vehicle(VehicleKit.Truck(i), true)).ToArray();
            GameObject[] trailers = VehicleKit.TrailerNames.Select((n, i) => Vehicle(VehicleKit.Trailer(i), false)).ToArray();
            foreach (GameObject t in trucks)
            {
                // The origin picks the body set: USA trucks use index 1 of bodyGroups and
                // bodyMenus, and every other origin uses index 0.
                bool usa = t.GetComponent<VehicleProfiles>().VehicleOrigin == VehicleProfiles.OriginTypes.USA;
                // Child 1 of the vehicle carries VehicleAttachments. The manager goes on child 1
                // of child 4, which is the Attachments holder that Vehicle made.
                VehicleAttachments va = t.transform.GetChild(1).GetComponent<VehicleAttachments>();
                AttachmentsManagerTrucks m = t.transform.GetChild(4).GetChild(1).gameObject.AddComponent<AttachmentsManagerTrucks>();
                Set(m, "BuyAttachmentMenuScript", attachMenu);
                Set(m, "VehicleAttachmentsScript", va);
                Set(m, "VehicleInteriorCamera", t.transform.GetChild(5).gameObject);
                // Passing true includes inactive buttons. This is needed because every section
                // button sits in a group created hidden.
                Set(m, "BodyAttachMenuButts", bodyGroups[usa ? 1 : 0].GetComponentsInChildren<Button>(true));
                // The same array fills both the menu field and the script field. The rims and
                // light fields below follow the same pattern.
                Set(m, "BodyAttachmentMenus", bodyMenus[usa ? 1 : 0]);
                Set(m, "BodyAttachmentMenuScripts", bodyMenus[usa ? 1 : 0]);
                Set(m, "BodyAttachsButtsObject", bodyGroups[usa ? 1 : 0]);
                Set(m, "RimsAttachMenuButts", new[] { rimsButton });
                Set(m, "RimsAttachmentMenu", rims);
                Set(m, "RimsAttachmentMenuScript", rims);
                Set(m, "InteriorLights_Objs", va.InteriorLights_Light);
                Set(m, "ExteriorLightsMenuButts", extLightButtons);
                Set(m, "ExteriorLightsMenus", extLights);
                Set(m, "ExteriorLightsMenuScripts", extLights);
                // Each exterior light object is found by name under Lights on the attachments
                // child, in ExteriorLights order, so it matches extLightButtons and extLights.
                Set(m, "ExteriorLights_Objs", VehicleKit.ExteriorLights.Select(n => va.transform.Find("Lights/" + n)).ToArray());
                Set(m, "AttachmentsLightsMenuButts", lampButtons);
                Set(m, "AttachmentsLightsMenus", lamps);
                Set(m, "AttachmentsLightsMenuScripts", lamps);
                // The two arrays pair by index. The lights read from va's field i are written to
                // the manager's field i for the four lamp groups, in lampNames order.
                string[] lampFields = { "FrontAttachs_Light", "DriveCabAttachs_Light", "BeaconLightAttachs_Light", "WindScreenOrSleepCabAttachs_Light" };
                string[] objFields = { "FrontLights", "DriveCabLights", "BeaconLights", "WindScreenOrSleepCabLights" };
                for (int i = 0; i < 4; i++) Set(m, objFields[i], Get<Light[]>(va, lampFields[i]));
                Set(m, "LightsAttachsButtsObject", lightGroup);
                // The four lamp buttons follow lampNames order: front, drive cab, beacon, sleeper.
                Set(m, "FrontAttachsLightMenuButtObj", lampButtons[0]);
                Set(m, "DriveCabLightsMenuButtObj", lampButtons[1]);
                Set(m, "BeaconLightsMenuButtObj", lampButtons[2]);
                Set(m, "SleepCabLightsMenuButtObj", lampButtons[3]);
            }
            // Trailers get only the rims part of the attachments setup. Body, interior and lights
            // are wired for trucks only.
            foreach (GameObject t in trailers)
            {
                AttachmentsManagerTrailers m = t.transform.GetChild(4).GetChild(1).gameObject.AddComponent<AttachmentsManagerTrailers>();
                Set(m, "BuyAttachmentMenuScript", attachMenu);
                Set(m, "VehicleAttachmentsScript", t.transform.GetChild(1).GetComponent<VehicleAttachments>());
                Set(m, "RimsAttachMenuButts", new[] { rimsButton });
                Set(m, "RimsAttachmentMenu", rims);
                Set(m, "RimsAttachmentMenuScript", rims);
            }
            // Trucks and trailers alike get the parts, quick-colour and skin managers, on children
            // 0, 2 and 3 of the Menus holder.
            foreach (GameObject v in trucks.Concat(trailers))
            {
                Transform menus = v.transform.GetChild(4);
                VehiclePaints paints = v.transform.GetChild(2).GetComponent<VehiclePaints>();
                // The component is added here and fetched again on the next line, so both lines
                // act on the same PartsManager.
                Set(menus.GetChild(0).gameObject.AddComponent<PartsManager>(), "TyresMenuScript", tyres);
                // The TyresMaterial field of child 0's VehicleParts becomes the parts manager's
                // main tyre material.
                Set(menus.GetChild(0).GetComponent<PartsManager>(), "TyresMainMaterial", Get<Material>(v.transform.GetChild(0).GetComponent<VehicleParts>(), "TyresMaterial"));
                QColourManager q = menus.GetChild(2).gameObject.AddComponent<QColourManager>();
                Set(q, "QColourMenuScript", quick);
                Set(q, "VehiclePaintsScript", paints);
                SkinMakerManager s = menus.GetChild(3).gameObject.AddComponent<SkinMakerManager>();
                Set(s, "SkinMakerMenuScript", skin);
                Set(s, "VehiclePaintsScript", paints);
                // The paintable texture is added to the GameObject of the renderer that
                // VehiclePaints names.
                P3dPaintableTexture paintable = paints.VehicleRenderer.gameObject.AddComponent<P3dPaintableTexture>();
                // Set returns its target, so the two calls chain, giving a 256 by 256 paint
                // texture.
                Set(Set(paintable, "width", 256), "height", 256);
                Set(s, "VehiclePaintableScript", paintable);
            }

            // From here the manager is wired, after every menu and vehicle it points to exists.
            Set(manager, "NxtPrvVehicleButtonsObj", browse);
            Set(manager, "PreviousVehicleButton", prevNext[0]);
            Set(manager, "NextVehicleButton", prevNext[1]);
            Set(manager, "VehiclesMenuButtons", vehicleTabs);
            Set(manager, "SceneCamScript", zoom);
            Set(manager, "ExitSceneButton", exit);
            Set(manager, "ExitSceneButtonGO", exit);
            Set(manager, "CloseActiveMenuButton", close);
            Set(manager, "CloseActiveMenuButtonGO", close);
            Set(manager, "RejectPurchaseMenu", reject);
            // Looks up the NoVehicle text made earlier by its name and passes its Transform.
            Set(manager, "NoOwnedVehicleWarning", canvas.Find("NoVehicle"));
            Set(manager, "SkinMakerNotPurchasedMsg", paintShopMsg);
            Set(manager, "SkinMakerMsgLockSign", paintShopLock);
            Set(manager, "RejectCustomizationMsg", damaged);
            Set(manager, "RepairVehicleBodyButtonGO", repair);
            Set(manager, "RepairVehicleBodyButton", repair);
            Set(manager, "RepairCostText", repairCost);
            Set(manager, "LoadingScreenSign", loading);
            Set(manager, "BuyVehicleItemsObj", buyItems);
            Set(manager, "VehicleOwnedTextObj", owned);
            Set(manager, "VehicleInfoText", Text("Info", buyItems.transform));
            Set(manager, "VehiclePriceTextObj", Text("Price", buyItems.transform));
            Set(manager, "AddCashButton", addCash);
            Set(manager, "PlayerCashText", cash);
            Set(manager, "AddCashItemsObj", addCashPanel);
            Set(manager, "AllMenusButtonsObj", menuButtonsObj);
            Set(manager, "AllMenusButtons", menuButtons);
            // In the same order as menuButtons: parts, attachments, colours, paint shop, shop.
            Set(manager, "AllMenus", new[] { parts, attachments, colours, paintShop, shop });
            // The manager holds the hidden vehicle roots in kit order.
            manager.AllTrucks = trucks;
            manager.AllTrailers = trailers;
        }

        // A vehicle as the garage holds it: hidden, no physics (VehicleParts off: it wears parts while driven),
        // child 4 the per-menu parts (0 parts, 1 attachments, 2 quick colour, 3 skin maker), child 5 its cab camera.
        static GameObject Vehicle(GameObject root, bool truck)
        {
            // Deactivated first, so components added to it or its children later do not run Awake
            // until it is activated.
            root.SetActive(false);
            root.transform.GetChild(0).GetComponent<VehicleParts>().enabled = false;
            // Menus is appended after the body's existing children. It lands at index 4 only if
            // the kit's body has exactly four children, and Build relies on that with GetChild(4).
            Transform menus = Obj("Menus", root.transform).transform;
            // The child order Parts 0, Attachments 1, QColour 2, Skin 3 is what Build's GetChild
            // calls on Menus expect.
            foreach (string n in new[] { "Parts", "Attachments", "QColour", "Skin" }) Obj(n, menus, false);
            // Added after Menus, so it is child 5, which the truck wiring passes as
            // VehicleInteriorCamera.
            Add<Camera>("CabCamera", root.transform, false);
            return root;
        }

        // A menu that sells a row of items: item buttons, Buy and Install, the price, the fitting sound.
        static T BuyMenu<T>(string name, Transform parent, string item, int count, string buttons, string prices, string priceText, int[] price) where T : MonoBehaviour
        {
            GameObject g = UI(name, parent, false);
            T m = g.AddComponent<T>();
            Set(m, "CustomizationManagerScript", manager);
            // Buttons are named item plus index, so "Tyre" with count 3 gives Tyre0 to Tyre2. They
            // go into the field named by buttons.
            Set(m, buttons, Buttons(g.transform, Names(item, count)));
            Set(m, "BuyButton", Button("Buy", g.transform));
            Set(m, "InstallButton", Button("Install", g.transform));
            // The price array is stored as given: entry i is the price of item button i.
            Set(m, prices, price);
            Set(m, priceText, Text("Price", g.transform));
            // Each menu gets its own AudioSource with a blank clip named Fitted.
            AudioSource sound = g.AddComponent<AudioSource>();
            sound.clip = new AudioClip { name = "Fitted" };
            Set(m, "AttachedSound", sound);
            Set(m, "RejectPurchaseMenu", reject);
            // Every menu built here except the tyres menu also gets the cash label. The tyres menu
            // still gets the reject popup.
            if (typeof(T) != typeof(TyresAttachmentsMenu)) Set(m, "PlayerCashText", cash);
            return m;
        }

        // The colour choices of a part, shown only for parts other than the stock one.
        static void ColourChoice(MonoBehaviour m, string holder, string buttons, string outlines, string[] names)
        {
            // The colour row is a hidden child of the menu's own object.
            GameObject g = UI("Colours", m.transform, false);
            Button[] b = Buttons(g.transform, names);
            Set(m, holder, g);
            Set(m, buttons, b);
            // One outline per colour button, in the same order.
            Set(m, outlines, Outlines(b));
        }

        // A light-colour menu: colour buttons, Buy and Install; colours are owned by the player, fitted per vehicle.
        static T LightMenu<T>(string name, Transform parent, int type) where T : MonoBehaviour
        {
            GameObject g = UI(name, parent, false);
            T m = g.AddComponent<T>();
            Set(m, "CustomizationManagerScript", manager);
            // Type.GetField with only a name finds public fields only, so T must declare a public
            // LightsType field of enum type. Enum.ToObject turns type into that enum's member with
            // that value; for example, Beacons among the lamp menus gets 2.
            Set(m, "LightsType", Enum.ToObject(typeof(T).GetField("LightsType").FieldType, type));
            // Every light menu offers LightColours colour buttons, 8 of them.
            Button[] b = Buttons(g.transform, Names("Colour", LightColours));
            Set(m, "AttachmentButtons", b);
            Set(m, "AllColourButtsOutLines", Outlines(b));
            BuyInstall(m, g.transform);
            // This must come after BuyInstall, which creates the Buy button that Find looks for.
            Set(m, "ColoursPriceText", Text("Price", g.transform.Find("Buy")));
            return m;
        }

        /// <summary>
        /// Adds hidden Buy and Install buttons under parent and sets each into both its GO field
        /// and its button field, along with the cash label and the reject popup. Callers then find
        /// the Buy button by name to hang their price text on it.
        /// </summary>
        static void BuyInstall(MonoBehaviour m, Transform parent)
        {
            Button buy = Button("Buy", parent, false), install = Button("Install", parent, false);
            Set(m, "BuyColourButtonGO", buy);
            Set(m, "BuyColourButton", buy);
            Set(m, "InstallColourButtonGO", install);
            Set(m, "InstallColourButton", install);
            Set(m, "PlayerCashText", cash);
            Set(m, "RejectPurchaseMenu", reject);
        }

        // A paint-shop tab: its choice buttons, its brush (a hit screen with a sphere that the finger paints with
        // for colours and patterns, else with a decal that Apply stamps), radius and a second slider, and the
        // adjustments panel.
        static T Tab<T>(GameObject tab, Transform brushes, SkinMakerMenu parent, string parentField, string buttons, string outlines, string[] names, string slider) where T : MonoBehaviour
        {
            T m = tab.AddComponent<T>();
            Set(m, parentField, parent);
            Button[] b = Buttons(tab.transform, names);
            Set(m, buttons, b);
            Set(m, outlines, Outlines(b));
            // The brush is named after the tab with "Tab" replaced by "Brush", and starts hidden
            // under the brushes holder.
            GameObject brush = Obj(tab.name.Replace("Tab", "Brush"), brushes, false);
            // The slider name alone picks the brush kind: "OpacitySlider" means a paint sphere,
            // anything else a decal.
            bool sphere = slider == "OpacitySlider";
            // Every brush gets a hit screen, but only decal tabs store it, as ThisBrushHitScript.
            P3dHitScreen hit = brush.AddComponent<P3dHitScreen>();
            if (sphere) Set(m, "ThisBrushScript", brush.AddComponent<P3dPaintSphere>());
            else
            {
                Set(m, "ThisBrushDecalScript", brush.AddComponent<P3dPaintDecal>());
                Set(m, "ThisBrushHitScript", hit);
            }
            Set(m, "ThisBrush", brush);
            GameObject adjust = UI("Adjust", tab.transform, false);
            // For sphere brushes the sliders go inside the hidden adjustments panel. For decal
            // brushes they sit directly on the tab.
            Transform sliders = sphere ? adjust.transform : tab.transform;
            // Radius runs from 0.01 to 0.5 and starts at 0.1 on every tab.
            Set(m, "RadiusSlider", Slide("Radius", sliders, 0.01f, 0.5f, 0.1f));
            // The second slider goes into the field named by slider: opacity from 0 to 1 starting
            // at full, or angle from -180 to 180 starting at 0.
            Set(m, slider, sphere ? Slide("Opacity", sliders, 0f, 1f, 1f) : Slide("Angle", sliders, -180f, 180f, 0f));
            Set(m, "AdjustmentsMenuObj", adjust);
            return m;
        }

        /// <summary>
        /// Creates a hidden panel on the canvas holding a T, plus an action button named after
        /// actionField without "Button" and a Close button. It returns the panel, not the script.
        /// </summary>
        static GameObject Popup<T>(string name, Transform canvas, string actionField) where T : MonoBehaviour
        {
            GameObject g = UI(name, canvas, false);
            T m = g.AddComponent<T>();
            Set(m, actionField, Button(actionField.Replace("Button", ""), g.transform));
            Set(m, "CloseThisMenuButton", Button("Close", g.transform));
            return g;
        }

        /// <summary>
        /// Sets the range before the value, because a Unity slider clamps its value to its current
        /// range.
        /// </summary>
        static Slider Slide(string name, Transform parent, float min, float max, float value)
        {
            Slider s = Add<Slider>(name, parent);
            s.minValue = min;
            s.maxValue = max;
            s.value = value;
            return s;
        }

        /// <summary>
        /// One button per name, in name order, all under parent.
        /// </summary>
        static Button[] Buttons(Transform parent, string[] names) => names.Select(n => Button(n, parent)).ToArray();
        /// <summary>
        /// For example, Names("Colour", 3) gives Colour0, Colour1 and Colour2.
        /// </summary>
        static string[] Names(string prefix, int count) => Enumerable.Range(0, count).Select(i => prefix + i).ToArray();

        /// <summary>
        /// Each button gets an Outline that starts disabled. The result keeps button order, so
        /// outline i belongs to button i.
        /// </summary>
        static Outline[] Outlines(Button[] buttons) => buttons.Select(b =>
        {
            Outline o = b.gameObject.AddComponent<Outline>();
            o.enabled = false;
            return o;
        }).ToArray();




        // A plain white picture, so a stamped decal shows its brush colour.
        static Texture2D Picture(string name)
        {
            // 16 by 16 is 256 pixels, the count of white pixels written next; SetPixels32 needs an
            // array of exactly width times height.
            Texture2D t = new Texture2D(16, 16) { name = name };
            t.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), 256).ToArray());
            return t;
        }
    }
}
