using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board has 21 slots. positions holds a 0/1 flag per slot, and boardCards, HPs and the child
/// sprite at the same index are kept in step with it.
/// </summary>
public class BoardController : MonoBehaviour
{   
    //BOARD SPECIFIC CONSTANTS
    public int[] positions = new int[TOTAL_BOARD_SIZE];
    public Cards[] boardCards = new Cards[TOTAL_BOARD_SIZE];
    public int[] HPs = new int[TOTAL_BOARD_SIZE];
    public int board_size;
    public const int TOTAL_BOARD_SIZE = 21;
    public GameObject canvas = null;
    public GameObject hand = null;

    //ITEM MANAGEMENT
    [SerializeField]
    public Dictionary<int, int> updateDict = new Dictionary<int, int>();//Monitor cards/posions for open slots

    //POKEMON ARTIFICIAL INTELLIGENCE DIFFICULTY
    public const int level_difficulty = 3;//Max 3, Min 1

    //SOUNDS
    public AudioClip evolve_sound;
    public AudioClip dragging_sound;
    public AudioSource sound;
    
    // Start is called before the first frame update
    void Start()
    {
        canvas = GameObject.FindGameObjectWithTag("Canvas");
        hand = GameObject.FindGameObjectWithTag("Hand");
        sound = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Counts copies of each card ID on the board. A count of 3 triggers a merge in acceptHandCard.
    /// </summary>
    void insertDict(int insertID)
    {
        if(updateDict.ContainsKey(insertID))
        {
            updateDict[insertID] += 1;
        } else {
            updateDict.Add(insertID, 1);
        }
    }
    
    /// <summary>
    /// Counts are clamped at zero. Removing an ID that was never added only logs a message.
    /// </summary>
    void removeDict(int ID)
    {
        if (updateDict.ContainsKey(ID))
        {
            updateDict[ID] -= 1;
            if(updateDict[ID] < 0)
            {
                Debug.Log("Negative updateDict[ID] detected!");
                updateDict[ID] = 0;
            }
        } else {
            Debug.Log("Invalid updateDict removal detected!");
        }
    }

    /// <summary>
    /// Expects index in 0..20. Fills an empty slot and returns true, or returns false with nothing
    /// changed when the slot is taken.
    /// </summary>
    public bool acceptHandCard(int index, Cards c)
    {
        
        //make sure the board isn't being used
        if(positions[index] == 0)
        {
            //update positions and display
            transform.GetChild(index).GetComponent<SpriteRenderer>().sprite = c.artwork;//add card
            boardCards[index] = c;//add the card by index
            board_size ++;
            HPs[index] = c.HP;//add health
            positions[index] = 1;//set flag
            insertDict(c.ID);
            //attempt to evolve the card
            if(updateDict[c.ID] >= 3)
            {

                try{
                    //update the dictionary (but careful to manipulate dictionary successfully!)
                    int new_level = c.ID + 100;
                    // The merged card's ID is the source ID plus 100, so 5 becomes 105. Any
                    // exception in this block is logged and skips the merge.
                    Cards new_card = canvas.GetComponent<GamePlay>().FindCardFromID(new_level);//error catch here
                    updateDict[c.ID] -= 3;
                    if(new_card != null)
                    {
                        //play evolution sound
                        sound.clip = evolve_sound;
                        sound.Play();
                        //evolve the card
                        int migrated = 0;
                        // Only the first three matching slots in index order are cleared, and the
                        // card just placed counts among them.
                        for (int i = 0; i < TOTAL_BOARD_SIZE; i ++)
                        {
                            Cards c_target = boardCards[i];
                            if(c_target!=null)
                            {
                                if(c_target.ID==c.ID && migrated<3)
                                {
                                    migrated ++;
                                    // Passing 0 discards these cards instead of returning them to
                                    // the hand.
                                    removeCard(i,0);//ensures that all parts of card are removed
                                }
                            }
                        }
                        //set a target to append the new card
                        int target = 0;
                        // The merged card goes into the lowest empty slot. Three slots were just
                        // freed, so one exists.
                        for (int i = 0; i < TOTAL_BOARD_SIZE; i ++)
                        {
                            if(positions[i] == 0) 
                            {
                                target = i;
                                break;
                            }
                        }
                        //append the new card
                        acceptHandCard(target, new_card);
                        printDictionary(updateDict);
                    }

                } catch(System.Exception)
                {
                    Debug.Log("Pokemon level maxim reached");
                }
                
            
            }
            return true;
        }else{
            Debug.Log("Board position is occupied");
            return false;
        }
    }

    /// <summary>
    /// Swaps the flag, card, HP and sprite of two slots. Returns 1 on success, or 0 when an index
    /// is out of range or both slots are empty.
    /// </summary>
    public int swapCards(int a, int b)
    {
        if(a>=0 && b>=0 && a<TOTAL_BOARD_SIZE && b<TOTAL_BOARD_SIZE)
        {
            // Swapping two empty slots would change nothing, so it is refused.
            if((positions[a]!=0) || (positions[b]!=0))
            {
                //update positions
                int temp_pos = positions[a];
                positions[a] = positions[b];
                positions[b] = temp_pos;
                //update boardCards
                Cards temp_card = boardCards[a];
                boardCards[a] = boardCards[b];
                boardCards[b] = temp_card;
                //update HPs
                int temp_hp = HPs[a];
                HPs[a] = HPs[b];
                HPs[b] = temp_hp;
                //update the display
                Sprite temp_sprite = transform.GetChild(a).GetComponent<SpriteRenderer>().sprite;//copy sprite in box "a"
                transform.GetChild(a).GetComponent<SpriteRenderer>().sprite = transform.GetChild(b).GetComponent<SpriteRenderer>().sprite;//place sprite from box "b" into box"a"
                transform.GetChild(b).GetComponent<SpriteRenderer>().sprite = temp_sprite;//place temp_sprite back into box "b"
                return 1;//returns 1 if swap is successful
            }
        }
        Debug.Log("Swap operation encounters index out of range error!");
        return 0;//returns 0 if there is an error
    
    }

    /// <summary>
    /// gameplay_call 1 sends the card back to the hand, and any other value discards it. Returns 0
    /// when the index is out of range or the slot is empty.
    /// </summary>
    public int removeCard(int a, int gameplay_call)//index a
    {
        if(a>=0 && a<TOTAL_BOARD_SIZE && positions[a] == 1)
        {
            positions[a] = 0;//reset flag
            HPs[a] = 0;//remove hp
            if(gameplay_call == 1)
                hand.GetComponent<HandController>().addCard(boardCards[a]);//return the card to the hand
            // The ID must be read before boardCards[a] is cleared below.
            removeDict(boardCards[a].ID);
            boardCards[a] = null;//remove card
            board_size --;
            transform.GetChild(a).GetComponent<SpriteRenderer>().sprite = null;
            return 1;//returns 1 if removal is successful
        }
        Debug.Log("removeCard operation fails");
        return 0;//returns 0 if removal is unsuccessful
    }

    public void printDictionary(Dictionary<int, int> input)
    {
        Debug.Log("Printing dictionary: ");
        foreach(KeyValuePair<int, int> element in input)
        {
            Debug.Log("["+element.Key.ToString()+"] -- " + "["+element.Value.ToString()+"]");
        }
        Debug.Log("------------------------------------------------------------------------");
    }

    public void playDraggingSound()
    {
        sound.clip = dragging_sound;
        sound.Play();
    }

    /// <summary>
    /// Returns the slot of the k-th occupied slot, counting from 0, or -1 if there are too few.
    /// With slots 2, 5 and 9 occupied, k=1 gives 5.
    /// </summary>
    public int kthActive(int k)
    {
        int counter = 0;
        for (int i = 0; i < TOTAL_BOARD_SIZE; i ++)
        {
            if(positions[i] == 1)
            {
                if(counter == k) return i;
                counter ++;
            }
        }
        return -1;
    }
}
