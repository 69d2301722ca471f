/*
 * Dims the screen for a tutorial while a soft mask keeps one target visible. Awake stores the
 * child mask and image in static fields, so the static methods work only after an instance has
 * woken, and a later instance overwrites them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.UI.Extensions;

public class OverlayTutorial : MonoBehaviour
{
    public static SoftMaskScript SoftMask;
    public static Image OverlayImage;

    void Awake()
    {
        SoftMask = GetComponentInChildren<SoftMaskScript>();
        OverlayImage = GetComponentInChildren<Image>();

        Sequence mySequence = DOTween.Sequence();
        // A zero-duration fade hides the overlay at once, so it starts invisible.
        mySequence.Append(OverlayImage.DOFade(0f, 0f));
    }

    public static void OverlayEnabled() // Fades in overlay image
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(OverlayImage.DOFade(0.5f, 0.3f));
    }

    public static void OverlayDisabled() // Fades out overlay image & disables mask
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(OverlayImage.DOFade(0f, 0.3f));

        // Points the mask back at the overlay's own image instead of the last focused target.
        ChangeFocus(OverlayImage.gameObject);
    }

    public static void ChangeFocus(GameObject target) // Takes in a gameobject parameter and applies a mask to it
    {
        SoftMask.MaskArea = target.GetComponentInChildren<RectTransform>();
        SoftMask.AlphaMask = target.GetComponentInChildren<Image>().sprite.texture;
    }
}
