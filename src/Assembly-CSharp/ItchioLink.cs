/*
 * Makes the assigned button open an external web page in the browser and play a confirm sound on
 * each click.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItchioLink : MonoBehaviour
{
    public Button ItchioButton;

    private void Awake()
    {
        ItchioButton.onClick.AddListener(() => 
        {
            Application.OpenURL("https://galretia.itch.io/minikyns");

            FmodMusicManager.PlaySound(SoundName.ButtonConfirm);
        });
    }

}
