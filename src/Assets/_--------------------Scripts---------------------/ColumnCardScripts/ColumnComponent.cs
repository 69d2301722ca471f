/*
 * Drop marker for one grid column: ColumnX holds the column it stands for, and its Image switches
 * between two border sprites while the object tagged ActionPointer overlaps its 2D trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColumnComponent : MonoBehaviour
{
    public int ColumnX;
    public Sprite ActionBorder;
    public Sprite ActionBorderActive;

    public bool Hovered;

    private void Awake()
    {
        // Loading in Awake replaces any sprites assigned in the inspector, so both paths must
        // exist under a Resources folder.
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
        // Needs an Image on the same GameObject; Hovered alone decides which sprite is shown.
        Image columnImage = this.GetComponent<Image>();

        if(Hovered == true)
        {
            columnImage.sprite = ActionBorderActive;
        }
        else
        {
            columnImage.sprite = ActionBorder;
        }
    }
}
