// Plays the game on the stand-in: loads the scenes as Unity would and turns typed commands, one a
// line, into the input actions bound to the scripts' handlers as the inspector would bind them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public const string Help = "commands: wait S | move X | jump | release | grab | ungrab | pause | debug | skip | select | up | down | click NAME | volume V | key F12";

    static Action<InputAction.CallbackContext> Handler<T>(Func<T, Action<InputAction.CallbackContext>> bind) where T : Object
    {
        T found = Object.FindObjectOfType<T>();
        return found ? bind(found) : null;
    }

    /// <summary>Each action's handler in the loaded scene, as the inspector binds it.</summary>
    static readonly Dictionary<string, Func<Action<InputAction.CallbackContext>>> actions = new Dictionary<string, Func<Action<InputAction.CallbackContext>>>
    {
        ["Movement"] = () => Handler<Launcher>(l => l.OnMovement),
        ["jump"] = () => Handler<Launcher>(l => l.OnJump),
        ["grab"] = () => Handler<Launcher>(l => l.OnGrab),
        ["ungrab"] = () => Handler<Launcher>(l => l.OnUngrab),
        ["pause"] = () => Handler<UIManager>(u => u.OnPause),
        ["debug"] = () => Handler<UIManager>(u => u.OnDebug),
        ["Control"] = () => Handler<ButtonSelector>(b => b.OnControl),
        ["select"] = () => Handler<ButtonSelector>(b => b.OnSelect),
        ["skip"] = () => Handler<StoryDialogueManager>(s => s.OnSkip),
    };

    public static void Send(string action, InputActionPhase phase, object value) =>
        actions[action]()?.Invoke(new InputAction.CallbackContext(phase, value));

    /// <summary>Presses an action for a frame and lets it go.</summary>
    static void Press(string action, object value, object released)
    {
        Send(action, InputActionPhase.Started, value);
        Engine.Frame();
        Send(action, InputActionPhase.Canceled, released);
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Carries out one typed command; false for one it does not know.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : null;
        switch (words.FirstOrDefault())
        {
            case null:
                return true;
            case "wait" when argument != null:
                Engine.Run(Number(argument));
                return true;
            case "move" when argument != null:
                float x = Number(argument);
                Send("Movement", x == 0 ? InputActionPhase.Canceled : InputActionPhase.Performed, new Vector2(x, 0));
                break;
            case "jump":
                Send("jump", InputActionPhase.Started, 1f);
                break;
            case "release":
                Send("jump", InputActionPhase.Canceled, 0f);
                break;
            case "grab":
            case "ungrab":
            case "pause":
            case "debug":
            case "skip":
            case "select":
                Press(words[0], 1f, 0f);
                break;
            case "up":
            case "down":
                Press("Control", new Vector2(0, words[0] == "up" ? 1 : -1), new Vector2(0, 0));
                break;
            case "click" when argument != null:
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == argument);
                if (button && button.interactable)
                    button.onClick.Invoke();
                break;
            case "volume" when argument != null:
                Object.FindObjectOfType<Slider>().value = Number(argument);
                break;
            case "key" when Enum.TryParse(argument, out KeyCode key):
                Input.PressKey(key);
                break;
            default:
                return false;
        }
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// The loaded scene; in Game, the player's position, velocity, jumps and falls; the texts shown
    /// and the sprites shown.
    /// </summary>
    public static string Status()
    {
        string status = "[" + SceneManager.loadedScene + "]";
        Launcher player = Object.FindObjectOfType<Launcher>();
        GameStatus game = Object.FindObjectOfType<GameStatus>();
        if (player && game)
            status += " player " + (Vector2)player.transform.position + " velocity " + player.GetComponent<Rigidbody2D>().velocity
                + " jumps " + game.jumps + " falls " + game.falls;
        foreach (TMPro.TextMeshProUGUI text in Object.FindObjectsOfType<TMPro.TextMeshProUGUI>().Where(t => t.text != ""))
            status += " \"" + text.text + "\"";
        foreach (SpriteRenderer shown in Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.enabled && r.sprite))
            status += " showing " + shown.sprite.name;
        return status;
    }

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Story");
        Engine.Frame();
        Console.WriteLine(Help);
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            if (!Command(line))
                Console.WriteLine(Help);
            Console.WriteLine(Status());
        }
    }
}
