/*
 * Drags a sticker from its platform onto the car. Beginning a drag asks the platform for a
 * replacement and lifts the sticker out of its mask, and dragging tweens it after the finger.
 * Ending the drag either pastes the sticker's texture through MagicPaint where it lies or lets it
 * fall away. Both outcomes send an analytics event carrying key.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class DragableSticker : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [HideInInspector]
    public string key;
    [HideInInspector]
    public string type;

    public Texture2D stickerTexture;

    public float yOffset = 1;

    bool _canDrag;

    private StickerPlatform _stickerPlatform;
    private Sound _sound;
    private Animator _heroInCar;


    private void Awake()
    {
        _sound = GetComponent<Sound>();
    }

    private void Start()
    {
        FindStickerPlatform();
        _heroInCar = CarView.instance.transform.Find("HeroCar").Find("Hero").GetComponent<Animator>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // With more than one touch the drag never starts: _canDrag stays false, so OnDrag and
        // OnEndDrag ignore the rest of this gesture.
        if(Input.touchCount != 1)
            return;

        // Create new sticker object

        _stickerPlatform.CreateNextSticker();

        // Set component params

        GetComponent<SpriteRenderer>().sortingOrder = 10;
        // Unmasked and drawn at order 10, so the sticker shows in full above the platform while it
        // moves.
        GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
        transform.SetParent(null);

        // Scale tween

        transform.DOScale(1f, 0.5f);

        _canDrag = true;

        GetComponent<Sound>().PlaySoundClip(0);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!_canDrag)
            return;

        FollowTouch();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!_canDrag)
            return;

        MagicPaint carMaterial;
        RaycastHit hit;
        bool isOver = Raycast(out hit, out carMaterial);

        if (isOver)
        {
            // Tween scale
            transform.DOScale(1.1f, 0.2f).OnComplete(() =>
            {
                // The sticker scales up to 1.1 for 0.2 s and back for 0.2 s. The paste happens
                // only after both tweens finish, about 0.4 s after release.
                transform.DOScale(1, 0.2f).OnComplete(() =>
                {
                    _sound.PlaySoundClip(1);
                    // Paste on car
                    carMaterial.UsePaster(stickerTexture, false);
                    // The sticker is pasted at its own x and y, with z forced to 0.
                    carMaterial.Paster(new Vector3(transform.position.x, transform.position.y, 0), 0);

                    // Send analytics

                    var analyticsParams = new Dictionary<string, object>();
                    analyticsParams["key"] = key;

                    AnalyticsManager.instance.SendEvent("sticker/pasted", analyticsParams);

                    Destroy(gameObject, 0.05f);

                    // Random.Range with ints excludes the upper bound, so the hero plays one of
                    // two reactions with equal odds.
                    switch (UnityEngine.Random.Range(0, 2)) {
                        case 0:
                            _heroInCar.Play("Wow");
                            break;
                        case 1:
                            _heroInCar.Play("Smile");
                            break;
                    }
                });
            });
        }
        else
        {
            DropDown();
        }
    }

    private void DropDown()
    {
        // Send analytics

        var analyticsParams = new Dictionary<string, object>();
        analyticsParams["key"] = key;

        AnalyticsManager.instance.SendEvent("sticker/dropped", analyticsParams);

        // Drop down sticker
        transform.DOMoveY(-11, 1.3f).SetEase(Ease.InCubic);
        // Removing the component at once stops further drag callbacks while the object falls for
        // 1.3 s; the object itself is destroyed after 2 s.
        Destroy(this);
        Destroy(gameObject, 2);
    }

    /// <summary>
    /// Casts a 3D ray forward from the pointer's world position, shifted up by yOffset just as
    /// FollowTouch shifts it. This takes the hit under the sticker rather than under the finger,
    /// and only a collider carrying MagicPaint counts.
    /// </summary>
    bool Raycast(out RaycastHit hit, out MagicPaint magicPaint)
    {
        var attachPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        attachPoint.y += yOffset;

        if (Physics.Raycast(attachPoint, Vector3.forward, out hit))
        {
            var magic = hit.transform.gameObject.GetComponent<MagicPaint>();

            if (magic != null)
            {
                magicPaint = magic;
                return true;
            }

        }

        magicPaint = null;
        return false;
    }

    private void FollowTouch()
    {
        var touchPosition = Input.GetTouch(0).position;
        var worldPosition = Camera.main.ScreenToWorldPoint(touchPosition);
        worldPosition.y += yOffset;

        // Each drag event starts a new 0.3 s move, so the sticker trails slightly behind the
        // finger.
        gameObject.transform.DOMove(new Vector2(worldPosition.x, worldPosition.y), 0.3f);
    }

    private void FindStickerPlatform()
    {
        if (_stickerPlatform == null)
            _stickerPlatform = StickerDepartment.instance.GetStickerPlatform(type);
    }
}
