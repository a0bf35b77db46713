/*
 * Drags a hand card onto the board and sells hand cards on right-click. A press recomputes the
 * shared locked flag and records the cursor offset. A drag moves the card by that offset. A
 * release asks GamePlay for the board slot under the cursor and, unless locked, passes the card to
 * BoardController, removing it from the hand if it is accepted.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChessDrag : MonoBehaviour
{
    [SerializeField]
    private Vector2 initialPosition;
    private Vector2 mousePosition;

    /// <summary>
    /// The offset between cursor and card, taken on press so the card keeps its grip point: a card
    /// at (1,0) clicked at (1.3,0.2) gives (0.3,0.2), so a cursor at (2,1) puts the card at
    /// (1.7,0.8).
    /// </summary>
    private float deltaX, deltaY;

    private GameObject board;
    private GameObject hand;

    private GameObject canvas;
    private Cards m_card;
    private int population;

    public bool enable;

    private float width = 2.0f, height = 2.0f;

    /// <summary>
    /// Static, so every card shares one value; it is recomputed on each press.
    /// </summary>
    public static bool locked;

    void Start()
    {
        canvas = GameObject.FindGameObjectWithTag("Canvas");  
        board = GameObject.FindGameObjectWithTag("Board");
        hand = GameObject.FindGameObjectWithTag("Hand");
        initialPosition = new Vector2(transform.position.x, transform.position.y);
    }

    void Update() {
        // remove card
        if(Input.GetMouseButtonDown(1)) {
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            int removeIndex = canvas.GetComponent<GamePlay>().HandCollides(mousePosition, 1.0f, 1.0f);
            if(removeIndex != -1) {
                // Only an occupied slot (value 1) is sold, and its cost is read and refunded
                // before removeCard runs.
                if(hand.GetComponent<HandController>().positions[removeIndex] == 1) {
                    canvas.GetComponent<GamePlay>().addGold(hand.GetComponent<HandController>().handCards[removeIndex].cost);
                    hand.GetComponent<HandController>().removeCard(removeIndex);
                }
            }
        }
    }

    private void OnMouseDown()
    {
        population = canvas.GetComponent<GamePlay>().getPopulation();
        // The board counts as full once board_size reaches population, so 3 cards on the board
        // with population 3 locks play.
        if(board.GetComponent<BoardController>().board_size >= population)
        {
            locked = true;              
        }
        else
        {
            locked = false;
        }

        if (enable)
        {
            deltaX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
            deltaY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;

            board.GetComponent<BoardController>().playDraggingSound();          
        }
    }

    private void OnMouseDrag()
    {

        if (enable)
        {
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector2(mousePosition.x - deltaX, mousePosition.y - deltaY);
        }
    }

    private void OnMouseUp()
    {
        if (enable)
        {
            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);


            int index = canvas.GetComponent<GamePlay>().Collides(mousePosition, width, height);

            if (index != -1 && !locked)
            {
                // if blank, play card
                m_card = hand.GetComponent<HandController>().handCards[transform.GetSiblingIndex()];
                // The hand card is found by this object's sibling index, so the hand's children
                // must stay in handCards order; the card leaves the hand only if the board accepts
                // it.
                if(board.GetComponent<BoardController>().acceptHandCard(index, m_card))
                hand.GetComponent<HandController>().removeCard(transform.GetSiblingIndex());
            }


            if (locked)
            {
                Debug.Log("Population Constrains: Board Full");
            }
            // if not exists, move back to hand

            transform.position = initialPosition;
        }
    }
}
