// The player's commands: run N, wait S, swipe left|right|up|down, tap [object], key <KeyCode>, click <object> <method>, ui, quit.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class PlayerHost
{
    readonly TextWriter output;

    public PlayerHost(TextWriter output)
    {
        this.output = output;
    }

    public bool Quit { get { return Engine.QuitRequested; } }

    public void Start(string scene)
    {
        Scenes.Register();
        Scenes.Boot();
        Engine.Run(1);
        Engine.LoadScene(scene);
    }

    public void Execute(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            Run(words);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            output.WriteLine("? " + line + " (" + e.Message + ")");
        }
    }

    void Run(string[] words)
    {
        switch (words[0])
        {
            case "run": Engine.Run(int.Parse(words[1])); break;
            case "wait": Engine.RunSeconds(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "swipe": Swipe(words[1]); break;
            case "tap": if (words.Length > 1) Tap(words[1]); else Tap(); break;
            case "key": Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
            case "click": Click(words[1], words[2]); break;
            case "ui": ShowUI(); break;
            case "quit": Application.Quit(); break;
            default: output.WriteLine("? commands: run N, wait S, swipe left|right|up|down, tap [object], key <KeyCode>, click <object> <method>, ui, quit"); break;
        }
    }

    static Touch Finger(TouchPhase phase, Vector2 position, Vector2 delta)
    {
        return new Touch { fingerId = 0, phase = phase, position = position, deltaPosition = delta, tapCount = 1, deltaTime = Engine.FrameStep };
    }

    // The frames of one gesture, then a frame with no finger so the next gesture starts afresh.
    static void Feed(params FrameInput[] frames)
    {
        foreach (FrameInput f in frames) Input.Queue(f);
        Engine.Run(frames.Length + 1);
    }

    // A finger put down at the centre, moved a fifth of the screen in one direction over two frames, lifted.
    public static void Swipe(string direction)
    {
        Vector2 step;
        switch (direction)
        {
            case "left": step = new Vector2(-Screen.width / 10f, 0f); break;
            case "right": step = new Vector2(Screen.width / 10f, 0f); break;
            case "up": step = new Vector2(0f, Screen.height / 10f); break;
            case "down": step = new Vector2(0f, -Screen.height / 10f); break;
            default: throw new ArgumentException("swipe left|right|up|down");
        }
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Feed(new FrameInput { touches = new[] { Finger(TouchPhase.Began, start, Vector2.zero) }, mouseDown = true, mousePosition = start },
            new FrameInput { touches = new[] { Finger(TouchPhase.Moved, start + step, step) } },
            new FrameInput { touches = new[] { Finger(TouchPhase.Moved, start + step * 2f, step) } },
            new FrameInput { touches = new[] { Finger(TouchPhase.Ended, start + step * 2f, Vector2.zero) }, mouseUp = true, mousePosition = start + step * 2f });
    }

    public static void Tap()
    {
        Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
    }

    static void Tap(Vector2 point)
    {
        Feed(new FrameInput { touches = new[] { Finger(TouchPhase.Began, point, Vector2.zero) }, mouseDown = true, mousePosition = point },
            new FrameInput { touches = new[] { Finger(TouchPhase.Ended, point, Vector2.zero) }, mouseUp = true, mousePosition = point });
    }

    // A tap where the main camera shows the named object's position; of several active objects so named, the nearest
    // one in front of the camera.
    public void Tap(string objectName)
    {
        Camera cam = Camera.main;
        GameObject target = cam == null ? null : UnityEngine.Object.FindObjectsOfType<GameObject>()
            .Where(g => g.name == objectName && cam.WorldToScreenPoint(g.transform.position).z > 0f)
            .OrderBy(g => cam.WorldToScreenPoint(g.transform.position).z).FirstOrDefault();
        if (target == null)
        {
            output.WriteLine("? no active object named " + objectName + " in front of the camera");
            return;
        }
        Tap((Vector2)cam.WorldToScreenPoint(target.transform.position));
    }

    public static void Press(KeyCode key)
    {
        Feed(new FrameInput { keys = new[] { key } });
    }

    // What an NGUI button's OnClick target does: send that method to the named object, then let a frame pass.
    public void Click(string objectName, string method)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            output.WriteLine("? no active object named " + objectName);
            return;
        }
        Engine.NextFrame(() => target.SendMessage(method));
        Engine.Run(1);
    }

    // The shown panels with the texts of their labels and the names of their sprites.
    public void ShowUI()
    {
        foreach (var panel in UnityEngine.Object.FindObjectsOfType<UIWidget>().GroupBy(w => Panel(w.transform)))
        {
            output.WriteLine("[" + panel.Key + "]");
            foreach (UIWidget w in panel)
            {
                if (w is UILabel label && !string.IsNullOrEmpty(label.text)) output.WriteLine("  " + w.name + ": " + label.text);
                else if (w is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName)) output.WriteLine("  " + w.name + " (" + sprite.spriteName + (sprite.fillAmount < 1f ? " " + sprite.fillAmount.ToString("0.##") : "") + ")");
            }
        }
    }

    // A widget's panel: the object just below its root (the UI root), or the root itself.
    static string Panel(Transform t)
    {
        while (t.parent != null && t.parent.parent != null) t = t.parent;
        return t.name;
    }
}
