// The engine's part of the start: builds the game's two scenes from code, with the objects, tags,
// components and fields that the Unity scenes hold, and turns typed commands into input and frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// What a UI button's OnClick holds in the scene: the call its click makes.
public class OnClick : Component
{
    public Action call;
}

public static class Scenes
{
    public const float Frame = 0.02f;

    // Every row of data/cards.csv in file order, each with a blank placeholder sprite named after
    // the card, since the art is missing.
    public static List<Cards> LoadCards()
    {
        List<Cards> cards = new List<Cards>();
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "cards.csv"));
        for (int i = 1; i < lines.Length; i++)
        {
            string[] field = lines[i].Split(',');
            Cards c = ScriptableObject.CreateInstance<Cards>();
            c.ID = int.Parse(field[0]);
            c.name = field[1];
            c.HP = int.Parse(field[2]);
            c.cost = int.Parse(field[3]);
            c.manaCost = int.Parse(field[4]);
            c.attack = int.Parse(field[5]);
            c.description = field[6];
            c.artwork = new Sprite { name = c.name };
            cards.Add(c);
        }
        return cards;
    }

    // The board scene: HUD, board, hand, enemies, shop, buttons, battle texts and arrows.
    public static void Board()
    {
        List<Cards> cards = LoadCards();
        Host.Load(() =>
        {
            GameObject canvas = Make("Canvas", "Canvas", null, 0, 0);
            GamePlay game = canvas.AddComponent<GamePlay>();
            game.AllCards = cards;
            game.AllEnemyCards = cards.FindAll(c => c.ID >= 1 && c.ID <= 99);
            game.win_sound = new AudioClip { name = "win" };
            game.shuffle_sound = new AudioClip { name = "shuffle" };
            canvas.AddComponent<AudioSource>();
            foreach (string hud in new string[] { "Round", "HP", "Gold", "Team Size" })
            {
                Make(hud, null, canvas, 0, 0).AddComponent<Text>();
            }

            GameObject board = Make("Board", "Board", null, 0, 0);
            BoardController boardController = board.AddComponent<BoardController>();
            boardController.evolve_sound = new AudioClip { name = "evolve" };
            boardController.dragging_sound = new AudioClip { name = "dragging" };
            board.AddComponent<AudioSource>();
            for (int i = 0; i < 21; i++)
            {
                GameObject slot = Make("Board " + i, null, board, -6.5f + 2 * (i % 7), -6.5f + 2 * (i / 7));
                slot.AddComponent<SpriteRenderer>();
                slot.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
                slot.AddComponent<CellCollide>();
            }

            GameObject hand = Make("Hand", "Hand", null, 0, 0);
            hand.AddComponent<HandController>();
            for (int i = 0; i < 14; i++)
            {
                GameObject slot = Make("Hand " + i, null, hand, -6.5f + 2 * (i % 7), -8 - i / 7);
                slot.AddComponent<SpriteRenderer>();
                slot.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
                slot.AddComponent<ChessDrag>();
            }

            GameObject enemy = Make("Enemy", "Enemy", null, 0, 0);
            enemy.AddComponent<EnemyController>();
            for (int i = 0; i < 3; i++)
            {
                Make("Enemy " + i, null, enemy, -2 + 2 * i, 7).AddComponent<SpriteRenderer>();
            }

            GameObject shop = Make("CanvasCards", "CanvasCards", null, 0, 0);
            for (int i = 0; i < 7; i++)
            {
                float x = -6 + 2 * i;
                GameObject card = Make("Shop " + i, null, shop, x, 4);
                card.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
                CardDisplay display = card.AddComponent<CardDisplay>();
                display.card = game.AllEnemyCards[i];
                display.cardFace = Make("Face", null, card, x, 4).AddComponent<Image>();
                display.cardTitle = Make("Title", null, card, x, 4).AddComponent<Text>();
                display.description = Make("Description", null, card, x, 4).AddComponent<Text>();
                display.HP = Make("HP", null, card, x, 4).AddComponent<Text>();
                display.Cost = Make("Cost", null, card, x, 4).AddComponent<Text>();
                display.Attack = Make("Attack", null, card, x, 4).AddComponent<Text>();
                card.AddComponent<DragCards>();
            }

            Make("NextTurn", "NextTurnButton", null, 0, 0).AddComponent<OnClick>().call = game.NextTurn;
            Make("Shuffle", "ShuffleButton", null, 0, 0).AddComponent<OnClick>().call = game.Shuffle;
            Make("Upgrade", "UpdateButton", null, 0, 0).AddComponent<OnClick>().call = game.Upgrade;
            HiddenChildren(Make("BleedingText", "BleedingText", null, 0, 0), 21, true);
            HiddenChildren(Make("EnemyBleeding", "EnemyBleeding", null, 0, 0), 3, true);
            HiddenChildren(Make("Arrows", "Arrows", null, 0, 0), 63, false);
            Make("Main Camera", "MainCamera", null, 0, 0).AddComponent<Camera>();
        });
    }

    // The menu scene. Levels 0 and 1 are its Day and Night versions; their lighting and art are not
    // rebuilt, so both build these objects.
    public static void Menu()
    {
        Host.levels[0] = BuildMenu;
        Host.levels[1] = BuildMenu;
        Host.loadedLevel = 0;
        Host.Load(BuildMenu);
    }

    static void BuildMenu()
    {
        Make("Menu", null, null, 0, 0).AddComponent<MenuButtons>();
        GameObject alert = Make("Alert", null, null, 0, 0);
        alert.AddComponent<Animator>();
        alert.AddComponent<TimedAnimations>().PauseTime = 2;
        HighlightNearestFace highlight = Make("Highlight", null, null, 0, 0).AddComponent<HighlightNearestFace>();
        highlight.travel = 50;
        highlight.speed = 0.2f;
        Make("Main Camera", "MainCamera", null, 0, 0).AddComponent<Camera>();
    }

    static GameObject Make(string name, string tag, GameObject parent, float x, float y)
    {
        GameObject o = new GameObject(name);
        if (tag != null) o.tag = tag;
        if (parent != null) o.transform.SetParent(parent.transform);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    static void HiddenChildren(GameObject parent, int count, bool text)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject child = Make(parent.name + " " + i, null, parent, 0, 0);
            if (text) child.AddComponent<Text>();
            child.SetActive(false);
        }
    }

    // Runs one typed command; false for a line that is none.
    public static bool Run(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 5 && word[0] == "drag") Drag(Number(word[1]), Number(word[2]), Number(word[3]), Number(word[4]));
        else if (word.Length == 3 && word[0] == "rclick") RightClick(Number(word[1]), Number(word[2]));
        else if (word.Length > 1 && word[0] == "click") Click(line.Trim().Substring(5).Trim());
        else if (word.Length == 2 && word[0] == "wait") Wait(Number(word[1]));
        else return false;
        return true;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // Left press at (x1, y1), a move to (x2, y2), release: a frame each.
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Host.SetPointer(x1, y1);
        Host.SetButton(0, true);
        Host.Step(Frame);
        Host.SetPointer(x2, y2);
        Host.Step(Frame);
        Host.SetButton(0, false);
        Host.Step(Frame);
    }

    public static void RightClick(float x, float y)
    {
        Host.SetPointer(x, y);
        Host.SetButton(1, true);
        Host.Step(Frame);
        Host.SetButton(1, false);
        Host.Step(Frame);
    }

    // Clicks a shown scene button by its name, as its OnClick would, or else an OnGUI button by
    // its label; then a frame for the click and one after it.
    public static void Click(string name)
    {
        GameObject button = Host.objects.Find(o => o.name == name && o.activeInHierarchy && o.GetComponent<OnClick>() != null);
        if (button != null) button.GetComponent<OnClick>().call();
        else Host.ClickGui(name);
        Host.Step(Frame);
        Host.Step(Frame);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Frame); i++) Host.Step(Frame);
    }
}
