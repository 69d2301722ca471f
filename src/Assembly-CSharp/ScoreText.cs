/*
 * Floating score popup. On Start it moves itself to draw last, finds the grid manager, then rises
 * and fades before destroying itself.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class ScoreText : MonoBehaviour
{
    public GridManager GridManager { get; private set; }

    public int Score { get; set; }


    void Start()
    {
        transform.SetAsLastSibling();
        GameObject gridManager = GameObject.FindGameObjectWithTag("GridManager");
        GridManager = gridManager.GetComponent<GridManager>();

        FloatAnimation();
    }

    public void FloatAnimation()
    {
        Sequence mySequence = DOTween.Sequence();
        // The 15-unit rise is scaled by the canvas scale factor so it looks the same at any
        // resolution; at scale 2 it moves 30 units over 1 second.
        mySequence.Append(transform.DOMoveY(transform.position.y + 15 * GridManager.Canvas.scaleFactor, 1f)); // play animation of ScoreText

        mySequence.Append(GetComponent<TextMeshProUGUI>().DOFade(0f, 0.2f)).OnComplete(() => // before destroying it
        {
            Destroy(gameObject);
        });
        
    }

}
