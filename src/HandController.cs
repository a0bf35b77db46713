using UnityEngine;

/// <summary>
/// The hand has 14 slots, the 7 by 2 grid that GamePlay.HandCollides maps. positions holds a 0/1
/// flag per slot, and handCards, the child sprite and the child's ChessDrag.enable at the same
/// index are kept in step with it.
/// </summary>
public class HandController : MonoBehaviour
{
    //HAND SPECIFIC CONSTANTS
    public int[] positions = new int[TOTAL_HAND_SIZE];
    public Cards[] handCards = new Cards[TOTAL_HAND_SIZE];
    public const int TOTAL_HAND_SIZE = 14;

    /// <summary>
    /// Puts the card into the lowest empty slot and returns true, or returns false with nothing
    /// changed when all slots are taken.
    /// </summary>
    public bool addCard(Cards c)
    {
        for (int i = 0; i < TOTAL_HAND_SIZE; i ++)
        {
            if(positions[i] == 0)
            {
                transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = c.artwork;//add card
                transform.GetChild(i).GetComponent<ChessDrag>().enable = true;//only a held card can be dragged
                handCards[i] = c;//add the card by index
                positions[i] = 1;//set flag
                return true;
            }
        }
        Debug.Log("Hand is full");
        return false;
    }

    /// <summary>
    /// Expects index in 0..13. Empties the slot.
    /// </summary>
    public void removeCard(int a)//index a
    {
        positions[a] = 0;//reset flag
        handCards[a] = null;//remove card
        transform.GetChild(a).GetComponent<SpriteRenderer>().sprite = null;
        transform.GetChild(a).GetComponent<ChessDrag>().enable = false;
    }
}
