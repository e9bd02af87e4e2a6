// The touch screen and the physics contacts, as typed commands (see README for the list). Paths name objects
// by their hierarchy, from a scene root: Canvas/PauseMenu/Resume. A "(Clone)" suffix may be left out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TruckGame.Host
{
    public class Shell
    {
        public static Shell Start()
        {
            Engine.RegisterScene("Level1", Level1Scene.Build);
            Engine.RegisterScene("Customization", CustomizationScene.Build);
            Engine.LoadScene("Level1");
            Engine.Frame();
            return new Shell();
        }

        public string Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return "";
            try
            {
                return Run(words[0], words.Skip(1).ToArray(), line.Trim());
            }
            catch (Exception e)
            {
                return "Error: " + e.Message;
            }
        }

        string Run(string verb, string[] args, string line)
        {
            switch (verb)
            {
                case "click": Pointer(args[0], ExecuteEvents.pointerClickHandler); return Settle();
                case "press": Pointer(args[0], ExecuteEvents.pointerDownHandler); return Settle();
                case "release": Pointer(args[0], ExecuteEvents.pointerUpHandler); return Settle();
                case "select": Visible(args[0]).GetComponent<Dropdown>().value = Int(args[1]); return Settle();
                case "slide": Visible(args[0]).GetComponent<Slider>().value = Float(args[1]); return Settle();
                case "type":
                    Visible(args[0]).GetComponent<InputField>().text = line.Substring(line.IndexOf(args[0], StringComparison.Ordinal) + args[0].Length).Trim();
                    return Settle();
                case "drag": Drag(Visible(args[0]), Float(args[1]), Float(args[2])); return Settle();
                case "lift": Pointer(args[0], ExecuteEvents.pointerUpHandler); return Settle();
                case "touch": Engine.Trigger("OnTriggerEnter", Find(args[0]), Find(args[1])); return Settle();
                case "stay": Engine.Trigger("OnTriggerStay", Find(args[0]), Find(args[1])); return Settle();
                case "leave": Engine.Trigger("OnTriggerExit", Find(args[0]), Find(args[1])); return Settle();
                case "swipe":
                    // One finger moved by DX, DY from X, Y (the screen's centre when left out).
                    Vector2 move = new Vector2(Float(args[0]), Float(args[1]));
                    Vector2 from = args.Length > 3 ? new Vector2(Float(args[2]), Float(args[3])) : new Vector2(Screen.width / 2f, Screen.height / 2f);
                    Input.SetTouches(new Touch { position = from + move, deltaPosition = move, phase = TouchPhase.Moved });
                    Engine.Frame();
                    Input.SetTouches();
                    return "";
                case "pinch":
                    float d = Float(args[0]) / 2f;
                    Input.SetTouches(
                        new Touch { fingerId = 0, position = new Vector2(400 - d, 500), deltaPosition = new Vector2(-d, 0), phase = TouchPhase.Moved },
                        new Touch { fingerId = 1, position = new Vector2(600 + d, 500), deltaPosition = new Vector2(d, 0), phase = TouchPhase.Moved });
                    Engine.Frame();
                    Input.SetTouches();
                    return "";
                case "frames": Engine.Frames(Int(args[0])); return "";
                case "wait": Engine.Frames(Mathf.CeilToInt(Float(args[0]) / 0.02f)); return "";
                case "show": return Show(Find(args.Length > 0 ? args[0] : null));
                case "where": Transform w = Find(args[0]).transform; return "at " + w.position + " euler " + w.eulerAngles + " local " + w.localPosition;
                case "scene": return Engine.ActiveScene;
                default: return "Error: unknown command '" + verb + "'";
            }
        }

        // One frame after each touch, so the game reacts as it would on the next frame of a phone.
        static string Settle()
        {
            Engine.Frame();
            return "";
        }

        static int Int(string s) => int.Parse(s, CultureInfo.InvariantCulture);
        static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("a path is needed");
            string[] parts = path.Split('/');
            IEnumerable<GameObject> level = Engine.SceneObjects.Where(g => g.transform.parent == null);
            GameObject found = null;
            foreach (string part in parts)
            {
                found = level.FirstOrDefault(g => g.name == part) ?? level.FirstOrDefault(g => g.name == part + "(Clone)");
                if (found == null) throw new ArgumentException("no object at " + path);
                level = Enumerable.Range(0, found.transform.childCount).Select(i => found.transform.GetChild(i).gameObject);
            }
            return found;
        }

        // What a finger can reach: only objects shown on screen.
        static GameObject Visible(string path)
        {
            GameObject g = Find(path);
            if (!g.activeInHierarchy) throw new ArgumentException(path + " is not on screen");
            return g;
        }

        static void Pointer<T>(string path, ExecuteEvents.EventFunction<T> send) where T : IEventSystemHandler
        {
            GameObject g = Visible(path);
            if (!ExecuteEvents.Execute(g, new PointerEventData(null) { position = Centre(g) }, send))
                throw new ArgumentException(path + " does not take that touch");
        }

        static Vector2 Centre(GameObject g) => new Vector2(g.transform.position.x, g.transform.position.y);

        // A finger put down on a joystick's ring and moved to (x, y) of its reach, each in -1..1.
        static void Drag(GameObject g, float x, float y)
        {
            RectTransform ring = SceneKit.Get<RectTransform>(g.GetComponent<Joystick>(), "background");
            Vector2 start = ring.anchoredPosition;
            PointerEventData e = new PointerEventData(null) { position = start };
            ExecuteEvents.Execute(g, e, ExecuteEvents.pointerDownHandler);
            e.position = start + new Vector2(x * ring.sizeDelta.x / 2f, y * ring.sizeDelta.y / 2f);
            ExecuteEvents.Execute(g, e, ExecuteEvents.dragHandler);
        }

        // The active objects under a path with what they show: texts, colours, values.
        static string Show(GameObject root)
        {
            StringBuilder sb = new StringBuilder();
            Describe(root, 0, sb);
            return sb.ToString().TrimEnd();
        }

        static void Describe(GameObject g, int depth, StringBuilder sb)
        {
            if (!g.activeSelf) return;
            sb.Append(new string(' ', depth * 2)).Append(g.name);
            foreach (Component c in g.GetComponents<Component>())
            {
                string v = Value(c);
                if (v != null) sb.Append("  ").Append(v);
            }
            sb.AppendLine();
            for (int i = 0; i < g.transform.childCount; i++) Describe(g.transform.GetChild(i).gameObject, depth + 1, sb);
        }

        static string Value(Component c)
        {
            switch (c)
            {
                case Text t: return "text=\"" + t.text + "\"";
                case TextMeshPro t: return "text=\"" + t.text + "\"";
                case Dropdown d: return "value=" + d.value;
                case Slider s: return "value=" + s.value.ToString(CultureInfo.InvariantCulture);
                case InputField f: return "text=\"" + f.text + "\"";
                case Button b: return (b.interactable ? "" : "disabled ") + (b.targetGraphic != null ? "colour=" + (Color32)b.targetGraphic.color : "");
                case Image i when i.GetComponent<Button>() == null: return i.fillAmount < 1f ? "fill=" + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "colour=" + (Color32)i.color;
                case Outline o: return o.enabled ? "outlined" : null;
                case PELLANOR.VehiclePhysics2.VehicleGUI.DashLight l: return l.Active ? "lit" : null;
                case PELLANOR.VehiclePhysics2.VehicleGUI.DigitalGauge g: return "value=" + (string.IsNullOrEmpty(g.stringValue) ? g.numericalValue.ToString("0.#", CultureInfo.InvariantCulture) : g.stringValue);
                case PELLANOR.VehiclePhysics2.VehicleGUI.AnalogGauge g: return "value=" + g.Value.ToString("0.##", CultureInfo.InvariantCulture);
                case AudioSource a: return a.isPlaying ? "sound=" + (a.clip != null ? a.clip.name : a.name) : null;
                case Light l: return "intensity=" + l.intensity.ToString("0.##", CultureInfo.InvariantCulture);
                case Transform t when t.parent == null || t.GetComponent<Rigidbody>() != null || t.GetComponent<Collider>() != null: return "at " + t.position;
                default: return null;
            }
        }
    }
}
