// The host example: registers the scenes, loads TitleScene and plays the game from typed commands, one a
// line, until the input ends. See README.md for the commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The buttons, keys and axes that the scripts read, as the host's input settings name them.
    /// </summary>
    public static readonly string[] Buttons = { "start", "1P_Action", "1P_Small", "1P_Escape", "2P_Action", "2P_Small", "2P_Escape", "Escape", "Return", "F", "A", "C", "mouse0" };
    public static readonly string[] Axes = { "1P_X", "1P_Y", "2P_X", "2P_Y" };

    public static int Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("TitleScene");
        Engine.Run(2 * Engine.FrameSeconds);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Console.Write(Do(words));
            }
        }
        return 0;
    }

    /// <summary>
    /// Carries out one command and returns what it prints; press and click run their frame.
    /// </summary>
    public static string Do(string[] words)
    {
        float number;
        switch (words[0])
        {
            case "wait":
                if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return "usage: wait SECONDS\n";
                }
                int frames = (int)Math.Round(number / Engine.FrameSeconds);
                Engine.Run((frames - 1) * Engine.FrameSeconds);
                if (frames > 0)
                {
                    Frame();
                }
                return "";
            case "press":
            case "hold":
            case "release":
                if (words.Length != 2 || !Buttons.Contains(words[1]))
                {
                    return "unknown button: " + string.Join(" ", words.Skip(1)) + " (one of " + string.Join(", ", Buttons) + ")\n";
                }
                if (words[0] == "press")
                {
                    Engine.Press(words[1]);
                    Frame();
                }
                else if (words[0] == "hold")
                {
                    Engine.Hold(words[1]);
                }
                else
                {
                    Engine.Release(words[1]);
                }
                return "";
            case "axis":
                if (words.Length != 3 || !Axes.Contains(words[1]) || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return "usage: axis NAME VALUE, NAME one of " + string.Join(", ", Axes) + "\n";
                }
                Engine.Axis(words[1], number);
                return "";
            case "click":
                return words.Length == 3 ? Click(words[1], words[2]) : "usage: click OBJECT METHOD\n";
            case "show":
                return Show();
            default:
                return "unknown command: " + words[0] + " (wait, press, hold, release, axis, click, show)\n";
        }
    }

    /// <summary>
    /// What a UI button does: calls the public method of the script on the named object.
    /// </summary>
    static string Click(string objectName, string methodName)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            return "no object named " + objectName + "\n";
        }
        MonoBehaviour script = target.GetComponent<MonoBehaviour>();
        MethodInfo method = script == null ? null : script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
        if (method == null)
        {
            return objectName + " has no button " + methodName + "\n";
        }
        try
        {
            method.Invoke(script, null);
        }
        catch (TargetInvocationException e)
        {
            return objectName + "." + methodName + " failed: " + e.InnerException.Message + "\n";
        }
        Frame();
        return "";
    }

    /// <summary>
    /// Runs a frame, and when that frame loads a scene, the new scene's first frame too.
    /// </summary>
    static void Frame()
    {
        string scene = Engine.SceneName;
        Engine.Step();
        if (Engine.SceneName != scene)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// The scene, the clip the GameDirector plays and the window, then each active text, each active, enabled
    /// image's sprite and fill, and each drawn object that the main camera sees.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        AudioClip clip = GameDirector.instance.GetComponent<AudioSource>().clip;
        screen.Append("scene: " + Engine.SceneName + "\n");
        screen.Append("sound: " + (clip == null ? "" : clip.name) + "\n");
        screen.Append("screen: " + Screen.width + "×" + Screen.height + (Screen.fullScreen ? ", full screen" : "") + "\n");
        foreach (GameObject go in Engine.Live.Where(go => go.activeSelf))
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            if (text != null)
            {
                screen.Append(go.name + ": " + text.text.Replace("\n", "\\n") + "\n");
            }
            if (image != null && image.enabled)
            {
                screen.Append(go.name + ": " + (image.sprite == null ? "" : image.sprite.name + " ") + Two(image.fillAmount) + "\n");
            }
        }
        Camera camera = Camera.main;
        if (camera == null)
        {
            return screen.ToString();
        }
        Rect view = camera.rect;
        Vector3 low = camera.ScreenToWorldPoint(new Vector3(view.x * Screen.width, view.y * Screen.height, 0f));
        Vector3 high = camera.ScreenToWorldPoint(new Vector3((view.x + view.width) * Screen.width, (view.y + view.height) * Screen.height, 0f));
        foreach (GameObject go in Engine.Live.Where(go => go.activeSelf))
        {
            SpriteRenderer drawn = go.GetComponent<SpriteRenderer>();
            Vector3 at = go.transform.position;
            if (drawn == null || at.x < low.x || at.x > high.x || at.y < low.y || at.y > high.y)
            {
                continue;
            }
            screen.Append(go.name + ": at " + Two(at.x) + ", " + Two(at.y));
            screen.Append((drawn.sprite == null ? "" : ", " + drawn.sprite.name) + (go.transform.localScale.x == 1f ? "" : ", size " + Two(go.transform.localScale.x)));
            screen.Append((drawn.color.a < 1f ? ", half-transparent" : "") + "\n");
        }
        return screen.ToString();
    }

    static string Two(float value)
    {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
