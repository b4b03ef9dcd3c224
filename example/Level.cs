/*
 * Builds a scene in code, giving each object its components and references by hand, then drives
 * the engine loop from text commands. The constructor first resets the shared EngineLoop and Input
 * state, and Add records each object by name for Find, click and show. Run splits each command
 * into a verb and the words after it, turns waits into counts of 1/60-second frames, and sets keys
 * or mouse axes on Input around the frames it runs. Show prints an object's transform and, by
 * reflection, its components' public fields and properties, written out by Format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds the level in code, wires each script's fields as the engine's loader
/// would, and runs frames from commands (wait, hold, release, press, mouse, click, show).
/// </summary>
public class Level
{
    /// <summary>
    /// Every frame advances time by this step, so "wait 0.5" runs Math.Round(0.5 / (1/60)) = 30
    /// frames and "wait 0.01" rounds up to 1.
    /// </summary>
    const float FrameTime = 1f / 60;
    /// <summary>
    /// Only these names count as keys for hold, release and press; "mouse 0" is not among them, so
    /// the left button is pressed only through click.
    /// </summary>
    static readonly string[] Keys = { "w", "a", "s", "d", "left shift", "left ctrl", "e", "f3" };
    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    public Level()
    {
        // GameObject's constructor adds each new object to EngineLoop's list, so without this
        // reset a second Level would also run the first one's objects.
        EngineLoop.Reset();
        Material hand = new Material("Hand"), usual = new Material("Usual"), green = new Material("Green"), red = new Material("Red");

        var globals = Add("GlobalVariables");
        var globalVariables = globals.AddComponent<GlobalVariables>();
        globalVariables.sensitivity = 2;
        globalVariables.lightBreakMin = 20;
        globalVariables.lightBreakMax = 40;
        globalVariables.switches = new[] { true, true, true, true, true };
        globalVariables.needCameraUpdate = new bool[5];
        Set(globalVariables, "widgetText", Add("FpsText").AddComponent<Text>());
        Set(globalVariables, "fearProgressBar", Add("FearBar").AddComponent<Image>());

        var volume = Add("PostProcess").AddComponent<PostProcessVolume>();
        volume.profile = new PostProcessProfile();
        volume.profile.AddSettings<AmbientOcclusion>();
        volume.profile.AddSettings<ChromaticAberration>();

        // The camera sits 0.61 above the player's 2.72, so with no rotation it is at world (0,
        // 3.33, 0) and ItemPlace at (0.5, 4.3, 1).
        var playerObject = Add("Player", null, 0, 2.72f, 0);
        playerObject.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        var player = playerObject.AddComponent<Player>();
        var camera = Add("Camera", playerObject, 0, 0.61f, 0);
        var itemPlace = Add("ItemPlace", camera, 0.5f, 0.97f, 1).transform;
        player.postProcessVolume = volume;
        player.globalVariables = globalVariables;
        player.flashLight = Add("Flashlight", camera).AddComponent<Light>();
        player.speed = 5;
        player.sprintSpeed = 10;
        var playerCamera = camera.AddComponent<PlayerCamera>();
        playerCamera.globalVariables = globalVariables;
        playerCamera.item = globals.transform;
        playerCamera.itemPlace = itemPlace;
        playerCamera.player = playerObject.transform;

        // Each tuple gives a name, floor position and TypeOfObject; both items share one item
        // place, camera script and pair of materials.
        foreach (var (name, x, z, type) in new[] { ("Rubbish", 2f, 3f, Object.TypeOfObject.RUBISH), ("SmokeGrenade", -3f, 9f, Object.TypeOfObject.SMOKEGRENADE) })
        {
            var itemObject = Add(name, null, x, 1, z);
            itemObject.AddComponent<Rigidbody>();
            itemObject.AddComponent<Collider>();
            itemObject.AddComponent<MeshRenderer>().material = usual;
            var item = itemObject.AddComponent<Object>();
            item.globalVariables = globalVariables;
            item.itemPlace = itemPlace;
            item.playerCamera = playerCamera;
            item.handMaterial = hand;
            item.usualMaterial = usual;
            item.typeOfObject = type;
        }

        var shelfObject = Add("Shelf", null, -6, 1, 4);
        shelfObject.AddComponent<Collider>();
        var shelf = shelfObject.AddComponent<Shelf>();
        shelf.globalVariables = globalVariables;
        shelf.player = playerObject.transform;

        // Switches stand at x = -18 + 6 × number, that is -12, -6, 0, 6 and 12, numbered 1 to 5.
        for (int number = 1; number <= 5; number++)
        {
            var switchObject = Add("Switch" + number, null, -18 + 6 * number, 0, 5);
            var lever = Add("Lever" + number, switchObject, 0, 1, -0.75f);
            lever.AddComponent<MeshRenderer>().material = green;
            var lightSwitch = switchObject.AddComponent<Switch>();
            lightSwitch.number = number;
            lightSwitch.greenMaterial = green;
            lightSwitch.redMaterial = red;
            lightSwitch.switchTr = lever.transform;
            lightSwitch.player = playerObject.transform;
            lightSwitch.globalVariables = globalVariables;
        }

        var cupboardObject = Add("Cupboard", null, 6, 0, 4);
        cupboardObject.AddComponent<Collider>();
        var cupboard = cupboardObject.AddComponent<Cupboard>();
        cupboard.globalVariables = globalVariables;
        cupboard.door1 = Add("Door1", cupboardObject, 0.55f, 1.5f, -0.5f).transform;
        cupboard.door2 = Add("Door2", cupboardObject, -0.55f, 1.5f, -0.5f).transform;
        cupboard.cupboard = cupboardObject.transform;
        cupboard.player = playerObject.transform;
        // Centred at world (6, 1, 2); each fixed step EngineLoop passes this 2×4×2 box in
        // OnTriggerStay to the behaviours of any other object whose box overlaps it.
        var trigger = Add("CupboardTrigger", cupboardObject, 0, 1, -2).AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2, 4, 2);

        var points = new[] { Add("Point1", null, -20, 0, 45), Add("Point2", null, -20, 0, 25), Add("Point3", null, 0, 0, 30), Add("Point4", null, 20, 0, 20), Add("Point5", null, 20, 0, 45) };
        var monster = Add("Monster", null, 0, 0, 30);
        monster.AddComponent<NavMeshAgent>();
        var animatronic = monster.AddComponent<Animatronic>();
        animatronic.destinations = points.Select(p => p.transform).ToArray();
        animatronic.globalVariables = globalVariables;
        animatronic.player = playerObject.transform;
        animatronic.rightEye = Add("RightEye", monster, 3, 0, 10).transform;
        animatronic.leftEye = Add("LeftEye", monster, -3, 0, 10).transform;
        animatronic.legL = Add("LegL", monster);
        animatronic.legR = Add("LegR", monster);

        Add("Wall", null, 0, 2, 38).AddComponent<Collider>().size = new Vector3(8, 4, 1);

        var cameras = Add("SecurityCameras").AddComponent<Cameras>();
        cameras.player = playerObject.transform;
        cameras.globalVariables = globalVariables;
        cameras.cameraObj = Enumerable.Range(1, 5).Select(n => Add("Feed" + n)).ToArray();
    }

    public GameObject Find(string name) => objects.TryGetValue(name, out var found) ? found : null;

    public void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            var rest = string.Join(" ", words.Skip(1));
            var target = Find(rest);
            var key = Keys.Contains(rest) ? rest : null;
            switch (words[0])
            {
                // Seconds parse with the invariant culture, so "0.5" reads the same on any locale;
                // a negative wait rounds to a negative count and runs no frames.
                case "wait" when float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                    Frames((int)Math.Round(seconds / FrameTime));
                    break;
                case "hold" when key != null:
                    Input.SetKey(key, true);
                    break;
                case "release" when key != null:
                    Input.SetKey(key, false);
                    break;
                case "press" when key != null:
                    Tap(key);
                    break;
                // Needs exactly two numbers after the verb; the axes last for one frame and are
                // zeroed after it, so later frames see no motion.
                case "mouse" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var dx) && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var dy):
                    Input.SetMouseAxes(dx, dy);
                    Frames(1);
                    Input.SetMouseAxes(0, 0);
                    break;
                case "click" when target != null:
                    // The target becomes the pointed object before the tap, so if it is active in
                    // the hierarchy it gets OnMouseDown in the first frame and OnMouseUpAsButton
                    // in the release frame.
                    EngineLoop.pointed = target;
                    Tap("mouse 0");
                    break;
                case "show" when target != null:
                    Show(target);
                    break;
                case "wait":
                case "hold":
                case "release":
                case "press":
                case "mouse":
                    Console.WriteLine("cannot " + line + ": no such key or number");
                    break;
                case "click":
                case "show":
                    Console.WriteLine("no object named " + rest);
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }

    // A key or mouse button down for one frame, up the next.
    static void Tap(string key)
    {
        // The down edge shows in the first frame because Input.EndFrame copies held keys only at a
        // frame's end; the second frame shows the up edge before the next command.
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Frame(FrameTime);
        }
    }

    void Show(GameObject target)
    {
        var t = target.transform;
        Console.WriteLine($"{target.name}: position {t.position} rotation {t.eulerAngles} active {target.activeSelf}");
        // Transform is left out because the line above already prints its position and rotation.
        foreach (var component in target.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // Keeps public instance fields and properties declared by Component subclasses other
            // than Behaviour and MonoBehaviour, dropping Component's gameObject, transform and tag
            // but keeping inherited ones such as Collider's size.
            var members = component.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => (m is FieldInfo || m is PropertyInfo) && m.DeclaringType.IsSubclassOf(typeof(Component)) && m.DeclaringType != typeof(Behaviour) && m.DeclaringType != typeof(MonoBehaviour))
                .Select(m => m.Name + " " + Format(m is FieldInfo f ? f.GetValue(component) : ((PropertyInfo)m).GetValue(component)));
            Console.WriteLine($"  {component.GetType().Name}: {string.Join(", ", members)}");
        }
    }

    /// <summary>
    /// String is tested before IEnumerable, or text would print as a list of characters; components
    /// and objects print as a name, floats with at most three decimals (0.3333 as 0.333), and a
    /// Vector3 through its own ToString.
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "none",
        Component component => component.gameObject.name,
        GameObject gameObject => gameObject.name,
        Material material => material.name,
        PostProcessProfile profile => string.Join(", ", profile.settings.Select(s => $"{s.GetType().Name} (active {s.active}, intensity {Format(((FloatParameter)s.GetType().GetField("intensity").GetValue(s)).value)})")),
        string text => '"' + text + '"',
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
        float number => number.ToString("0.###", CultureInfo.InvariantCulture),
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };

    // Sets a field, private [SerializeField] ones too, by name, as the engine's loader does.
    static void Set(object component, string field, object value)
    {
        // GetField with NonPublic finds private fields only in the component's own class, not a
        // base class; an unknown name gives null and SetValue then throws NullReferenceException.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }

    GameObject Add(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var created = new GameObject(name);
        created.transform.parent = parent?.transform;
        created.transform.localPosition = new Vector3(x, y, z);
        // The assignment both records and returns the object; a second Add under the same name
        // replaces the first in the dictionary, so Find then returns only the newer one.
        return objects[name] = created;
    }
}
