// Stand-in only: the text device a user plays through (see the README). It stands in for a phone's touch screen
// and display: commands come one a line, each is echoed with the game time, and `look` prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Device
{
    private const string Usage = "commands: wait S | tap X Y | hold X Y | drag X Y | release | press NAME | key NAME | look";

    private static Vector2 pointer;

    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:F2}s] > {1}", Time.realtimeSinceStartup, line.Trim()));
            if (!Execute(line))
                output.WriteLine(Usage);
        }
    }

    /// <summary>Carries out one command; false when the line is not one.</summary>
    public static bool Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
        bool point = numbers.Length == 2 && !numbers.Any(float.IsNaN);
        switch (words.FirstOrDefault())
        {
            case "wait" when numbers.Length == 1 && numbers[0] >= 0:
                Engine.Run(numbers[0]);
                return true;
            case "tap" when point:
                Tap(numbers[0], numbers[1]);
                return true;
            case "hold" when point:
            case "drag" when point:
                Pointer(new Vector2(numbers[0], numbers[1]), true);
                return true;
            case "release" when words.Length == 1:
                Pointer(pointer, false);
                return true;
            case "press" when words.Length == 2:
                Press(words[1]);
                return true;
            case "key" when words.Length == 2 && Enum.TryParse<KeyCode>(words[1], out var key):
                Input.PressKey(key);
                Engine.Frame();
                return true;
            case "look" when words.Length == 1:
                Console.Write(Look());
                return true;
        }
        return false;
    }

    public static void Tap(float x, float y)
    {
        Pointer(new Vector2(x, y), true);
        Pointer(pointer, false);
    }

    /// <summary>Moves the pointer, pressed or not, and runs a frame.</summary>
    public static void Pointer(Vector2 position, bool pressed)
    {
        pointer = position;
        Input.SetPointer(position, pressed);
        Engine.Frame();
    }

    /// <summary>Taps a button as the EventSystem does: pointer down and up on its object, then its click; then a frame.</summary>
    public static bool Press(string name)
    {
        var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled && b.interactable);
        if (button == null)
        {
            Debug.LogError("No active, interactable button named " + name);
            return false;
        }
        var eventData = new PointerEventData { position = button.transform.position };
        foreach (var handler in button.GetComponents<IPointerDownHandler>())
            handler.OnPointerDown(eventData);
        foreach (var handler in button.GetComponents<IPointerUpHandler>())
            handler.OnPointerUp(eventData);
        button.onClick.Invoke();
        Engine.Frame();
        return true;
    }

    /// <summary>The active texts, the active interactable buttons, and the world objects on screen.</summary>
    public static string Look()
    {
        var screen = new StringWriter();
        foreach (var text in Object.FindObjectsOfType<Text>())
            screen.WriteLine("text " + text.name + ": " + text.text.Replace("\n", " "));
        screen.WriteLine("buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable).Select(b => b.name)));
        var camera = Camera.main;
        var world = Object.FindObjectsOfType<Transform>().Where(t => !(t is RectTransform) && (t.GetComponent<SpriteRenderer>() != null || t.GetComponent<Collider2D>() != null));
        foreach (var transform in world)
        {
            var position = camera == null ? transform.position : camera.WorldToScreenPoint(transform.position);
            var sprite = transform.GetComponent<SpriteRenderer>()?.sprite;
            if (position.x >= 0 && position.x <= Screen.width && position.y >= 0 && position.y <= Screen.height)
                screen.WriteLine(string.Format(CultureInfo.InvariantCulture, "world {0}{1} at ({2:F0}, {3:F0})", transform.name, sprite == null ? "" : " [" + sprite.name + "]", position.x, position.y));
        }
        return screen.ToString();
    }
}
