/*
 * Lets the player manage board cells with the mouse. A right click over an occupied cell sends its
 * card back to the hand, and a left drag moves this cell's sprite and, on release, swaps board
 * slots with the cell under the pointer. Every hit test goes through GamePlay.Collides, which
 * gives a slot index or -1, and the static locked flag turns dragging off for all cells.
 */
using UnityEngine;

public class CellCollide : MonoBehaviour
{
    [SerializeField]
    private Vector2 initialPosition;
    private Vector2 mousePosition;
    private float deltaX;
    private float deltaY;
    /// <summary>
    /// Static, so one flag is shared by every cell; the right-click path in Update does not check
    /// it.
    /// </summary>
    public static bool locked;

    GameObject board;
    GameObject hand;
    GameObject canvas;

    Cards m_card;
    int population;

    //BOARD CONSTANTS
    private float width = 2;//size of the sprites
    private float height = 2;

    void Start()
    {
        canvas = GameObject.FindGameObjectWithTag("Canvas");//this and the following ideas rely on indexing elements
        board = GameObject.FindGameObjectWithTag("Board");//based off of tags
        hand = GameObject.FindGameObjectWithTag("Hand");
        // The drop handler snaps back here, so only slot contents move between cells, never the
        // sprite objects.
        initialPosition = transform.position;
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(1))
        {
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            //if it is legal to move, move the card to the hand, else ignore
            int index = canvas.GetComponent<GamePlay>().Collides(mousePosition, width, height);
            if(index != -1)//if there is a valid response
            {   
                if(board.GetComponent<BoardController>().positions[index] == 1)//board position used
                {
                    
                    if(hand.GetComponent<HandController>().addCard(
                        board.GetComponent<BoardController>().boardCards[index]))//if addCard works
                        {
                            // Runs only when the hand accepted the card, and passes 0 so
                            // removeCard does not add the card to the hand a second time.
                            board.GetComponent<BoardController>().removeCard(index,0);
                        }
                }
            }
        }
    }

    void OnMouseDown()
    {
        if(!locked)
        {
            // The pointer's offset from the sprite keeps it from jumping onto the cursor when the
            // drag starts.
            deltaX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
            deltaY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
            board.GetComponent<BoardController>().playDraggingSound();
        }
    }

    void OnMouseDrag()
    {
        if(!locked)
        {
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector2(mousePosition.x - deltaX, mousePosition.y - deltaY);
        }
    }

    void OnMouseUp()
    {
        if(!locked)
        {
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            int index = canvas.GetComponent<GamePlay>().Collides(mousePosition, width, height);
            
            // This cell's sibling index is used as its board slot; swapCards refuses if both slots
            // are empty.
            if(index != -1)
            {
                //COLLISION EFFECTS INDEX
                board.GetComponent<BoardController>().swapCards(transform.GetSiblingIndex(), index);
            }
            transform.position = initialPosition;
        }
    }
}
