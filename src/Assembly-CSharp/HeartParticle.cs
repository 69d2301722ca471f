/*
 * Spawns a heart that grows from zero scale, drifts a short random distance and then flies to the
 * total-score display. The GridManager is found by tag in Awake and supplies both the canvas scale
 * factor and that destination. Nothing here destroys the heart until AddAnimation is called.
 */
using UnityEngine;
using DG.Tweening;


public class HeartParticle : MonoBehaviour
{
    public AudioSource AudioData;

    public GridManager GridManager { get; private set; }

    public int Score { get; set; }

    private void Awake()
    {
        AudioData = GetComponent<AudioSource>();
        transform.localScale = new Vector2(0, 0);

        GameObject gridManager = GameObject.FindGameObjectWithTag("GridManager");
        GridManager = gridManager.GetComponent<GridManager>();
        
        FloatAnimation();

        FmodMusicManager.PlaySound(SoundName.Pop);
    }

    public void FloatAnimation()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOScale(1f, 0.3f));

        // The drift is up to 30 canvas units each way on both axes, scaled by the canvas scale
        // factor; with a scale factor of 2 that is up to 60 pixels.
        mySequence.Append(transform.DOMove(new Vector2(transform.position.x + Random.Range(-30f, 30f) * GridManager.Canvas.scaleFactor,
                                                        transform.position.y + Random.Range(-30f, 30f) * GridManager.Canvas.scaleFactor), 2f));

        mySequence.Append(transform.DOMove(GridManager.TotalScore.transform.position, Random.Range(0.3f, 0.8f)));

    }

    public void AddAnimation()
    {
        Destroy(gameObject);
    }

}
