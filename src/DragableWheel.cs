/*
 * Drags a wheel from its WheelPlatform onto a WheelDropCell. Starting a drag has the platform
 * create a new wheel, and moving highlights the cell under the wheel and scales the wheel to it.
 * Releasing hands the wheel to the cell or drops it. Either way the component is destroyed at the
 * end of the drag, so each wheel is dragged only once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;

public class DragableWheel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public string wheelKey;
    public float yOffset = 1;

    private bool _isOver;

    private WheelDropCell _currentDropCell;

    private Vector3 _startScale;
    private WheelPlatform _wheelPlatform;

    bool _canDrag;

    private Animator _heroInCar;

    private void Start()
    {
        FindWheelPlatform();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _heroInCar = CarView.instance.transform.Find("HeroCar").Find("Hero").GetComponent<Animator>();

        if(Input.touchCount != 1)
            return;

        // The world scale is stored so it can be restored whenever the wheel leaves a cell.
        _startScale = transform.lossyScale;

        _wheelPlatform.CreateNewWheel(gameObject);

        // Set component params

        GetComponent<SpriteRenderer>().sortingOrder = 10;
        transform.SetParent(null);

        _canDrag = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!_canDrag)
            return;

        FollowTouch();

        RaycastHit2D hit2D;
        WheelDropCell dropCell;
        bool isOver = Raycast(out hit2D, out dropCell);

        if(isOver)
        {
            // Moving straight from one cell to another exits the old cell before entering the new
            // one. Entering is repeated on every drag event while the wheel is over a cell.
            if(_currentDropCell != null && _currentDropCell != dropCell)
            {
                _currentDropCell.OnWheelExit();
            }

            _currentDropCell = dropCell;
            _currentDropCell.OnWheelEnter();

            // Scaling

            OnDropCellEnter(hit2D.transform.lossyScale);

            _isOver = true;
        }
        else
        {
            // Away from every cell, all cells in the scene are exited and the scale is restored.
            // The remembered cell is exited only if the wheel was over one on the previous event.
            FadeOutAllDropCells();

            OnDropCellExit();

            if(!_isOver)
                return;

            _currentDropCell.OnWheelExit();

            OnDropCellExit();

            _isOver = false;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(!_canDrag)
            return;

        RaycastHit2D hit2D;
        WheelDropCell dropCell;
        bool isOver = Raycast(out hit2D, out dropCell);

        if(isOver)
        {
            // All cells are cleared and only the target is entered again, so just that cell stays
            // highlighted when the wheel is handed over with its key.
            FadeOutAllDropCells();

            dropCell.OnWheelEnter();
            OnDropCellEnter(hit2D.transform.lossyScale);
            dropCell.OnDrop(transform, wheelKey);

            // Send analytics

            var analyticsParams = new Dictionary<string, object>();
            analyticsParams["key"] = wheelKey;

            AnalyticsManager.instance.SendEvent("wheel/attached", analyticsParams);

            GetComponent<Sound>().PlaySound();

            switch (UnityEngine.Random.Range(0, 2)) {
                case 0:
                    _heroInCar.Play("Wow");
                    break;
                case 1:
                    _heroInCar.Play("Smile");
                    break;
            }
        }
        else
        {
            FadeOutAllDropCells();

            OnDropCellExit();

            DropDown();
        }

        // Removing the component ends dragging for this wheel, whether it was attached or dropped.
        Destroy(this);
    }

    /// <summary>
    /// Casts a circle of radius 1 around the wheel's position along z. The first hit carrying a
    /// WheelDropCell wins, in the order Physics2D returns the hits.
    /// </summary>
    bool Raycast(out RaycastHit2D hit2D, out WheelDropCell wheelDropCell)
    {
        var attachPoint = transform.position;
        var hits = Physics2D.CircleCastAll(attachPoint, 1f, Vector3.forward);

        if(hits.Length > 0) {
            foreach (var item in hits) 
            {
                var wheelDrop = item.transform.GetComponent<WheelDropCell>();

                if(wheelDrop != null)
                {
                    wheelDropCell = wheelDrop;
                    hit2D = item;
                    return true;
                }
            }
        }

        hit2D = new RaycastHit2D();
        wheelDropCell = null;
        return false;
    }

    private void OnDropCellEnter(Vector3 scale)
    {
        transform.DOScale(scale, 0.3f);
    }

    private void OnDropCellExit()
    {
        transform.DOScale(_startScale, 0.3f);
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
        analyticsParams["key"] = wheelKey;

        AnalyticsManager.instance.SendEvent("wheel/dropped", analyticsParams);

        // Falls to y = -9 over 1.3 s and is destroyed after 2 s.
        transform.DOMoveY(-9, 1.3f).SetEase(Ease.InCubic);
        Destroy(gameObject, 2);
    }

    // Helpers

    private void FadeOutAllDropCells()
    {
        var cells = FindObjectsOfType<WheelDropCell>();

        for(int i = 0, length = cells.Length; i < length; i++)
        {
            cells[i].OnWheelExit();
        }
    }

    private void FindWheelPlatform()
    {
        // Reads the parent in Start, before OnBeginDrag unparents the wheel, so the wheel must
        // start as a child of its platform.
        if(_wheelPlatform == null)
            _wheelPlatform = transform.parent.GetComponent<WheelPlatform>();
    }
}
