// The body every truck and trailer prefab has, in both scenes, as the Unity editor would have held it: child 0
// parts, 1 attachments, 2 paints, 3 damage handler, and VehicleProfiles on the root. Each scene adds its own
// children from index 4. Art is blank placeholders.
using System.Linq;
using UnityEngine;
using static TruckGame.Host.SceneKit;

namespace TruckGame.Host
{
    public static class VehicleKit
    {
        // The garage shop sorts trucks by name: "NN" new / "UU" used, ending in the axle type (each used list
        // needs five); trailers end in EU or US. Both scenes hold the vehicles in this order.
        public static readonly string[] TruckNames = { "NN0_4X2", "NN1_6X4", "NN2_8X4",
            "UU3_4X2", "UU4_4X2", "UU5_4X2", "UU6_4X2", "UU7_4X2", "UU8_6X4", "UU9_6X4", "UU10_6X4", "UU11_6X4", "UU12_6X4" };
        public static readonly string[] TrailerNames = { "TR0_EU", "TR1_US" };
        // Body sections in BodyAttachmentsMenu.AttachmentSectionType order; each holds Options parts (0 the stock one).
        public static readonly string[] BodySections = { "Front", "Sides", "WindScreen", "DriveCabRoof", "Exhaust", "Hood", "SleepCabRoof" };
        public const int Options = 3, RimSets = 3, SteeringWheels = 3, WheelColours = 4, Dashboards = 3, InteriorLights = 2;
        public static readonly string[] ExteriorLights = { "HeadLights", "FogLights", "SideLights" };
        // Tyre textures are assets shared by every vehicle and the garage's tyres menu.
        public static readonly Texture[] TyreTextures = { Tex("Tyres0"), Tex("Tyres1"), Tex("Tyres2") };
        static Texture2D Tex(string name) => new Texture2D(4, 4) { name = name };

        public static GameObject Truck(int index, Transform parent = null)
        {
            bool usa = index % 2 == 1;
            GameObject root = Vehicle(TruckNames[index], "Truck", parent);
            VehicleProfiles p = root.GetComponent<VehicleProfiles>();
            p.SaveLoadName = "Truck" + index;
            p.VehiclePrice = TruckNames[index].StartsWith("UU") ? 30000 + 1000 * index : 60000 * (index + 1);
            p.EnginePower = (400 + 20 * index) + "HP";
            p.GearBoxType = (VehicleProfiles.GearBox)(index % 2);
            p.TurboType = (VehicleProfiles.Turbo)(index / 2 % 2);
            p.VehicleOrigin = usa ? VehicleProfiles.OriginTypes.USA : VehicleProfiles.OriginTypes.EU;
            p.DisplayInfoName = (usa ? "Liner " : "Euro ") + TruckNames[index];
            p.DefaultColourIndex = index % 10;
            return root;
        }

        public static GameObject Trailer(int index, Transform parent = null)
        {
            GameObject root = Vehicle(TrailerNames[index], "Trailer", parent);
            VehicleProfiles p = root.GetComponent<VehicleProfiles>();
            p.SaveLoadName = "Trailer" + index;
            p.VehiclePrice = 20000 + 5000 * index;
            p.DisplayInfoName = "Trailer " + TrailerNames[index];
            p.VehicleOrigin = index % 2 == 1 ? VehicleProfiles.OriginTypes.USA : VehicleProfiles.OriginTypes.EU;
            return root;
        }

        static GameObject Vehicle(string name, string tag, Transform parent)
        {
            bool truck = tag == "Truck";
            GameObject root = Obj(name, parent);
            root.tag = tag;
            Add<VehicleProfiles>(root);

            // 0: mechanical part holders (trucks) and the tyre material with its textures.
            VehicleParts parts = Add<VehicleParts>(Obj("Parts", root.transform));
            Transform[] holders = new Transform[truck ? 2 : 0];
            for (int h = 0; h < holders.Length; h++)
            {
                holders[h] = Obj(h == 0 ? "Engine" : "Gearbox", parts.transform).transform;
                for (int j = 0; j < 2; j++) Obj("Part" + j, holders[h], j == 0);
            }
            Material tyres = Mat(name + "Tyres");
            tyres.mainTexture = TyreTextures[0];
            Set(parts, "MechPartsHolderObjs", holders);
            Set(parts, "TyresMaterial", tyres);
            parts.TyresTextures = TyreTextures;
            // The life of each mechanical part set, worn down by driving.
            parts.PartsLifeSpan = holders.Select(h => 100f).ToArray();
            parts.PartsLifeLeft = holders.Select(h => 100f).ToArray();

            // 1: rims on every wheel (child 0 the tyre, then one rim per set), and on trucks the body sections,
            // interior and lights.
            VehicleAttachments att = Add<VehicleAttachments>(Obj("Attachments", root.transform));
            Transform a = att.transform;
            att.RimSetsColourMats = new Material[RimSets];
            for (int r = 0; r < RimSets; r++) att.RimSetsColourMats[r] = Mat(name + "Rim" + r);
            Transform[] wheels = new Transform[truck ? 6 : 4];
            for (int w = 0; w < wheels.Length; w++)
            {
                wheels[w] = Obj("Wheel" + w, a).transform;
                Add<MeshRenderer>(Obj("Tyre", wheels[w])).sharedMaterial = tyres;
                for (int r = 0; r < RimSets; r++) Add<MeshRenderer>(Obj("Rim" + r, wheels[w], r == 0)).sharedMaterial = att.RimSetsColourMats[r];
            }
            Set(att, "RimsAttachHolderObjs", wheels);

            Transform[] damageLights = new Transform[0];
            if (truck)
            {
                // Sections 0, 3 and 6 carry lamps on their extra parts; DriveCabRoof's second part has a beacon too.
                // Exhaust parts have no smoke children: VehicleAttachments hands those to the VehicleController,
                // which garage trucks lack.
                Transform body = Obj("Body", a).transform;
                Transform[] sections = new Transform[BodySections.Length];
                var lamps = new System.Collections.Generic.List<Light>[4];
                for (int l = 0; l < 4; l++) lamps[l] = new System.Collections.Generic.List<Light>();
                for (int s = 0; s < sections.Length; s++)
                {
                    sections[s] = Obj(BodySections[s], body).transform;
                    for (int o = 0; o < Options; o++)
                    {
                        GameObject part = Obj(o == 0 ? "Stock" : "Part" + o, sections[s], o == 0);
                        Add<MeshRenderer>(part).sharedMaterial = Mat(name + BodySections[s] + o);
                        if (o == 0 || !(s == 0 || s == 3 || s == 6)) continue;
                        lamps[s == 0 ? 0 : s == 3 ? 1 : 3].Add(Add<Light>("Lamp", part.transform));
                        if (s == 3 && o == 2) lamps[2].Add(Add<Light>("Beacon", part.transform, false)); // off, as the truck's beacon state starts
                    }
                }
                Set(att, "BodyAttachHolderObjs", sections);
                Set(att, "FrontAttachs_Light", lamps[0].ToArray());
                Set(att, "DriveCabAttachs_Light", lamps[1].ToArray());
                Set(att, "BeaconLightAttachs_Light", lamps[2].ToArray());
                Set(att, "WindScreenOrSleepCabAttachs_Light", lamps[3].ToArray());

                Transform interior = Obj("Interior", a).transform;
                att.SteerWheelAttachments = new GameObject[SteeringWheels];
                for (int i = 0; i < SteeringWheels; i++)
                {
                    att.SteerWheelAttachments[i] = Obj("SteeringWheel" + i, interior, i == 0);
                    Add<MeshRenderer>(att.SteerWheelAttachments[i]).sharedMaterial = Mat(name + "SteeringWheel" + i);
                }
                att.DashBoardAttachments = new Texture[Dashboards];
                for (int i = 0; i < Dashboards; i++) att.DashBoardAttachments[i] = Tex("Dashboard" + i);
                att.DashBoardMat = Mat(name + "Dashboard");
                att.DashBoardMat.mainTexture = att.DashBoardAttachments[0];

                // Lights start switched off; the garage's light menus show them while choosing a colour.
                att.InteriorLights_Mat = new Material[InteriorLights];
                att.InteriorLights_Light = new Light[InteriorLights];
                for (int i = 0; i < InteriorLights; i++)
                {
                    att.InteriorLights_Mat[i] = Mat(name + "InteriorLight" + i);
                    att.InteriorLights_Light[i] = Add<Light>("InteriorLight" + i, interior, false);
                }
                Transform lights = Obj("Lights", a).transform;
                att.ExteriorLights_Mats = new Material[ExteriorLights.Length];
                damageLights = new Transform[2 * ExteriorLights.Length];
                for (int g = 0; g < ExteriorLights.Length; g++)
                {
                    att.ExteriorLights_Mats[g] = Mat(name + ExteriorLights[g]);
                    Transform group = Obj(ExteriorLights[g], lights, false).transform;
                    Light[] pair = { Add<Light>("Left", group), Add<Light>("Right", group) };
                    Set(att, g == 0 ? "HeadLights_Light" : g == 1 ? "FogLights_Light" : "Sidelights_Light", pair);
                    damageLights[2 * g] = pair[0].transform;
                    damageLights[2 * g + 1] = pair[1].transform;
                }
                att.AttachmentsLights_Mats = new Material[4];
                for (int i = 0; i < 4; i++) att.AttachmentsLights_Mats[i] = Mat(name + "AttachmentLight" + i);
            }

            // 2: the body renderer with the quick-colour material (0) and the skin material (1); the garage tells
            // them apart by the name prefixes "QCol" and "Skin".
            VehiclePaints paints = Add<VehiclePaints>(Obj("Paints", root.transform));
            GameObject shell = Obj("Shell", paints.transform);
            MeshFilter shellMesh = Add<MeshFilter>(shell);
            shellMesh.sharedMesh = Mesh(name + "Shell");
            paints.VehicleRenderer = Add<MeshRenderer>(shell);
            paints.ColoursMenuMaterials = new[] { Mat("QCol" + name), Mat("Skin" + name) };
            paints.ColoursMenuMaterials[0].SetFloat("_Smoothness", 0.5f);
            paints.ColoursMenuMaterials[0].SetColor("_SpecColor", new Color32(51, 51, 51, 255));
            paints.VehicleRenderer.sharedMaterial = paints.ColoursMenuMaterials[0];

            // 3: the dents go into the shell mesh; broken lights are switched off.
            MyDamageHandler damage = Add<MyDamageHandler>(Obj("Damage", root.transform));
            damage._deformableMeshFilters = new[] { shellMesh };
            damage.VehicleLights = damageLights;
            return root;
        }

        // The shared palettes and material lists (one prefab in the editor, in both scenes). It is each scene's first
        // root, so its Awake sets the instance before the managers and organizers read it.
        public static VariablesHolder Holder()
        {
            VariablesHolder holder = Obj("VariablesHolder").AddComponent<VariablesHolder>();
            holder.NormalColours = Palette(50, 0);
            holder.VehicleLightsColours = Palette(50, 7);
            holder.EUBodyAttachmentsMatsList = BodyMats("EU");
            holder.USABodyAttachmentsMatsList = BodyMats("USA");
            holder.SteeringWheelMaterials = Enumerable.Range(0, SteeringWheels)
                .Select(w => new SteeringWheelMats { EachWheelsColMats = Mats("SteeringWheel" + w + "Colour", WheelColours) }).ToArray();
            return holder;
        }

        public static Color32[] Palette(int count, int seed) => Enumerable.Range(0, count)
            .Select(i => new Color32((byte)(i * 53 + seed * 31), (byte)(i * 97 + seed * 17), (byte)(i * 151 + seed * 7), 255)).ToArray();

        public static Material[] Mats(string prefix, int count) => Enumerable.Range(0, count).Select(i => Mat(prefix + i)).ToArray();

        static BodyAttachmentsMats[] BodyMats(string origin) => BodySections
            .Select(s => new BodyAttachmentsMats { ChromeMaterials = Mats(origin + s + "Chrome", Options), BlackMaterials = Mats(origin + s + "Black", Options) }).ToArray();
    }
}
