// The example host: it does Unity's part for the game in src/ and no more. It builds the scenes and prefabs that
// Unity's scene and prefab files would hold (blank objects with the game's controllers), creates the boot object
// with GameManager, runs frames at a fixed step and takes a player's commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Assets.Core.Any;
using Assets.Core.Game.Battle;
using Assets.Core.Game.Battle.Effects;
using Assets.Core.Game.Battle.Players;
using Assets.Core.Game.Battle.SkillActions;
using Assets.Core.Game.Battle.Skills;
using Assets.Core.Game.Containers;
using Assets.Core.Game.Dialogs;
using Assets.Core.Game.Menu;
using Assets.Core.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each command line is turned into input for the game, and time advances only in Step-sized
/// frames, so a session read from a file plays out the same way each time.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame at 30 frames per second. "wait 2" gives 2 / Step = 60 frames; "wait 0.01" gives
    /// 0.3, which rounds to 0, so a wait shorter than half a step runs no frame.
    /// </summary>
    private const float Step = 1f / 30;

    /// <summary>Controller classes of the skill and effect prefabs that references.json names.</summary>
    private static readonly Dictionary<Type, string> Controllers = new Dictionary<Type, string>
    {
        { typeof(SimpleEffectController), "Effects/bless Effects/convert_damage Effects/convert_damage_mod Effects/curse Effects/curse_mod Effects/curse_mod2 Effects/hidden_attack Effects/hunter_mark Effects/ice_slow Effects/ricochet Effects/ricochet_mod2 Effects/shield_wall Effects/silence Effects/taunt Effects/werebear Effects/werebear_mod" },
        { typeof(TickEffectController), "Effects/healing_touch Effects/vampire" },
        { typeof(IceBlockEffectController), "Effects/ice_block" },
        { typeof(InvisibilityEffectController), "Effects/invisibility" },
        { typeof(PolimorphEffectController), "Effects/polimorph" },
        { typeof(AutoAttackController), "Skills/DD_2_auto_attack Skills/Heal_1_auto_attack Skills/Heal_4_auto_attack" },
        { typeof(LinearAutoAttackController), "Skills/DD_4_auto_attack Skills/Heal_1_wearbear_auto_attack Skills/Tank_1_auto_attack Skills/Tank_6_auto_attack" },
        { typeof(RicochetAutoAttackController), "Skills/DD_2_ricochet_auto_attack" },
        { typeof(HeadShotController), "Skills/DD_4_head_shot" },
        { typeof(RapidShotController), "Skills/DD_2_rapid_shot" },
        { typeof(SimpleCastController), "Skills/DD_2_ricochet Skills/DD_4_invisibility Skills/Heal_1_werebear Skills/Heal_4_heal Skills/Heal_4_ice_block Skills/Tank_6_shield_wall" },
        { typeof(TargetSkillCastController), "Skills/DD_2_hunter_mark Skills/DD_4_curse Skills/Heal_4_polimorph Skills/Tank_1_silence Skills/Tank_6_taunt" },
        { typeof(MassSkillCastController), "Skills/Tank_1_convert_damage" },
        { typeof(SpecialTargetsMassSkillController), "Skills/DD_4_invisibility_mod" },
        { typeof(SelfTeamCastSkillController), "Skills/Heal_1_healing_touch Skills/Tank_1_bless" },
        { typeof(HealingRainSkillController), "Skills/Heal_1_healing_rain" },
        { typeof(InnerFireController), "Skills/Tank_6_inner_fire" },
    };

    /// <summary>A hero, and the figure a hero is morphed into: the rig is on its own object, where the lobby looks.</summary>
    private static readonly Type[] Hero = { typeof(CustomCharacterController), typeof(PlayerController) };

    /// <summary>The prefabs that the scenes' and controllers' ...Prefab fields point at, by field name without
    /// "Prefab"; any other such field gets a short-lived effect ("Fx").</summary>
    private static readonly Dictionary<string, Type[]> FieldPrefabs = new Dictionary<string, Type[]>
    {
        { "SkillView", new[] { typeof(SkillController) } },
        { "HealthBar", new[] { typeof(HealthBarController) } },
        { "HealthText", new[] { typeof(HealthTextController) } },
        { "EnemyTarget", new[] { typeof(TargetController) } },
        { "SelfTarget", new Type[0] },
        { "TargetLine", new[] { typeof(TargetLineController) } },
        { "RewardItem", new[] { typeof(GameoverRewardController) } },
        { "HeroAvatarView", new[] { typeof(HeroAvatarViewController) } },
        { "SkillViewMenuSmall", new[] { typeof(SkillIconMenuController) } },
        { "SkillInfo", new[] { typeof(SkillViewMenuController) } },
        { "ItemSlot", new[] { typeof(HeroPartItemController) } },
        { "InventoryPartItem", new[] { typeof(InventoryPartItemController) } },
        { "Projectile", new[] { typeof(SplineAnimation), typeof(AutoDestruct) } },
        { "IceRock", new[] { typeof(IceRockController) } },
        { "Morf", Hero },
        { "Fx", new[] { typeof(AutoDestruct) } },
    };

    public static void Main()
    {
        // Run takes a reader and a writer, so a caller can also feed it a script, for example from
        // a StringReader, and collect what it prints.
        Run(Console.In, Console.Out);
    }

    /// <summary>Starts the game and plays the commands read from input; ends at quit, end of input or when the
    /// game quits.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        // Runs before Register and Build, so nothing this run creates is made before the reset.
        EngineLoop.Reset();
        Register();
        // The boot object goes through Build like a scene root: it is switched on only after
        // Complete has wired it.
        Build("GameManager", root => root.AddComponent<GameManager>());
        // One frame runs before the first command is read, so the first command meets a game that
        // has already had a frame.
        EngineLoop.Step(Step);

        string line;
        // The quit flag is checked before reading, so no further line is taken once the game has
        // quit. Text after '#' is a comment: "wait 2 # loading" runs as "wait 2", and a line that
        // is only a comment gives an empty command.
        while (!Application.IsQuitRequested && (line = input.ReadLine()) != null && line.Split('#')[0].Trim() != "quit")
        {
            // At most three words: "type NameField Big Bob" gives "type", "NameField" and "Big
            // Bob", so the text to type keeps its inner spaces.
            var words = line.Split('#')[0].Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Missing words become empty strings; "click OkButton" passes an empty rest, which
                // Command reads as index 0.
                Command(words.Length > 0 ? words[0] : string.Empty, words.Length > 1 ? words[1] : string.Empty, words.Length > 2 ? words[2] : string.Empty, output);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                // "wait abc" or a bare "wait" fails float.Parse with FormatException and "key
                // Nope" fails Enum.Parse with ArgumentException; both are reported with the whole
                // line and the loop goes on. Any other exception leaves Run.
                output.WriteLine("bad command: " + line);
            }
        }
    }

    /// <summary>
    /// Cases that return skip the frame at the end; only click, key and a type that found its field
    /// fall through to it.
    /// </summary>
    private static void Command(string command, string arg, string rest, TextWriter output)
    {
        switch (command)
        {
            // An empty or comment-only line does nothing and runs no frame.
            case "":
                return;
            case "wait":
                // The frame count is worked out once; the loop also ends early if the game asks to
                // quit during the wait. A negative time gives no frames.
                for (var frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Step); frames > 0 && !Application.IsQuitRequested; frames--)
                {
                    EngineLoop.Step(Step);
                }
                return;
            case "click":
                // The optional third word is a zero-based index among objects of that name: "click
                // SkillPlacer 2" picks the third.
                Click(Find(arg, rest.Length > 0 ? int.Parse(rest) : 0), output, arg);
                break;
            case "key":
                // The key name is matched to KeyCode ignoring case; a name that is not a member
                // throws ArgumentException, which Run reports as a bad command.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "type":
                var field = Find(arg, 0);
                var inputField = field == null ? null : field.GetComponentInChildren<InputField>();
                if (inputField == null) { output.WriteLine("no input field " + arg); return; }
                // Cleared first, so the command replaces the field's text instead of appending;
                // "type NameField" with no text just empties it.
                inputField.text = string.Empty;
                // Characters go in one at a time through TypeChar, as typing on a keyboard would,
                // not by setting text.
                foreach (var c in rest) { inputField.TypeChar(c); }
                break;
            case "network":
                // Anything but "off", including a bare "network", turns the network back on.
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                return;
            case "leave":
                // A false result from Leave is reported as an unknown player; no frame runs.
                if (!Matchmaking.MatchmakingServer.Current.Leave(arg)) { output.WriteLine("no player " + arg); }
                return;
            case "pause":
                // Only "on" pauses; any other word, or none, unpauses.
                EngineLoop.Pause(arg == "on");
                return;
            case "show":
                foreach (var go in EngineLoop.AllObjects)
                {
                    var text = go.GetComponent<Text>();
                    // Only active objects with an enabled Text holding some text are listed, each
                    // as its full path from the root, like "A/B/C: text", in the order
                    // EngineLoop.AllObjects gives.
                    if (go.activeInHierarchy && text != null && text.enabled && text.text.Length > 0) { output.WriteLine(PathOf(go.transform) + ": " + text.text); }
                }
                return;
            default:
                // Unknown commands print a message and run no frame.
                output.WriteLine("unknown command: " + command);
                return;
        }
        // A click, key or typing takes effect in the next frame, as it would on a device.
        EngineLoop.Step(Step);
    }

    /// <summary>The N-th active object whose name (without a prefab's folder and "(Clone)") is that name.</summary>
    private static GameObject Find(string name, int index)
    {
        // A name is compared without "(Clone)" and without any folder:
        // "Skills/DD_2_rapid_shot(Clone)" matches "DD_2_rapid_shot". An index past the last match
        // gives null, which Click reports as "no object".
        return EngineLoop.AllObjects.Where(go => go.activeInHierarchy && go.name.Replace("(Clone)", string.Empty).Split('/').Last() == name).Skip(index).FirstOrDefault();
    }

    /// <summary>A button in the object is clicked, a toggle turned on; anything else (a fighter or its placer)
    /// gets OnMouseDown.</summary>
    private static void Click(GameObject go, TextWriter output, string what)
    {
        // what is the name as typed, used only in the messages.
        if (go == null) { output.WriteLine("no object " + what); return; }
        var button = go.GetComponentInChildren<Button>();
        var toggle = go.GetComponentInChildren<Toggle>();
        // A usable button wins over a toggle; a toggle is set on rather than flipped, so clicking
        // one that is already on leaves it on.
        if (button != null && button.interactable) { button.onClick.Invoke(); }
        else if (toggle != null && toggle.interactable) { toggle.isOn = true; }
        else if (button != null || toggle != null) { output.WriteLine("not interactable: " + what); }
        else { foreach (var t in go.GetComponentsInChildren<Transform>()) { t.SendMessage("OnMouseDown"); } }
    }

    private static string PathOf(Transform t)
    {
        // Recurses up to the root, giving "Root/Child/Grandchild".
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The scene builders of the scenes and the prefabs of every prefab path that references.json names.</summary>
    private static void Register()
    {
        // references is read from the resources as a TextAsset and parsed with System.Text.Json.
        var references = JsonDocument.Parse(Resources.Load<TextAsset>("references").text).RootElement;
        foreach (var scene in references.GetProperty("scenes").EnumerateObject())
        {
            // The scene's controller name becomes the name of the scene's root object.
            var controller = scene.Value.GetProperty("controller_name").GetString();
            var isBattle = scene.Value.GetProperty("type").GetString() == "battle";
            // The builder runs only when the scene is loaded. controller and isBattle are declared
            // inside the loop, so each scene's lambda keeps its own values; a type other than
            // "battle" gets a menu scene.
            SceneManager.RegisterScene(scene.Value.GetProperty("name").GetString(), () => Build(controller, isBattle ? (Action<GameObject>)BattleScene : MenuScene));
        }

        var paths = new List<string>();
        // Every non-empty "prefab" string anywhere in the file is collected; Distinct registers
        // each path once.
        CollectPrefabs(references, paths);
        foreach (var path in paths.Distinct())
        {
            var name = path.Split('/').Last();
            if (path.StartsWith("Prefabs/Heroes/"))
            {
                // Hero prefabs get the hero types whatever the Controllers table says.
                Resources.RegisterPrefab(path, () => Prefab(name, Hero));
                continue;
            }
            // The path is looked up without its first folder: "Prefabs/Skills/DD_2_rapid_shot" is
            // looked up as "Skills/DD_2_rapid_shot", and must equal a whole word of a table entry.
            // A path with no '/' is looked up whole.
            var type = Controllers.Where(pair => pair.Value.Split(' ').Contains(path.Substring(path.IndexOf('/') + 1))).Select(pair => pair.Key).FirstOrDefault();
            // Reported on the console, not the session's output, and left unregistered.
            if (type == null) { Console.WriteLine("host: no controller class for prefab " + path); continue; }
            Resources.RegisterPrefab(path, () => Prefab(name, type));
        }
        foreach (var pair in FieldPrefabs)
        {
            // Registered under the bare key, such as "HealthBar", which is the name Complete loads
            // them by.
            Resources.RegisterPrefab(pair.Key, () => Prefab(pair.Key, pair.Value));
        }
    }

    private static void CollectPrefabs(JsonElement node, List<string> paths)
    {
        // An array recurses into each item and then stops at the next check, since it is not an
        // object.
        if (node.ValueKind == JsonValueKind.Array) { foreach (var item in node.EnumerateArray()) { CollectPrefabs(item, paths); } }
        if (node.ValueKind != JsonValueKind.Object) { return; }
        foreach (var property in node.EnumerateObject())
        {
            // A "prefab" property is collected and still recursed into, which does nothing for a
            // string.
            if (property.Name == "prefab" && property.Value.ValueKind == JsonValueKind.String && property.Value.GetString().Length > 0) { paths.Add(property.Value.GetString()); }
            CollectPrefabs(property.Value, paths);
        }
    }

    private static GameObject Prefab(string name, params Type[] types)
    {
        var go = new GameObject(name);
        // Components are added in the order given, so for a projectile SplineAnimation comes
        // before AutoDestruct.
        foreach (var type in types) { go.AddComponent(type); }
        // Unlike Build, the object is not switched off before it is completed.
        Complete(go);
        return go;
    }

    /// <summary>Builds an object tree switched off, so that its scripts wake only once it is wired.</summary>
    private static GameObject Build(string name, Action<GameObject> add)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        // add runs while the root is off, so Complete sees its components together with what add
        // attached.
        add(root);
        Complete(root);
        // Switched on last, after Wire has switched dialog roots off, so those stay hidden.
        root.SetActive(true);
        return root;
    }

    private static void MenuScene(GameObject root)
    {
        var menu = root.AddComponent<MenuController>();
        // The screens become children of the DialogsController's object and enter its Dialogs list
        // before Complete fills their fields.
        AddDialogs(menu.DialogsController, typeof(PreparationScreenController), typeof(HeroSelectionScreenController), typeof(HeroScreenController), typeof(InventoryScreenController), typeof(UpgradeScreenController));
    }

    private static void BattleScene(GameObject root)
    {
        var battle = root.AddComponent<BattleController>();
        AddDialogs(battle.DialogsController, typeof(VictoryController), typeof(DefeatController));
    }

    private static void AddDialogs(DialogsController dialogs, params Type[] types)
    {
        foreach (var type in types)
        {
            // Every "Controller" in the type name is removed, so VictoryController becomes
            // "Victory" and PreparationScreenController "PreparationScreen"; these are the names
            // click and type use.
            var go = new GameObject(type.Name.Replace("Controller", string.Empty));
            go.transform.SetParent(dialogs.transform, false);
            // Each type passed must derive from DialogController, or this cast throws
            // InvalidCastException.
            dialogs.Dialogs.Add((DialogController)go.AddComponent(type));
        }
    }

    /// <summary>
    /// Does what the scene files would: the engine fills a few levels of null references with blank children;
    /// here every deeper one is filled too, lists are made, ...Prefab fields point at the prefabs above and a few
    /// objects are placed and switched as a scene would have them.
    /// </summary>
    private static void Complete(GameObject root)
    {
        // Components already filled; done.Add returns false for them, so each is filled and wired
        // once.
        var done = new HashSet<Component>();
        for (var again = true; again;)
        {
            again = false;
            // Inactive children are included so hidden widgets are reached too. ToList takes a
            // snapshot because the pass adds children; their components are picked up by the next
            // pass, and the loop ends after a pass that finds none.
            foreach (var c in root.GetComponentsInChildren<Component>(true).Where(done.Add).ToList())
            {
                again = true;
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    var type = f.FieldType;
                    // A field that already has a value, including one the engine filled, is left
                    // alone, as is one marked HideInInspector.
                    if (!(f.GetValue(c) is null) || f.IsDefined(typeof(HideInInspector))) { continue; }
                    if (type == typeof(GameObject) && f.Name.EndsWith("Prefab"))
                    {
                        // "Prefab" is six letters: HealthBarPrefab gives "HealthBar". Any
                        // ...Prefab field of an ice block effect gets the ice rock, and a name not
                        // in FieldPrefabs gets "Fx".
                        var name = c is IceBlockEffectController ? "IceRock" : f.Name.Substring(0, f.Name.Length - 6);
                        f.SetValue(c, Resources.Load<GameObject>(FieldPrefabs.ContainsKey(name) ? name : "Fx"));
                    }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(type)); }
                    else if (type == typeof(Material)) { f.SetValue(c, Resources.Load<Material>("Materials/" + f.Name)); }
                    else if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
                    {
                        // A GameObject field, or a field of a concrete component type, gets a new
                        // child named after the field; an abstract type stays null. The component
                        // added to that child is completed in a later pass.
                        var child = Child(c.transform, f.Name);
                        f.SetValue(c, type == typeof(GameObject) ? (object)child : child.AddComponent(type));
                    }
                }
                // Wire runs after this component's own fields are filled, so it can use them.
                Wire(c);
            }
        }
    }

    private static GameObject Child(Transform parent, string name, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // false keeps the given local position instead of a world one.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static void Wire(Component c)
    {
        switch (c)
        {
            case ModalDialogController dialog:
                // A hidden dialog's widgets are under its Root, which Show switches on.
                foreach (Transform child in dialog.transform) { if (child != dialog.Root.transform) { child.SetParent(dialog.Root.transform, false); } }
                dialog.Root.SetActive(false);
                break;
            case PlayerController player:
                // The hero's own rig replaces the blank one the engine made for the field.
                var rig = player.GetComponent<CustomCharacterController>();
                if (rig != null && rig != player.CharacterController)
                {
                    // Detached before Destroy, so the blank rig is out of the hero's tree from
                    // this point on.
                    player.CharacterController.transform.SetParent(null, false);
                    Object.Destroy(player.CharacterController.gameObject);
                    player.CharacterController = rig;
                }
                // Points where projectiles, chest, head and nimbus attach, at heights 1, 1, 1.6
                // and 2 above the hero's origin.
                player.ProjectileRoot.localPosition = player.ChestRoot.localPosition = new Vector3(0, 1, 0);
                player.HeadRoot.localPosition = new Vector3(0, 1.6f, 0);
                player.NimbusRoot.localPosition = new Vector3(0, 2, 0);
                break;
            case CustomCharacterController rigOfHero:
                // One body and one weapon renderer, so the lists a morph swaps materials on are
                // not empty; both are children, so CachedRenderers finds them on first use.
                rigOfHero.ExchengeRenderers.Add(Child(rigOfHero.transform, "Body").AddComponent<Renderer>());
                rigOfHero.ExchengeWeaponRenderers.Add(Child(rigOfHero.transform, "Weapon").AddComponent<Renderer>());
                break;
            case TargetController target:
                // One renderer, so showing and hiding the marker has something to switch.
                target.TargetRenderers.Add(Child(target.transform, "Marker").AddComponent<Renderer>());
                break;
            case TargetLineController targetLine:
                // One renderer, shown and hidden together with the target marker's.
                targetLine.TargetRenderers.Add(Child(targetLine.transform, "Line").AddComponent<Renderer>());
                break;
            case GameoverRewardContainer reward:
                // Each card's widgets are under its own part, which Show switches.
                foreach (var f in typeof(GameoverRewardContainer).GetFields())
                {
                    // GetFields with no flags gives the public fields; each one holding a
                    // component goes under ItemRewardGo if its name starts with "Item", otherwise
                    // under HeroRewardGo. GameObject fields are not components and stay put.
                    if (f.GetValue(reward) is Component part) { part.transform.SetParent((f.Name.StartsWith("Item") ? reward.ItemRewardGo : reward.HeroRewardGo).transform, false); }
                }
                break;
            case HealthTextController healthText:
                // One second.
                healthText.Delay = 1f;
                break;
            case CounterContainer counter:
                // Loaded in order, so list index i holds the sprite "UI/Counter/i"; the image is
                // moved under Root so switching Root switches it too.
                for (var i = 0; i < 5; i++) { counter.NumberSprites.Add(Resources.Load<Sprite>("UI/Counter/" + i)); }
                counter.NemberImage.transform.SetParent(counter.Root.transform, false);
                break;
            case BattleContainer battle:
                // Three slots per row at x -2, 0 and 2; the first team stands at z -3, the second
                // at z 3, and health bars sit 2.5 higher.
                battle.FirstTeamPlacer = Placers(battle.transform, "FirstTeamPlacer", 0, -3);
                battle.FirstTeamHealthPlacer = Placers(battle.transform, "FirstTeamHealthPlacer", 2.5f, -3);
                battle.SecondTeamPlacer = Placers(battle.transform, "SecondTeamPlacer", 0, 3);
                battle.SecondTeamHealthPlacer = Placers(battle.transform, "SecondTeamHealthPlacer", 2.5f, 3);
                break;
            case BattleUiContainer ui:
                // Three skill slots. Both stance buttons go under StanceGo, so switching StanceGo
                // shows or hides them together.
                for (var i = 0; i < 3; i++) { ui.SkillPlacers.Add(Child(ui.transform, "SkillPlacer").AddComponent<RectTransform>()); }
                ui.StanceAttackButton.transform.SetParent(ui.StanceGo.transform, false);
                ui.StanceDefenceButton.transform.SetParent(ui.StanceGo.transform, false);
                break;
            case PreparationScreenContainer lobby:
                // One ToggleGroup for the three tabs, so turning one on turns the others off;
                // Arena starts selected.
                var tabs = lobby.gameObject.AddComponent<ToggleGroup>();
                foreach (var tab in new[] { lobby.ArenaButton, lobby.AdventureButton, lobby.RaidsButton }) { tab.MenuButton.group = tabs; }
                lobby.ArenaButton.MenuButton.isOn = true;
                lobby.AdventurePartsLabel.transform.SetParent(lobby.AdventureContentGo.transform, false);
                lobby.RaidsPartsLabel.transform.SetParent(lobby.RaidsContentGo.transform, false);
                // The adventure and raid contents, the cancel button and both loading objects
                // start hidden.
                foreach (var go in new[] { lobby.AdventureContentGo, lobby.RaidsContentGo, lobby.CancelButton.gameObject, lobby.LoadingLeft, lobby.LoadingRight }) { go.SetActive(false); }
                break;
        }
    }

    private static List<Transform> Placers(Transform parent, string name, float y, float z)
    {
        // Placers(t, "FirstTeamPlacer", 0, -3) gives three children at (-2, 0, -3), (0, 0, -3) and
        // (2, 0, -3), all with the same name, so Find needs an index to tell them apart.
        return new[] { -2f, 0f, 2f }.Select(x => Child(parent, name, x, y, z).transform).ToList();
    }
}
