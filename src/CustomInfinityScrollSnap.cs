/*
 * Turns a horizontal ScrollRect into a paged carousel of full-width children laid side by side,
 * and snaps the view to the nearest page once a drag settles. Pages are spaced evenly in
 * normalized position: with N children each page is 1/(N-1) apart, and the current page is the
 * position divided by that step, rounded. Snapping and the scripted intro run as coroutines that
 * ease the position each frame, and starting a drag stops them. InitScroll must run after all
 * AddChild calls, because it counts children to derive the step.
 */
using System;
using UnityEngine.UI.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(UI_InfiniteScroll))]
public class CustomInfinityScrollSnap : MonoBehaviour, IBeginDragHandler
{
	public float scrollSpeed = 0.01f;
	public UnityEvent<int> OnPageFixed;

	private ScrollRect _scrollRect;
	private RectTransform _screensContainer;

	private float _childSize;
	/// <summary>
	/// Normalized distance between neighbouring pages; for example, 6 pages give 0.2.
	/// </summary>
	private float _step;
	private float _containerLastXPos = 0;

	private int _currentPage;
	private int _lastPage;
	private int _totalPages;
	/// <summary>
	/// Set by a drag or the scripted intro; snapping does nothing until one of these has happened.
	/// </summary>
	private bool _canMoveToClosest;

	private float _movementThreshold = 0.0005f;

	void Awake()
	{
		_scrollRect = GetComponent<ScrollRect>();
		_screensContainer = _scrollRect.content;
	}

	public void InitScroll(int page = 0)
	{
		_totalPages = _scrollRect.content.childCount;
		// With a single child this divides by zero, and the float step becomes infinity.
		_step = 1f / (_totalPages - 1);

		if (OnPageFixed != null)
		{
			OnPageFixed.Invoke(GetRelativePage());
		}

		if (page > 0)
		{
			_currentPage = page;
			_scrollRect.horizontalNormalizedPosition = _step * page;
		}

		UI_InfiniteScroll infiniteScroller = GetComponent<UI_InfiniteScroll>();
		infiniteScroller.Init();
	}

	public void AddChild(GameObject item, bool WorldPositionStays = false)
	{
		_scrollRect.horizontalNormalizedPosition = 0f;
		item.transform.SetParent(_screensContainer, WorldPositionStays);
		DistributePages();
	}

	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	{
		// Cancels any running snap or intro coroutine so it does not pull against the finger.
		StopAllCoroutines();
		_canMoveToClosest = true;
	}

	public void OnScrollValueChange()
	{
		// For example, position 0.43 with step 0.2 gives 2.15, which rounds to page 2.
		int newPage = Mathf.RoundToInt(_scrollRect.horizontalNormalizedPosition / _step);

		if (newPage != _lastPage)
		{
			_currentPage = newPage;
		}

		_lastPage = newPage;

		if (!_canMoveToClosest) 
		{
			return;
		}

		// Snaps only after horizontal velocity drops below 300 and the primary mouse button is
		// released.
		if (Mathf.Abs(_scrollRect.velocity.x) < 300 && !Input.GetMouseButton(0))
		{
			MoveToClosest();
		}
	}

	void Update()
	{
		// Undoes a jump of more than 1000 units in one frame, and puts every CarView back at its
		// list position with rotation cleared and its body frozen.
		if (Math.Abs(_containerLastXPos - _screensContainer.position.x) > 1000)
		{
			_screensContainer.position = new Vector3(_containerLastXPos, _screensContainer.position.y, _screensContainer.position.z);
			CarView[] carViews = FindObjectsOfType<CarView>();
			foreach (CarView car in carViews)
			{
				// set pos with anchorY
				car.transform.localPosition = new Vector3(550, car.anchorY * 95.3596f - 385.921f, -1000);
				car.transform.localEulerAngles = Vector3.zero;
				car.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
			}
		}

		_containerLastXPos = _screensContainer.position.x;
	}

	public void ShowItems(int from, int to)
	{
		_currentPage = to;
		_lastPage = 1; // LastPage fix posibble issues at the end of scrolling
		StartCoroutine(GoThroughItems(from, to));
	}

	public IEnumerator GoThroughItems(int from, int to)
	{
		// Both indices are divided by ten to turn them into normalized positions.
		_scrollRect.horizontalNormalizedPosition = from / 10f;
		float target = to / 10f;
		while (_scrollRect.horizontalNormalizedPosition > target)
		{
			// Aiming 0.02 past the target lets the easing cross it, so the loop ends instead of
			// creeping toward it forever; the snap that follows settles on the page.
			_scrollRect.horizontalNormalizedPosition =  Mathf.Lerp(_scrollRect.horizontalNormalizedPosition, target - 0.02f, scrollSpeed * 12);
			yield return null;
		}

		_canMoveToClosest = true;
		MoveToClosest();
	}

	private void DistributePages()
	{
		_scrollRect.horizontalNormalizedPosition = 0;
		int containerOffset = 0;

		float nextItemStartPos = 0;
		Rect mainSize = gameObject.GetComponent<RectTransform>().rect;
		float pos = 0;
		_childSize = (int)mainSize.width;

		for (int i = 0; i < _screensContainer.transform.childCount; ++i)
		{
			RectTransform child = _screensContainer.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
			// containerOffset is zero, so child i sits at i times the width; for example, 0, 1080
			// and 2160 for a 1080-wide view.
			pos = containerOffset + (int)(i * _childSize);

			child.sizeDelta = new Vector2(mainSize.width, mainSize.height);
			child.anchoredPosition = new Vector2(pos, 0f);
			child.pivot = child.anchorMax = child.anchorMin = new Vector2(0, 0.5f);
		}

		nextItemStartPos = pos + containerOffset * -1;
		_screensContainer.GetComponent<RectTransform>().offsetMax = new Vector2(nextItemStartPos, 0);
	}

	private void MoveToClosest()
	{
		if (!_canMoveToClosest)
		{
			return;
		}

		// Equal positions start nothing; otherwise a coroutine eases toward the current page from
		// whichever side the view is on.
		if (_scrollRect.horizontalNormalizedPosition < _currentPage * _step)
		{
			StartCoroutine(MoveScrollRight(true));
		}
		else if (_scrollRect.horizontalNormalizedPosition > _currentPage * _step)
		{
			StartCoroutine(MoveScrollLeft(true));
		}
	}

	private IEnumerator MoveScrollRight(bool isAlignToCurrentPage = false)
	{
		if (!_canMoveToClosest)
		{
			yield break;
		}

		float target = isAlignToCurrentPage ? _currentPage * _step : (_currentPage + 1) * _step;
		// The 0.0005 threshold ends the loop, because moving a fixed fraction of the remaining
		// distance each frame never reaches the target exactly.
		while (_scrollRect.horizontalNormalizedPosition < target - _movementThreshold)
		{
			_scrollRect.horizontalNormalizedPosition = Mathf.Lerp(_scrollRect.horizontalNormalizedPosition, target, scrollSpeed);
			yield return null;
		}

		if (OnPageFixed != null)
		{
			OnPageFixed.Invoke(GetRelativePage());
		}
	}

	private IEnumerator MoveScrollLeft(bool isAlignToCurrentPage = false)
	{
		if (!_canMoveToClosest)
		{
			yield break;
		}

		float target = isAlignToCurrentPage ? _currentPage * _step : (_currentPage - 1) * _step;
		while (_scrollRect.horizontalNormalizedPosition > target + _movementThreshold)
		{
			_scrollRect.horizontalNormalizedPosition = Mathf.Lerp(_scrollRect.horizontalNormalizedPosition, target, scrollSpeed);
			yield return null;
		}
		if (OnPageFixed != null)
		{
			OnPageFixed.Invoke(GetRelativePage());
		}
	}

	private int GetRelativePage(int? nextPage = null)
	{
		int newPage = nextPage == null ? _currentPage : (int)nextPage;
		if (newPage < 0)
		{
			// Negative pages wrap from the end: with 6 pages, -1 becomes -1 % 6 + 6 = 5, and -6
			// becomes 0.
			if (newPage % _totalPages == 0)
			{
				newPage = 0;
			}
			else
			{
				newPage = newPage % _totalPages + _totalPages;
			}
		}
		else if (newPage >= _totalPages)
		{
			newPage = newPage % _totalPages;
		}

		return newPage;
	}
}
