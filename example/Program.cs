using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays Unity's part for the game: loads MainScene, steps the frames at 50 a second and passes on
/// the player's input, one command a line (see the README).
/// </summary>
public class Host
{
    public const float FrameTime = 0.02f;
    const int MaxRideFrames = 50 * 600;

    public bool Quit { get; private set; }

    public Host()
    {
        Application.quitting += () => Quit = true;
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
        Engine.Step(FrameTime);
    }

    public static void Main()
    {
        var host = new Host();
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            string output = host.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static T Named<T>(string name) where T : Behaviour =>
        Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name && c.enabled && !(c is Selectable s && !s.interactable));

    /// <summary>Carries out one command and returns what it has to say.</summary>
    public string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        try
        {
            switch (words[0])
            {
                case "click":
                    var button = Named<Button>(words[1]);
                    if (button == null)
                    {
                        return "No button " + words[1] + " to click";
                    }
                    button.onClick.Invoke();
                    return Frames(1);
                case "toggle":
                    var toggle = Named<Toggle>(words[1]);
                    if (toggle == null)
                    {
                        return "No checkbox " + words[1] + " to tick";
                    }
                    toggle.isOn = true;
                    return Frames(1);
                case "slide":
                    var slider = Named<Slider>(words[1]);
                    if (slider == null)
                    {
                        return "No slider " + words[1];
                    }
                    slider.value = Number(words[2]);
                    return Frames(1);
                case "ride":
                    return Ride(Number(words[1]), Number(words[2]), Number(words[3]));
                case "stop":
                    var rider = Rider();
                    if (rider == null)
                    {
                        return "No bike in this scene";
                    }
                    rider.Play("Stand");
                    return Frames(1);
                case "wait":
                    return Frames((int)Math.Round(Number(words[1]) / FrameTime));
                case "show":
                    return Show();
                case "quit":
                    Quit = true;
                    return "";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            return "Incomplete command: " + line;
        }
        return "Unknown command: " + words[0];
    }

    string Frames(int count)
    {
        for (int i = 0; i < count && !Quit; i++)
        {
            Engine.Step(FrameTime);
        }
        return "";
    }

    static Animator Rider() => Object.FindObjectsOfType<BikeControl>().FirstOrDefault()?.GetComponentInChildren<Animator>();

    /// <summary>Rides straight to (x, z) until there, or until the game pauses or moves the bike.</summary>
    string Ride(float x, float z, float kmh)
    {
        var bike = Object.FindObjectsOfType<BikeControl>().FirstOrDefault();
        if (bike == null)
        {
            return "No bike in this scene";
        }
        var rider = Rider();
        if (rider.GetCurrentAnimatorStateInfo(0).IsName("Stand"))
        {
            rider.Play("Drive");
        }
        bike.RideTo(new Vector3(x, bike.transform.position.y, z), kmh);
        for (int i = 0; i < MaxRideFrames && bike.isRiding && !Quit; i++)
        {
            if (Time.timeScale == 0)
            {
                bike.StopRiding();
                return "Ride stopped at " + bike.transform.position;
            }
            Engine.Step(FrameTime);
        }
        return bike.isRiding || bike.transform.position.x != x || bike.transform.position.z != z
            ? "Ride stopped at " + bike.transform.position : "";
    }

    /// <summary>What a player would see.</summary>
    public static string Show()
    {
        var s = new StringBuilder();
        foreach (var text in Object.FindObjectsOfType<Text>().Where(t => t.enabled))
        {
            s.AppendLine(text.name + ": " + text.text);
        }
        var buttons = Object.FindObjectsOfType<Button>();
        s.AppendLine("Buttons: " + string.Join(", ", buttons.Where(b => b.interactable).Select(b => b.name)));
        if (buttons.Any(b => !b.interactable))
        {
            s.AppendLine("Locked: " + string.Join(", ", buttons.Where(b => !b.interactable).Select(b => b.name)));
        }
        foreach (var toggle in Object.FindObjectsOfType<Toggle>())
        {
            s.AppendLine("Checkbox " + toggle.name + ": " + (toggle.isOn ? "ticked" : "not ticked"));
        }
        foreach (var slider in Object.FindObjectsOfType<Slider>())
        {
            s.AppendLine("Slider " + slider.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        if (Scenes.TrafficLamp != null && Scenes.TrafficLamp.gameObject.activeInHierarchy)
        {
            s.AppendLine("Traffic light: " + Scenes.TrafficLamp.material?.name);
        }
        var bike = Object.FindObjectsOfType<BikeControl>().FirstOrDefault();
        if (bike != null)
        {
            s.AppendLine("Bike: " + bike.transform.position + " at " + bike.speed.ToString("0", CultureInfo.InvariantCulture) + " km/h");
        }
        return s.ToString().TrimEnd();
    }
}
