using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copies the card's fields into the UI every frame, so changes to the asset show at once. card
/// must be assigned before the first Update.
/// </summary>
public class CardDisplay : MonoBehaviour
{

    public Cards card;// stores the Cards being displayed
    public Image cardFace;// stores the Image of the Cards
    public Text cardTitle;// stores the Title of the Cards
    public Text description;// stores the Description of the Cards
    public Text HP;//Health of the card
    public Text Cost;//Cost to play card
    public Text Attack;//Attack value of the card

    // Update is called once per frame
    void Update()
    {

        // setting the text fields equal to the card fields
        cardFace.sprite = card.artwork;
        cardTitle.text = card.name;
        description.text = card.description;
        HP.text = card.HP.ToString();
        // Cost is shown with a dollar prefix, so cost 3 reads "$3".
        Cost.text = "$"+card.cost.ToString();
        Attack.text = card.attack.ToString();
    }
}

/// <summary>
/// ID is what the board counts for merges. A card's merged form is looked up by ID plus 100.
/// </summary>
[CreateAssetMenu(fileName = "New Card", menuName = "Card")]
public class Cards : ScriptableObject {
    //Card Constant Variables add what you want!
    public string name;// stores the Cards's name
    public int ID;
    public Sprite artwork;// stores the Cards's image
    public string description;// stores the Cards's description
    public int HP;//Health of the card
    public int cost;//Cost to play card
    public int manaCost;
    public int attack;//Attack value of the card
}
