/*
 * Shows a message at a given position. A click on its button hides it again and asks GridManager
 * for the next tutorial step. Visible tracks whether it is shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextBox : MonoBehaviour
{
    public TextMeshProUGUI Text;
    public Button Button;
    public GridManager GridManager;

    public bool Visible { get; private set; }

    private void Awake()
    {
        Button.onClick.AddListener(HideTextBox);
    }

    public void ShowTextBox(string text, Vector2 boxPos = default)
    {
        Text.text = text;
        transform.position = boxPos;
        Visible = true;
        gameObject.SetActive(true);
    }

    public void HideTextBox()
    {
        Visible = false;
        gameObject.SetActive(false);
        GridManager.TutorialNextStep();
    }
}
