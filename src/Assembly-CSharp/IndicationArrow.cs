/*
 * Keeps a pointer arrow hovering beside a target object and bobbing in a two-second DOTween loop.
 * Offsets are in canvas units and are multiplied by the canvas scale factor, so the gap looks the
 * same at any resolution. GoToTarget turns the arrow, and it moves the arrow to a new target only
 * when NewTarget was set beforehand. Animation restarts itself from its own completion callback.
 * PauseAnimation and ResumeAnimation stop and restart that loop through MySequence.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;


public class IndicationArrow : MonoBehaviour
{
    public GameObject Target;
    private Image _arrowImage;
    public GridManager GridManager;
    public Sequence MySequence;
    public GameObject DiscardPile;

    public float XOffset { get; set; }
    public float YOffset { get; set; } = 70f;

    public bool NewTarget { get; set; }

    public ArrowRotation CurrentRotation;

    /// <summary>
    /// Target and GridManager must already be assigned when Awake runs, because the start position
    /// and the first bob are computed from them.
    /// </summary>
    private void Awake()
    {
        transform.position = new Vector2(Target.transform.position.x + XOffset * GridManager.Canvas.scaleFactor,
                                         Target.transform.position.y + YOffset * GridManager.Canvas.scaleFactor);

        Animation();
    }

    /// <summary>
    /// The running bob is killed and the rotation applied on every call. The target, the offsets
    /// and a fresh bob only change in the NewTarget branch, and the flag is cleared there, so a
    /// repeated call without setting it again only re-rotates.
    /// </summary>
    public void GoToTarget(GameObject target, float xOffset = 0, float yOffset = 70, ArrowRotation rotation = ArrowRotation.None)
    {
        MySequence.Kill();

        Quaternion rot = Quaternion.Euler(0f, 0f, 0f);

        // Left turns 90 degrees clockwise (negative Z), Right 90 degrees counter-clockwise, and
        // Flip half a turn; None keeps the upright default.
        switch (rotation)
        {
            case ArrowRotation.None:

                rot = Quaternion.Euler(0f, 0f, 0f); break;

            case ArrowRotation.Left:

                rot = Quaternion.Euler(0f, 0f, -90f); break;

            case ArrowRotation.Right:

                rot = Quaternion.Euler(0f, 0f, 90f);  break;

            case ArrowRotation.Flip:

                rot = Quaternion.Euler(0f, 0f, 180f); break;
        }

        CurrentRotation = rotation;
        gameObject.transform.rotation = rot;

        if (NewTarget)
        {
            MySequence.Complete();

            XOffset = xOffset;
            YOffset = yOffset;
            Target = target;

            // The arrow snaps to its rest point first, so the new bob loop is centred on the new
            // target.
            transform.position = new Vector2(Target.transform.position.x + XOffset * GridManager.Canvas.scaleFactor,
                                             Target.transform.position.y + YOffset * GridManager.Canvas.scaleFactor);

            Animation();

            NewTarget = false;
        }
    }

    /// <summary>
    /// Builds one bob cycle: one second to 5 scaled units past the rest point, one second to 5
    /// units before it, then it calls itself on completion. None and Flip bob vertically, Left and
    /// Right horizontally. For example, a target y of 100, a YOffset of 70 and a scale factor of 2
    /// give a rest y of 240, and the arrow bobs between 250 and 230. Each cycle reassigns
    /// MySequence, so Kill and Pause act on the cycle that is currently running.
    /// </summary>
    private void Animation()
    {
        switch (CurrentRotation)
        {
            case ArrowRotation.None:

                 MySequence = DOTween.Sequence();

                 MySequence.Append(transform.DOMoveY(Target.transform.position.y + YOffset * GridManager.Canvas.scaleFactor + 5 * GridManager.Canvas.scaleFactor, 1));

                 MySequence.Append(transform.DOMoveY(Target.transform.position.y + YOffset * GridManager.Canvas.scaleFactor - 5 * GridManager.Canvas.scaleFactor, 1)).OnComplete(() => 
                 {
                     Animation();
                 });
               
                return;


            case ArrowRotation.Flip:

                 MySequence = DOTween.Sequence();

                 MySequence.Append(transform.DOMoveY(Target.transform.position.y + YOffset * GridManager.Canvas.scaleFactor + 5 * GridManager.Canvas.scaleFactor, 1));

                 MySequence.Append(transform.DOMoveY(Target.transform.position.y + YOffset * GridManager.Canvas.scaleFactor - 5 * GridManager.Canvas.scaleFactor, 1)).OnComplete(() => 
                 {
                     Animation();
                 });
               
                return;

            case ArrowRotation.Left:

                 MySequence = DOTween.Sequence();

                 MySequence.Append(transform.DOMoveX(Target.transform.position.x + XOffset * GridManager.Canvas.scaleFactor + 5 * GridManager.Canvas.scaleFactor, 1));

                 MySequence.Append(transform.DOMoveX(Target.transform.position.x + XOffset * GridManager.Canvas.scaleFactor - 5 * GridManager.Canvas.scaleFactor, 1)).OnComplete(() => 
                 {
                     Animation();
                 });
               
                return;

            case ArrowRotation.Right:

                 MySequence = DOTween.Sequence();

                 MySequence.Append(transform.DOMoveX(Target.transform.position.x + XOffset * GridManager.Canvas.scaleFactor + 5 * GridManager.Canvas.scaleFactor, 1));

                 MySequence.Append(transform.DOMoveX(Target.transform.position.x + XOffset * GridManager.Canvas.scaleFactor - 5 * GridManager.Canvas.scaleFactor, 1)).OnComplete(() =>
                 {
                     Animation();
                 });

                return;
        }
    }

    public void ResumeAnimation()
    {
        MySequence.Kill();
        Animation();
        // The snap comes after the new loop is created. Its tweens head for absolute positions
        // worked out from Target, so they carry on from the corrected spot.
        transform.position = new Vector2(Target.transform.position.x + XOffset * GridManager.Canvas.scaleFactor, Target.transform.position.y + YOffset * GridManager.Canvas.scaleFactor);
    }

    public void PauseAnimation()
    {
        // Parks the arrow at the discard pile's X plus XOffset while keeping the target's Y, then
        // freezes the bob where it stands.
        transform.position = new Vector2(DiscardPile.transform.position.x + XOffset * GridManager.Canvas.scaleFactor, Target.transform.position.y + YOffset * GridManager.Canvas.scaleFactor);

        MySequence.Pause();
    }

}
