/*
 * Highlights a card action slot while an object tagged "ActionPointer" overlaps its 2D trigger.
 * Entering or leaving the trigger sets Hovered and calls ChangeSprite, which chooses between two
 * border sprites on this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;
public class CardActionComponent : MonoBehaviour
{
    public Sprite ActionBorder;
    public Sprite ActionBorderActive;

    public bool Hovered = false;

    public CardComponent currentCard;

    private void Awake()
    {
        // Both sprites are loaded from Resources in Awake, which replaces any sprites assigned in
        // the inspector.
        ActionBorder = Resources.Load<Sprite>("Sprites/ActionBorder");
        ActionBorderActive = Resources.Load<Sprite>("Sprites/ActionBorderActive");
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "ActionPointer")
        {
            Hovered = true;
            ChangeSprite();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "ActionPointer")
        {
            Hovered = false;
            ChangeSprite();
        }
    }

    public void ChangeSprite()
    {
        var cardActionImage = this.GetComponent<Image>();

        if (Hovered == true)
        {
            cardActionImage.sprite = ActionBorderActive;
        }
        else if (Hovered == false)
        {
            cardActionImage.sprite = ActionBorder;
        }
    }
}
