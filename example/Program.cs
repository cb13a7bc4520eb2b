/*
 * Drives the game scene from text commands read one per line from standard input, and prints a
 * one-line status after start-up and after each wait. Main builds the scene, runs one engine step
 * so each behaviour's Start has run, then passes each line to Command until input ends or
 * Application.quitting has fired. Command turns its words into Input axis and button changes,
 * SendMessage calls and engine steps; the tests call it directly. Screen reads objects by their
 * fixed names through Named, so it needs the scene that Scene.Build makes.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set by the quitting handler, so the read loop ends after a quit, for example one caused by
    /// "key Escape".
    /// </summary>
    static bool quit;

    public static void Main()
    {
        Application.quitting += () => quit = true;
        Scene.Build();
        // One step before the first print, so Start methods have set up their state before Screen
        // reads it.
        Engine.Step();
        Console.WriteLine(Screen());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Command(string line)
    {
        // A limit of 4 keeps everything after the third word as one piece, so a send argument may
        // hold spaces: "send Dialog ShowSentence Hello there" gives words[3] = "Hello there".
        // Removing empty entries also drops the leading space that follows each ';' in the tests'
        // command strings.
        string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        switch (words[0])
        {
            case "hold":
                // The axis keeps this value until the next hold; the invariant culture makes "-1"
                // and "0.5" parse the same in any locale.
                Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "press":
            case "release":
                // No step runs here, so GetButtonDown first reports the press during the next
                // step.
                Input.SetButton(words[1], words[0] == "press");
                break;
            case "key":
                // The button is held for exactly one step, so its down edge is seen once; its up
                // edge shows on the following step.
                Input.SetButton(words[1], true);
                Engine.Step();
                Input.SetButton(words[1], false);
                break;
            case "send":
                GameObject target = Named(words[1]);
                if (target == null)
                {
                    Console.Error.WriteLine("no object named " + words[1]);
                    return;
                }
                // The optional fourth piece becomes the method's single argument; without it, null
                // is passed.
                target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                break;
            case "wait":
                // Each step is 0.02 s of game time; a count of 0 or less prints without stepping.
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Engine.Step();
                }
                Console.WriteLine(Screen());
                break;
            default:
                Console.Error.WriteLine("unknown command: " + line);
                break;
        }
    }

    public static GameObject Named(string name)
    {
        // Unlike GameObject.Find, this also finds inactive objects; it returns the first match by
        // name, or null.
        return Engine.objects.Find(o => o.name == name);
    }

    /// <summary>
    /// Animator flags that are set are joined with '+', or shown as "-" when none is set; facing
    /// comes from the sign of the pelvis's x scale, and the panel shows its last played state only
    /// while it is active.
    /// </summary>
    public static string Screen()
    {
        GameObject player = Named("Player");
        GameObject pelvis = Named("Pelvis");
        Animator anim = pelvis.GetComponent<Animator>();
        string flags = string.Join("+", new[] { "Walk", "Idle", "Jump", "Die" }.Where(anim.GetBool));
        GameObject panel = Named("QuestPanel");
        GameObject white = Named("White");
        AudioSource audio = player.GetComponent<AudioSource>();
        timestop life = player.GetComponent<timestop>();
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:0.00} pos={1} anim={2} facing={3} control={4} stairs={5} life={6:0.0} safe={7} quest=\"{8}\" panel={9} talk={10} flashback={11} white={12} music={13} camera={14} dialog=\"{15}\"",
            Time.time, Point(player.transform.position), flags == "" ? "-" : flags,
            pelvis.transform.localScale.x < 0 ? "left" : "right",
            player.GetComponent<OutOfControl>().isOutOfControl ? "off" : "on",
            player.GetComponent<StairsMovement>().onStairs ? "yes" : "no", life.life, life.safe ? "yes" : "no",
            Named("QuestText").GetComponent<Text>().text, panel.activeSelf ? panel.GetComponent<Animator>().lastPlayed : "-",
            Shown(Named("DialogueText")), Shown(Named("FlashbackText")),
            white.activeSelf ? white.GetComponent<Image>().color.a.ToString("0.00", CultureInfo.InvariantCulture) : "-",
            audio.isPlaying ? audio.clip.name : "-", Point(Named("Camera").transform.position),
            Named("Dialog").GetComponent<TextMeshProUGUI>().text);
    }

    static string Point(Vector3 p)
    {
        // Only x and y are printed, each with two decimals, for example "(0.00,0.50)".
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00},{1:0.00})", p.x, p.y);
    }

    static string Shown(GameObject textObject)
    {
        // Quoted text while the object is active, otherwise "-".
        return textObject.activeSelf ? "\"" + textObject.GetComponent<Text>().text + "\"" : "-";
    }
}
