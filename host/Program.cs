using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace HorseHotel.Host
{
    /// <summary>
    /// The host example: builds the first scene, ticks frames, takes the player's input from
    /// standard input and prints what the screen shows beside the game's log.
    /// </summary>
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        private static readonly Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();

        /// <summary>The screens that were active when the last frame was printed.</summary>
        private static readonly HashSet<GameObject> activeBefore = new HashSet<GameObject>();

        /// <summary>The player's program lets its frames take real time (the game reads the clock); tests tick them at once.</summary>
        private static bool realTime;

        static Program()
        {
            // The screens print as each frame passes, also the frames of a drag.
            EngineHost.Ticked += PrintScreen;
        }

        public static int Main(string[] args)
        {
            realTime = true;
            SceneBuilder.Build();
            Run(1f);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Execute(line.Trim()))
                {
                    break;
                }
            }
            EngineHost.ApplicationQuit();
            return 0;
        }

        /// <summary>Runs one input line; false on quit.</summary>
        public static bool Execute(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return true;
            }
            Console.WriteLine("> " + line);
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "back":
                    EngineHost.PressBack();
                    Run(FrameTime * 3);
                    break;
                case "wait":
                    Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                case "drag":
                    GameObject target = Hit(Find(parts.Length > 1 ? parts[1] : ""));
                    if (target == null)
                    {
                        Console.WriteLine("nothing named " + (parts.Length > 1 ? parts[1] : "") + " is shown");
                    }
                    else if (parts[0] == "click")
                    {
                        // A tap, as Unity's input module sends it: pointer down, up, then click.
                        EngineHost.PointerDown(target);
                        EngineHost.PointerUp(target);
                        EngineHost.PointerClick(target);
                    }
                    else
                    {
                        EngineHost.Drag(target, parts.Skip(2).Select(ParsePoint).ToArray());
                    }
                    Run(FrameTime * 3);
                    break;
                default:
                    Console.WriteLine("unknown input: " + line);
                    break;
            }
            return true;
        }

        /// <summary>Ticks frames for the given time, in the player's program paced to the real clock.</summary>
        public static void Run(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (float t = 0; t < seconds; t += FrameTime)
            {
                EngineHost.Tick(FrameTime);
                if (realTime)
                {
                    System.Threading.Thread.Sleep(System.Math.Max(0, (int)((t + FrameTime) * 1000f - clock.ElapsedMilliseconds)));
                }
            }
        }

        /// <summary>Prints each screen that opened, closed or changed; one that opened is printed from its second frame, when a dialog has filled itself (its fade-in under way).</summary>
        private static void PrintScreen()
        {
            foreach (GameObject screen in SceneBuilder.Screens)
            {
                bool wasActive = activeBefore.Contains(screen);
                bool active = screen && screen.activeInHierarchy;
                if (active)
                {
                    activeBefore.Add(screen);
                }
                else
                {
                    activeBefore.Remove(screen);
                }
                string texts = active && wasActive ? string.Join(" | ", VisibleTexts(screen)) : null;
                string before;
                shown.TryGetValue(screen, out before);
                if (texts != before)
                {
                    Console.WriteLine(texts == null ? "[screen] closed " + screen.name : "[screen] " + screen.name + ": " + texts);
                    shown[screen] = texts;
                }
            }
        }

        /// <summary>The screen's texts, then its bars (images filled less than whole) in percent.</summary>
        private static IEnumerable<string> VisibleTexts(GameObject screen)
        {
            return screen.GetComponentsInChildren<Text>(false).Where(t => t.enabled && !string.IsNullOrEmpty(t.text)).Select(t => t.gameObject.name + "=" + t.text)
                .Concat(screen.GetComponentsInChildren<Image>(false).Where(i => i.enabled && i.fillAmount < 1f).Select(i => i.gameObject.name + "=" + Mathf.RoundToInt(i.fillAmount * 100f) + "%"));
        }

        /// <summary>The shown object of that name, looked up in the screens opened last first; NAME#N is the N-th shown object of that name.</summary>
        public static GameObject Find(string name)
        {
            string[] nameAndIndex = name.Split('#');
            IEnumerable<Transform> inScreens = SceneBuilder.Screens.Where(s => s && s.activeInHierarchy).Reverse().SelectMany(s => s.GetComponentsInChildren<Transform>(false));
            return inScreens.Concat(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.activeInHierarchy)).Where(t => t.name == nameAndIndex[0])
                .Select(t => t.gameObject).Distinct().Skip(nameAndIndex.Length > 1 ? int.Parse(nameAndIndex[1], CultureInfo.InvariantCulture) - 1 : 0).FirstOrDefault();
        }

        /// <summary>What a tap on the object hits: while a modal dialog with a blocker is shown (and the blocker takes raycasts), one outside the top-most such dialog hits its blocker.</summary>
        private static GameObject Hit(GameObject target)
        {
            GameObject dialog = SceneBuilder.Screens.LastOrDefault(s => s && s.activeInHierarchy && s.GetComponent<elbeRo.UI.Window.IModalDialog>() != null && s.transform.Find("blocker") != null
                && EngineHost.Raycastable(s.transform.Find("blocker").gameObject));
            if (target == null || dialog == null || dialog.GetComponentsInChildren<Transform>().Contains(target.transform))
            {
                return target;
            }
            return dialog.transform.Find("blocker").gameObject;
        }

        /// <summary>A point "x,y" in screen pixels, or the name of a shown object: its screen point (a world object's through the game camera).</summary>
        private static Vector2 ParsePoint(string text)
        {
            string[] xy = text.Split(',');
            if (xy.Length == 1)
            {
                Transform shownObject = Find(text).transform;
                return shownObject is RectTransform ? shownObject.position : HorseHotel.Camera.CameraController.Instance.Camera.WorldToScreenPoint(shownObject.position);
            }
            return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        }
    }
}
