// The start: does Unity's part for the game's scripts and no more. It registers the builders of
// the two scenes, loads "menu", then reads commands from standard input, one a line, until quit,
// and passes them on as the device would: touches, keys, button presses and frames.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    /// <summary>
    /// Registers the scenes and loads "menu": one frame loads it, the next starts its scripts.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("menu");
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// One command: wait S, touch X, release, key escape, click NAME, toggle NAME, background,
    /// foreground or show.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        float number;
        bool isNumber = float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        switch (words.Length == 0 ? string.Empty : words[0])
        {
            case "":
                break;
            case "wait" when isNumber:
                for (int frame = 0; frame < Math.Round(number * 60) && !Application.isQuitting; frame++)
                {
                    PlayerLoop.RunFrame();
                }
                break;
            case "touch" when isNumber:
                Input.SetTouch(new Vector2(number, 300f));
                break;
            case "release":
                Input.SetTouch(null);
                break;
            case "key" when argument == "escape":
                Input.PressKey(KeyCode.Escape);
                PlayerLoop.RunFrame();
                break;
            case "click" when Find<Button>(argument) is Button button:
                button.onClick.Invoke();
                break;
            case "toggle" when Find<Toggle>(argument) is Toggle toggle:
                toggle.isOn = !toggle.isOn;
                break;
            case "background":
                PlayerLoop.ApplicationPause(true);
                break;
            case "foreground":
                PlayerLoop.ApplicationPause(false);
                break;
            case "show":
                foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
                {
                    if (root.parent == null)
                    {
                        Show(root, string.Empty);
                    }
                }
                break;
            default:
                Console.WriteLine("unknown command or name: " + line.Trim());
                break;
        }
    }

    private static T Find<T>(string name) where T : Component
    {
        GameObject found = GameObject.Find(name);
        return found == null ? null : found.GetComponent<T>();
    }

    /// <summary>
    /// A line for an active object, with what it shows, then its children indented.
    /// </summary>
    private static void Show(Transform shown, string indent)
    {
        if (!shown.gameObject.activeSelf)
        {
            return;
        }
        string line = indent + shown.gameObject.name;
        Text text = shown.GetComponent<Text>();
        Image image = shown.GetComponent<Image>();
        SpriteRenderer sprite = shown.GetComponent<SpriteRenderer>();
        Slider slider = shown.GetComponent<Slider>();
        Toggle toggle = shown.GetComponent<Toggle>();
        Rigidbody2D body = shown.GetComponent<Rigidbody2D>();
        if (text != null)
        {
            line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        }
        if (image != null && image.sprite != null && image.color != Color.clear)
        {
            line += " <" + image.sprite.name + ">";
        }
        if (sprite != null && sprite.sprite != null && sprite.color != Color.clear)
        {
            line += " <" + sprite.sprite.name + ">";
        }
        if (slider != null)
        {
            line += " " + slider.value.ToString("0.0", CultureInfo.InvariantCulture);
        }
        if (toggle != null)
        {
            line += toggle.isOn ? " [on]" : " [off]";
        }
        if (body != null)
        {
            line += string.Format(CultureInfo.InvariantCulture, " at ({0:0.00}, {1:0.00})", shown.position.x, shown.position.y);
        }
        Console.WriteLine(line);
        for (int i = 0; i < shown.childCount; i++)
        {
            Show(shown.GetChild(i), indent + "  ");
        }
    }
}
