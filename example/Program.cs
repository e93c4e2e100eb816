using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using LeTai.Asset.TranslucentImage;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

namespace Example
{
    // The host: loads "Start scene", turns typed commands into the player's input, runs the frames at
    // 60 a second and prints what the screen shows.
    internal static class Program
    {
        private const int FramesPerSecond = 60;

        private static void Main()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Time.deltaTime = 1f / FramesPerSecond;
            Scenes.Register();
            SceneManager.LoadScene("Start scene");
            Engine.Frame();
            Console.WriteLine("Type commands: button NAME [ARG], press e|escape, click, walk X Z, look OBJECT, talk, wait SECONDS, show.");
            string line;
            while (!Application.quitting && (line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0) Run(words[0], words.Skip(1).ToArray());
            }
            Console.WriteLine(Application.quitting ? "[game quit]" : "[end of input]");
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count && !Application.quitting; i++) Engine.Frame();
        }

        private static void Run(string command, string[] args)
        {
            var controller = UnityEngine.Object.FindObjectOfType<FirstPersonController>();
            switch (command)
            {
                case "button":
                    string name = string.Join(" ", args);
                    var button = Engine.Live<Button>().FirstOrDefault(b => b.isActiveAndEnabled && b.name == name);
                    if (button == null)
                    {
                        Console.WriteLine($"There is no button '{name}' on the screen.");
                        return;
                    }
                    Engine.Guard(() => button.onClick?.Invoke());
                    Frames(1);
                    return;
                case "press":
                    var key = args.Length == 1 ? args[0].ToLowerInvariant() : "";
                    if (key != "e" && key != "escape")
                    {
                        Console.WriteLine("press takes one key: e or escape.");
                        return;
                    }
                    Input.PressKey(key == "e" ? KeyCode.E : KeyCode.Escape);
                    Frames(1);
                    return;
                case "click":
                    Input.SetMouse(true);
                    Frames(1);
                    Input.SetMouse(false);
                    Frames(1);
                    return;
                case "walk":
                    if (args.Length != 2 || !float.TryParse(args[0], out float x) || !float.TryParse(args[1], out float z))
                    {
                        Console.WriteLine("walk takes two numbers: X Z.");
                        return;
                    }
                    if (controller == null || !controller.WalkTo(x, z))
                    {
                        Console.WriteLine("You can't walk now.");
                        Frames(1);
                        return;
                    }
                    for (int i = 0; i < 120 * FramesPerSecond && controller.walkTarget != null && controller.isActiveAndEnabled; i++) Frames(1);
                    Console.WriteLine($"You are at {controller.transform.position}.");
                    return;
                case "look":
                    var target = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == string.Join(" ", args));
                    if (target == null)
                    {
                        Console.WriteLine($"There is no '{string.Join(" ", args)}' to look at.");
                        return;
                    }
                    if (controller == null || !controller.LookAt(target.transform.position)) Console.WriteLine("You can't look around now.");
                    // Long enough for the player's 0.1 s aim check.
                    Frames(FramesPerSecond / 8);
                    return;
                case "talk":
                    var dialogue = DialogueManager.Instance;
                    if (dialogue == null || !dialogue.ClickThrough()) Console.WriteLine("No conversation is running.");
                    Frames(1);
                    return;
                case "wait":
                    if (args.Length != 1 || !float.TryParse(args[0], out float seconds) || seconds < 0)
                    {
                        Console.WriteLine("wait takes a number of seconds.");
                        return;
                    }
                    Frames(Math.Max(1, (int)Math.Round(seconds * FramesPerSecond)));
                    return;
                case "show":
                    Show();
                    Frames(1);
                    return;
                default:
                    Console.WriteLine($"Unknown command '{command}'.");
                    return;
            }
        }

        private static string OnOff(bool value)
        {
            return value ? "on" : "off";
        }

        private static void Show()
        {
            Console.WriteLine($"== scene: {SceneManager.GetActiveScene().name}, time {Time.time:0.00} s");
            foreach (var text in Engine.Live<Behaviour>().Where(b => b.isActiveAndEnabled))
            {
                var (value, color) = text is TextMeshProUGUI tmp ? (tmp.text, tmp.color) : text is Text plain ? (plain.text, plain.color) : (null, Color.white);
                if (!string.IsNullOrEmpty(value)) Console.WriteLine($"text {text.name}: {value}{(color.a < 1 ? $" (alpha {color.a:0.00})" : "")}");
            }
            var buttons = Engine.Live<Button>().Where(b => b.isActiveAndEnabled).Select(b => b.name).ToList();
            if (buttons.Count > 0) Console.WriteLine("buttons: " + string.Join(", ", buttons));
            Console.WriteLine($"cursor: {Cursor.lockState}, {(Cursor.visible ? "visible" : "hidden")}; controls {(FirstPersonController.isBlockControls ? "blocked" : "free")}");

            var heart = UnityEngine.Object.FindObjectOfType<HeartController>();
            if (heart != null)
            {
                var fill = Engine.Live<Image>().First(i => i.name == "heart-fill");
                Console.WriteLine($"heart: fill {fill.fillAmount:0.00}, colour {fill.color}, beat {heart.transform.localScale.x:0.00}, {(heart.transform.parent.name == "heart-centre" ? "centred" : "in the corner")}, blur {OnOff(Engine.Live<TranslucentImage>().First(i => i.name == "heart-blur").enabled)}");
            }
            var blur = Engine.Live<TranslucentImage>().FirstOrDefault(i => i.name == "blur");
            if (blur != null) Console.WriteLine($"blur source: {blur.source?.name}; crosshair {OnOff(Engine.objects.Any(o => o.name == "crosshair" && o.activeInHierarchy))}");
            var dialogue = DialogueManager.Instance;
            if (dialogue != null) Console.WriteLine($"conversation: {dialogue.conversation ?? "none"}; last sequence: {dialogue.sequence ?? "none"}");

            var player = Engine.Live<PlayerController>().FirstOrDefault();
            if (player != null)
            {
                var controller = player.FirstPersonController;
                Console.WriteLine($"player: {(player.gameObject.activeInHierarchy ? "shown" : "hidden")} at {player.transform.position}, walk speed {controller.walkSpeed}, footsteps {string.Join(" ", controller.footstepSounds.Select(c => c.name))}, carrying {(player.PickupedItem == null ? "nothing" : player.PickupedItem.name)}, aiming at {(player.lastInteractiveObject == null ? "nothing" : player.lastInteractiveObject.name)}");
            }
            foreach (var thing in Engine.Live<InteractiveObject>())
            {
                var parts = new System.Collections.Generic.List<string> { thing.gameObject.activeInHierarchy ? "shown" : "hidden" };
                if (thing.isLocked) parts.Add("locked");
                bool state = false;
                Engine.Guard(() => state = thing.isActive());
                parts.Add("state " + OnOff(state));
                if (thing.isFinished) parts.Add("finished");
                if (thing.outline != null && thing.outline.enabled) parts.Add("outlined");
                if (thing.objectForActivate != null) parts.Add($"{thing.objectForActivate.name} {OnOff(thing.objectForActivate.activeSelf)}");
                if (thing.objectForDeactivate != null) parts.Add($"{thing.objectForDeactivate.name} {OnOff(thing.objectForDeactivate.activeSelf)}");
                if (thing is DoorScript) parts.Add($"angle {thing.transform.localRotation.eulerAngles.y:0}");
                parts.Add("at " + thing.transform.position);
                Console.WriteLine($"object {thing.name}: {string.Join(", ", parts)}");
            }
            foreach (var source in Engine.Live<AudioSource>())
            {
                if (source.isPlaying) Console.WriteLine($"sound {source.clip.name}: volume {source.volume:0.00}, pitch {source.pitch:0.00}, at {source.time:0.0} s");
                if (source.oneShotPlaying) Console.WriteLine($"sound {source.oneShot.name}: one shot");
            }
            if (player != null)
            {
                Console.WriteLine($"wind {SoundScript.WindLoop.volume:0.00}, fog {RenderSettings.fogDensity:0.000}");
                var screen = Engine.Live<TvText>().First().GetComponent<Renderer>();
                Console.WriteLine($"tv text offset {screen.material.mainTextureOffset.y:0.00}; roof {(Engine.Live<RoofActivator>().First().GetComponent<Renderer>().enabled ? "rendered" : "not rendered")}");
                var cutscenes = Engine.Live<PlayerActivator>().First();
                var cutscene = cutscenes.cutscene_camera;
                Console.WriteLine($"cutscene camera: {(cutscene.gameObject.activeInHierarchy ? "on at " + cutscene.position : "off")}; wife {(cutscenes.SimpleFarmer_FarmersWife_White.activeSelf ? "shown" : "hidden")}");
            }
        }
    }
}
