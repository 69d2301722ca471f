/*
 * Gathers a card's layout, dragging, drop-target, image, collider, score text, audio and heart
 * object references as public fields on one component, so other scripts reach them through it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardReferences : MonoBehaviour
{
    public RectTransform rectTransform;
    public Draggable draggableComp;
    public CanvasRenderer canvasRenderer;
    public Image CardFrontImage;
    public BoxCollider2D cardBoxCollider;
    public DropTargetComponent cardDropTarget;
    public TextMeshProUGUI CardScoreText;
    public AudioSource AudioSource;
    public GameObject HeartImage;

}
