/*
 * Shrinks the object to ScaleDownValue while pressed and restores scale 1 on release, over 0.1
 * seconds each; every change kills the running sequence first so press and release tweens never
 * overlap.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonComponent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Sequence _mySequence;

    public float ScaleDownValue;

    private void Awake()
    {
        _mySequence = DOTween.Sequence();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ScaleDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ScaleUp();
    }

    public void ScaleDown()
    {
        _mySequence.Kill();
        _mySequence = DOTween.Sequence();
        _mySequence.Append(transform.DOScale(ScaleDownValue, .1f));
    }

    public void ScaleUp()
    {
        _mySequence.Kill();
        _mySequence = DOTween.Sequence();
        _mySequence.Append(transform.DOScale(1f, .1f));
    }
}
