/*
 * Spawns a hidden copy of a given wheel under the same parent at the original's local position,
 * then sinks the platform 5 world units and raises it again. The copy becomes active at the bottom
 * of the motion, and its collider is enabled only once the platform is back up.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class WheelPlatform : MonoBehaviour {

    private float _platformStartYPosition;
    private Vector3 _wheelStartPosition;

    public void CreateNewWheel(GameObject wheel) {
        // Stored first because InstantiateNewWheel reads it to place the copy.
        _wheelStartPosition = wheel.transform.localPosition;
        var nextWheel = InstantiateNewWheel(wheel);
        var wheelCollider = nextWheel.GetComponent<Collider2D>();
        wheelCollider.enabled = false;
        PopIn(() => {
            nextWheel.SetActive(true);
            PopUp(() => wheelCollider.enabled = true);
        });
    }

    public GameObject InstantiateNewWheel(GameObject wheel) {
        var newWheel = Instantiate(wheel, _wheelStartPosition, Quaternion.identity);
        // Instantiate takes a world position, so the copy is placed again by local position after
        // reparenting with local values kept.
        newWheel.transform.SetParent(wheel.transform.parent, false);

        newWheel.transform.localPosition = _wheelStartPosition;
        newWheel.SetActive(false);

        return newWheel;
    }

    private void PopIn(System.Action onComplete = null) {
        // Uses world y, unlike UpgradePlatform's local move, and returns to that y in PopUp.
        _platformStartYPosition = transform.position.y;
        transform.DOMoveY(_platformStartYPosition - 5, 0.75f).OnComplete(() => { onComplete(); });
    }

    private void PopUp(System.Action onComplete = null) {
        transform.DOMoveY(_platformStartYPosition, 0.75f).OnComplete(() => { onComplete(); });
    }
}
