using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine and GameDirector keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the example does: its scenes, its frames and its input.
/// </summary>
static class Play
{
    static Play()
    {
        Scenes.Register();
    }

    /// <summary>
    /// Loads a scene afresh, with no input held and the clock running, and runs its first frame.
    /// </summary>
    public static void Load(string scene)
    {
        foreach (string name in Program.Buttons)
        {
            Engine.Release(name);
        }
        foreach (string name in Program.Axes)
        {
            Engine.Axis(name, 0f);
        }
        Time.timeScale = 1f;
        SceneManager.LoadScene(scene);
        Engine.Run(2 * Engine.FrameSeconds);
    }

    /// <summary>
    /// A new single-player run started from the title.
    /// </summary>
    public static void NewRun()
    {
        Load("TitleScene");
        Click("TitleDirector", "NextScene");
        Engine.Step();
    }

    public static void Click(string objectName, string method)
    {
        Assert.Equal("", Program.Do(new[] { "click", objectName, method }));
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public static float Fill(string name)
    {
        return GameObject.Find(name).GetComponent<Image>().fillAmount;
    }

    public static string Sound()
    {
        return GameDirector.instance.GetComponent<AudioSource>().clip.name;
    }

    public static GameObject[] Tagged(string tag)
    {
        return Engine.Live.Where(go => go.tag == tag && go.activeSelf).ToArray();
    }

    public static T Script<T>(string objectName) where T : class
    {
        return GameObject.Find(objectName).GetComponent<T>();
    }

    /// <summary>
    /// A copy of a prefab put at a place, as the spawners do.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, float x, float y)
    {
        GameObject copy = Object.Instantiate(prefab);
        copy.transform.position = new Vector3(x, y, 0f);
        return copy;
    }

    /// <summary>
    /// Runs frames until objects with the tag appear, for at most a second, and counts them.
    /// </summary>
    public static int NextVolley(string tag)
    {
        var before = Tagged(tag).ToHashSet();
        for (int frame = 0; frame < 50; frame++)
        {
            Engine.Step();
            int added = Tagged(tag).Count(go => !before.Contains(go));
            if (added > 0)
            {
                return added;
            }
        }
        return 0;
    }
}
