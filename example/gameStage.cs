/*
 * Runs the game as a console program: Main loads the menu, prints the screen, then plays each
 * typed line with step and prints again until input ends or the game quits. start registers the
 * two scene builders, releases the controls and asks for a scene, which is built at the end of the
 * zero-second frame that start plays. step clears the controls and the particle and sound records
 * before every line, so screen reports only what that line did. The builders make the objects and
 * prefabs that the game's scripts take as fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part for the game: the two scenes and their prefabs built in code, with blank
/// placeholders for the art; the two guitar controllers read as typed lines; the screen printed as
/// text.
/// </summary>
public static class gameStage
{
    private static readonly string[] rows = { "bottom", "middle", "top" };

    private static void Main()
    {
        start("mainMenu");
        Console.WriteLine(screen());
        string line;
        // ReadLine gives null when input ends; after a Quit, the loop still prints the screen for
        // that line before it stops.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            step(line);
            Console.WriteLine(screen());
        }
    }

    /// <summary>
    /// Registers both scenes, releases every control and loads the scene asked for.
    /// </summary>
    public static void start(string scene)
    {
        SceneManager.builders["mainMenu"] = buildMenu;
        SceneManager.builders["mainScene"] = buildMatch;
        // This plays no frame but empties the buttons and axes. The frame below then keeps that
        // empty set as last frame's, so a button held in the first line counts as newly pressed.
        step("0");
        SceneManager.LoadScene(scene);
        // With zero seconds, the old scene's scripts run once with deltaTime 0. The scene asked
        // for is built at the end of this frame, and its scripts' Start waits for the next frame.
        Engine.Frame(0f);
    }

    /// <summary>
    /// Plays one line: "click NAME" presses that menu button and plays a frame; otherwise the
    /// seconds to play, in frames of 1/60 s, then the buttons held and the axes as NAME=value.
    /// </summary>
    public static void step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Controls last for one line only: anything not typed again on the next line is released.
        Input.buttons.Clear();
        Input.axes.Clear();
        Object.FindObjectsOfType<ParticleSystem>().ToList().ForEach(p => p.played = false);
        Object.FindObjectsOfType<AudioSource>().ToList().ForEach(a => a.played.Clear());
        if (words.Length == 2 && words[0] == "click")
        {
            foreach (mainMenuButtons menu in Object.FindObjectsOfType<mainMenuButtons>())
            {
                // GetMethod without flags finds public methods only. An unknown name gives null
                // and calls nothing, but the frame below still plays.
                typeof(mainMenuButtons).GetMethod(words[1])?.Invoke(menu, null);
            }

            Engine.Frame(1f / 60f);
            return;
        }

        foreach (string control in words.Skip(1))
        {
            string[] axis = control.Split('=');
            if (axis.Length == 2)
            {
                // A failed parse leaves the value 0.
                float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
                Input.axes[axis[0]] = value;
            }
            else
            {
                // A word with no '=', or with more than one, such as a=b=c, is held as a button.
                Input.buttons.Add(control);
            }
        }

        // A line that does not start with the seconds plays nothing.
        float.TryParse(words.FirstOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds);
        // The frame count is the seconds times 60, rounded. For example, "0.0167" gives 1.002, so
        // one frame; "0.1" gives six frames; "3.9" gives 234.
        for (int i = 0; i < Math.Round(seconds * 60f) && !Application.quitRequested; i++)
        {
            Engine.Frame(1f / 60f);
        }
    }

    /// <summary>
    /// What the screen shows, in a few lines.
    /// </summary>
    public static string screen()
    {
        mainMenuButtons menu = Object.FindObjectsOfType<mainMenuButtons>().FirstOrDefault();
        GUITimer timer = Object.FindObjectsOfType<GUITimer>().FirstOrDefault();
        List<string> lines = new List<string> { "scene " + SceneManager.loadedScene };
        if (menu != null)
        {
            lines[0] += menu.howToPanel.activeSelf ? ", how to play shown" : ", how to play hidden";
        }

        // A match shows once its first frame has drawn the timer.
        if (timer == null || timer.txt.text.Length == 0)
        {
            return string.Join(Environment.NewLine, lines);
        }

        gameControl control = Object.FindObjectsOfType<gameControl>()[0];
        lines[0] += ", timer " + timer.txt.text;
        foreach (GUIBars bars in Object.FindObjectsOfType<GUIBars>())
        {
            // Player 0 takes speakers 0 to 2 of the static gameControl.speakers, and player 1
            // takes speakers 3 to 5.
            GameObject[] side = gameControl.speakers.Skip(3 * bars.player).Take(3).ToArray();
            // A tinted speaker has red below 1: the tests' tint Color32(50, 255, 50) gives about
            // 0.196, while white gives 1. Damaged compares the mesh by reference with that
            // speaker's damagedMesh.
            lines.Add($"P{bars.player + 1}: health {bars.health.fillAmount:F2}, stamina {bars.stamina.fillAmount:F2}"
                + ", green " + speakers(side, s => s.GetComponent<MeshRenderer>().material.color.r < 1f)
                + ", damaged " + speakers(side, s => s.GetComponent<MeshFilter>().mesh == s.GetComponent<speakerShooting>().damagedMesh)
                + ", particles " + speakers(side, s => s.GetComponent<ParticleSystem>().played));
        }

        foreach (projectileColliding projectile in Object.FindObjectsOfType<projectileColliding>())
        {
            lines.Add($"{projectile.tag} {projectile.fretID} at {projectile.transform.position}");
        }

        // Chords are listed source by source in scene order, each in the order played during this
        // line.
        lines.Add("chords " + string.Join(" ", Object.FindObjectsOfType<AudioSource>().SelectMany(a => a.played).Select(c => c.name)));
        if (control.P1Win.activeSelf || control.P2Win.activeSelf)
        {
            lines.Add((control.P1Win.activeSelf ? "P1Win" : "P2Win") + " shows");
        }

        lines.Add($"animation speed {control.loopingManimation.speed:F2}, light {Object.FindObjectsOfType<lightColourising>()[0].colouredLight.color}");
        lines.Add("spotlights " + string.Join(" ", Object.FindObjectsOfType<spotlightHandler>().Select(s => s.transform.eulerAngles)));
        return string.Join(Environment.NewLine, lines);
    }

    private static string speakers(GameObject[] side, Func<GameObject, bool> shows)
    {
        string[] shown = rows.Where((row, i) => shows(side[i])).ToArray();
        return shown.Length == 0 ? "none" : string.Join(" ", shown);
    }

    private static void buildMenu()
    {
        mainMenuButtons menu = new GameObject("menu").AddComponent<mainMenuButtons>();
        menu.howToPanel = new GameObject("howToPanel");
        menu.howToPanel.SetActive(false);
    }

    private static void buildMatch()
    {
        gameControl control = new GameObject("gameControl").AddComponent<gameControl>();
        control.gameObject.AddComponent<playerInput>();
        control.speaker = speakerPrefab();
        control.spotlight = new GameObject("spotlight", true);
        control.spotlight.AddComponent<Light>();
        control.spotlight.AddComponent<spotlightHandler>();
        control.loopingManimation = new GameObject("loopingAnimation").AddComponent<Animator>();
        control.P1Win = new GameObject("P1Win");
        control.P1Win.SetActive(false);
        control.P2Win = new GameObject("P2Win");
        control.P2Win.SetActive(false);
        for (int player = 0; player < 2; player++)
        {
            GUIBars bars = new GameObject("GUIBars").AddComponent<GUIBars>();
            bars.player = player;
            bars.health = new GameObject("health").AddComponent<Image>();
            bars.stamina = new GameObject("stamina").AddComponent<Image>();
        }

        new GameObject("timer").AddComponent<GUITimer>().txt = new GameObject("timerText").AddComponent<Text>();
        GameObject colouredLight = new GameObject("colouredLight");
        colouredLight.AddComponent<lightColourising>().colouredLight = colouredLight.AddComponent<Light>();
    }

    /// <summary>
    /// Rows are 0.7 apart: the boxes let a bullet strike the shield and the speaker of its own row only.
    /// </summary>
    private static GameObject speakerPrefab()
    {
        // The speaker is never live itself. Each speaker of a match is a copy, and Instantiate
        // points each copy's component fields at the copy's own parts.
        GameObject speaker = new GameObject("speaker", true);
        speaker.AddComponent<MeshRenderer>();
        speaker.AddComponent<MeshFilter>().mesh = new Mesh { name = "speaker" };
        speaker.AddComponent<ParticleSystem>();
        // Overlap needs twice the centre gap to be below the summed sizes. So a 0.2 bullet meets a
        // 0.5 speaker or shield only within 0.35 in height, which is half the 0.7 row gap.
        speaker.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        speakerShooting shooting = speaker.AddComponent<speakerShooting>();
        // Only the bullet has a Rigidbody, and Engine sends OnTriggerEnter only for pairs that
        // include one, so a shield touching a speaker sends nothing.
        shooting.Bullet_prefab = projectilePrefab("bullet", new Vector3(0.2f, 0.2f, 0.2f)).AddComponent<Rigidbody>();
        shooting.pfbShield = projectilePrefab("shield", new Vector3(0.1f, 0.5f, 0.5f));
        shooting.Chords = speaker.AddComponent<AudioSource>();
        // Every public AudioClip field of speakerShooting gets a clip named after the field, so
        // chords show as field names such as Cs2.
        foreach (FieldInfo clip in typeof(speakerShooting).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            clip.SetValue(shooting, new AudioClip { name = clip.Name });
        }

        // Meshes and the projectile prefabs are not parts of the speaker, so Instantiate leaves
        // them shared: every copy points at these same objects.
        shooting.damagedMesh = new Mesh { name = "damagedSpeaker" };
        return speaker;
    }

    /// <summary>
    /// A box and projectileColliding, with five arrows as children in fret order.
    /// </summary>
    private static GameObject projectilePrefab(string name, Vector3 box)
    {
        GameObject projectile = new GameObject(name, true);
        projectile.AddComponent<Collider>().size = box;
        projectile.AddComponent<projectileColliding>();
        for (int fret = 0; fret < 5; fret++)
        {
            // Each arrow starts as a root, and SetParent moves it under the projectile. It is then
            // copied with the projectile and found in fret order 0 to 4.
            new GameObject("arrow" + fret).AddComponent<SpriteRenderer>().transform.SetParent(projectile.transform);
        }

        return projectile;
    }
}
