/*
 * Holds an enemy team of up to three slots and fills it for each round. Slot i is described by
 * positions[i] (1 occupied, 0 empty), EnemyCards[i] and HPs[i], and is drawn by this object's
 * child i, so the three arrays and the children must stay in step. LoadEnemies picks fixed cards
 * by index into GamePlay's AllEnemyCards for rounds 1 to 4, 12 and 13, and random cards for the
 * other rounds up to 11. Past 13 it clears the team. removeEnemy empties one slot, and kthActive
 * turns an ordinal among occupied slots into a slot index. Start must run before LoadEnemies,
 * since Start fetches AllEnemyCards.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// The slot count; it sizes the arrays and bounds the loops, and this object needs at least
    /// this many children for GetChild.
    /// </summary>
    private const int ENEMY_MAX_SIZE = 3;
    /// <summary>
    /// The number of occupied slots: LoadEnemies sets it, removeEnemy lowers it and ClearEnemies
    /// zeroes it.
    /// </summary>
    public int EnemyTeamSize;
    public GameObject canvas;
    public GameObject board;
    public GameObject hand;

    /// <summary>
    /// 1 marks an occupied slot and 0 an empty one; kthActive walks this array.
    /// </summary>
    public int[] positions = new int[ENEMY_MAX_SIZE];
    public Cards[] EnemyCards = new Cards[ENEMY_MAX_SIZE];
    /// <summary>
    /// Each slot's HP, seeded from the chosen card's HP when the round loads.
    /// </summary>
    public int[] HPs = new int[ENEMY_MAX_SIZE];

    /// <summary>
    /// The list shared from GamePlay; the fixed rounds index it up to 8, so it needs at least nine
    /// entries.
    /// </summary>
    private List<Cards> AllEnemyCards;

    void Start()
    {
        canvas = GameObject.FindGameObjectWithTag("Canvas");
        board = GameObject.FindGameObjectWithTag("Board");
        hand = GameObject.FindGameObjectWithTag("Hand");
        AllEnemyCards = canvas.GetComponent<GamePlay>().AllEnemyCards;
    }

    public void LoadEnemies(int round)
    {
        // The upper bound for the random picks, since integer Random.Range excludes its max.
        int AllEnemyCardsLength = AllEnemyCards.Count;
        // Round 1 puts one enemy in the middle slot and empties the data of the two outer slots.
        if(round == 1)
        {
            EnemyTeamSize = 1;

            positions[0] = 0;
            positions[2] = 0;
            EnemyCards[0] = null;
            EnemyCards[2] = null;
            HPs[0] = 0;
            HPs[2] = 0;

            int meowth = 6;
            positions[1] = 1;
            EnemyCards[1] = AllEnemyCards[meowth];
            HPs[1] = AllEnemyCards[meowth].HP;
            // Child 1 is the middle slot, so its sprite is set to match the card.
            transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[meowth].artwork;
        }
        else if(round == 2)
        {            
            // Round 2 fills both outer slots with the same card and leaves the middle slot empty.
            EnemyTeamSize = 2;

            positions[1] = 0;
            EnemyCards[1] = null;
            HPs[1] = 0;

            int meowth = 6;
            positions[0] = 1;
            EnemyCards[0] = AllEnemyCards[meowth];
            HPs[0] = AllEnemyCards[meowth].HP;
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[meowth].artwork;

            int meowth2 = 6;
            positions[2] = 1;
            EnemyCards[2] = AllEnemyCards[meowth2];
            HPs[2] = AllEnemyCards[meowth2].HP;
            transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[meowth2].artwork;
        }
        else if(round == 3)
        {
            // Rounds 3 and 4 fill all three slots, so no slot needs clearing.
            EnemyTeamSize = 3;

            int caterpie = 1;
            positions[0] = 1;
            EnemyCards[0] = AllEnemyCards[caterpie];
            HPs[0] = AllEnemyCards[caterpie].HP;
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[caterpie].artwork;

            int meowth = 6;
            positions[1] = 1;
            EnemyCards[1] = AllEnemyCards[meowth];
            HPs[1] = AllEnemyCards[meowth].HP;
            transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[meowth].artwork;

            int caterpie2 = 1;
            positions[2] = 1;
            EnemyCards[2] = AllEnemyCards[caterpie2];
            HPs[2] = AllEnemyCards[caterpie2].HP;
            transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[caterpie2].artwork;
        }
        else if(round == 4)
        {
            EnemyTeamSize = 3;

            int caterpie = 1;
            positions[0] = 1;
            EnemyCards[0] = AllEnemyCards[caterpie];
            HPs[0] = AllEnemyCards[caterpie].HP;
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[caterpie].artwork;

            int meowth = 6;
            positions[1] = 1;
            EnemyCards[1] = AllEnemyCards[meowth];
            HPs[1] = AllEnemyCards[meowth].HP;
            transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[meowth].artwork;

            // Round 4 differs from round 3 only in the third slot's card.
            int ekans = 4;
            positions[2] = 1;
            EnemyCards[2] = AllEnemyCards[ekans];
            HPs[2] = AllEnemyCards[ekans].HP;
            transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[ekans].artwork;
        }
        else if(round <= 11)
        {
            // Integer Range excludes the max, so teamSize is 2 or 3.
            int teamSize = UnityEngine.Random.Range(2, 4);
            EnemyTeamSize = teamSize;

            switch(teamSize)
            {
                case 1:
                    positions[0] = 0;
                    positions[2] = 0;
                    EnemyCards[0] = null;
                    EnemyCards[2] = null;
                    HPs[0] = 0;
                    HPs[2] = 0;

                    int mid1 = UnityEngine.Random.Range(0, AllEnemyCardsLength);
                    positions[1] = 1;
                    EnemyCards[1] = AllEnemyCards[mid1];
                    HPs[1] = AllEnemyCards[mid1].HP;
                    transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[mid1].artwork;
                    break;
                // Two enemies go in the outer slots; each pick is independent, so both may be the
                // same card.
                case 2:
                    positions[1] = 0;
                    EnemyCards[1] = null;
                    HPs[1] = 0;

                    int first = UnityEngine.Random.Range(0, AllEnemyCardsLength);
                    positions[0] = 1;
                    EnemyCards[0] = AllEnemyCards[first];
                    HPs[0] = AllEnemyCards[first].HP;
                    transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[first].artwork;

                    int last = UnityEngine.Random.Range(0, AllEnemyCardsLength);
                    positions[2] = 1;
                    EnemyCards[2] = AllEnemyCards[last];
                    HPs[2] = AllEnemyCards[last].HP;
                    transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[last].artwork;
                    break;
                case 3:
                    // Three independent picks, one per slot, with repeats allowed.
                    int index1 = UnityEngine.Random.Range(0, AllEnemyCardsLength);
                    positions[0] = 1;
                    EnemyCards[0] = AllEnemyCards[index1];
                    HPs[0] = AllEnemyCards[index1].HP;
                    transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[index1].artwork;

                    int index2 = UnityEngine.Random.Range(0, AllEnemyCardsLength);
                    positions[1] = 1;
                    EnemyCards[1] = AllEnemyCards[index2];
                    HPs[1] = AllEnemyCards[index2].HP;
                    transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[index2].artwork;

                    int index3 = UnityEngine.Random.Range(0, AllEnemyCardsLength);
                    positions[2] = 1;
                    EnemyCards[2] = AllEnemyCards[index3];
                    HPs[2] = AllEnemyCards[index3].HP;
                    transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[index3].artwork;
                    break;
                default:
                    positions[0] = 0;
                    positions[2] = 0;
                    EnemyCards[0] = null;
                    EnemyCards[2] = null;
                    HPs[0] = 0;
                    HPs[1] = 0;

                    int randomStart = UnityEngine.Random.Range(0, AllEnemyCardsLength);
                    positions[1] = 1;
                    EnemyCards[1] = AllEnemyCards[randomStart];
                    HPs[1] = AllEnemyCards[randomStart].HP;
                    transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[randomStart].artwork;
                    break;
            }
        }
        else if(round == 12)
        {
            // Rounds 12 and 13 go back to fixed three-card teams.
            EnemyTeamSize = 3;

            int flareon = 7;
            positions[0] = 1;
            EnemyCards[0] = AllEnemyCards[flareon];
            HPs[0] = AllEnemyCards[flareon].HP;
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[flareon].artwork;

            int bulbasaur = 2;
            positions[1] = 1;
            EnemyCards[1] = AllEnemyCards[bulbasaur];
            HPs[1] = AllEnemyCards[bulbasaur].HP;
            transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[bulbasaur].artwork;

            int flareon2 = 7;
            positions[2] = 1;
            EnemyCards[2] = AllEnemyCards[flareon2];
            HPs[2] = AllEnemyCards[flareon2].HP;
            transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[flareon2].artwork;
        }
        else if(round == 13)
        {
            EnemyTeamSize = 3;

            int bulbasaur1 = 2;
            positions[0] = 1;
            EnemyCards[0] = AllEnemyCards[bulbasaur1];
            HPs[0] = AllEnemyCards[bulbasaur1].HP;
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[bulbasaur1].artwork;

            int charizard = 8;
            positions[1] = 1;
            EnemyCards[1] = AllEnemyCards[charizard];
            HPs[1] = AllEnemyCards[charizard].HP;
            transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[charizard].artwork;

            int bulbasaur2 = 2;
            positions[2] = 1;
            EnemyCards[2] = AllEnemyCards[bulbasaur2];
            HPs[2] = AllEnemyCards[bulbasaur2].HP;
            transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = AllEnemyCards[bulbasaur2].artwork;
        }
        else
        {
            // clear all
            EnemyTeamSize = 0;

            // Rounds above 13 reach here; only the slot data is reset, while ClearEnemies also
            // blanks each child sprite.
            positions[0] = 0;
            positions[1] = 0;
            positions[2] = 0;
            EnemyCards[0] = null;
            EnemyCards[1] = null;
            EnemyCards[2] = null;
            HPs[0] = 0;
            HPs[1] = 0;
            HPs[2] = 0;
        }
    }

    public void ClearEnemies()
    {
        // Leaves an empty team with no sprites, so kthActive returns -1 for any k afterwards.
        EnemyTeamSize = 0;
        for(int i = 0; i < ENEMY_MAX_SIZE; i++)
        {
            positions[i] = 0;
            EnemyCards[i] = null;
            HPs[i] = 0;
            transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    public void removeEnemy(int x)
    {
        // x must be 0 to 2 and an occupied slot, since the count is lowered without checking
        // positions[x].
        EnemyTeamSize -= 1;
        positions[x] = 0;
        EnemyCards[x] = null;
        HPs[x] = 0;
        transform.GetChild(x).GetComponent<SpriteRenderer>().sprite = null;
    }

    public int kthActive(int k)
    {
        // Returns the slot index of the k-th occupied slot counting from 0, or -1 if fewer than
        // k+1 are occupied; for example, positions {1,0,1} give 0 for k=0, 2 for k=1 and -1 for
        // k=2.
        int count = 0;
        for(int i = 0; i < ENEMY_MAX_SIZE; i++)
        {
            if(positions[i] == 1)
            {
                // count holds the number of occupied slots before this one, so the check must come
                // before the increment.
                if(count == k) return i;
                count += 1;
            }
            
        }
        // Also reached for a negative k, since count starts at 0 and only grows.
        return -1;
    }
}
