// The start: does the engine's part. It registers the scenes, loads the menu, then reads typed
// commands, one a line, and after each prints the screen as text, the stand-in for what the
// player would see. Commands: a button's name clicks it; "wait S" runs S seconds of frames;
// "move H V" holds the turn and walk axes (-1 to 1). The end of input ends it.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main ()
    {
        Run (Console.In, Console.Out);
    }

    public static void Run (TextReader input, TextWriter output)
    {
        Start ();
        output.Write (Screen ());
        for (string line = input.ReadLine (); line != null; line = input.ReadLine ())
            output.Write (Command (line) + Screen ());
    }

    /// <summary>Registers the scenes, loads the menu and runs its first frame.</summary>
    public static void Start ()
    {
        Scenes.Register ();
        Application.LoadLevel ("Menu");
        FrameLoop.Step ();
    }

    /// <summary>Carries out one command; what it says back is empty unless the command fails.</summary>
    public static string Command (string line)
    {
        string[] words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float a = 0, b = 0;
        if (words.Length == 0) return "";
        if (words[0] == "wait" && words.Length == 2 && Number (words[1], out a)) {
            FrameLoop.Run (a);
            return "";
        }
        if (words[0] == "move" && words.Length == 3 && Number (words[1], out a) && Number (words[2], out b)) {
            Input.SetAxis ("Horizontal", a);
            Input.SetAxis ("Vertical", b);
        }
        else if (words.Length != 1 || !Click (words[0])) {
            return "no such command or enabled button: " + line + "\n";
        }
        FrameLoop.Step ();
        return "";
    }

    static bool Number (string text, out float value)
    {
        return float.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>Clicks the active, enabled button of that name, with UIButton.current set.</summary>
    public static bool Click (string name)
    {
        foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton> ())
            if (button.name == name && button.isEnabled && button.onClick != null) {
                UIButton.current = button;
                button.onClick ();
                UIButton.current = null;
                return true;
            }
        return false;
    }

    /// <summary>The loaded scene, its active labels, sprites and buttons, the camera from the player, the rain, and the animals seen from the player.</summary>
    public static string Screen ()
    {
        StringBuilder screen = new StringBuilder ("== " + Application.loadedLevelName + "\n");
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel> ())
            screen.AppendLine (label.name + ": " + label.text.Replace ("\n", " | "));
        foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite> ())
            screen.AppendLine (sprite.name + ": sprite " + sprite.spriteName);
        foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton> ())
            screen.AppendLine ("[" + button.name + "]" + (button.isEnabled ? "" : " locked"));
        KTPlayer[] player = UnityEngine.Object.FindObjectsOfType<KTPlayer> ();
        if (player.Length > 0 && Camera.main != null) {
            Vector3 c = player[0].transform.InverseTransformPoint (Camera.main.transform.position);
            screen.AppendLine (string.Format (CultureInfo.InvariantCulture, "{0}: {1:0.0} m behind, {2:0.0} m up", Camera.main.name, -c.z, c.y));
        }
        foreach (EffectsHandler effects in UnityEngine.Object.FindObjectsOfType<EffectsHandler> ())
            foreach (GameObject rain in effects.rainEffects)
                if (rain.activeInHierarchy) screen.AppendLine (rain.name + ": falling");
        foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy> ()) {
            if (player.Length == 0) break;
            Vector3 p = player[0].transform.InverseTransformPoint (enemy.transform.position);
            screen.AppendLine (string.Format (CultureInfo.InvariantCulture, "{0}{1}: {2:0.0} m at {3:0} deg, {4}, energy {5}/{6}{7}",
                enemy.type.ToString ().Substring (6), enemy.extra == Constants.ExtraType.kExtraNone ? "" : " (" + enemy.extra.ToString ().Substring (6) + ")",
                p.magnitude, Math.Atan2 (p.x, p.z) * 180 / Math.PI, enemy.model.animation.playingClip,
                enemy.energyBar.valueCurrent, enemy.energyBar.valueMax, enemy.bloodEffect.activeSelf ? ", blood" : ""));
        }
        return screen.ToString ();
    }
}
