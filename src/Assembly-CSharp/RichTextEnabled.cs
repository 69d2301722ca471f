using UnityEngine;
using TMPro;

public class RichTextEnabled : MonoBehaviour
{
    void Awake()
    {
        TextMeshProUGUI TextMesh = GetComponent<TextMeshProUGUI>();
        TextMesh.richText = true;
    }
}
