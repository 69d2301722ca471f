/*
 * Shows or hides ArrowImage according to Visible; Awake applies the initial hidden state, and a
 * change to Visible only shows once UpdateArrow is called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowComponent : MonoBehaviour
{
    public bool Visible { get; set; } = false;

    public GridManager GridManager { get; set; }

    public DropTargetType TargetType { get; set; } = DropTargetType.Arrow;

    public ArrowDirection ArrowDirection;
    public Image ArrowImage;

    private void Awake()
    {
        UpdateArrow();
    }

    public void UpdateArrow()
    {
        if (Visible == true)
        {
            ArrowImage.enabled = true;
            return;
        }
        else
        {
            ArrowImage.enabled = false;
            return;
        }

    }
}
