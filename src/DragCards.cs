/*
 * Buys a shop card as soon as a drag on it begins. If GamePlay's gold covers the card's cost, the
 * shop object is hidden, the cost is deducted through addGold with a negative amount, and the card
 * is added to the hand; otherwise only a log line is written.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragCards : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler {

    public Sprite pokemon;
    public GameObject canvas;
    public GameObject hand;
    public GameObject board;

    public GamePlay controller;
    public CardDisplay cardContent;

    public HandController handController;

    public void Start () {
        canvas = GameObject.FindGameObjectWithTag("Canvas");
        if(canvas != null)
        {
            controller = canvas.GetComponent<GamePlay>();
        }
        cardContent = GetComponent<CardDisplay>();
        hand = GameObject.FindGameObjectWithTag("Hand");
        handController = hand.GetComponent<HandController>();
        board = GameObject.FindGameObjectWithTag("Board");
    }

    public void OnBeginDrag (PointerEventData d) {
        int cost = cardContent.card.cost;
        if(controller.getGold() >= cost)
        {
            gameObject.SetActive(false);
            controller.addGold(-1 * cost);
            handController.addCard(cardContent.card);
        }
        else
        {
            Debug.Log("Budget Constrain!");
        }
    }
    /// <summary>
    /// Left empty, so nothing happens after the purchase while the pointer moves.
    /// </summary>
    public void OnDrag (PointerEventData d) {
    }
    public void OnEndDrag (PointerEventData d) {
    }

}
