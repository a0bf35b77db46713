/*
 * Drives the board scene through its own input: buying and shuffling the shop, upgrading, playing,
 * moving, selling and merging cards, battles and enemy teams. Each test gets a newly built scene
 * from the constructor. It acts through drags and clicks at world coordinates or through direct
 * calls on the found controllers, then reads results back from texts, sprite names and counters.
 * The helpers turn shop, hand and board slot numbers into those coordinates. Most expected values
 * rest on a starting gold of 1 and an opening shop of pidgey, caterpie and bulbasaur in slots 0 to
 * 2. Host keeps the scene in static fields, so tests that ran in parallel would step over each
 * other's objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of the board scene, played through the start's scene and the stand-in's input.
public class BoardTests
{
    readonly GamePlay game;
    readonly HandController hand;
    readonly BoardController board;

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from its own freshly built
    /// board; one frame is stepped before the controllers are looked up.
    /// </summary>
    public BoardTests()
    {
        Scenes.Board();
        Host.Step(Scenes.Frame);
        game = Find<GamePlay>();
        hand = Find<HandController>();
        board = Find<BoardController>();
    }

    public static T Find<T>()
    {
        // Returns the T of the first object in Host.objects that carries one; MenuTests uses it
        // too.
        return Host.objects.Find(o => o.GetComponent<T>() != null).GetComponent<T>();
    }

    static GameObject ShopCard(int i)
    {
        // Shop cards are the children, in order, of the object tagged CanvasCards; a bought card
        // is deactivated rather than removed, so the indices stay stable.
        return Host.objects.Find(o => o.tag == "CanvasCards").transform.GetChild(i).gameObject;
    }

    static void Buy(int shop)
    {
        // Shop slot i sits at x = -6 + 2i on the row y = 4, so slot 2 is picked up at (-2, 4);
        // dropping it at the origin is what buys it.
        Scenes.Drag(-6 + 2 * shop, 4, 0, 0);
    }

    static void Play(int slot, int boardSlot)
    {
        // Hand slots run seven to a row from (-6.5, -8) downward, and board slots seven to a row
        // from (-6.5, -6.5) upward, both 2 apart: hand slot 9 is (-2.5, -9) and board slot 10 is
        // (-0.5, -4.5).
        Scenes.Drag(-6.5f + 2 * (slot % 7), -8 - slot / 7, -6.5f + 2 * (boardSlot % 7), -6.5f + 2 * (boardSlot / 7));
    }

    static void RightClickBoard(int boardSlot)
    {
        Scenes.RightClick(-6.5f + 2 * (boardSlot % 7), -6.5f + 2 * (boardSlot / 7));
    }

    string HandCard(int slot)
    {
        // An empty slot keeps its object but has no sprite, so null here means the slot is empty.
        return hand.transform.GetChild(slot).GetComponent<SpriteRenderer>().sprite?.name;
    }

    string BoardCard(int slot)
    {
        return board.transform.GetChild(slot).GetComponent<SpriteRenderer>().sprite?.name;
    }

    void Battle()
    {
        Scenes.Click("NextTurn");
        // Steps frames until an object tagged NextTurnButton can be found; the 5000-frame cap
        // stops a battle that never ends from hanging the test and leaves the asserts to fail
        // instead.
        for (int frame = 0; frame < 5000 && GameObject.FindGameObjectWithTag("NextTurnButton") == null; frame++)
        {
            Host.Step(Scenes.Frame);
        }
    }

    [Fact]
    public void BuyingAShopCardPaysItsCostAndPutsItInTheHand()
    {
        Buy(0);
        // Pidgey costs 1 against the starting gold of 1.
        Assert.Equal("Gold: $0", game.GoldText.text);
        Assert.Equal("pidgey", HandCard(0));
        Assert.False(ShopCard(0).activeSelf);

        // With no gold left, the second purchase is refused: nothing reaches the hand and the shop
        // card stays shown.
        Buy(1);
        Assert.Equal(0, game.getGold());
        Assert.Null(HandCard(1));
        Assert.True(ShopCard(1).activeSelf);
    }

    [Fact]
    public void ShuffleCostsThreeAndRefillsTheShopWithBaseCards()
    {
        Buy(0);
        // Buy(0) spent all the gold, so this shuffle is refused and the bought slot stays hidden.
        Scenes.Click("Shuffle");
        Assert.Equal(0, game.getGold());
        Assert.False(ShopCard(0).activeSelf);

        game.addGold(4);
        Scenes.Click("Shuffle");
        // 4 - 3 leaves 1.
        Assert.Equal(1, game.getGold());
        for (int i = 0; i < 7; i++)
        {
            Assert.True(ShopCard(i).activeSelf);
            Assert.InRange(ShopCard(i).GetComponent<CardDisplay>().card.ID, 1, 99);
        }
        Assert.Equal("shuffle", game.GetComponent<AudioSource>().played.Last().name);

        // 63 gold is exactly twelve upgrades at five plus one shuffle at three, so the final 0
        // holds only if every upgrade click was charged and a shuffle still works at team size 8.
        game.addGold(62);
        for (int i = 0; i < 12; i++) Scenes.Click("Upgrade");
        Assert.Equal(8, game.getPopulation());
        Scenes.Click("Shuffle");
        Assert.Equal(0, game.getGold());
    }

    [Fact]
    public void UpgradeCostsFiveAndGrowsTheTeamByItsTable()
    {
        // The start holds 1 gold, so this upgrade is refused and the team size stays 1.
        Scenes.Click("Upgrade");
        Assert.Equal(1, game.getGold());
        Assert.Equal(1, game.getPopulation());

        // 10 - 5 leaves 5; the team size then goes from 1 to 3 to 4, not up by one each time.
        game.addGold(9);
        Scenes.Click("Upgrade");
        Assert.Equal(5, game.getGold());
        Assert.Equal("Team Size: 3", game.PopulationText.text);
        Scenes.Click("Upgrade");
        Assert.Equal(0, game.getGold());
        Assert.Equal(4, game.getPopulation());
    }

    [Fact]
    public void PlayingAHandCardMovesItToTheBoardWithinTheTeamSizeAndOntoAnEmptySlotOnly()
    {
        Buy(0);
        Play(0, 3);
        Assert.Null(HandCard(0));
        Assert.Equal("pidgey", BoardCard(3));
        // The pidgey enters the board with its full 6 HP in board.HPs.
        Assert.Equal(6, board.HPs[3]);

        game.addGold(1);
        Buy(1);
        // The single team place is already used, so the caterpie stays in the hand.
        Play(0, 4);
        Assert.Equal("caterpie", HandCard(0));
        Assert.Null(BoardCard(4));

        game.addGold(5);
        Scenes.Click("Upgrade");
        // After the upgrade there is room, but slot 3 is taken, so this play is refused as well.
        Play(0, 3);
        Assert.Equal("caterpie", HandCard(0));
        Assert.Equal("pidgey", BoardCard(3));
        Assert.Equal(1, board.board_size);
    }

    [Fact]
    public void RightClickingAHandCardSellsItForItsFullCost()
    {
        // 1 + 1 gold buys the bulbasaur at 2, and right-clicking hand slot 0 refunds the full 2.
        game.addGold(1);
        Buy(2);
        Scenes.RightClick(-6.5f, -8);
        Assert.Equal(2, game.getGold());
        Assert.Null(HandCard(0));

        // Right-clicking the now empty slot pays nothing.
        Scenes.RightClick(-6.5f, -8);
        Assert.Equal(2, game.getGold());
    }

    [Fact]
    public void DraggingABoardCardSwapsItWithTheSlotItIsDroppedOn()
    {
        Buy(0);
        Play(0, 3);
        // Moves board slot 3 at (-0.5, -6.5) to slot 10 at (-0.5, -4.5), and its HP goes with it.
        Scenes.Drag(-0.5f, -6.5f, -0.5f, -4.5f);
        Assert.Null(BoardCard(3));
        Assert.Equal("pidgey", BoardCard(10));
        Assert.Equal(6, board.HPs[10]);
        Assert.Equal(-0.5f, board.transform.GetChild(3).position.x);

        // Dragging empty slot 0 onto slot 1 must not create a card, so the occupied count stays 1.
        Scenes.Drag(-6.5f, -6.5f, -4.5f, -6.5f);
        Assert.Equal(1, board.positions.Sum());
    }

    [Fact]
    public void RightClickingABoardCardSendsItBackToTheHandWhileTheHandHasRoom()
    {
        Buy(0);
        Play(0, 3);
        Cards caterpie = game.FindCardFromID(2);
        // Playing emptied hand slot 0, so fourteen caterpies fill slots 0 to 13 and leave no room
        // for the pidgey.
        for (int i = 0; i < 14; i++) hand.addCard(caterpie);
        RightClickBoard(3);
        Assert.Equal("pidgey", BoardCard(3));

        // Freeing slot 13 lets the pidgey return there and leaves the board empty.
        hand.removeCard(13);
        RightClickBoard(3);
        Assert.Null(BoardCard(3));
        Assert.Equal(0, board.board_size);
        Assert.Equal("pidgey", HandCard(13));
    }

    [Fact]
    public void AThirdCopyOnTheBoardMergesIntoTheEvolvedCardUnlessThereIsNone()
    {
        // 1 + 4 gold pays one upgrade, giving team size 3 for the three copies.
        game.addGold(4);
        Scenes.Click("Upgrade");
        for (int i = 0; i < 3; i++) hand.addCard(game.FindCardFromID(1));
        Play(0, 5);
        Play(1, 2);
        Play(2, 9);
        // The merged card lands in slot 0, although no copy was played there, with pidgeotto's 12
        // HP, and the three copies count as one.
        Assert.Equal("pidgeotto", BoardCard(0));
        Assert.Equal(12, board.HPs[0]);
        Assert.Equal(1, board.board_size);
        Assert.Equal("evolve", board.GetComponent<AudioSource>().played.Last().name);

        // A second upgrade gives team size 4; charizard has nothing to evolve into, so its three
        // copies stay apart beside the pidgeotto.
        game.addGold(5);
        Scenes.Click("Upgrade");
        for (int i = 0; i < 3; i++) hand.addCard(game.FindCardFromID(9));
        Play(0, 5);
        Play(1, 6);
        Play(2, 7);
        Assert.Equal(new string[] { "charizard", "charizard", "charizard" }, new string[] { BoardCard(5), BoardCard(6), BoardCard(7) });
        Assert.Equal(4, board.board_size);
    }

    [Fact]
    public void ALostBattleCostsAnHPPerEnemyLeftAndSendsTheFallenCardToTheHand()
    {
        Buy(1);
        // A lone caterpie faces round 1's single meowth and falls.
        Play(0, 0);
        Battle();
        Assert.Equal("Round: 2", game.RoundText.text);
        // One enemy is left standing, so HP drops from 10 to 9.
        Assert.Equal("HP: 9", game.HPText.text);
        // Gold was 0 after the purchase and is 2 once the round is over.
        Assert.Equal(2, game.getGold());
        // The fallen caterpie goes back to hand slot 0, the enemy team is cleared and every shop
        // card is shown again.
        Assert.Equal("caterpie", HandCard(0));
        Assert.Equal(0, board.board_size);
        Assert.Equal(0, Find<EnemyController>().EnemyTeamSize);
        Assert.True(Enumerable.Range(0, 7).All(i => ShopCard(i).activeSelf));
    }

    [Fact]
    public void AWonBattleKeepsTheHPAndTheBoard()
    {
        Buy(0);
        Play(0, 0);
        Battle();
        Assert.Equal(2, game.getRound());
        Assert.Equal(10, game.getHP());
        Assert.Equal("pidgey", BoardCard(0));
        // The pidgey wins with 2 of its 6 HP left, and the player's HP is untouched.
        Assert.Equal(2, board.HPs[0]);
    }

    [Fact]
    public void EachCardOfABoardLargerThanTheEnemyTeamAttacksOnceAPassEvenAfterOneFalls()
    {
        game.addGold(4);
        Scenes.Click("Upgrade");
        // Two caterpies face one meowth: the caterpie in slot 0 falls, yet slot 1 still attacks in
        // the same pass and wins with 2 HP.
        for (int i = 0; i < 2; i++) hand.addCard(game.FindCardFromID(2));
        Play(0, 0);
        Play(1, 1);
        Battle();
        Assert.Equal(10, game.getHP());
        Assert.Equal("caterpie", BoardCard(1));
        Assert.Equal(2, board.HPs[1]);
    }

    [Fact]
    public void EachFixedRoundLoadsItsEnemyTeam()
    {
        EnemyController enemy = Find<EnemyController>();
        string[][] teams =
        {
            new string[] { null, "meowth", null },
            new string[] { "meowth", null, "meowth" },
            new string[] { "caterpie", "meowth", "caterpie" },
            new string[] { "caterpie", "meowth", "ekans" },
            new string[] { "flareon", "bulbasaur", "flareon" },
            new string[] { "bulbasaur", "charizard", "bulbasaur" },
            new string[] { null, null, null },
        };
        // Rounds 1 to 4 and 12 to 14 have fixed three-slot teams, null marking an empty slot;
        // round 14's team is empty.
        int[] rounds = { 1, 2, 3, 4, 12, 13, 14 };
        for (int r = 0; r < rounds.Length; r++)
        {
            enemy.LoadEnemies(rounds[r]);
            Assert.Equal(teams[r], enemy.EnemyCards.Select(c => c?.name));
            Assert.Equal(teams[r].Count(n => n != null), enemy.EnemyTeamSize);
        }

        // Round 7 has no fixed team, so only its size range is checked, and its occupied positions
        // must match that size.
        enemy.LoadEnemies(7);
        Assert.InRange(enemy.EnemyTeamSize, 2, 3);
        Assert.Equal(enemy.EnemyTeamSize, enemy.positions.Sum());
    }

    [Fact]
    public void AShopCardShowsItsCardsFields()
    {
        // Shop slot 2 starts as bulbasaur; each text copies one field of the card.
        CardDisplay display = ShopCard(2).GetComponent<CardDisplay>();
        Assert.Equal("$2", display.Cost.text);
        Assert.Equal("bulbasaur", display.cardTitle.text);
        Assert.Equal("8", display.HP.text);
        Assert.Equal("4", display.Attack.text);
        Assert.Equal(display.card.description, display.description.text);
        Assert.Same(display.card.artwork, display.cardFace.sprite);
    }

    [Fact]
    public void TheHandFillsTheLowestEmptySlotAndRefusesAFifteenthCard()
    {
        // With an empty hand, the drag from hand slot 0 plays nothing.
        Play(0, 0);
        Assert.Equal(0, board.board_size);

        Cards pidgey = game.FindCardFromID(1);
        for (int i = 0; i < 3; i++) Assert.True(hand.addCard(pidgey));
        hand.removeCard(1);
        // A removed slot's ChessDrag is switched off, and refilling the slot switches it back on.
        Assert.False(hand.transform.GetChild(1).GetComponent<ChessDrag>().enable);
        // The next card goes to the lowest empty slot, 1, not after the last filled one.
        Assert.True(hand.addCard(game.FindCardFromID(2)));
        Assert.Equal("caterpie", HandCard(1));
        Assert.True(hand.transform.GetChild(1).GetComponent<ChessDrag>().enable);

        // Slots 3 to 13 fill the hand to 14; a fifteenth card is refused and the hand array is
        // left exactly as it was.
        for (int i = 3; i < 14; i++) hand.addCard(pidgey);
        Cards[] held = (Cards[])hand.handCards.Clone();
        Assert.False(hand.addCard(game.FindCardFromID(3)));
        Assert.Equal(held, hand.handCards);
        Assert.Equal(14, hand.positions.Sum());
    }
}
