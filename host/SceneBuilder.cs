using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace HorseHotel.Host
{
    /// <summary>
    /// Does the host's part of the first scene: creates its objects (the start component, the
    /// MenuManager with the menus and dialogs, the platform singletons) and fills their serialized
    /// references with blank placeholders, as the scene file would.
    /// </summary>
    public static class SceneBuilder
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Menus by the name that MenuManager.ActivateMenu uses.</summary>
        private static readonly Dictionary<string, string> Menus = new Dictionary<string, string>
        {
            { "MainMenu", "HorseHotel.UI.Menus.MainMenu.UIMainMenu" },
            { "HUD", "HorseHotel.UI.Menus.UIHUDMenu.UIHUDMenu" },
            { "MinigameCloseUp", "HorseHotel.UI.Menus.MinigameCloseUp.UIMinigameCloseUp" },
            { "MinigameBrush", "HorseHotel.UI.Menus.MinigameBrush.UIMinigameBrush" },
            { "MinigameTreat", "HorseHotel.UI.Menus.MinigameTreat.UIMinigameTreat" },
            { "MinigameMedicine", "HorseHotel.UI.Menus.MinigameMedicine.UIMinigameMedicine" },
            { "MinigamePet", "HorseHotel.UI.Menus.MinigamePet.UIMinigamePet" },
            { "MinigameStable", "HorseHotel.UI.Menus.MinigameStable.UIMinigameStable" },
            { "MinigameStableGiveFood", "HorseHotel.UI.Menus.MinigameStableGiveFood.UIStableSubMinigame" },
            { "MinigameStableGiveWater", "HorseHotel.UI.Menus.MinigameStableGiveFood.UIStableSubMinigame" },
            { "MinigameStableRemoveDirt", "HorseHotel.UI.Menus.MinigameStableGiveFood.UIStableSubMinigame" },
            { "MinigameDressage", "HorseHotel.UI.Menus.MinigameDressage.UIMinigameDressage" },
            { "MinigameLunge", "HorseHotel.UI.Menus.MinigameLunge.UIMinigameLunge" },
            { "MinigameJumping", "HorseHotel.UI.Menus.MinigameJumping.UIMinigameJumping" },
        };

        /// <summary>Scene singletons that live beside the menus.</summary>
        private static readonly string[] SceneObjects =
        {
            "HorseHotel.UI.UICanvas",
            "HorseHotel.Platform.IAP.IAPManager",
            "HorseHotel.Platform.Social.Achievements.AchievementsManager",
            "HorseHotel.Platform.Tracking",
            "HorseHotel.Platform.Ads.AdsManager",
            "HorseHotel.Platform.Localization.LanguageDetection",
            "HorseHotel.Platform.QualityDetection",
            "HorseHotel.Platform.PushNotifications.PushNotificationManager",
        };

        /// <summary>
        /// Placeholders that must carry components, by "DeclaringType.field": the game looks these
        /// components up on the placeholder (or on the pooled copies of a prefab placeholder).
        /// </summary>
        private static readonly Dictionary<string, string[]> PlaceholderComponents = new Dictionary<string, string[]>
        {
            { "UICanvas.collectMessagePrefab", new[] { "HorseHotel.UI.Shared.UIItemCollectMessage" } },
            { "UISpinningWheel.itemPrefab", new[] { "HorseHotel.UI.Dialogs.UISpinningWheelItem" } },
            { "UIMessageBoxDialog.buttonPrefab", new[] { "UnityEngine.UI.Text" } },
            { "IAPShopDialog.shopItemPrefab", new[] { "HorseHotel.UI.Dialogs.IAP.IAPShopItem" } },
            { "UIDailySpinDialog.wheel", new[] { "UnityEngine.Rigidbody2D" } },
            { "UIQuestsDialog.items", new[] { "UnityEngine.Animator" } },
            { "UIMinigameTreat.treatItemPrefab", new[] { "HorseHotel.UI.Menus.MinigameTreat.UIMinigameTreatDragDropItem2D" } },
        };

        /// <summary>Arrays of components, by "DeclaringType.field", and how many placeholders they get.</summary>
        private static readonly Dictionary<string, int> PlaceholderArrays = new Dictionary<string, int>
        {
            { "UIQuestsDialog.items", 3 },
            { "UIMissionFinishDialog.satisfactionIcons", 5 },
        };

        /// <summary>
        /// References the scene leaves empty, by "Type.field": the tutorial finger and message point at what
        /// to tap next, so they have no blocker to catch that tap.
        /// </summary>
        private static readonly string[] EmptyReferences = { "UITutorialFinger.blocker", "UITutorialMessage.blocker" };

        public static Assembly Game { get { return typeof(HorseHotel.GameStart).Assembly; } }

        /// <summary>The MenuManager's children that are screens: menus and dialogs.</summary>
        public static List<GameObject> Screens { get; } = new List<GameObject>();

        public static GameObject Build()
        {
            Screens.Clear();
            GameObject root = new GameObject("Scene");
            root.SetActive(false);

            foreach (string typeName in SceneObjects)
            {
                Type type = Game.GetType(typeName);
                if (type != null)
                {
                    AddWired(new GameObject(type.Name), type).transform.SetParent(root.transform, false);
                }
            }

            GameObject menuManager = new GameObject("MenuManager");
            menuManager.transform.SetParent(root.transform, false);
            AddWired(menuManager, typeof(elbeRo.UI.Window.MenuManager));
            foreach (KeyValuePair<string, string> menu in Menus)
            {
                AddScreen(menuManager, menu.Key, Game.GetType(menu.Value), false);
            }
            foreach (Type type in Game.GetTypes().Where(IsScreen).OrderBy(t => t.Name))
            {
                if (!Menus.ContainsValue(type.FullName))
                {
                    // Dialogs start active and hide themselves in Awake; menus start hidden.
                    AddScreen(menuManager, type.Name, type, !typeof(elbeRo.UI.Window.Menu).IsAssignableFrom(type));
                }
            }

            AddWorld(root);
            AddPlatformParts();
            AddAudio(root);
            BuildCare(root, menuManager);
            AddStable(root);
            BuildSkill(root, menuManager);
            AddWired(new GameObject("GameStart"), typeof(HorseHotel.GameStart)).transform.SetParent(root.transform, false);
            root.SetActive(true);
            return root;
        }

        /// <summary>
        /// The world objects the scene holds, from Resources/Scene/World: WorldBounds, the
        /// CollectiblesManager with its spawnpoints, and one Parcel per ParcelSettings with its
        /// locked and unlocked models.
        /// </summary>
        private static void AddWorld(GameObject root)
        {
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/World"), root.transform).name = "World";
            // Collected items fly over the UI canvas, which is a RectTransform.
            root.transform.Find("UICanvas").gameObject.AddComponent<RectTransform>();
            // The unlock dialog's button shows whether the price is affordable on its Image.
            Screens.Single(s => s.name == "UnlockParcelDialog").transform.Find("unlockButton").gameObject.AddComponent<UnityEngine.UI.Image>();
        }

        /// <summary>What the platform screens' placeholders lack: the tutorial finger's animator.</summary>
        private static void AddPlatformParts()
        {
            Screens.Single(s => s.name == "UITutorialFinger").transform.Find("finger").gameObject.AddComponent<Animator>();
        }

        /// <summary>
        /// The care minigames' scene parts: the game camera, the input module, the brush and
        /// medicine items of their menus, the treat list, the shop buttons' images and the canvas rect.
        /// </summary>
        private static void BuildCare(GameObject root, GameObject menuManager)
        {
            GameObject camera = new GameObject("GameCamera");
            camera.transform.SetParent(root.transform, false);
            camera.transform.position = new Vector3(0f, 0f, -10f);
            AddWired(camera, typeof(HorseHotel.Camera.CameraController));
            // The controller's camera frames the world (WorldBounds ±20, a horse's parts at its edge) on the portrait screen: x ±22.5, y ±40.
            SetField(camera.GetComponent<HorseHotel.Camera.CameraController>().Camera, "m_OrthographicSize", 40f);
            AddWired(new GameObject("EventSystem"), typeof(elbeRo.Input.AdvancedInputModule)).transform.SetParent(root.transform, false);

            SetCareItem(menuManager, "MinigameBrush", "brushItem", typeof(HorseHotel.UI.Menus.MinigameBrush.UIMinigameBrushDragDropItem2D));
            SetCareItem(menuManager, "MinigameMedicine", "medicineItem", typeof(HorseHotel.UI.Menus.MinigameMedicine.UIMinigameMedicineDragDropItem2D));
            GameObject treat = menuManager.transform.Find("MinigameTreat").gameObject;
            GameObject list = Child(treat, "layoutGroup");
            SetField(treat.GetComponent<HorseHotel.UI.Menus.MinigameTreat.UIMinigameTreat>(), "layoutGroup", list.AddComponent<UnityEngine.UI.VerticalLayoutGroup>());
            Transform shop = menuManager.transform.Find("UIShopDialog");
            shop.Find("buyButton").gameObject.AddComponent<UnityEngine.UI.Image>();
            shop.Find("bundleButton").gameObject.AddComponent<UnityEngine.UI.Image>();
        }

        /// <summary>The menu's one drag item (an image) as its list of drag items.</summary>
        private static void SetCareItem(GameObject menuManager, string menuName, string itemName, Type itemType)
        {
            GameObject menu = menuManager.transform.Find(menuName).gameObject;
            GameObject item = Child(menu, itemName);
            item.AddComponent<UnityEngine.UI.Image>();
            Component component = item.AddComponent(itemType);
            System.Collections.IList items = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            items.Add(component);
            SetField(menu.GetComponent(Game.GetType(Menus[menuName])), "dragDropItems", items);
        }

        private static void SetField(Component component, string name, object value)
        {
            for (Type t = component.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, InstanceFields | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(component, value);
                    return;
                }
            }
        }

        /// <summary>The stable building in the world: a tap on it opens the stable minigame.</summary>
        private static void AddStable(GameObject root)
        {
            AddWired(new GameObject("Stable"), typeof(HorseHotel.GameLogic.World.Buildings.Stable.StableController)).transform.SetParent(root.transform, false);
        }

        /// <summary>
        /// The skill minigames' scene parts: the jumping ground (its start point at the origin, the
        /// course along +z) and the dressage menu's row of trick ids, ticks and crosses.
        /// </summary>
        private static void BuildSkill(GameObject root, GameObject menuManager)
        {
            AddWired(new GameObject("JumpingGround"), typeof(HorseHotel.GameLogic.World.Buildings.JumpingGround)).transform.SetParent(root.transform, false);

            Component dressage = menuManager.transform.Find("MinigameDressage").GetComponent<HorseHotel.UI.Menus.MinigameDressage.UIMinigameDressage>();
            foreach (string field in new[] { "trickIds", "trickCheckMarks", "trickCrossMarks" })
            {
                FieldInfo info = dressage.GetType().GetField(field, InstanceFields);
                var list = (IList)Activator.CreateInstance(info.FieldType);
                for (int i = 0; i < 3; i++)
                {
                    var mark = (Component)Placeholder(dressage.gameObject, field + i, info.FieldType.GetGenericArguments()[0], "UIMinigameDressage." + field);
                    mark.gameObject.SetActive(field == "trickIds");
                    list.Add(mark);
                }
                info.SetValue(dressage, list);
            }
        }

        private static bool IsScreen(Type type)
        {
            if (type.IsAbstract || type.IsGenericTypeDefinition)
            {
                return false;
            }
            if (typeof(elbeRo.UI.Window.Menu).IsAssignableFrom(type))
            {
                return true;
            }
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(elbeRo.UI.Window.AbstractModalDialog<>))
                {
                    return true;
                }
            }
            return false;
        }

        private static void AddScreen(GameObject parent, string name, Type type, bool active)
        {
            if (type == null)
            {
                return;
            }
            GameObject screen = new GameObject(name);
            screen.AddComponent<RectTransform>();
            screen.transform.SetParent(parent.transform, false);
            screen.SetActive(active);
            AddWired(screen, type);
            Screens.Add(screen);
        }

        /// <summary>Adds the component while its object is inactive, fills its empty references, then lets Awake run.</summary>
        public static GameObject AddWired(GameObject go, Type type)
        {
            bool active = go.activeSelf;
            go.SetActive(false);
            Component component = go.AddComponent(type);
            Wire(component);
            ApplySceneData(component);
            go.SetActive(active);
            return go;
        }

        /// <summary>Every serialized reference that is still empty gets a blank placeholder named after its field.</summary>
        public static void Wire(Component component)
        {
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(InstanceFields | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    string key = t.Name + "." + field.Name;
                    if (EmptyReferences.Contains(component.GetType().Name + "." + field.Name))
                    {
                        continue;
                    }
                    int count;
                    if (field.FieldType.IsArray && field.GetValue(component) == null && PlaceholderArrays.TryGetValue(key, out count))
                    {
                        Array array = Array.CreateInstance(field.FieldType.GetElementType(), count);
                        for (int i = 0; i < count; i++)
                        {
                            array.SetValue(Placeholder(component.gameObject, field.Name + i, field.FieldType.GetElementType(), key), i);
                        }
                        field.SetValue(component, array);
                    }
                    else if (field.GetValue(component) as UnityEngine.Object == null)
                    {
                        UnityEngine.Object placeholder = Placeholder(component.gameObject, field.Name, field.FieldType, key);
                        if (placeholder != null)
                        {
                            field.SetValue(component, placeholder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The scene's own values (as a scene file holds them, e.g. a dialog's reward setups or its
        /// wheel's drag): if Resources/Scene/&lt;TypeName&gt; is a prefab, the serialized values of its
        /// components are copied onto the components of the same type, and its children onto the
        /// children of the same name (children that the object lacks are added).
        /// </summary>
        private static void ApplySceneData(Component component)
        {
            GameObject scene = Resources.Load<GameObject>("Scene/" + component.GetType().Name);
            if (scene)
            {
                // A copy under the inactive object, so the children it lacks move over with the references to them.
                GameObject copy = UnityEngine.Object.Instantiate(scene, component.transform);
                Overlay(component.gameObject, copy);
                UnityEngine.Object.DestroyImmediate(copy, false);
            }
        }

        private static void Overlay(GameObject target, GameObject data)
        {
            foreach (Component source in data.GetComponents<Component>())
            {
                Component destination = target.GetComponent(source.GetType());
                if (destination == null || source is Transform)
                {
                    continue;
                }
                for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(InstanceFields | BindingFlags.DeclaredOnly))
                    {
                        if ((field.IsPublic || field.GetCustomAttribute<SerializeField>() != null) && field.GetValue(source) != null)
                        {
                            field.SetValue(destination, field.GetValue(source));
                        }
                    }
                }
            }
            foreach (Transform child in data.transform.Cast<Transform>().ToArray())
            {
                Transform match = target.transform.Find(child.name);
                if (match != null)
                {
                    Overlay(match.gameObject, child.gameObject);
                }
                else
                {
                    child.SetParent(target.transform, false);
                }
            }
        }

        private static UnityEngine.Object Placeholder(GameObject owner, string name, Type type, string key)
        {
            if (type == typeof(elbeRo.Audio.AudioObject))
            {
                return AudioObject(name);
            }
            string[] carried;
            PlaceholderComponents.TryGetValue(key, out carried);
            if (type == typeof(GameObject))
            {
                GameObject prefab = Child(owner, name);
                if (carried != null)
                {
                    // A template, as a prefab asset: not a child of what clones it, and only its pooled copies are awake.
                    prefab.SetActive(false);
                    prefab.transform.SetParent(null, false);
                }
                foreach (string typeName in carried ?? new string[0])
                {
                    Type componentType = Game.GetType(typeName) ?? typeof(GameObject).Assembly.GetType(typeName);
                    if (componentType != null)
                    {
                        Component component = prefab.AddComponent(componentType);
                        if (component is MonoBehaviour)
                        {
                            Wire(component);
                        }
                    }
                }
                return prefab;
            }
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return Child(owner, name).transform;
            }
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                GameObject child = Child(owner, name);
                foreach (string typeName in carried ?? new string[0])
                {
                    child.AddComponent(Game.GetType(typeName) ?? typeof(GameObject).Assembly.GetType(typeName));
                }
                Component component = child.AddComponent(type);
                if (typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    Wire(component);
                }
                return component;
            }
            if (type == typeof(Sprite) || type == typeof(Font) || type == typeof(AudioClip) || type == typeof(Texture2D))
            {
                UnityEngine.Object art = (UnityEngine.Object)Activator.CreateInstance(type, true);
                art.name = name;
                return art;
            }
            return null;
        }

        /// <summary>The scene's AudioManager; its categories and audio objects come from Resources/Scene/AudioManager.</summary>
        private static void AddAudio(GameObject root)
        {
            AddWired(new GameObject("AudioManager"), typeof(elbeRo.Audio.AudioManager)).transform.SetParent(root.transform, false);
        }

        /// <summary>An audio object field refers to the shipped audio object of its name (Resources/Audio/&lt;field&gt;).</summary>
        private static elbeRo.Audio.AudioObject AudioObject(string name)
        {
            return Resources.Load<elbeRo.Audio.AudioObject>("Audio/" + name);
        }

        private static GameObject Child(GameObject owner, string name)
        {
            GameObject child = new GameObject(name);
            child.AddComponent<RectTransform>();
            child.transform.SetParent(owner.transform, false);
            return child;
        }
    }
}
