/*
 * Hands out stickers one at a time from a looping queue of keys. Each new sticker is loaded for
 * stickerType and parented, inactive, under the platform. It is revealed by dropping the platform
 * 500 units, playing a random pin animation, activating the sticker and raising the platform
 * again. The sticker's collider stays off until the platform is back up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class StickerPlatform : MonoBehaviour
{
    public string stickerType;
    [SerializeField]
    private string[] stickersKeys;

    private float _platformStartYPosition;

    
    private Queue<string> _stickersKeysQueue;
    private Animator _pin;

    private void Start()
    {
        _pin = transform.parent.Find("Pin").GetComponent<Animator>();
        AddStickersToQueue();
        CreateNextSticker();
    }

    public void CreateNextSticker(){
        // An empty key list makes this do nothing.
        if(_stickersKeysQueue.Count == 0) return;
        var nextSticker = InstantiateNewSticker();
        var collider = nextSticker.GetComponent<Collider2D>();
        collider.enabled = false;
        PopIn(delegate {
            nextSticker.SetActive(true);
            _pin.Play("pinAppear");
            PopUp(delegate {
                collider.enabled = true;
            });
        });
    }

    private GameObject InstantiateNewSticker()
    {
        // The key goes straight back to the end of the queue, so keys A and B produce stickers A,
        // B, A, B.
        var key = _stickersKeysQueue.Dequeue();
        _stickersKeysQueue.Enqueue(key);
        var stickerPrefab = ResourcesManager.GetStickerPrefab(stickerType, key);
        var stickerInstance = Instantiate(stickerPrefab);
        stickerInstance.transform.SetParent(transform, false);
        stickerInstance.SetActive(false);
        return stickerInstance;
    }

    private void PopIn(Action onComplete = null)
    {
        // Random.Range with int bounds excludes the maximum, so this picks pinFall1 to pinFall4.
        var random = UnityEngine.Random.Range(1, 5);
        _pin.Play("pinFall" + random);
        // Stored so that PopUp returns the platform to the height it had before this drop.
        _platformStartYPosition = transform.localPosition.y;
        transform.DOLocalMoveY(_platformStartYPosition - 500f, 0.3f).OnComplete(delegate { onComplete(); });
    }

    private void PopUp(Action onComplete = null)
    {
        transform.DOLocalMoveY(_platformStartYPosition, 0.3f).OnComplete(delegate{onComplete();});
    }

    private void AddStickersToQueue()
    {
        _stickersKeysQueue = new Queue<string>();
        for (int i = 0, len = stickersKeys.Length; i < len; i++)
        {
            _stickersKeysQueue.Enqueue(stickersKeys[i]);
        }
    }
}
