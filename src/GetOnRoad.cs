using UnityEngine;

/// <summary>
/// Sits on a wheel: onRoad is true while the wheel touches a collider tagged "Road".
/// </summary>
public class GetOnRoad : MonoBehaviour
{
    public bool onRoad;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Road"))
            onRoad = true;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // CarWheel clears the flag while the car is dragged; a lasting contact sets it again.
        if (collision.gameObject.tag.Equals("Road"))
            onRoad = true;
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Road"))
            onRoad = false;
    }
}
