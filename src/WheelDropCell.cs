using UnityEngine;

/// <summary>
/// A place on the car where a dragged wheel can be dropped; it lights up while a wheel is over it.
/// </summary>
public class WheelDropCell : MonoBehaviour
{
    public WheelPosition wheelPosition;
    public GameObject highlight;

    public void OnWheelEnter()
    {
        highlight.SetActive(true);
    }

    public void OnWheelExit()
    {
        highlight.SetActive(false);
    }

    /// <summary>
    /// The car's wheel takes the new wheel's sprite and collider radius, as CarView.LoadCar does,
    /// and the dropped copy goes.
    /// </summary>
    public void OnDrop(Transform wheel, string key)
    {
        var wheelPrefab = ResourcesManager.GetWheelPrefab(key);
        var carWheel = CarView.instance.transform.Find(wheelPosition == WheelPosition.Front ? "FrontWheel" : "RearWheel");
        carWheel.GetComponent<SpriteRenderer>().sprite = wheelPrefab.GetComponent<SpriteRenderer>().sprite;
        carWheel.GetComponent<CircleCollider2D>().radius = wheelPrefab.GetComponent<CircleCollider2D>().radius;

        CarView.instance.ChangeWheel(key, wheelPosition);

        OnWheelExit();
        Destroy(wheel.gameObject);
    }
}
