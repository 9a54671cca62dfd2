// The host's part: loads the menu, runs frames at 60 a second, reads the player's commands and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public static void Main()
    {
        // Ends the whole process when the game raises Application.quitting, so the read loop below
        // does not keep running after a quit.
        Application.quitting += () => Environment.Exit(0);
        Load("menu");
        Console.Write(Show());
        string line;
        // Console.ReadLine gives null at end of input, which ends this loop.
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
    }

    public static void Load(string scene)
    {
        SceneManager.scenes["menu"] = Scenes.Menu;
        SceneManager.scenes["main"] = Scenes.MainScene;
        // Time scale, held axes and held buttons are reset before each load, so a new scene does
        // not start slowed, paused or with input left over from the last one.
        Time.timeScale = 1;
        Input.axes.Clear();
        Input.buttons.Clear();
        SceneManager.LoadScene(scene);
        Engine.LoadPendingScene();
    }

    public static string Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parses word i with the invariant culture, so "0.5" reads the same on any locale; a
        // missing word throws IndexOutOfRangeException and a non-number throws FormatException,
        // and both become "bad command" below.
        float Number(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            // A blank line splits into no words, so FirstOrDefault gives null and reaches the
            // empty case.
            switch (w.FirstOrDefault())
            {
                case "axis":
                    Input.axes[w[1]] = Number(2);
                    return "";
                case "mouse":
                    Input.mousePosition = new Vector3(Number(1), Number(2));
                    return "";
                case "hold":
                    Input.buttons.Add(w[1]);
                    Input.buttonsDown.Add(w[1]);
                    return "";
                case "release":
                    Input.buttons.Remove(w[1]);
                    return "";
                case "key":
                    // Enum.Parse throws ArgumentException for a name that is not a KeyCode member,
                    // which is reported as a bad command.
                    Input.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
                    return "";
                case "click":
                    return Click(w[1]);
                case "wait":
                    // Seconds become whole 1/60 s frames: "wait 0.5" runs 30 frames, while "wait
                    // 0.005" rounds 0.3 to 0 and only prints the screen.
                    for (int i = Mathf.RoundToInt(Number(1) * 60); i > 0; i--)
                    {
                        Engine.Frame(1 / 60f);
                    }
                    return Show();
                case "gizmos":
                    // ToList takes a copy first, so gizmo handlers that add or remove objects do
                    // not break the enumeration.
                    foreach (GameObject g in Engine.objects.Where(o => o.activeInHierarchy).ToList())
                    {
                        Engine.SendAll(g, "OnDrawGizmos");
                        Engine.SendAll(g, "OnDrawGizmosSelected");
                    }
                    return "";
                case null:
                    return "";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            return "bad command: " + line + "\n";
        }
        return "unknown command: " + line + "\n";
    }

    // Clicks the active UI object of that name, or PARENT/NAME.
    static string Click(string path)
    {
        string[] names = path.Split('/');
        // The last path part must match the name; with PARENT/NAME the first part must also match
        // the direct parent, as in "Canvas/Start"; a root object has no parent and never matches a
        // two-part path.
        GameObject g = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == names[^1]
            && (names.Length == 1 || o.transform.parent?.gameObject.name == names[0]));
        if (g == null)
        {
            return "nothing to click: " + path + "\n";
        }
        g.GetComponent<Button>()?.onClick.Invoke();
        g.GetComponent<IPointerClickHandler>()?.OnPointerClick(new PointerEventData(EventSystem.current));
        return "";
    }

    // The screen: each object that is drawn, and each UI graphic with its rectangle in pixels.
    public static string Show()
    {
        var screen = new StringBuilder($"-- time {Time.time:F2}\n");
        var corners = new Vector3[4];
        foreach (GameObject g in Engine.objects.Where(o => o.activeInHierarchy))
        {
            if (g.GetComponent<Renderer>()?.enabled == true)
            {
                screen.AppendLine($"{g.name} {g.transform.position}");
            }
            Graphic ui = g.GetComponent<Graphic>();
            if (ui != null && ui.enabled)
            {
                ((RectTransform)g.transform).GetWorldCorners(corners);
                string text = ui is Text t ? $"\"{t.text}\" " : "";
                screen.AppendLine($"{g.name} {text}{ui.color} scale {g.transform.localScale.x:F2} at {(Vector2)corners[0]}-{(Vector2)corners[2]}");
            }
        }
        return screen.ToString();
    }
}
