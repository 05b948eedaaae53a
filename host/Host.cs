/*
 * Boots the game on a fixed 1920x1080 screen with an 80-pixel inset on the left only, a
 * five-product store listing priced in USD and one scene factory per scene name, then loads the
 * loading scene and runs one frame. Command then handles one text line at a time: show prints the
 * visible state, wait advances the engine, hold and release change the held keys, swipe and lift
 * set or clear one moving touch, and any other line of two or more words is a tap that invokes a
 * public method on a named scene object. Boot must run before Command, because the scene registry,
 * Screen values and Host.ai are set there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the phone, the store listing and the scenes, then the player's taps and keys as
/// typed commands. Tests drive it in-process through Boot and Command.
/// </summary>
public static class Host
{
    // Whether the levels give the monster its autopilot.
    public static bool ai;

    /// <summary>
    /// Host.ai is stored here and read by Scenes.Level each time a level is built, so it must be
    /// set before any level loads.
    /// </summary>
    public static void Boot(string dataDir, bool ai)
    {
        Host.ai = ai;
        // A null dataDir leaves Application.persistentDataPath as it was.
        if (dataDir != null)
            Application.persistentDataPath = dataDir;

        Screen.width = 1920;
        Screen.height = 1080;
        Screen.safeArea = new Rect(80, 0, 1840, 1080);

        Store.listing = new Dictionary<string, ProductMetadata>
        {
            { "starterpack", new ProductMetadata(1.99m, "USD") },
            { "gold500", new ProductMetadata(0.99m, "USD") },
            { "gold2000", new ProductMetadata(2.99m, "USD") },
            { "gold5000", new ProductMetadata(5.99m, "USD") },
            { "noads", new ProductMetadata(1.99m, "USD") },
        };

        Engine.RegisterScene("LoadingScene", Scenes.Loading);
        Engine.RegisterScene("MenuMap", Scenes.Map);
        for (int i = 0; i < Scenes.levelNames.Length; i++)
        {
            // index copies i on each pass so each lambda builds its own level; a lambda capturing
            // the for-loop variable itself would see its final value, 3, and every level scene
            // would call Level(3).
            int index = i;
            Engine.RegisterScene(Scenes.levelNames[i], () => Scenes.Level(index));
        }

        SceneManager.LoadScene("LoadingScene");
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // At most three words are split off, so the third keeps any inner spaces: "Label SetText
        // hello world" gives object Label, method SetText and argument "hello world". Blank lines
        // and lines starting with # do nothing.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;

        // arg is null on a one-word line; wait, hold, release and swipe then pass null to a
        // parser, which throws ArgumentNullException, an ArgumentException, so the line is
        // reported as a bad command.
        string arg = words.Length > 1 ? words[1] : null;
        try
        {
            switch (words[0])
            {
                case "show":
                    Show();
                    break;
                case "wait":
                    // Parsed in the invariant culture, so "0.5" is a half whatever the machine's
                    // locale.
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "hold":
                    // Key names match case-insensitively, so "hold space" and "hold Space" both
                    // give KeyCode.Space; an unknown name throws ArgumentException.
                    Input.keys.Add(Enum.Parse<KeyCode>(arg, true));
                    break;
                case "release":
                    Input.keys.Remove(Enum.Parse<KeyCode>(arg, true));
                    break;
                case "swipe":
                    // A swipe is one Moved touch with the argument as horizontal delta and 0
                    // vertical; Input.touches keeps it until another swipe or a lift replaces the
                    // array.
                    Touch touch = new Touch();
                    touch.phase = TouchPhase.Moved;
                    touch.deltaPosition = new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), 0);
                    Input.touches = new[] { touch };
                    break;
                case "lift":
                    Input.touches = new Touch[0];
                    break;
                default:
                    // A lone unknown word is only reported; with two or more words the first is an
                    // object name and the second a method.
                    if (arg == null)
                        Console.WriteLine("Unknown command: " + line);
                    else
                    {
                        Tap(words[0], arg, words.Length > 2 ? words[2] : null);
                        // A player's taps land in frames of their own.
                        Engine.Frame();
                    }
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException)
        {
            // Only FormatException and ArgumentException end here; any other exception propagates
            // to the caller.
            Console.WriteLine("Bad command: " + line);
        }
    }

    /// <summary>
    /// A tap on a button wired to that handler: the method is called on each component of the
    /// object that has it, as Unity's wired button does.
    /// </summary>
    static void Tap(string objectName, string method, string arg)
    {
        // The first object with that exact name in Engine.SceneObjects order is taken, so a
        // duplicate name only ever reaches the earliest one; unlike Show, no activity filter is
        // applied.
        GameObject target = Engine.SceneObjects().FirstOrDefault(go => go.name == objectName);
        if (target == null)
        {
            Console.WriteLine("No object named " + objectName);
            return;
        }

        bool found = false;
        // Every component with a fitting handler is invoked, not only the first, so two scripts on
        // one object sharing a method name both run.
        foreach (Component component in target.GetComponents<Component>())
        {
            object[] args;
            MethodInfo handler = Handler(component.GetType(), method, arg, out args);
            if (handler == null)
                continue;

            found = true;
            try
            {
                // A non-void result is printed, e.g. a bool handler returning true prints "Name
                // Method: True".
                object result = handler.Invoke(component, args);
                if (handler.ReturnType != typeof(void))
                    Console.WriteLine(objectName + " " + method + ": " + result);
            }
            catch (TargetInvocationException e)
            {
                // An exception inside the handler arrives wrapped by reflection; its inner
                // exception is logged, the tap still counts as found and the loop goes on to the
                // remaining components.
                Debug.LogError(e.InnerException);
            }
        }

        // Reached only when no component had a public instance method of that name with a fitting
        // parameter count and argument type.
        if (!found)
            Console.WriteLine(objectName + " has no method " + method + (arg == null ? "()" : "(" + arg + ")"));
    }

    // A public method of that name taking the argument (an int, if it parses, or the text), or
    // taking nothing when no argument is given.
    static MethodInfo Handler(Type type, string name, string arg, out object[] args)
    {
        // args stays null for a parameterless match, which Invoke accepts.
        args = null;
        // Overloads are tried in the order reflection lists them and the first that fits wins;
        // with an argument only one-parameter methods are considered, so methods with more
        // parameters, even optional ones, never match.
        foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            if (method.Name != name)
                continue;

            ParameterInfo[] parameters = method.GetParameters();
            if (arg == null && parameters.Length == 0)
                return method;

            if (arg != null && parameters.Length == 1)
            {
                try
                {
                    // "1" becomes int 1 for an int parameter or stays text for a string one; "abc"
                    // for an int throws FormatException and "300" for a byte throws
                    // OverflowException, and either way the next overload is tried.
                    args = new[] { Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
                    return method;
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                }
            }
        }
        // null when nothing fits; Tap then reports the missing method.
        return null;
    }

    /// <summary>
    /// The scene's name, each open window, and a line for each active object that shows something
    /// the scripts change: its text and colour, the monster's place and glow, an animation state, a
    /// scroll position, the safe area, the light and the fog.
    /// </summary>
    public static void Show()
    {
        Console.WriteLine("Scene: " + Engine.sceneName);
        // Only objects active in their hierarchy are listed, so hidden windows print nothing.
        foreach (GameObject go in Engine.SceneObjects().Where(go => go.activeInHierarchy))
        {
            // GetComponent finds subclasses too, so UIWindowPlay and the other window types print
            // a window line, ahead of the object's detail line.
            if (go.GetComponent<UIBaseWindow>() != null)
                Console.WriteLine("Window: " + go.name);

            List<string> shown = new List<string>();
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                shown.Add(text.text);
                // White text colour is omitted; any other colour is appended as (r, g, b).
                if (!text.color.Equals(Color.white))
                    shown.Add(Rgb(text.color));
            }

            bool monster = go.CompareTag("Godzilla");
            if (monster)
            {
                Vector3 p = go.transform.position;
                shown.Add(Three(p.x, p.y, p.z));
            }

            Animator animator = go.GetComponent<Animator>();
            // An Animator with no state adds nothing.
            if (animator != null && animator.state != null)
                shown.Add(animator.state);

            if (monster)
            {
                // The monster needs a SkinnedMeshRenderer on itself or a child, as Scenes.Level
                // gives it on Body.
                Color glow = go.GetComponentInChildren<SkinnedMeshRenderer>().material.GetColor("_EmissionColor");
                // Glow prints only when r+g+b is above zero: (1, 0.3, 0.1) sums to 1.4 and prints
                // as glow (1.00, 0.30, 0.10), while black prints nothing.
                if (glow.r + glow.g + glow.b > 0f)
                    shown.Add("glow " + Rgb(glow));
            }

            ScrollRect scroll = go.GetComponent<ScrollRect>();
            if (scroll != null)
                shown.Add(scroll.horizontalNormalizedPosition.ToString("0.00", CultureInfo.InvariantCulture));

            if (go.GetComponent<SetCanvasBounds>() != null)
            {
                // The cast needs the transform to be a RectTransform, as Scenes.Map creates
                // SafeArea with one.
                RectTransform panel = (RectTransform)go.transform;
                shown.Add(string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})-({2:0.00}, {3:0.00})",
                    panel.anchorMin.x, panel.anchorMin.y, panel.anchorMax.x, panel.anchorMax.y));
            }

            Light light = go.GetComponent<Light>();
            if (light != null)
                shown.Add(string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1}, fog {2}",
                    light.intensity, Rgb(light.color), Rgb(RenderSettings.fogColor)));

            // An object with nothing to show prints no line, though its window line may already be
            // out.
            if (shown.Count > 0)
                Console.WriteLine(go.name + ": " + string.Join(" ", shown));
        }
    }

    static string Rgb(Color c) => Three(c.r, c.g, c.b);

    static string Three(float a, float b, float c)
    {
        // Two decimals in the invariant culture, so 1 prints as 1.00 and 0.3 as 0.30.
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", a, b, c);
    }
}
