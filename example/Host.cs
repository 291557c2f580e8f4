/*
 * Plays the game from standard input. Boot registers every scene and prefab builder, loads
 * StartScene and runs one frame. Execute then splits each line into words and runs Act inside
 * Engine.Run, and follows it with one frame unless the command was wait, which steps its own
 * frames. Act turns command words into button clicks, pointer events, mouse and key input,
 * contacts, visibility messages and hierarchy dumps, and it resolves object names through Find.
 * The builder helpers at the end (Obj, Add, Off, Label, Btn, Layer and the rest) are shared by the
 * scene builders in the other parts of this class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: registers the screens and prefabs, loads StartScene, then takes one command
/// a line; each command acts, then one frame runs.
/// </summary>
public static partial class Host
{
    public static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Boot()
    {
        // Invariant culture makes float.Parse accept "0.5" in commands and makes printed vectors
        // use a dot whatever the machine's locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Both shader names are later looked up with Shader.Find by the LevelMap and Effects
        // builders.
        Shader.Register("Standard");
        Shader.Register("UI/Default");
        RegisterLayers();
        RegisterLevels();
        RegisterFarm();
        RegisterLevelMap();
        RegisterEffects();
        // StartScene must already be registered by RegisterLayers when this load runs.
        SceneManager.LoadScene("StartScene");
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        // RemoveEmptyEntries ignores repeated spaces; a blank line gives an empty array and does
        // nothing.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
        {
            return;
        }
        Engine.Run(() => Act(a));
        // wait already advances frames in its own loop, so adding one more here would overrun the
        // requested time.
        if (a[0] != "wait")
        {
            Engine.Frame();
        }
    }

    static void Act(string[] a)
    {
        // As in Unity, an object that is not active in the hierarchy takes no pointer.
        if ((a[0] == "click" || a[0] == "press" || a[0] == "release") && !Find(a[1]).activeInHierarchy)
        {
            Console.WriteLine(a[1] + " is not active");
            return;
        }
        switch (a[0])
        {
            case "click":
                // click invokes the Button's onClick listeners directly; Find throws if no object
                // has that name.
                Find(a[1]).GetComponent<Button>().onClick.Invoke();
                break;
            case "press":
                // Every IPointerDownHandler component on the object receives its own fresh, empty
                // PointerEventData.
                Array.ForEach(Find(a[1]).GetComponents<IPointerDownHandler>(), h => h.OnPointerDown(new PointerEventData()));
                break;
            case "release":
                Array.ForEach(Find(a[1]).GetComponents<IPointerUpHandler>(), h => h.OnPointerUp(new PointerEventData()));
                break;
            case "tap":
                // tap moves Input.mousePosition to the object's world position before setting the
                // mouse state that the next frame reads.
                Input.mousePosition = Find(a[1]).transform.position;
                Input.SetMouse(true, false, true);
                break;
            case "drag":
                // drag runs one frame with the first mouse state, shifts the position by the two
                // given offsets, runs a second frame, then leaves a final state for the frame
                // Execute adds; "drag 3 0" moves the pointer 3 units right between those frames.
                Input.SetMouse(true, true, false);
                Engine.Frame();
                Input.mousePosition += new Vector3(float.Parse(a[1]), float.Parse(a[2]));
                Engine.Frame();
                Input.SetMouse(false, false, true);
                break;
            case "key":
                // The key name must be a KeyCode member; any third word other than "down" counts
                // as up.
                Input.SetKey(Enum.Parse<KeyCode>(a[1]), a[2] == "down");
                break;
            case "set":
                // A Slider is tried first; if there is none, the object must have a Dropdown, and
                // the value is then parsed as an int.
                var slider = Find(a[1]).GetComponent<Slider>();
                if (slider)
                {
                    slider.value = float.Parse(a[2]);
                }
                else
                {
                    Find(a[1]).GetComponent<Dropdown>().value = int.Parse(a[2]);
                }
                break;
            case "touch":
                // Both objects get the contact, each receiving the other's Collider2D; a fourth
                // word turns the trigger into a collision at that speed.
                Touch(Find(a[1]), Find(a[2]), a.Length > 3 ? a[3] : null);
                Touch(Find(a[2]), Find(a[1]), a.Length > 3 ? a[3] : null);
                break;
            case "see":
                // "yes" sends OnBecameVisible; any other word sends OnBecameInvisible.
                Find(a[1]).SendMessage(a[2] == "yes" ? "OnBecameVisible" : "OnBecameInvisible");
                break;
            case "wait":
                // The small threshold absorbs float rounding: with a step of 0.02, "wait 0.04"
                // runs frames at t = 0.04 and 0.02 and then stops, because the remainder is near
                // zero and not a third step.
                for (float t = float.Parse(a[1]); t > 0.0001f; t -= Engine.Step)
                {
                    Engine.Frame();
                }
                break;
            case "print":
                foreach (var root in Engine.Roots)
                {
                    Print(root, 0);
                }
                break;
            default:
                Console.WriteLine("unknown command: " + a[0]);
                break;
        }
    }

    // A trigger contact without a speed, else a collision at that speed.
    static void Touch(GameObject a, GameObject b, string speed)
    {
        var other = b.GetComponent<Collider2D>();
        if (speed == null)
        {
            a.SendMessage("OnTriggerEnter2D", other);
        }
        else
        {
            // The speed goes into the y component only, so relativeVelocity is always vertical.
            a.SendMessage("OnCollisionEnter2D", new Collision2D { relativeVelocity = new Vector2(0, float.Parse(speed)), collider = other });
        }
    }

    static IEnumerable<GameObject> Tree(GameObject g)
    {
        // Yields g first and then its descendants depth-first, in child order.
        return new[] { g }.Concat(g.transform.Cast<Transform>().SelectMany(c => Tree(c.gameObject)));
    }

    // The newest active object of that name, else an inactive one.
    public static GameObject Find(string name)
    {
        // Reversing Roots puts newer roots first; OrderBy is stable, so active matches keep that
        // order and inactive ones follow them, since false sorts before true.
        var found = Engine.Roots.Reverse().SelectMany(Tree).Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
        if (!found)
        {
            throw new ArgumentException("no object named " + name);
        }
        return found;
    }

    static void Print(GameObject g, int depth)
    {
        var t = g.transform;
        // Each object prints one line: its name indented two spaces per depth, on or off from
        // activeSelf, and its world position.
        var parts = new List<string> { new string(' ', depth * 2) + g.name, g.activeSelf ? "on" : "off", "pos " + t.position };
        // Scale and rotation appear only when they differ from the defaults.
        if (t.localScale != Vector3.one)
        {
            parts.Add("scale " + t.localScale);
        }
        if (t.eulerAngles != Vector3.zero)
        {
            parts.Add("rot " + t.eulerAngles);
        }
        foreach (var c in g.GetComponents<Component>())
        {
            switch (c)
            {
                // Text is itself a Graphic, so its case must come before the Graphic case or
                // labels would print only their look.
                case Text x:
                    parts.Add("text \"" + x.text + "\"");
                    break;
                case Graphic x:
                    Look(parts, x is Image i ? i.sprite : null, x.color, x.material);
                    break;
                case SpriteRenderer x:
                    Look(parts, x.sprite, x.color, null);
                    parts.Add("size " + x.size);
                    break;
                // This case catches renderers not matched above, such as MeshRenderer, and only
                // when they have a sharedMaterial.
                case Renderer x when x.sharedMaterial:
                    parts.Add("material " + x.sharedMaterial.name + " " + string.Join(" ", x.sharedMaterial.Floats()));
                    break;
                case Slider x:
                    parts.Add("value " + x.value);
                    break;
                case Dropdown x:
                    parts.Add("value " + x.value);
                    break;
                case Rigidbody x:
                    parts.Add("velocity " + x.velocity + " spin " + x.angularVelocity);
                    break;
                case Rigidbody2D x:
                    parts.Add("velocity " + x.velocity);
                    break;
            }
        }
        Console.WriteLine(string.Join(" | ", parts));
        foreach (Transform child in t)
        {
            Print(child.gameObject, depth + 1);
        }
    }

    static void Look(List<string> parts, Sprite sprite, Color color, Material material)
    {
        if (sprite)
        {
            parts.Add("sprite " + sprite.name);
        }
        // Colours are compared through their strings, so a difference hidden by ToString's
        // rounding still counts as white.
        if (color.ToString() != Color.white.ToString())
        {
            parts.Add("colour " + color);
        }
        if (material)
        {
            parts.Add("material " + material.name);
        }
    }

    // Builders for the content a scene or prefab would hold.
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool ui = false)
    {
        // A ui object gets a RectTransform at creation; the builders that cast transform to
        // RectTransform depend on this.
        var g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Parenting with worldPositionStays false and then setting localPosition makes x and y
        // relative to the parent; a null parent makes a root object.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    static T Add<T>(this GameObject g, Action<T> set = null) where T : Component, new()
    {
        // set runs right after AddComponent and before the component is returned, so its fields
        // are filled before any caller uses it.
        var c = g.AddComponent<T>();
        if (set != null)
        {
            set(c);
        }
        return c;
    }

    static GameObject Off(this GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static GameObject Sound(this GameObject g)
    {
        g.Add<AudioSource>();
        g.Add<AudioManagerBase>();
        return g;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        return Obj(name, parent, ui: true).Add<Text>(t => t.text = text);
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        var button = Obj(name, parent, ui: true).Add<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    // An inspector value of a private serialized field.
    static void Field(object target, string name, object value)
    {
        // Only non-public instance fields are searched; a wrong name makes GetField return null,
        // and the SetValue call then throws.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Layer(string name)
    {
        return Obj(name, ui: true);
    }

    static GameObject MainCamera()
    {
        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        // z = -10 places the camera in front of the z = 0 plane where the builders put objects.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.Add<Camera>();
        return camera;
    }

    static void Back()
    {
        var button = Btn("Back", null, null);
        // Each Back button carries its own LevelController, and clicking it loads StartScene.
        var controller = button.gameObject.Add<LevelController>();
        button.onClick.AddListener(() => controller.LoadScene("StartScene"));
    }
}
