/*
 * Highlights a row slot while an object tagged ActionPointer overlaps its 2D trigger. It does this
 * by swapping the row's Image between a normal border sprite and an active border sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class RowComponent : MonoBehaviour
{	
	public int RowY;
    public Sprite ActionBorder;
    public Sprite ActionBorderActive;

    public bool Hovered;

    private void Awake()
    {
        // Sprites loaded from Resources here replace any assigned in the inspector; a missing
        // asset leaves the field null.
        ActionBorder = Resources.Load <Sprite>("Sprites/ActionBorder");
        ActionBorderActive = Resources.Load <Sprite>("Sprites/ActionBorderActive");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders tagged ActionPointer count, and Hovered follows the most recent enter or
        // exit event.
        if(collision.gameObject.tag == "ActionPointer")
        {
            Hovered = true;
            ChangeSprite();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "ActionPointer")
        {
            Hovered = false;
            ChangeSprite();
        }
    }

    public void ChangeSprite() // Changes between two images to show that this is a viable input option
    {

        Image rowImage = GetComponent<Image>();

        if(Hovered == true)
        {
            rowImage.sprite = ActionBorderActive;
        }
        else
        {
            rowImage.sprite = ActionBorder;
        }
        
        
    }
}
