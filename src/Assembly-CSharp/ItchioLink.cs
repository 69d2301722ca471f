using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItchioLink : MonoBehaviour
{
    public Button ItchioButton;

    private void Awake()
    {
        Button itchio = ItchioButton.GetComponent<Button>();
        ItchioButton.onClick.AddListener(() => 
        {
            Application.OpenURL("https://galretia.itch.io/minikyns");

            GetComponent<AudioSource>();
            FmodMusicManager.PlaySound(SoundName.ButtonConfirm);
        });
    }

}
