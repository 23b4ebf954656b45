/*
 * Runs a platform that hands out upgrades one at a time from a queue of keys, sinking and rising
 * with DOTween to reveal each one. Start queues the configured keys not already among the car's
 * draggable upgrades. Under Default behaviour it creates nothing if any configured key is already
 * in the car's upgrades list. platformState guards creation: CreateNextUpgrade works only while
 * the platform is Empty, PullUpgradeOutOfPlatform resets it, and a key added later is shown at
 * once if the platform is empty. A purchase success reactivates the current upgrade.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using System;
using Cars;
using BookStore;

public class UpgradePlatform : MonoBehaviour {

    [HideInInspector]
    public UpgradePlatformState platformState;
    [SerializeField] string[] upgradesKeys;   //the string must be the same as the upgrade name of the ScriptableObject UpgradeCatalog, 
    public bool isFree = true;
    public string upgradeType;
    /// <summary>
    /// Filled only under Balloon behaviour, with the car's draggable upgrades whose keys are
    /// configured on this platform.
    /// </summary>
    [HideInInspector] public List<DragableUpgrade> balloonsList;
    public UpgradesAttachingBehavior upgradesAttachingBehavior = UpgradesAttachingBehavior.Default;

    /// <summary>
    /// Recorded at the start of PopIn so that PopUp returns to the same height.
    /// </summary>
    private float _platformStartYPosition;
    private Queue<string> _upgradesKeysQueue;
    private GameObject _currentUpgrade;

    private void Start() {
        platformState = UpgradePlatformState.Empty;
        AddUpgradesToQueue();
        if(upgradesAttachingBehavior == UpgradesAttachingBehavior.Default && CheckIsAnyDisposableUpgradeOnCar())
            return;
        CreateNextUpgrade();
    }

    private void OnEnable() {
        // The subscription follows enable and disable so that a disabled platform gets no purchase
        // callbacks. Both steps are skipped when there is no Billing instance.
        if(Billing.instance != null)
            Billing.instance.onPurchaseSuccess += ActivateCurrentUpgrade;
    }

    private void OnDisable() {
        if(Billing.instance != null)
            Billing.instance.onPurchaseSuccess -= ActivateCurrentUpgrade;
    }

    public void ActivateCurrentUpgrade() {
        if(_currentUpgrade != null)
            _currentUpgrade.SetActive(true);
    }

    public void CreateNextUpgrade() {
        // Only one upgrade at a time: nothing is created while the platform holds one or when the
        // queue is empty.
        if(platformState == UpgradePlatformState.NotEmpty)
            return;
        if(_upgradesKeysQueue.Count == 0)
            return;
        var nextUpgrade = InstantiateNewUpgrade();
        _currentUpgrade = nextUpgrade;
        var dragableUpgrade = nextUpgrade.GetComponent<DragableUpgrade>();
        dragableUpgrade.upgradeState = UpgradeState.OnPlatform;
        platformState = UpgradePlatformState.NotEmpty;
        var upgradeCollider = nextUpgrade.GetComponent<Collider2D>();
        // The collider stays off through both tweens and is re-enabled only after PopUp finishes.
        upgradeCollider.enabled = false;
        PopIn(() => {
            // A paid platform reveals the upgrade only if a purchase is recorded. Otherwise it
            // stays inactive until ActivateCurrentUpgrade runs on purchase success.
            if(isFree || UserPreferences.instance.isPurchased)
                nextUpgrade.SetActive(true);
            PopUp(() => upgradeCollider.enabled = true);
        });
    }

    public void PullUpgradeOutOfPlatform() {
        // Only marks the platform empty. The next upgrade appears when CreateNextUpgrade is called
        // or a key is added.
        platformState = UpgradePlatformState.Empty;
    }

    public void AddUpgradeToQueue(string upgradeKey) {
        _upgradesKeysQueue.Enqueue(upgradeKey);
        OnQueueAdd();
    }

    private GameObject InstantiateNewUpgrade() {
        // The key is consumed, so each queued key produces one instance.
        var upgradeKey = _upgradesKeysQueue.Dequeue();
        var upgradePrefab = ResourcesManager.GetUpgradePrefab(upgradeType, upgradeKey);
        var upgrade = Instantiate(upgradePrefab);
        upgrade.transform.SetParent(transform, false);

        // Scale is set after parenting, because SetParent with false keeps the prefab's local
        // values.
        upgrade.transform.localScale = new Vector2(150, 150);
        upgrade.SetActive(false);

        return upgrade;
    }

    private void PopIn(System.Action onComplete = null) {
        _platformStartYPosition = transform.localPosition.y;
        // Sinks 500 local units over 0.75 seconds before running the callback.
        transform.DOLocalMoveY(_platformStartYPosition - 500, 0.75f).OnComplete(() => { onComplete(); });
    }

    private void PopUp(System.Action onComplete = null) {
        transform.DOLocalMoveY(_platformStartYPosition, 0.75f).OnComplete(() => { onComplete(); });
    }

    private void OnQueueAdd() {
        if(platformState == UpgradePlatformState.Empty)
            CreateNextUpgrade();
    }

    private void AddUpgradesToQueue() {
        _upgradesKeysQueue = new Queue<string>();
        balloonsList = new List<DragableUpgrade>();
        var carUpgrades = CarView.instance.dragableUpgrades;
        int length = upgradesKeys.Length;
        for(int i = 0; i < length; i++) {
            // Keys already among the car's draggable upgrades are not queued. Under Balloon
            // behaviour, the matching car upgrade is collected instead.
            if(!carUpgrades.Any(x => x.key == upgradesKeys[i])) {
                _upgradesKeysQueue.Enqueue(upgradesKeys[i]);
            }
            else {
                if(upgradesAttachingBehavior == UpgradesAttachingBehavior.Balloon)
                    balloonsList.Add(carUpgrades.Where(x => x.key == upgradesKeys[i]).FirstOrDefault());
            }
        }
    }

    private bool CheckIsAnyDisposableUpgradeOnCar() {
        var upgrades = CarView.instance.upgrades;
        int length = upgradesKeys.Length;
        for(int i = 0; i < length; i++) {
            // Returns true as soon as any configured key matches an entry in the car's upgrades.
            if(upgrades.Any(x => x.key == upgradesKeys[i])) {
                return true;
            }
        }
        return false;
    }
}
