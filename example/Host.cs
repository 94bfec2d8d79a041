using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lean.Touch;
using QuataVik;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the engine does for the game on a device, driven from code: loads the main scene, runs
/// fixed frames and hands in touches, clicks and application events. The command runner and the
/// tests both use it.
/// </summary>
public static class Host
{
    public const float FrameTime = 1f / 30f;

    /// <summary>
    /// The game's static fields as they were before anything ran, so each boot starts as a fresh
    /// launch (singletons, cached registries, the multipliers).
    /// </summary>
    private static readonly List<KeyValuePair<FieldInfo, object>> startStatics = typeof(GameController).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)))
        .ToList();

    /// <summary>
    /// A launch of the app with its save in saveFolder; awayMinutes more of time away since the
    /// last save are shown through the save's own logout instant.
    /// </summary>
    public static void Boot(string saveFolder, double awayMinutes = 0)
    {
        Application.persistentDataPath = saveFolder;
        Engine.Reset();
        foreach (var pair in startStatics)
        {
            pair.Key.SetValue(null, pair.Value);
        }
        if (awayMinutes > 0)
        {
            Away(awayMinutes);
        }
        SceneManager.Register("MainScene", MainScene.Build);
        SceneManager.LoadScene("MainScene");
        Frames(3);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    public static void Wait(double seconds)
    {
        Frames((int)Math.Round(seconds / FrameTime));
    }

    /// <summary>
    /// A finger down on board tile x, y, held for a frame, then up.
    /// </summary>
    public static void Tap(int x, int y)
    {
        Vector2 position = GameController.Instance.board.GetTile(x, y).transform.position;
        LeanTouch.SimulateDown(position);
        LeanTouch.SimulateSet(position);
        Frames(1);
        LeanTouch.SimulateSet(position);
        LeanTouch.SimulateUp(position);
        Frames(1);
    }

    /// <summary>
    /// A pointer click on the button at path: down, up and click, then a frame for the click's
    /// end-of-frame invoke.
    /// </summary>
    public static void Click(string path)
    {
        GameObject target = Find(path);
        ScaleDownButton scaleDown = target.GetComponent<ScaleDownButton>();
        if (scaleDown != null)
        {
            scaleDown.OnPointerDown(null);
            scaleDown.OnPointerUp(null);
            scaleDown.OnPointerClick(null);
        }
        else
        {
            Button button = target.GetComponent<Button>();
            if (button.interactable)
            {
                button.onClick.Invoke();
            }
        }
        Frames(1);
    }

    /// <summary>
    /// A public method that no button calls (such as GameController.ResetData): the named method of a
    /// component on that object, with its one argument converted from text.
    /// </summary>
    public static void Call(string path, string method, string arg = null)
    {
        foreach (Component component in Find(path).GetComponents<Component>())
        {
            MethodInfo info = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (info != null)
            {
                object[] args = arg == null ? new object[0] : new[] { Convert(arg, info.GetParameters()[0].ParameterType) };
                info.Invoke(component, args);
                return;
            }
        }
        throw new ArgumentException("No method " + method + " on " + path);
    }

    private static object Convert(string text, Type type)
    {
        return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Object names joined by '/' from a root object; "Name[2]" is the third of the siblings so
    /// named (clones share a name), a plain name the first.
    /// </summary>
    public static GameObject Find(string path)
    {
        IEnumerable<GameObject> candidates = Engine.RootObjects;
        GameObject found = null;
        foreach (string segment in path.Split('/'))
        {
            int bracket = segment.EndsWith("]") ? segment.LastIndexOf('[') : -1;
            string name = bracket < 0 ? segment : segment.Substring(0, bracket);
            int index = bracket < 0 ? 0 : int.Parse(segment.Substring(bracket + 1, segment.Length - bracket - 2));
            found = candidates.Where(o => o.name == name).Skip(index).FirstOrDefault();
            if (found == null)
            {
                throw new ArgumentException("No object at " + path);
            }
            candidates = Children(found);
        }
        return found;
    }

    private static IEnumerable<GameObject> Children(GameObject parent)
    {
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            yield return parent.transform.GetChild(i).gameObject;
        }
    }

    /// <summary>
    /// The object and all below it with their paths, siblings of one name told apart by "[i]".
    /// </summary>
    private static IEnumerable<KeyValuePair<string, GameObject>> Walk(string path, GameObject o)
    {
        yield return new KeyValuePair<string, GameObject>(path, o);
        List<GameObject> children = Children(o).ToList();
        foreach (GameObject child in children)
        {
            List<GameObject> named = children.Where(c => c.name == child.name).ToList();
            string segment = named.Count > 1 ? child.name + "[" + named.IndexOf(child) + "]" : child.name;
            foreach (var pair in Walk(path + "/" + segment, child))
            {
                yield return pair;
            }
        }
    }

    /// <summary>
    /// The screen: the text of every non-empty label under path (all roots when null) that is
    /// active and not faded out by a canvas group, one line each with its object path.
    /// </summary>
    public static string Show(string path = null)
    {
        IEnumerable<KeyValuePair<string, GameObject>> objects = path == null
            ? Engine.RootObjects.ToList().SelectMany(o => Walk(o.name, o))
            : Walk(path, Find(path));
        var lines = new List<string>();
        foreach (var pair in objects.Where(p => p.Value.activeInHierarchy && !FadedOut(p.Value.transform)))
        {
            string text = pair.Value.GetComponent<TextMeshProUGUI>()?.text ?? pair.Value.GetComponent<TextMeshPro>()?.text ?? pair.Value.GetComponent<Text>()?.text;
            if (!string.IsNullOrEmpty(text))
            {
                lines.Add(pair.Key + ": " + text.Replace("\n", " | "));
            }
        }
        return string.Join(Environment.NewLine, lines);
    }

    private static bool FadedOut(Transform t)
    {
        return t != null && (t.GetComponent<CanvasGroup>()?.alpha == 0 || FadedOut(t.parent));
    }

    /// <summary>
    /// The paths of the active objects under path, to find what to click or call, each with its
    /// width where it has one and its horizontal scale where it is not 1 (how bars are drawn).
    /// </summary>
    public static string Tree(string path)
    {
        return string.Join(Environment.NewLine, Walk(path, Find(path)).Where(p => p.Value.activeInHierarchy).Select(p => p.Key
            + (((RectTransform)p.Value.transform).rect.width > 0 ? " width " + ((RectTransform)p.Value.transform).rect.width : "")
            + (p.Value.transform.localScale.x != 1 ? " scale " + p.Value.transform.localScale.x : "")));
    }

    /// <summary>
    /// The application going to the background (true) or coming back (false), told to every
    /// active behaviour as the engine does.
    /// </summary>
    public static void Pause(bool paused)
    {
        Engine.SendToAll("OnApplicationPause", paused);
    }

    /// <summary>
    /// The app closing: paused first, as a phone does, then told it quits.
    /// </summary>
    public static void Quit()
    {
        Pause(true);
        Engine.SendToAll("OnApplicationQuit");
    }

    /// <summary>
    /// Time away: the saved logout instant and every saved date (the pause instant among them) move
    /// back, so the game's own rules see that much more time since them.
    /// </summary>
    public static void Away(double minutes)
    {
        GameData data = PersistentDataSync.Instance.GameData();
        data.lastLogoutTime = data.lastLogoutTime.AddMinutes(-minutes);
        foreach (string name in data.dates.Keys.ToList())
        {
            data.dates[name] = data.dates[name].AddMinutes(-minutes);
        }
    }
}
