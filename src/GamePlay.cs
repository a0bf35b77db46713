/*
 * Runs the player's side of a round-based card battle. It holds HP, gold, round, exp and team
 * size, shows them in four child Text labels, and sells hand reshuffles and team-size upgrades for
 * gold. NextTurn hides the shop controls, has EnemyController load the current round's enemies,
 * and starts Battle, a coroutine that alternates attacks between BoardController's cards and the
 * enemy cards until one side is empty. Each attack chains Breath on the attacker, then
 * ArrowShooting and Shake; Shake is what lowers HP and removes defeated cards, so Battle's waits
 * must outlast it. After the fight, Battle takes HP for surviving enemies, advances the round,
 * pays gold and exp, deals a new hand through Shuffle and restores the shop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlay : MonoBehaviour
{
    public Text HPText;
    public Text GoldText;
    public Text RoundText;
    /// <summary>
    /// Player health. Battle subtracts one per enemy still standing when a fight is lost.
    /// </summary>
    private int HP = 10;
    /// <summary>
    /// Starts at 1, below both SHUFFLE_COST and UPGRADE_COST, so the first purchase needs the
    /// income Battle pays after the first fight.
    /// </summary>
    private int Gold = 1;
    private int round = 1;
    /// <summary>
    /// Only UpdatePopulation assigns this after startup, always deriving it from exp.
    /// </summary>
    private int population = 1;
    /// <summary>
    /// Grows by UPGRADE_EXP per Upgrade plus one per finished Battle, and feeds UpdatePopulation.
    /// </summary>
    private int exp = 0;
    /// <summary>
    /// Seconds an arrow stays visible in ArrowShooting. This is shorter than the 2 second wait
    /// after each attack in Battle, so an arrow is hidden before the next attack begins.
    /// </summary>
    private float ARROW_SHOOTING_BUFFER = 1f;

    public Text PopulationText;
    public List<Cards> AllCards;
    public List<Cards> AllEnemyCards;
    /// <summary>
    /// Filled from AllCards in Awake. Two cards with the same ID make Dictionary.Add throw there.
    /// </summary>
    public Dictionary<int, Cards> m_CardsMap = new Dictionary<int, Cards>();
    /// <summary>
    /// Upgrade refuses to buy past this. UpdatePopulation reaches 8 only once exp exceeds 35.
    /// </summary>
    public const int MAX_POPULATION = 8;
    /// <summary>
    /// Charged by every Shuffle, including the one Battle makes after each fight.
    /// </summary>
    public const int SHUFFLE_COST = 3;
    public const int UPGRADE_COST = 5;
    public const int UPGRADE_EXP = 3;

    public GameObject canvasCards;
    public GameObject nextTurnButton;
    public GameObject shuffleButton;
    public GameObject updateButton;
    public GameObject enemyBoard;
    public GameObject Board;
    public GameObject Enemy;
    public GameObject BleedingTexts;
    public GameObject EnemyBleeding;
    public GameObject Arrows;
    public AudioSource sound_effect;

    public AudioClip win_sound;
    public AudioClip shuffle_sound;
    public Font font;
    public Material mat;
    public int getHP(){
        return HP;
    }
    public int getGold() {
        return Gold;
    }
    /// <summary>
    /// Applies a gold change only if the balance stays at zero or above. With Gold 2, addGold(-3)
    /// is refused and Gold stays 2, while addGold(-2) leaves 0. The label changes only on success.
    /// </summary>
    public void addGold(int x){
        if(Gold + x >= 0)
        {
            Gold += x;
            GoldText.text = "Gold: $" + Gold;
        }
        else
        {
            Debug.Log("Not enough Budget");
        }
    }
    public int getRound() {
        return round;
    }
    public int getPopulation(){
        return population;
    }
    private void Awake()
    {
        // Unity runs Awake before any Start in the scene, so the map is ready for FindCardFromID
        // calls made from other scripts' Start.
        foreach (Cards c in AllCards)
        {
            m_CardsMap.Add(c.ID, c);
        }
    }
    public Cards FindCardFromID(int ID)
    {
        // The indexer throws KeyNotFoundException for an ID that was not in AllCards; there is no
        // fallback value.
        return m_CardsMap[ID];
    }

    void Start()
    {
        // The labels are taken by child order and replace any inspector values: child 0 is round,
        // 1 is HP, 2 is gold and 3 is team size. Reordering the children changes what each label
        // shows.
        RoundText = transform.GetChild(0).GetComponent<Text>();
        HPText = transform.GetChild(1).GetComponent<Text>();
        GoldText = transform.GetChild(2).GetComponent<Text>();
        PopulationText = transform.GetChild(3).GetComponent<Text>();
        
        RoundText.text = "Round: " + round;
        HPText.text = "HP: " + HP;
        GoldText.text = "Gold: $" + Gold;
        
        PopulationText.text = "Team Size: " + population;

        // Tag searches find only active objects, so these must be active when Start runs. NextTurn
        // and Battle later toggle them through these saved references, which keeps working after
        // they have been hidden.
        canvasCards = GameObject.FindGameObjectWithTag("CanvasCards");
        nextTurnButton = GameObject.FindGameObjectWithTag("NextTurnButton");
        shuffleButton = GameObject.FindGameObjectWithTag("ShuffleButton");
        updateButton = GameObject.FindGameObjectWithTag("UpdateButton");
        // enemyBoard and Enemy both hold the object tagged Enemy; Battle works through Enemy.
        enemyBoard = GameObject.FindGameObjectWithTag("Enemy");
        Board = GameObject.FindGameObjectWithTag("Board");
        Enemy = GameObject.FindGameObjectWithTag("Enemy");
        sound_effect = GetComponent<AudioSource>();
        BleedingTexts = GameObject.FindGameObjectWithTag("BleedingText");
        EnemyBleeding = GameObject.FindGameObjectWithTag("EnemyBleeding");
        Arrows = GameObject.FindGameObjectWithTag("Arrows");
    }

    public void NextTurn() 
    {
        // Hiding the hand and the three buttons blocks shuffling, upgrading or starting another
        // battle while Battle runs. Battle shows them again at its end.
        canvasCards.transform.gameObject.SetActive(false);
        nextTurnButton.transform.gameObject.SetActive(false);
        shuffleButton.transform.gameObject.SetActive(false);
        updateButton.transform.gameObject.SetActive(false);
        // Enemies must be loaded before Battle starts, because Battle reads EnemyTeamSize after
        // its first one second wait to decide whether any fighting happens.
        LoadEnemies();
        StartCoroutine(Battle());
    }

    public void Shuffle()
    {
        if(Gold >= SHUFFLE_COST)
        {   
            Gold -= SHUFFLE_COST;
            GoldText.text = "Gold: $" + Gold;
            if (canvasCards != null){
                // Only cards with IDs 1 to 99 can be dealt, so ID 0, negative IDs and IDs of 100
                // or more are left out. At least one such card must exist, since indexing an empty
                // list throws.
                List<Cards> GoodCards = new List<Cards>();
                foreach (Cards i in AllCards) {
                    if (i.ID > 0 && i.ID < 100) {
                        GoodCards.Add(i);
                    }
                }
                int len = GoodCards.Count;
                List<Cards> PickedCards = new List<Cards>();
                // Seven draws with replacement. Random.Range with int bounds excludes the upper
                // bound, so idx runs from 0 to len-1, and the same card can appear more than once
                // in a hand.
                for (int i = 0; i < 7; i++){
                   int idx = Random.Range(0, len);
                    PickedCards.Add(GoodCards[idx]); 
                }
                // The first seven children of canvasCards are the hand slots. canvasCards needs at
                // least seven children, and each slot is reactivated before its CardDisplay
                // receives the drawn card.
                for (int i = 0; i < 7; i++)
                {
                    canvasCards.transform.GetChild(i).gameObject.SetActive(true);
                    canvasCards.transform.GetChild(i).GetComponent<CardDisplay>().card = PickedCards[i];
                }
                sound_effect.clip = shuffle_sound;
                sound_effect.Play();
            }
            else{
                Debug.Log("CanvasCards Not Found 404!");
            }
        }
        else
        {
            Debug.Log("Budget constrains, shuffle failed. ");
        }
        
    }

    public void Upgrade()
    {
        // Each upgrade costs UPGRADE_COST gold and adds UPGRADE_EXP exp.
        if (Gold >= UPGRADE_COST && population < MAX_POPULATION)
        {
            Gold -= UPGRADE_COST;
            exp += UPGRADE_EXP;
            // Team size is recomputed from the new exp, so one upgrade does not always raise it.
            // Going from exp 6 to 9 keeps size 4, while going from 10 to 13 moves it from 4 to 5.
            UpdatePopulation();
            GoldText.text = "Gold: $" + Gold;
        }
        else if (population == MAX_POPULATION)
        {
            // Reached whenever team size is full, whatever the gold. A shortfall of gold with room
            // to grow falls through to the next message.
            Debug.Log("Population Maximium, please don't waste money. ");
        }
        else
        {
            Debug.Log("Budget constrains, upgrade failed. ");
        }
    }

    private void UpdatePopulation()
    {
        // Maps exp to team size by thresholds: 0 gives 1, 1 gives 2, 2 to 5 give 3, 6 to 10 give
        // 4, 11 to 15 give 5, 16 to 20 give 6, 21 to 35 give 7, and above 35 gives 8. Since exp
        // only grows, team size never shrinks. After one fight exp is 1 and size is 2; one Upgrade
        // then brings exp to 4 and size to 3.
        if(exp == 0)
        {
            population = 1;
        }
        else if(exp == 1)
        {
            population = 2;
        }
        else if (exp <= 5)
        {
            population = 3;
        }
        else if (exp <= 10)
        {
            population = 4;
        }
        else if (exp <= 15)
        {
            population = 5;
        }
        else if (exp <= 20)
        {
            population = 6;
        }
        else if (exp <= 35)
        {
            population = 7;
        }
        else
        {
            population = 8;
        }
        PopulationText.text = "Team Size: " + population;
    }

    private void LoadEnemies(){
        // The current round number is the only input EnemyController receives for building the
        // lineup.
        Enemy.GetComponent<EnemyController>().LoadEnemies(round);
    }
    // returns 0,1, ... 20 if position of mouseclick is inside bounding box of cards
    public int Collides(Vector2 mousePosition, float width, float height)
    {   
        // 7 is magic number 
        if (mousePosition.x >= -7.5f && mousePosition.y >= -7.5f && mousePosition.x <= -7.5f + width && mousePosition.y <= -7.5f + height)
        {
            // Cells form three rows of seven, 2 units apart. Column c starts at x = -7.5 + 2c, row
            // r starts at y = -7.5 + 2r, and the returned index is 7r + c. Bounds are inclusive
            // and checked in index order, so when width or height is 2 or more, points on shared
            // edges go to the lower index. Example: (-1.0, -5.0) with width and height 1 lies in
            // column 3 of row 1, which gives 10.
            return 0;
        }
        if (mousePosition.x >= -5.5f && mousePosition.y >= -7.5f && mousePosition.x <= -5.5f + width && mousePosition.y <= -7.5f + height)
        {
            return 1;
        }
        if (mousePosition.x >= -3.5f && mousePosition.y >= -7.5f && mousePosition.x <= -3.5f + width && mousePosition.y <= -7.5f + height)
        {
            return 2;
        }
        if (mousePosition.x >= -1.5f && mousePosition.y >= -7.5f && mousePosition.x <= -1.5f + width && mousePosition.y <= -7.5f + height)
        {
            return 3;
        }
        if (mousePosition.x >= 0.5f && mousePosition.y >= -7.5f && mousePosition.x <= 0.5f + width && mousePosition.y <= -7.5f + height)
        {
            return 4;
        }
        if (mousePosition.x >= 2.5f && mousePosition.y >= -7.5f && mousePosition.x <= 2.5f + width && mousePosition.y <= -7.5f + height)
        {
            return 5;
        }
        if (mousePosition.x >= 4.5f && mousePosition.y >= -7.5f && mousePosition.x <= 4.5f + width && mousePosition.y <= -7.5f + height)
        {
            return 6;
        }

        // Second row, with y from -5.5 up to -5.5 + height; indices 7 to 13 run left to right.
        if (mousePosition.x >= -7.5f && mousePosition.y >= -5.5f && mousePosition.x <= -7.5f + width && mousePosition.y <= -5.5f + height)
        {
            return 7;
        }
        if (mousePosition.x >= -5.5f && mousePosition.y >= -5.5f && mousePosition.x <= -5.5f + width && mousePosition.y <= -5.5f + height)
        {
            return 8;
        }
        if (mousePosition.x >= -3.5f && mousePosition.y >= -5.5f && mousePosition.x <= -3.5f + width && mousePosition.y <= -5.5f + height)
        {
            return 9;
        }
        if (mousePosition.x >= -1.5f && mousePosition.y >= -5.5f && mousePosition.x <= -1.5f + width && mousePosition.y <= -5.5f + height)
        {
            return 10;
        }
        if (mousePosition.x >= 0.5f && mousePosition.y >= -5.5f && mousePosition.x <= 0.5f + width && mousePosition.y <= -5.5f + height)
        {
            return 11;
        }
        if (mousePosition.x >= 2.5f && mousePosition.y >= -5.5f && mousePosition.x <= 2.5f + width && mousePosition.y <= -5.5f + height)
        {
            return 12;
        }
        if (mousePosition.x >= 4.5f && mousePosition.y >= -5.5f && mousePosition.x <= 4.5f + width && mousePosition.y <= -5.5f + height)
        {
            return 13;
        }

        // Third row, with y from -3.5; indices 14 to 20.
        if (mousePosition.x >= -7.5f && mousePosition.y >= -3.5f && mousePosition.x <= -7.5f + width && mousePosition.y <= -3.5f + height)
        {
            return 14;
        }
        if (mousePosition.x >= -5.5f && mousePosition.y >= -3.5f && mousePosition.x <= -5.5f + width && mousePosition.y <= -3.5f + height)
        {
            return 15;
        }
        if (mousePosition.x >= -3.5f && mousePosition.y >= -3.5f && mousePosition.x <= -3.5f + width && mousePosition.y <= -3.5f + height)
        {
            return 16;
        }
        if (mousePosition.x >= -1.5f && mousePosition.y >= -3.5f && mousePosition.x <= -1.5f + width && mousePosition.y <= -3.5f + height)
        {
            return 17;
        }
        if (mousePosition.x >= 0.5f && mousePosition.y >= -3.5f && mousePosition.x <= 0.5f + width && mousePosition.y <= -3.5f + height)
        {
            return 18;
        }
        if (mousePosition.x >= 2.5f && mousePosition.y >= -3.5f && mousePosition.x <= 2.5f + width && mousePosition.y <= -3.5f + height)
        {
            return 19;
        }
        if (mousePosition.x >= 4.5f && mousePosition.y >= -3.5f && mousePosition.x <= 4.5f + width && mousePosition.y <= -3.5f + height)
        {
            return 20;
        }
        // Reached when the point is in no cell, which includes the gaps between cells when width
        // or height is below 2.
        return -1;
    }

    public int HandCollides(Vector2 mousePosition, float width, float height)
    {   
        // 7 is magic number 
        if (mousePosition.x >= -7f && mousePosition.y >= -8.5f && mousePosition.x <= -7f + width && mousePosition.y <= -8.5f + height)
        {
            // Two rows of seven. Column c starts at x = -7 + 2c, half a unit right of the Collides
            // columns, and the upper row starts at y = -8.5 with indices 0 to 6.
            return 0;
        }
        if (mousePosition.x >= -5f && mousePosition.y >= -8.5f && mousePosition.x <= -5f + width && mousePosition.y <= -8.5f + height)
        {
            return 1;
        }
        if (mousePosition.x >= -3f && mousePosition.y >= -8.5f && mousePosition.x <= -3f + width && mousePosition.y <= -8.5f + height)
        {
            return 2;
        }
        if (mousePosition.x >= -1f && mousePosition.y >= -8.5f && mousePosition.x <= -1f + width && mousePosition.y <= -8.5f + height)
        {
            return 3;
        }
        if (mousePosition.x >= 1f && mousePosition.y >= -8.5f && mousePosition.x <= 1f + width && mousePosition.y <= -8.5f + height)
        {
            return 4;
        }
        if (mousePosition.x >= 3f && mousePosition.y >= -8.5f && mousePosition.x <= 3f + width && mousePosition.y <= -8.5f + height)
        {
            return 5;
        }
        if (mousePosition.x >= 5f && mousePosition.y >= -8.5f && mousePosition.x <= 5f + width && mousePosition.y <= -8.5f + height)
        {
            return 6;
        }

        // The lower row starts at y = -9.5, only one unit below, so with height 1 or more the rows
        // touch or overlap and the upper row, checked first, takes the shared points. Example:
        // (1.5, -9.0) with size 1 misses the upper row because -9.0 < -8.5, then matches column 4
        // here, giving 11.
        if (mousePosition.x >= -7f && mousePosition.y >= -9.5f && mousePosition.x <= -7f + width && mousePosition.y <= -9.5f + height)
        {
            return 7;
        }
        if (mousePosition.x >= -5f && mousePosition.y >= -9.5f && mousePosition.x <= -5f + width && mousePosition.y <= -9.5f + height)
        {
            return 8;
        }
        if (mousePosition.x >= -3f && mousePosition.y >= -9.5f && mousePosition.x <= -3f + width && mousePosition.y <= -9.5f + height)
        {
            return 9;
        }
        if (mousePosition.x >= -1f && mousePosition.y >= -9.5f && mousePosition.x <= -1f + width && mousePosition.y <= -9.5f + height)
        {
            return 10;
        }
        if (mousePosition.x >= 1f && mousePosition.y >= -9.5f && mousePosition.x <= 1f + width && mousePosition.y <= -9.5f + height)
        {
            return 11;
        }
        if (mousePosition.x >= 3f && mousePosition.y >= -9.5f && mousePosition.x <= 3f + width && mousePosition.y <= -9.5f + height)
        {
            return 12;
        }
        if (mousePosition.x >= 5f && mousePosition.y >= -9.5f && mousePosition.x <= 5f + width && mousePosition.y <= -9.5f + height)
        {
            return 13;
        }

        // No hand cell contains the point.
        return -1;
    }

    IEnumerator Battle(){
        MonoBehaviour.print(Time.time);
        sound_effect.clip = win_sound;
        sound_effect.Play(1);
        // The full value is waited after each Shake starts. It exceeds Shake's short swing plus
        // its one second label hold, so the HP change and any removal have landed before the next
        // kthActive lookup. The value minus 1 is the one second given to Breath before the arrow
        // fires.
        float breath_shake_buffer = 2f;
        yield return new WaitForSeconds(1); //Initial Battle Buffer

        // These first reads only decide whether the loop is entered; each pass re-reads the counts
        // at its top.
        int enemyCount = Enemy.GetComponent<EnemyController>().EnemyTeamSize;
        int boardCount = Board.GetComponent<BoardController>().board_size;
        
        // The condition sees the counts read at the top of the previous pass, before that pass's
        // attacks. After a side is wiped out, one more pass therefore runs, re-reads the counts,
        // picks its branch with a side at zero, and only then ends the loop. Example: a 2 v 2 pass
        // that kills both enemies is followed by a pass reading 0 enemies and 2 cards, which takes
        // the last branch.
        while (enemyCount > 0 && boardCount > 0) {
            enemyCount = Enemy.GetComponent<EnemyController>().EnemyTeamSize;
            boardCount = Board.GetComponent<BoardController>().board_size;
            // Equal sides take 2n alternating steps. On even step i, your (i/2)th active card hits
            // the first active enemy; on odd step i, enemy (i-1)/2 hits your first active card.
            // For 2 v 2 the order is your card 0, enemy 0, your card 1, enemy 1. Positions are
            // looked up live, so a removal earlier in the pass changes which card a later index
            // finds.
            if (boardCount == enemyCount) { //1 v 1
                MonoBehaviour.print("BoardCount == EmemyCount == " + boardCount);
                bool yourTurn = true;
                for (int i = 0; i < enemyCount + boardCount; i ++) { //one attack from your card then one attack from your enemy card, for 2 * boardCount times
                    if (yourTurn) {
                        yourTurn = false;
                        int enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(0); //correspodning to enemy position
                        int you_pos = Board.GetComponent<BoardController>().kthActive(i/2); //corresponding to your position  

                        // When either position is negative the step is skipped with no wait at
                        // all.
                        if (enemy_pos > -1 && you_pos > -1) { //Valid positions of your card and corresponding enemy's card
                            MonoBehaviour.print("enemy_pos is : " + enemy_pos);
                            MonoBehaviour.print("you_pos is: " + you_pos);
                            // Breath runs on the attacker for one second, then the arrow and Shake
                            // start together. Shake gets the attacker's card data, whose attack
                            // sets the damage, and 1 marks the target as an enemy.
                            StartCoroutine(Breath(Board.transform.GetChild(you_pos))); 
                            yield return new WaitForSeconds(breath_shake_buffer - 1); //card showing power period
                            StartCoroutine(ArrowShooting(0, you_pos, enemy_pos));//Buffer so that you can see your card shows what its doing and then arrow goes off
                            StartCoroutine(Shake(Enemy.transform.GetChild(enemy_pos),Board.GetComponent<BoardController>().boardCards[you_pos] ,1, enemy_pos)); //if enemy's your's attack is half of our attack, your card attacks enemy
                            yield return new WaitForSeconds(breath_shake_buffer);                   //buffer while card is taking damage
                        } 
                    } 
                    else {
                        yourTurn = true;
                        int enemy_pos = Enemy.GetComponent<EnemyController>().kthActive((i-1)/2); //corresponding to enemy position
                        int you_pos = Board.GetComponent<BoardController>().kthActive(0); //corresponding to your position
                        if (enemy_pos > -1 && you_pos > -1) {
                            MonoBehaviour.print("enemy_pos is : " + enemy_pos);
                            MonoBehaviour.print("you_pos is: " + you_pos);
                            StartCoroutine(Breath(Enemy.transform.GetChild(enemy_pos))); //card showing power period
                            yield return new WaitForSeconds(breath_shake_buffer - 1); 
                            StartCoroutine(ArrowShooting(1, you_pos, enemy_pos));//Buffer so that you can see your card shows what its doing and then arrow goes off
                            StartCoroutine(Shake(Board.transform.GetChild(you_pos), Enemy.GetComponent<EnemyController>().EnemyCards[enemy_pos] , 0, you_pos)); //if enemy's your's attack is half of our attack, your card attacks enemy
                            yield return new WaitForSeconds(breath_shake_buffer);                   //buffer while card is taking damage
                        }
                    }
                }
            }
            else if (boardCount < enemyCount) { //2 v 3
                if (boardCount == 0) { //your entire team dies,lose hp and go next round
                    // No damage is dealt here: each enemy only plays Breath, one second apart. The
                    // HP loss is applied after the loop ends.
                    for (int i = 0; i < enemyCount; i ++){
                        StartCoroutine(Breath(Enemy.transform.GetChild(i)));
                        yield return new WaitForSeconds(breath_shake_buffer-1);
                    }
                    
                }
                else if (boardCount == 1) { //need to solve si v 1s cases
                    // A single remaining card attacks the first enemy once, then every enemy
                    // counted at the start of the pass takes its turn against that card.
                    int enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(0); //if you team only has 1 card, it attacks all of enemy's team
                    int you_pos = Board.GetComponent<BoardController>().kthActive(0); //if you team only has 1 card, it attacks all of enemy's team
                    if (enemy_pos > -1 && you_pos > -1) {
                        MonoBehaviour.print("enemy_pos is : " + enemy_pos);
                        MonoBehaviour.print("you_pos is: " + you_pos);
                        StartCoroutine(Breath(Board.transform.GetChild(you_pos)));
                        yield return new WaitForSeconds(breath_shake_buffer - 1); //card showing power period
                        StartCoroutine(ArrowShooting(0, you_pos, enemy_pos));//Buffer so that you can see your card shows what its doing and then arrow goes off
                        StartCoroutine(Shake(Enemy.transform.GetChild(enemy_pos),Board.GetComponent<BoardController>().boardCards[you_pos] ,1, enemy_pos));
                        yield return new WaitForSeconds(breath_shake_buffer);
                        // j runs over the enemy count taken at the start of the pass. If your
                        // attack removed an enemy, a late kthActive(j) can find no card, and that
                        // step is skipped.
                        for (int j = 0; j < enemyCount; j++){
                            enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(j);
                            // The target is looked up again before each enemy attack because
                            // the earlier Shake may have removed the board card; once
                            // kthActive returns -1 the remaining enemies skip their attack.
                            you_pos = Board.GetComponent<BoardController>().kthActive(0);
                            if (enemy_pos > -1 && you_pos > -1) {
                                MonoBehaviour.print("enemy_pos is : " + enemy_pos);
                                StartCoroutine(Breath(Enemy.transform.GetChild(enemy_pos))); //card showing power period
                                yield return new WaitForSeconds(breath_shake_buffer - 1); 
                                StartCoroutine(ArrowShooting(1, you_pos, enemy_pos));//Buffer so that you can see your card shows what its doing and then arrow goes off
                                MonoBehaviour.print("you_pos is: " + you_pos);
                                StartCoroutine(Shake(Board.transform.GetChild(you_pos), Enemy.GetComponent<EnemyController>().EnemyCards[enemy_pos], 0, you_pos)); //if enemy's your's attack is half of our attack, your card attacks enemy
                                yield return new WaitForSeconds(breath_shake_buffer); 
                            }
                        }
                    }
                
                }

                else { //now load balance for 2 v 3 and above (with no weird lians)
                    // Two or more cards against more enemies take enemyCount + boardCount steps on
                    // a fixed schedule. Steps 0 and 2 are your attacks on the first enemy; steps
                    // 1, 3, 4 and any later step are enemy attacks on your first active card. For
                    // 2 v 3 with no removals the order is card 0, enemy 0, card 1, enemy 1, enemy
                    // 2, so each card and each enemy attacks once.
                    for (int your_pos = 0; your_pos < enemyCount + boardCount; your_pos++){
                        if (your_pos == 0 || your_pos == 2){ //0th and 2nd position of yours attack 0th posiion of enemy
                            int enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(0);
                            int you_pos;
                            // The attacker depends on the live board size. With 2 cards, step 0
                            // uses the first and step 2 the second; with 1 card left, step 2 uses
                            // it; every other case uses slot 0 directly, without kthActive.
                            if (Board.GetComponent<BoardController>().board_size == 2) { //You have 2 cards
                                you_pos = Board.GetComponent<BoardController>().kthActive(your_pos/2);
                            }
                            else if (your_pos == 2 && Board.GetComponent<BoardController>().board_size == 1) {// you have 1 card
                                you_pos = Board.GetComponent<BoardController>().kthActive(0);
                            }
                            else {
                                MonoBehaviour.print("More Enemies Case occurs BUG: You_Pos temporarilty set to 0");
                                you_pos = 0;
                            }
                            if (enemy_pos > -1 && you_pos > -1) {
                                MonoBehaviour.print("enemy_pos is : " + enemy_pos);
                                MonoBehaviour.print("you_pos is: " + you_pos);   
                                StartCoroutine(Breath(Board.transform.GetChild(you_pos)));  
                                yield return new WaitForSeconds(breath_shake_buffer - 1); //card showing power period
                                StartCoroutine(ArrowShooting(0, you_pos, enemy_pos));//Buffer so that you can see your card shows what its doing and then arrow goes off
                                StartCoroutine(Shake(Enemy.transform.GetChild(enemy_pos),Board.GetComponent<BoardController>().boardCards[you_pos] ,1, enemy_pos));
                                yield return new WaitForSeconds(breath_shake_buffer); 
                            
                            }
                        }
                        else { //1st position of yours attacks 0th of theirs, 3rd attacks 0th if teamsize <= 2, 3rd attacsk 1st if teamsize = 2 
                               //4th attacsk 0th if teamsize = 1, 4th attacks 1st if teamsize = 2, 4th attacks 2nd if teamsize = 3
                            int enemy_pos;
                            // Enemy attackers are picked by step and by the live enemy team size,
                            // so removals shift later steps onto the survivors. Step 3 takes the
                            // second enemy only while 3 remain, and step 4 takes the third, second
                            // or first as 3, 2 or 1 remain.
                            if (your_pos == 1){
                                enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(0);
                            }
                            else if (your_pos == 3) {
                                if (Enemy.GetComponent<EnemyController>().EnemyTeamSize == 3) {
                                    enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(1);
                                }
                                else if (Enemy.GetComponent<EnemyController>().EnemyTeamSize == 2) {
                                    enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(0);
                                }
                                else {
                                    enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(0);
                                }
                            }
                            else if (your_pos == 4) {
                                if (Enemy.GetComponent<EnemyController>().EnemyTeamSize == 3) {
                                    enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(2);
                                }
                                else if (Enemy.GetComponent<EnemyController>().EnemyTeamSize == 2) {
                                    enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(1);
                                }
                                else if (Enemy.GetComponent<EnemyController>().EnemyTeamSize == 1) {
                                    enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(0);
                                }
                                else {
                                    enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(0);
                                }
                                    
                            }
                            else {
                                // Steps beyond 4 occur only when the two sides total more than
                                // five cards, and they fall back to the first enemy.
                                enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(0);
                                MonoBehaviour.print("Never Exist Case Occurs? WTFWCNM");
                            }
                            // The target is your first active card at the moment of this step.
                            int you_pos = Board.GetComponent<BoardController>().kthActive(0);
                            if (enemy_pos > -1 && you_pos > -1) {
                                MonoBehaviour.print("enemy_pos is : " + enemy_pos);
                                MonoBehaviour.print("you_pos is: " + you_pos);
                                StartCoroutine(Breath(Enemy.transform.GetChild(enemy_pos)));
                                yield return new WaitForSeconds(breath_shake_buffer - 1); //card showing power period
                                StartCoroutine(ArrowShooting(1, you_pos, enemy_pos));//Buffer so that you can see your card shows what its doing and then arrow goes off
                                StartCoroutine(Shake(Board.transform.GetChild(you_pos), Enemy.GetComponent<EnemyController>().EnemyCards[enemy_pos] , 0, you_pos));
                                yield return new WaitForSeconds(breath_shake_buffer);     
                                            
                            }
                        }
                    }
                }
            
            }
            else { // harder mode
                MonoBehaviour.print("More Board Chess");
                // With more cards on your side, every card on both sides gets one energy point per
                // pass, so each attacks at most once. The active slots of both sides are captured
                // before any attack, and a captured slot is used only while its positions entry is
                // still 1.
                bool yourTurn = true;
                int countA = enemyCount;
                int countB = boardCount;
                int[] enemy_energy_points = new int[countA];
                int[] board_energy_points = new int[countB];
                int[] enemy_posindex = new int[countA];
                int[] board_posindex = new int[countB];
                for (int i = 0; i < countA; i ++){
                    enemy_energy_points[i] = 1;
                    enemy_posindex[i] = Enemy.GetComponent<EnemyController>().kthActive(i);
                }
                for (int i = 0; i < countB; i ++){
                    board_energy_points[i] = 1;
                    board_posindex[i] = Board.GetComponent<BoardController>().kthActive(i);
                }
                
                // Example 3 v 2 with no removals: your card A, enemy 0, card B, enemy 1, card C,
                // five steps in all, with each card acting once.
                for (int i = 0; i < enemyCount + boardCount; i ++) {
                    
                    if (yourTurn) {     
                        //AI Algorithm in here
                        int enemy_pos = Enemy.GetComponent<EnemyController>().kthActive(0);
                        // Your attacker is the first captured card that still has energy and whose
                        // slot is still occupied. A card removed earlier in the pass is passed
                        // over, and if no card qualifies, you_pos stays -1 and the step does
                        // nothing.
                        int you_pos = -1;
                        for(int j = 0; j < countB; j ++){
                            if(board_energy_points[j] == 1){
                                int correspondingPosition = board_posindex[j];
                                if(Board.GetComponent<BoardController>().positions[correspondingPosition] == 1){
                                    // The attacker is the captured slot itself, so a removal
                                    // earlier in the pass does not shift it to another card.
                                    you_pos = correspondingPosition;
                                    --board_energy_points[j];
                                    break;
                                }
                            }
                        }
                        
                        if (enemy_pos > -1 && you_pos > -1) {
                            MonoBehaviour.print("enemy_pos is : " + enemy_pos);
                            MonoBehaviour.print("you_pos is: " + you_pos);
                            StartCoroutine(Breath(Board.transform.GetChild(you_pos)));
                            yield return new WaitForSeconds(breath_shake_buffer - 1); //card showing power period
                            StartCoroutine(ArrowShooting(0, you_pos, enemy_pos));//Buffer so that you can see your card shows what its doing and then arrow goes off
                            StartCoroutine(Shake(Enemy.transform.GetChild(enemy_pos),Board.GetComponent<BoardController>().boardCards[you_pos] ,1, enemy_pos));
                            yield return new WaitForSeconds(breath_shake_buffer);
                        }

                        // The turn passes to the enemy only while it still has cards; otherwise
                        // your side keeps the turn for the remaining steps.
                        if (Enemy.GetComponent<EnemyController>().EnemyTeamSize > 0) {
                            yourTurn = false;
                        }
                    }
                    else{
                        // Enemy steps mirror yours: the first captured enemy slot that has energy
                        // left and is still marked 1 attacks your first active card, and the turn
                        // returns to you only while your board has cards.
                        int you_pos = Board.GetComponent<BoardController>().kthActive(0);
                        int enemy_pos = -1;
                        //AI Algorithm here 
                        for(int j = 0; j < countA; j ++){
                            if(enemy_energy_points[j] == 1){
                                int correspondingPosition = enemy_posindex[j];
                                if(Enemy.GetComponent<EnemyController>().positions[correspondingPosition] == 1){
                                    enemy_pos = correspondingPosition;
                                    --enemy_energy_points[j];
                                    break;
                                }
                            }
                        }
                        
                        if (enemy_pos > -1 && you_pos > -1) {
                            MonoBehaviour.print("enemy_pos is : " + enemy_pos);
                            MonoBehaviour.print("you_pos is: " + you_pos);
                            StartCoroutine(Breath(Enemy.transform.GetChild(enemy_pos)));
                            yield return new WaitForSeconds(breath_shake_buffer - 1); //card showing power period
                            StartCoroutine( ArrowShooting(1, you_pos, enemy_pos));//Buffer so that you can see your card shows what its doing and then arrow goes off
                            StartCoroutine(Shake(Board.transform.GetChild(you_pos), Enemy.GetComponent<EnemyController>().EnemyCards[enemy_pos] , 0, you_pos));
                            yield return new WaitForSeconds(breath_shake_buffer);  
                            
                        }
                        if (Board.GetComponent<BoardController>().board_size > 0) {
                            yourTurn = true;
                        }
                    }
                    
                
                }
            }
            
        }
        // Victory is judged from the count re-read at the top of the last pass, which is the state
        // left by the previous pass's fighting.
        bool enemyDefeated = enemyCount == 0;
        MonoBehaviour.print(enemyDefeated);
        MonoBehaviour.print(boardCount);
        if (!enemyDefeated) {
            // A loss costs one HP per enemy still on the board: with HP 10 and 2 survivors, HP
            // becomes 8.
            HP -= Enemy.GetComponent<EnemyController>().EnemyTeamSize;
            HPText.text = "HP: " + HP;
            if (HP <= 0) {
                MonoBehaviour.print("GAME OVER, HAHAHA");
            }
        }
        else if (round == 13) {
            MonoBehaviour.print("You Win!");
        }
        // The round advances after every fight, won or lost.
        round++;
        RoundText.text = "Round: " + round;
        ///win bouns
        if (round < 5) {
            // Income uses the round that has already advanced: leaving round 1 pays 2 + 3 = 5,
            // leaving round 3 pays 7, and from the move into round 5 onward it is a flat 8. It is
            // paid whether the fight was won or lost.
            Gold += round + 3;
        }
        else {
            Gold += 8;
        }
        ///upgrade exp bouns
        exp ++;
        // One exp per fight lets team size grow without Upgrade; after the first fight, exp goes
        // from 0 to 1 and size from 1 to 2.
        UpdatePopulation();
        

        // Shuffle charges SHUFFLE_COST like a manual shuffle and only runs if there is enough gold,
        // so the new hand is taken out of this round's income.
        Shuffle();
        // Set again because Shuffle updates the label only when it charges, and the income above
        // was added straight to Gold.
        GoldText.text = "Gold: $" + Gold;
        // The shop controls hidden by NextTurn return only here, after all of the battle's waits
        // have run.
        canvasCards.transform.gameObject.SetActive(true);
        nextTurnButton.transform.gameObject.SetActive(true);
        shuffleButton.transform.gameObject.SetActive(true);
        updateButton.transform.gameObject.SetActive(true);
        // Enemies are cleared last, after the new hand is dealt; the next NextTurn loads enemies
        // for the new round number.
        Enemy.GetComponent<EnemyController>().ClearEnemies();
    
    }
    IEnumerator Breath(Transform Lungs) //expanding and shrinking animaiton we want to develop for cards in Battle()
    {
        // A destroyed Transform compares as false in Unity, so a card already removed gets no
        // animation. The check is made once, before the animation starts.
        if (Lungs) {
            MonoBehaviour.print("Breathing");
            float InitScale = 1f; // scale of card in the beginning
            float _currentScale = InitScale; 
            float TargetScale = 1.4f;  //scale of card highest point
            // The factor multiplies the starting localScale, so a card with a non-unit scale keeps
            // its proportions and ends at exactly that scale.
            Vector3 temp = Lungs.localScale;
            int shakes = 5; //Gradual
            int animationLoops = 2; // expand -> shrink -> expand -> shrink
            float totalTime = 0.2f;
            // Each step changes the factor by 0.4 / 5 = 0.08 and waits 0.2 / 5 = 0.04 seconds. The
            // factor is clamped at 1.4 and 1.0, and the loop ends after two full swell-and-shrink
            // cycles.
            float _deltaTime = totalTime/shakes;
            float _dx = (TargetScale - InitScale)/shakes;
            bool _upScale = true;
            int animationCount = 0;
            while (animationCount != animationLoops) {
                if (_upScale) {
                    _currentScale += _dx;
                    if (_currentScale > TargetScale) {
                        _upScale = false;
                        _currentScale = TargetScale;
                    }
                    Lungs.localScale = temp * _currentScale;
                    yield return new WaitForSeconds(_deltaTime);
                }
                // This is a second if rather than an else, so on the step that reaches the peak,
                // the shrink begins in the same loop pass.
                if (!_upScale) {
                    _currentScale -= _dx;
                    if (_currentScale < InitScale) {
                        _upScale = true;
                        ++animationCount;
                        _currentScale = InitScale;
                    }
                    Lungs.localScale = temp * _currentScale;
                    yield return new WaitForSeconds(_deltaTime);
                }
            }
        }
        else {
            MonoBehaviour.print("Sprite was killed already!");
        }
        
        
    }
    IEnumerator Shake(Transform Lungs, Cards c, int isEnemy, int index) { //expanding and shrinking animaiton we want to develop for cards in Battle()
        // Same destroyed-object check as Breath: a target that is already gone gets neither the
        // swing nor any damage.
        if (Lungs) {
            float InitX = 0;
            float _currentX = InitX; 
            float TargetX = 0.3f;  
            int shakes = 5; //Gradual
            int animationLoops = 2; // right -> left -> right -> left
            float totalTime = 0.1f;
            float _deltaTime = totalTime/shakes;
            // Steps are 0.3 * 2 / 5 = 0.12 units, each followed by 0.1 / 5 = 0.02 seconds, so the
            // card swings between +0.3 and -0.3 and is clamped at each end.
            float _dx = (TargetX - InitX) * 2/shakes;
            bool _rightM = true;
            // Only x moves. The starting position is captured here, and x is restored after the
            // loop so the card lands back where it began.
            Vector3 init_pos = Lungs.position;
            float init_x = init_pos.x;
            int animationCount = 0;
            while (animationCount != animationLoops) {
                if (_rightM) {
                    _currentX += _dx;
                    if (_currentX > TargetX) {
                        _rightM = false;
                        _currentX = TargetX;
                    }
                    Lungs.position = new Vector3(init_x + _currentX, init_pos.y, init_pos.z);
                    yield return new WaitForSeconds(_deltaTime);
                }
                else {
                    _currentX -= _dx;
                    if (_currentX < -1 * TargetX) {
                        _rightM = true;
                        ++animationCount;
                        _currentX = -1 * TargetX;
                    }
                    Lungs.position = new Vector3(init_x + _currentX, init_pos.y, init_pos.z);
                    yield return new WaitForSeconds(_deltaTime);
                }
            }
            Lungs.position = new Vector3(init_x, init_pos.y, init_pos.z);

            // Damage is half the attacker's attack, using integer division: attack 7 shows "- 3"
            // and removes 3 HP, while attack 1 deals 0.
            string t = "- " + c.attack/2;
            //Get text
            
            if (isEnemy == 1) {
                // The label is the EnemyBleeding child at the target's slot index, so those
                // children must line up with the enemy slots.
                EnemyBleeding.transform.GetChild(index).GetComponent<Text>().text = t;
                EnemyBleeding.transform.GetChild(index).GetComponent<Text>().transform.localScale = new Vector3(2,2,2);
                GameObject myText = EnemyBleeding.transform.GetChild(index).gameObject;
                myText.SetActive(true);
                // HP drops only after the label's one second hold. The label is hidden and its
                // scale reset first, so the slot's text is ready for the next hit.
                yield return new WaitForSeconds(1f);
                myText.SetActive(false);
                myText.GetComponent<Text>().transform.localScale = new Vector3(1,1,1);
                Enemy.GetComponent<EnemyController>().HPs[index] -= c.attack/2;
                // Removal happens at zero as well as below it: a 4 HP enemy hit for 4 is removed.
                if (Enemy.GetComponent<EnemyController>().HPs[index] <= 0) {
                    Enemy.GetComponent<EnemyController>().removeEnemy(index);
                }
            }
            else {
                // Your side mirrors this with BleedingTexts, a smaller 1.5 label scale,
                // BoardController.HPs and removeCard(index, 1).
                BleedingTexts.transform.GetChild(index).GetComponent<Text>().text = t;
                BleedingTexts.transform.GetChild(index).GetComponent<Text>().transform.localScale = new Vector3(1.5f,1.5f,1.5f);
                GameObject myText = BleedingTexts.transform.GetChild(index).gameObject;
                myText.SetActive(true);
                yield return new WaitForSeconds(1f);
                myText.SetActive(false);
                myText.GetComponent<Text>().transform.localScale = new Vector3(1,1,1);
                Board.GetComponent<BoardController>().HPs[index] -= c.attack/2;
                if (Board.GetComponent<BoardController>().HPs[index] <= 0) {
                    Board.GetComponent<BoardController>().removeCard(index, 1);
                }
            }
            
        }
        else {
            MonoBehaviour.print("Sprite was already killed!");
        }
    }
    IEnumerator ArrowShooting(int flip, int you_pos, int enemy_pos) { //flip = 0 when you attack, flip = 1 when enenmy attacks
        if (flip == 0) {
            // Arrows holds three children per board slot, one for each enemy slot, at index
            // you_pos * 3 + enemy_pos; board slot 2 against enemy slot 1 uses child 7. The same
            // child serves both directions.
            Arrows.transform.GetChild(you_pos * 3 + enemy_pos).gameObject.SetActive(true);
            yield return new WaitForSeconds(ARROW_SHOOTING_BUFFER);
            Arrows.transform.GetChild(you_pos * 3 + enemy_pos).gameObject.SetActive(false);
        }
        else {
            Transform gameObj = Arrows.transform.GetChild(you_pos * 3 + enemy_pos);
            // Enemy attacks turn the arrow 180 degrees about z so it points back at your card, and
            // the turn is undone after the hold. Without the second turn, the next player attack
            // through this child would point the wrong way.
            gameObj.transform.eulerAngles = new Vector3(gameObj.transform.eulerAngles.x, gameObj.transform.eulerAngles.y, gameObj.transform.eulerAngles.z + 180);
            Arrows.transform.GetChild(you_pos * 3 + enemy_pos).gameObject.SetActive(true);
            yield return new WaitForSeconds(ARROW_SHOOTING_BUFFER);
            Arrows.transform.GetChild(you_pos * 3 + enemy_pos).gameObject.SetActive(false);
            gameObj.transform.eulerAngles = new Vector3(gameObj.transform.eulerAngles.x, gameObj.transform.eulerAngles.y, gameObj.transform.eulerAngles.z + 180);
        }
    }
}
