/*
 * Lock overlay that hides itself once the user has purchased. SetLock forces it off when
 * UserPreferences reports a purchase, and a Billing purchase success runs onUnlock, which hides
 * the lock and runs any handlers callers add. A click records lockObjectName as the last touched
 * purchase item before raising onClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Lock : MonoBehaviour, IPointerClickHandler
{
	public string lockObjectName;

	public UnityEvent onClick;
	public UnityAction onUnlock;

	void Awake()
	{
		onUnlock += () => SetLock(false);
		SetLock(true);
	}

	void OnEnable()
	{
		if (Cars.Billing.instance != null)
		{
			// If Billing does not exist yet, no purchase event is heard while enabled.
			Cars.Billing.instance.onPurchaseSuccess += OnUnlock;
		}
	}

	void OnDisable()
	{
		if (Cars.Billing.instance != null)
		{
			Cars.Billing.instance.onPurchaseSuccess -= OnUnlock;
		}
	}

	public void SetLock(bool value)
	{
		if (BookStore.UserPreferences.instance != null && BookStore.UserPreferences.instance.isPurchased)
		{
			value = false;
		}
		gameObject.SetActive(value);
	}

	public void OnUnlock()
	{
		if (onUnlock != null)
		{
			onUnlock();	
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		BookStore.UserPreferences.instance.lastTouchedIAP = lockObjectName;

		if (onClick != null)
		{
			onClick.Invoke();
		}
	}
}
