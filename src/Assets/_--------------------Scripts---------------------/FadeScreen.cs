/*
 * Exposes its Image through a static field and makes it fully opaque on Awake, so the screen
 * starts covered.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeScreen : MonoBehaviour
{
    public static Image FadeImage;

    private void Awake()
    {
        FadeImage = this.GetComponent<Image>();

        //Set Alpha to fully opaque
        Color alphaColor = FadeImage.color;
        alphaColor.a = 1;
        FadeImage.color = alphaColor;
    }
}
