/*
 * Turns on rich-text tag parsing for this object's TextMeshPro UI text.
 */
using UnityEngine;
using TMPro;

public class RichTextEnabled : MonoBehaviour
{
    void Awake()
    {
        TextMeshProUGUI textMesh = GetComponent<TextMeshProUGUI>();
        textMesh.richText = true;
    }
}
