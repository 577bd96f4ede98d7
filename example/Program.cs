using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: does Unity's part. It builds the scene, runs the player loop at 60 frames a second of
/// game time and reads one command a line from standard input (see README).
/// </summary>
public static class Program
{
    const float Frame = 1 / 60f;

    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // WIDTHxHEIGHT sets the screen size, e.g. 720x1560 for a tall screen.
        foreach (string arg in args)
        {
            string[] size = arg.Split('x');
            if (size.Length == 2)
            {
                UnityEngine.Screen.width = int.Parse(size[0]);
                UnityEngine.Screen.height = int.Parse(size[1]);
            }
        }
        Start(Array.IndexOf(args, "demo") >= 0);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
                Console.Write(Command(line));
            }
        }
    }

    /// <summary>
    /// Builds the game's scene, or the SDK demo scene, and runs its first frame.
    /// </summary>
    public static void Start(bool demo)
    {
        if (demo)
        {
            Scene.BuildDemo();
        }
        else
        {
            Scene.Build();
        }
        Run(1);
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Engine.Step(Frame);
        }
    }

    /// <summary>
    /// Runs one command and returns what it prints.
    /// </summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "tap":
                return Tap(string.Join(" ", words, 1, words.Length - 1));
            case "type":
                InputField field = Find(words[1]).GetComponent<InputField>();
                field.text = string.Join(" ", words, 2, words.Length - 2);
                Handle(() => field.onEndEdit.Invoke(field.text));
                Run(1);
                return string.Empty;
            case "swipe":
                Swipe(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0), new Vector3(float.Parse(words[3]), float.Parse(words[4]), 0));
                return string.Empty;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Run(1);
                return string.Empty;
            case "wait":
                Run((int)Math.Round(float.Parse(words[1]) / Frame));
                return string.Empty;
            case "screen":
                return Dump();
            case "quit":
                Application.Quit();
                return string.Empty;
        }
        return "unknown command: " + line + "\n";
    }

    /// <summary>
    /// Finds by path under the canvas; NAME#I names the child at sibling index I, as the screen
    /// dump writes children that share a name (the tiles made from a prefab).
    /// </summary>
    static Transform Find(string path)
    {
        Transform t = Scene.Canvas;
        foreach (string name in path.Split('/'))
        {
            int hash = name.LastIndexOf('#');
            t = hash < 0 ? t.Find(name) : t.GetChild(int.Parse(name.Substring(hash + 1)));
            if (t == null)
            {
                return null;
            }
        }
        return t;
    }

    static string Name(Transform t)
    {
        Transform parent = t.parent;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i) != t && parent.GetChild(i).name == t.name)
            {
                return t.name + "#" + t.GetSiblingIndex();
            }
        }
        return t.name;
    }

    /// <summary>
    /// Taps a shown, enabled button or toggle by its path under the canvas, or else a GUILayout
    /// button by its label.
    /// </summary>
    static string Tap(string path)
    {
        Transform t = Find(path);
        if (t == null)
        {
            GUILayout.Tap(path);
            Run(1);
            return string.Empty;
        }
        Button button = t.GetComponent<Button>();
        Toggle toggle = t.GetComponent<Toggle>();
        if (!t.gameObject.activeInHierarchy || (button != null && !button.enabled) || (button == null && toggle == null))
        {
            return "can't tap " + path + "\n";
        }
        Handle(() =>
        {
            if (button != null)
            {
                button.onClick.Invoke();
            }
            else
            {
                toggle.isOn = true;
            }
        });
        Run(1);
        return string.Empty;
    }

    /// <summary>
    /// Runs a UI handler; as Unity's event system does, an exception it throws is logged and the
    /// game carries on.
    /// </summary>
    static void Handle(Action handler)
    {
        try
        {
            handler();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Press, drag over a sixth of a second, release.
    /// </summary>
    static void Swipe(Vector3 from, Vector3 to)
    {
        Input.SetMouse(from, true);
        Run(1);
        for (int i = 1; i <= 10; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, i / 10f), true);
            Run(1);
        }
        Input.SetMouse(to, false);
        Run(1);
    }

    /// <summary>
    /// What a player would see: the open screens and overlays with their texts, buttons, toggles,
    /// input fields and marks, the time bar's fill, the ball and the basket shown.
    /// </summary>
    public static string Dump()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < Scene.Canvas.childCount; i++)
        {
            Transform t = Scene.Canvas.GetChild(i);
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            // A screen faded out behind an overlay is not seen.
            if (t.gameObject.activeSelf && (group == null || group.alpha > 0))
            {
                sb.Append(t.GetComponent<SceneCtrl>() != null ? "[" + t.name + "]\n" : "[overlay " + t.name + "]\n");
                Walk(t, t.name, sb);
            }
        }
        foreach (string label in GUILayout.Drawn)
        {
            sb.Append("  [" + label + "]\n");
        }
        return sb.ToString();
    }

    static void Walk(Transform t, string path, StringBuilder sb)
    {
        CanvasGroup group = t.GetComponent<CanvasGroup>();
        string dim = group != null && group.alpha < 1 && t.GetComponent<SceneCtrl>() == null ? " (dim)" : string.Empty;
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        InputField field = t.GetComponent<InputField>();
        Toggle toggle = t.GetComponent<Toggle>();
        if (t.GetComponent<Button>() != null)
        {
            sb.Append("  [" + path + "]" + dim + "\n");
        }
        else if (toggle != null)
        {
            sb.Append("  (" + (toggle.isOn ? "x" : " ") + ") " + path + "\n");
        }
        else if (field != null)
        {
            sb.Append("  " + path + " = \"" + field.text + "\"\n");
        }
        else if (text != null && !string.IsNullOrEmpty(text.text) && text.color.a >= 1 / 255f)
        {
            sb.Append("  " + path + ": " + text.text.Replace("\n", " / ") + "\n");
        }
        else if (t.GetComponent<BallCtrl>() != null)
        {
            sb.Append(string.Format(CultureInfo.InvariantCulture, "  * {0} at ({1:0.0}, {2:0.0})\n", path, t.position.x, t.position.y));
        }
        else if (t.GetComponent<Backboard>() != null || (image != null && text == null && image.color.a >= 1 / 255f))
        {
            sb.Append("  * " + path + (image != null && image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty) + "\n");
        }
        Vector2 size = Scene.Canvas.GetComponent<RectTransform>().sizeDelta;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            // What was moved off the screen is not seen.
            if (child.gameObject.activeSelf && Mathf.Abs(child.position.x) < size.x / 2 && Mathf.Abs(child.position.y) < size.y / 2)
            {
                Walk(child, path + "/" + Name(child), sb);
            }
        }
    }
}
