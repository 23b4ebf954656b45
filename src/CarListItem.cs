/*
 * Hides the list item's lock object whenever Billing reports a successful purchase while the item
 * is enabled.
 */
using System;
using UnityEngine;

public class CarListItem : MonoBehaviour
{
	public GameObject lockObject;

	Action _unlockAction;

	void Awake()
	{
		// Caching one delegate lets OnDisable remove the same instance that OnEnable added; a new
		// lambda would not match and could not be removed.
		_unlockAction = () => SetLock(false); 
	}

	void OnEnable()
	{
		Cars.Billing.instance.onPurchaseSuccess += _unlockAction;
	}

	void OnDisable()
	{
		Cars.Billing.instance.onPurchaseSuccess -= _unlockAction;
	}

	public void SetLock(bool value)
	{
		lockObject.SetActive(value);
	}
}
