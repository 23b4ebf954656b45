/*
 * Drags car upgrades between their platform and the car, tracking each one through UpgradeState. A
 * drag lifts the upgrade off and disables the car's upgrade colliders. Release either attaches it
 * where its attachPoint meets a "Car" collider, or returns its key to the platform queue and drops
 * it. Balloon platforms keep a list of attached balloons and release the oldest when a fourth
 * arrives. Painting is suspended while the pointer is down.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Dragable upgrade.
/// </summary>
public class DragableUpgrade : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    [HideInInspector]
    public string key;
    [HideInInspector]
    public string type;

    [HideInInspector]
    public bool isFromCar = false;

    [HideInInspector]
    public UpgradeState upgradeState;

    public float yOffset = 1;
    public Transform attachPoint;

    private UpgradePlatform _upgradePlatform;

    private Animator _heroInCar;

    private void Start()
    {
        // The platform is looked up only in the Garage scene. Elsewhere it stays null and
        // OnBeginDrag returns at once, so upgrades cannot be dragged.
        if (SceneManager.GetActiveScene().name.Equals("Garage"))
            FindUpgradePlatform();

        _heroInCar = CarView.instance.transform.Find("HeroCar").Find("Hero").GetComponent<Animator>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PaintDepartment.instance.SetActivePaint(false);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        PaintDepartment.instance.SetActivePaint(true);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(_upgradePlatform == null)
            return;

        if(Input.touchCount != 1)
            return;

        // Taking an upgrade from the platform refills it unless the platform allows only one. A
        // balloon already on the car leaves the balloon list, so it is not counted twice.
        if(upgradeState == UpgradeState.OnPlatform)
        {
            _upgradePlatform.PullUpgradeOutOfPlatform();

            if(_upgradePlatform.upgradesAttachingBehavior != UpgradesAttachingBehavior.OnlyOne)
                _upgradePlatform.CreateNextUpgrade();
        }
        else if (_upgradePlatform.upgradesAttachingBehavior == UpgradesAttachingBehavior.Balloon)
        {
            _upgradePlatform.balloonsList.Remove(this);
        }

        // Stays off while dragging. The upgrade colliders come back after a miss or after the
        // attach tween; this collider comes back only after the attach tween.
        GetComponent<Collider2D>().enabled = false;

        foreach (var item in transform.GetComponentsInChildren<SpriteRenderer>())
        {
            item.sortingOrder += 6;
        }

        transform.SetParent(null);

        CarView.instance.SetEnabledUpgradesColliders(false);

        upgradeState = UpgradeState.Dragging;
        // From here the car no longer records this upgrade unless it is attached again.
        CarView.instance.RemoveUpgrade(key);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(upgradeState != UpgradeState.Dragging)
            return;

        FollowTouch();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(upgradeState != UpgradeState.Dragging)
            return;

        RaycastHit2D hit2D;
        bool isOver = Raycast(out hit2D);

        if (isOver)
        {
            // Objects whose name starts with 'B' get their CarConnect joint tied to the rigidbody
            // on the hit collider's parent.
            if (gameObject.name[0] == 'B')
                transform.Find("CarConnect").GetComponent<FixedJoint2D>().connectedBody = hit2D.transform.parent.GetComponent<Rigidbody2D>();

            // Moves the whole upgrade so that attachPoint lands on the hit point. For example, a
            // hit at (2, 3) with attachPoint at (1.5, 2.5) and the transform at (1, 2) gives a
            // destination of (1.5, 2.5).
            var deltaX = hit2D.point.x - attachPoint.position.x;
            var deltaY = hit2D.point.y - attachPoint.position.y;

            var destination = new Vector3(transform.position.x + deltaX, transform.position.y + deltaY, transform.position.z);

            foreach (var item in transform.GetComponentsInChildren<SpriteRenderer>())
            {
                item.sortingOrder -= 6;
            }

            transform.DOMove(destination, 0.3f).OnComplete(() =>
            {
                // Parenting to the hit object's "Upgrades" child and registering with CarView
                // happen only after the 0.3 s move.
                transform.SetParent(hit2D.transform.Find("Upgrades"));

                CarView.instance.AddUpgrade(this);

                GetComponent<Collider2D>().enabled = true;
                CarView.instance.SetEnabledUpgradesColliders(true);
            });


            if (_upgradePlatform.upgradesAttachingBehavior == UpgradesAttachingBehavior.Balloon)
            {
                // With three balloons already attached, the oldest is taken off the list and the
                // car. Its key goes back to the platform queue, a new one is spawned, and the old
                // one flies off, so the list holds three after this one is added.
                if (_upgradePlatform.balloonsList.Count > 2)
                {
                    DragableUpgrade drag = _upgradePlatform.balloonsList[0];

                    _upgradePlatform.balloonsList.RemoveAt(0);
            
                    CarView.instance.RemoveUpgrade(drag.key);
                    _upgradePlatform.AddUpgradeToQueue(drag.key);
                    _upgradePlatform.CreateNextUpgrade();

                    drag.upgradeState = UpgradeState.FlyingUp;
                    drag.FlyUp();
                }

                _upgradePlatform.balloonsList.Add(this);
                transform.Find("CarConnect").GetComponent<FixedJoint2D>().connectedBody = hit2D.transform.GetComponent<Rigidbody2D>();
            }

            upgradeState = UpgradeState.Attached;
            GetComponent<Sound>().PlaySound();

            switch(UnityEngine.Random.Range(0, 2)) {
                case 0:
                    _heroInCar.Play("Wow");
                    break;
                case 1:
                    _heroInCar.Play("Smile");
                    break;
            }

            // The attach event is sent once per upgrade. Setting isFromCar keeps later moves on
            // the car from being reported.
            if (!isFromCar)
            {
                var analyticsParams = new Dictionary<string, object>();
                analyticsParams["key"] = key;

                AnalyticsManager.instance.SendEvent("upgrade/attached", analyticsParams);

                isFromCar = true;
            }
            
        }
        else
        {
            // A missed drop returns the key to the platform queue and spawns a replacement before
            // this object falls away.
            _upgradePlatform.AddUpgradeToQueue(key);
            _upgradePlatform.CreateNextUpgrade();
            CarView.instance.SetEnabledUpgradesColliders(true);

            upgradeState = UpgradeState.Falling;
            DropDown();
        }
    }

    /// <summary>
    /// Tries a straight ray from attachPoint first, then circle casts with radii growing by 0.1
    /// from 0 to below 1. It returns the first collider tagged "Car", and an empty hit on failure.
    /// </summary>
    bool Raycast(out RaycastHit2D hit2D)
    {
        var attachPoint = this.attachPoint.position;
        var hits = Physics2D.RaycastAll(attachPoint, Vector3.forward);

        for(int i = 0; i < hits.Length; i++)
        {
            if(hits[i].collider.tag.Equals("Car"))
            {
                hit2D = hits[i];
                return true;
            }
        }

        for(float delta = 0; delta < 1; delta += 0.1f)
        {
            hits = Physics2D.CircleCastAll(attachPoint, delta, Vector3.forward);

            for(int i = 0; i < hits.Length; i++)
            {
                if(hits[i].collider.tag.Equals("Car"))
                {
                    hit2D = hits[i];
                    return true;
                }
            }
        }

        hit2D = new RaycastHit2D();
        return false;
    }

    private void FollowTouch()
    {
        var touchPosition = Input.GetTouch(0).position;
        var worldPosition = Camera.main.ScreenToWorldPoint(touchPosition);
        worldPosition.y += yOffset;

        gameObject.transform.DOMove(new Vector2(worldPosition.x, worldPosition.y), 0.3f);
    }

    private void DropDown()
    {
        // Send analytics

        var analyticsParams = new Dictionary<string, object>();
        analyticsParams["key"] = key;

        AnalyticsManager.instance.SendEvent("upgrade/dropped", analyticsParams);

        // Drop down upgrade
        transform.DOMoveY(-15, 1.3f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    public void FlyUp()
    {
        transform.DOMoveY(15, 1.3f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    private void FindUpgradePlatform()
    {
        if (_upgradePlatform == null)
            _upgradePlatform = UpgradeDepartment.instance.GetUpgradesPlatform(type);
    }
}
