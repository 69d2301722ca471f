/*
 * Animate pulses the object's scale to 1.7 and back to 1, 0.2 seconds each way.
 */
using DG.Tweening;
using UnityEngine;

public class AffinityHeart : MonoBehaviour
{
    public void Animate()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOScale(1.7f, .2f));
        mySequence.Append(transform.DOScale(1f, .2f));
    }
}
