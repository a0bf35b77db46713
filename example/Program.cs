// The start: `dotnet run --project example -- board` (or `-- menu`) builds that scene, runs a frame,
// then reads a command a line from standard input and prints what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using ProBuilder2.Common;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "board";
        if (scene == "board") Scenes.Board();
        else if (scene == "menu") Scenes.Menu();
        else
        {
            Console.WriteLine("usage: example board|menu");
            return 1;
        }
        // One frame runs before the first print, so that each behaviour's Start has run and the
        // screen shows the scene after its first frame.
        Host.Step(Scenes.Frame);
        Show(scene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A blank line is skipped without an echo or a reprint of the screen.
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line);
            bool known;
            try
            {
                // Run returns false for a line that matches no command. A malformed number makes
                // float.Parse throw FormatException, which is caught and counted the same way, so
                // either case prints the usage line. The screen is printed after every non-blank
                // line, known or not.
                known = Scenes.Run(line);
            }
            catch (FormatException)
            {
                known = false;
            }
            if (!known) Console.WriteLine("commands: drag X1 Y1 X2 Y2 | rclick X Y | click NAME | wait S");
            Show(scene);
        }
        return 0;
    }

    static void Show(string scene)
    {
        if (scene == "board") ShowBoard();
        else ShowMenu();
        Console.WriteLine();
    }

    static void ShowBoard()
    {
        Transform canvas = Tagged("Canvas");
        List<string> hud = new List<string>();
        // The first four Canvas children are the HUD texts, in the order Scenes.Board makes them:
        // Round, HP, Gold, Team Size.
        for (int i = 0; i < 4; i++) hud.Add(canvas.GetChild(i).GetComponent<Text>().text);
        Console.WriteLine(string.Join(" | ", hud));
        // FindGameObjectWithTag finds only active objects, so a hidden button adds nothing to this
        // line.
        Console.WriteLine("buttons:" + Shown("NextTurnButton") + Shown("ShuffleButton") + Shown("UpdateButton"));
        Transform shop = Tagged("CanvasCards");
        for (int i = 0; i < shop.childCount; i++)
        {
            // Inactive shop cards are skipped, but i still counts them, so the printed number is
            // the card's slot index, not its place in the list.
            if (!shop.GetChild(i).gameObject.activeInHierarchy) continue;
            CardDisplay d = shop.GetChild(i).GetComponent<CardDisplay>();
            Console.WriteLine("shop " + i + ": " + d.cardTitle.text + " " + d.Cost.text + " HP " + d.HP.text + " attack " + d.Attack.text + " (" + d.description.text + ")");
        }
        Console.WriteLine("hand:" + Slots(Tagged("Hand"), null));
        Console.WriteLine("board:" + Slots(Tagged("Board"), Tagged("Board").GetComponent<BoardController>().HPs));
        Console.WriteLine("enemy:" + Slots(Tagged("Enemy"), Tagged("Enemy").GetComponent<EnemyController>().HPs));
    }

    static void ShowMenu()
    {
        Console.WriteLine("level: " + Host.loadedLevel);
        Console.WriteLine("buttons: " + string.Join(" | ", Host.buttonsDrawn));
        Animator alert = Host.objects.Find(o => o.GetComponent<Animator>() != null).GetComponent<Animator>();
        Console.WriteLine("alert: " + (alert.plays == 0 ? "nothing played" : alert.state + " played " + alert.plays + " times"));
        GameObject point = Host.objects.Find(o => o.GetComponent<HighlightNearestFace>() != null);
        GameObject plane = Host.objects.Find(o => o.GetComponent<pb_Object>() != null);
        if (plane == null) return;
        pb_Object pb = plane.GetComponent<pb_Object>();
        // FindIndex gives -1 when no face is blue, and the centre then stays at the plane's own
        // position.
        int blue = Array.FindIndex(pb.faces, f => f.color.Equals(Color.blue));
        Vector3 centre = plane.transform.position;
        if (blue >= 0)
        {
            foreach (int v in pb.faces[blue].distinctIndices)
            {
                // Each quad face has four distinct corners, so adding a quarter of each corner's x
                // and z gives their mean as an offset. For corners at x 0, 1, 0, 1 the offset is
                // 0.5.
                centre.x += pb.vertices[v].x / 4;
                centre.z += pb.vertices[v].z / 4;
            }
        }
        Console.WriteLine("point: " + Text(point.transform.position) + " | blue face: " + blue + " centred at " + Text(centre));
    }

    static Transform Tagged(string tag)
    {
        // Unlike Shown, this searches Host.objects directly, so it also finds inactive objects.
        return Host.objects.Find(o => o.tag == tag).transform;
    }

    static string Shown(string tag)
    {
        GameObject button = GameObject.FindGameObjectWithTag(tag);
        return button == null ? "" : " " + button.name;
    }

    // Each occupied slot by its sprite's name, with its HP where the slots have HPs.
    static string Slots(Transform parent, int[] HPs)
    {
        string text = "";
        for (int i = 0; i < parent.childCount; i++)
        {
            Sprite sprite = parent.GetChild(i).GetComponent<SpriteRenderer>().sprite;
            // HPs is read at the child's index. Only slots whose sprite is set are listed.
            if (sprite != null) text += " [" + i + "] " + sprite.name + (HPs == null ? "" : " HP " + HPs[i]);
        }
        return text == "" ? " empty" : text;
    }

    static string Text(Vector3 v)
    {
        // The invariant culture keeps '.' as the decimal mark whatever the machine's locale, with
        // two places per axis.
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
    }
}
