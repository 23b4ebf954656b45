using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Slides the stations one over while the car stays put: view holds the stations side by side,
/// stationDistance apart along x, in order.
/// </summary>
public class GarageAnimations : MonoBehaviour
{
    public static GarageAnimations instance;

    public Transform view;
    public float stationDistance = 20f;
    public float duration = 0.5f;

    void Awake()
    {
        instance = this;
    }

    public void AnimateNext(Action onComplete)
    {
        Animate(-stationDistance, onComplete);
    }

    public void AnimatePrevious(Action onComplete)
    {
        Animate(stationDistance, onComplete);
    }

    private void Animate(float offsetX, Action onComplete)
    {
        view.DOMove(view.position + new Vector3(offsetX, 0, 0), duration).OnComplete(() =>
        {
            if (onComplete != null)
                onComplete();
        });
    }
}
