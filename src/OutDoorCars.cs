/*
 * Builds the outdoor car carousel. On Start it moves every pooled car into its own list item
 * inside the snapping scroll, greys out and locks cars that are neither free nor purchased, and
 * wires clicks to open the garage or the purchase popup. It then plays an intro that scrolls to a
 * randomly picked car at a slower speed before restoring the normal speed. Picks come from a
 * shuffled static queue, so none repeats until every candidate has been shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using Cars;

[RequireComponent(typeof(CustomInfinityScrollSnap))]
public class OutDoorCars : MonoBehaviour 
{
	public GameObject carListItem;
	public ObjectsPool carsPool;
	public IAPPopup IapPopup;

	private CustomInfinityScrollSnap _customInfinityScrollSnap;
	private string[] _freeCarsKeys;

	/// <summary>
	/// Static, so the queue outlives this component and a scene reload continues the same shuffled
	/// sequence.
	/// </summary>
	private static Queue<int> _randomCarsQueue;
	private int _totalCarsCount;

	void Awake()
	{
    	_customInfinityScrollSnap = GetComponent<CustomInfinityScrollSnap>();
	}

	void Start()
	{
		_freeCarsKeys = BookStore.UserPreferences.instance.freeCarsKeys;
		AppFilesManager.instance.DeleteSavedCars();
		CreateCarList();
		StartCoroutine(AnimateScrollOnStart());
	}

	public void CreateCarList()
	{
		int carsCount = carsPool.objectsCount;
		_totalCarsCount = carsCount;
		for (int i = 0; i < carsCount; i++)
		{
			InstantiateCarListItem(carsPool.Pop());
		}
		GetComponent<CarsListAnimator>().Initialize();
		// Called after all items are added, because InitScroll derives the page spacing from the
		// child count.
		_customInfinityScrollSnap.InitScroll(1);
	}

	private void InstantiateCarListItem(GameObject carPrefab)
	{
		string carKey = carPrefab.name;
		// Checks the second underscore-separated part of the name against the free list; for
		// example, car_12 checks 12, and a name without an underscore throws.
		bool isFree = isCarFree(carKey.Split('_')[1]);

		GameObject listItem = Instantiate(carListItem);
		_customInfinityScrollSnap.AddChild(listItem);

		listItem.GetComponent<Button>().onClick.AddListener(() => 
		{
			GetComponent<Sound>().PlaySound();
			CarManager.instance.currentCarKey = carKey;

			CarMovementSimulator carAnimator = listItem.GetComponentInChildren<CarMovementSimulator>();
			carAnimator.SimulateSelection();

            AnalyticsManager.instance.SendEvent("car/click", new Dictionary<string, object>
                {
                    { "key", carKey}
                }
            );

			ScenesManager.instance.SwitchScene("Garage", 1.7f);
			// Disabling the EventSystem blocks further taps while the garage scene loads after its
			// delay.
			EventSystem.current.enabled = false;
		});

	    listItem.SetActive(true);
		CarView carView = carPrefab.GetComponent<CarView>();
		carPrefab.transform.SetParent(listItem.transform);
	    // The same placement CustomInfinityScrollSnap.Update restores after a large jump.
	    carPrefab.transform.localPosition = new Vector3(550, carView.anchorY * 95.3596f - 385.921f, -1000);
	    carPrefab.transform.Find("HeroCar").gameObject.SetActive(false);

	    // lock unactive cars
	    if (!isFree && !BookStore.UserPreferences.instance.isPurchased)
	    {
	        SpriteRenderer[] allSprites = carPrefab.GetComponentsInChildren<SpriteRenderer>();
	        foreach(SpriteRenderer sprite in allSprites)
	        {
	            sprite.color = new Color(0.65f, 0.65f, 0.65f);
	        }
	    }

	    Lock carLock = listItem.GetComponentInChildren<Lock>();
	    if (carLock != null)
	    {
			carLock.lockObjectName = "car_" + carKey;

			carLock.SetLock(!isFree);
			carLock.onClick.AddListener(()=> {
				IapPopup.Show();
			});
			// Added to the lock's own unlock handler, so a purchase both hides the lock and
			// restores full colour.
			carLock.onUnlock += () => 
			{
				SpriteRenderer[] allSprites = carPrefab.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer sprite in allSprites)
				{
					sprite.color = Color.white;
				}
			};
		}

		carView.EnablePhysics();
		carPrefab.GetComponent<CarMovementSimulator>().Initialize();
	}

	private IEnumerator AnimateScrollOnStart()
	{
		float initialScrollSpeed = _customInfinityScrollSnap.scrollSpeed;
		// The slow speed covers the intro pass and the snap after it; the original speed returns
		// after three seconds in total.
		_customInfinityScrollSnap.scrollSpeed = 0.002f;

		int from;
		int to;
		ChooseRandomCar(out from, out to, 2);

		_customInfinityScrollSnap.ShowItems(from, to);

		yield return new WaitForSeconds(0.4f);
		GetComponent<Sound>().PlaySound();
		
		yield return new WaitForSeconds(0.6f);
		yield return new WaitForSeconds(2f);

		_customInfinityScrollSnap.scrollSpeed = initialScrollSpeed;
	}

	private void ChooseRandomCar(out int from, out int to, int distance)
	{
		if (_randomCarsQueue == null || _randomCarsQueue.Count == 0)
		{
			FillRandomCarsQueue();
		}

 		to = _randomCarsQueue.Dequeue();

		// If two steps past the pick stay in range, the scroll starts there. Otherwise it wraps:
		// with 6 cars and pick 5, indentToEnd is 1, so it runs from 1 to -1, and GetRelativePage
		// reads -1 as page 5.
		if (to + distance < _totalCarsCount)
		{
			from = to + distance;
		}
		else
		{
			int indentToEnd = _totalCarsCount - to;
			from = distance - indentToEnd;
			to = -indentToEnd;
		}
	}

	private void FillRandomCarsQueue()
	{
		// Unless the user has purchased, only indices below the number of free keys are
		// candidates; after a purchase every car is.
		int randomizationCount = _freeCarsKeys.Length;
		if (BookStore.UserPreferences.instance.isPurchased)
		{
			randomizationCount = _totalCarsCount;
		}
		int[] randomCars = new int[randomizationCount];
		for (int i = 0; i < randomCars.Length; i++)
		{
			randomCars[i] = i;
		}
		randomCars = RandomExt.RandomizeOrder<int>(randomCars);
		
		_randomCarsQueue = new Queue<int>();
		foreach (int item in randomCars)
		{	
			_randomCarsQueue.Enqueue(item);
		}
	}

	private bool isCarFree(string carKey)
	{
		return _freeCarsKeys.Contains(carKey);
	}
}
