using UnityEngine;

/// <summary>
/// Drives the car round a loop while LoopStartEnd has handed it over. This object sits at the
/// loop's centre: the way up runs on firstPC and, once the car has passed the top, the way down
/// runs on secondPC, which the rear LoopStartEnd turns off again.
/// </summary>
public class LoopScript : MonoBehaviour
{
    private const float PushForce = 100f;

    public Collider2D firstPC;
    public Collider2D secondPC;

    [HideInInspector]
    public bool insideLoop;
    [HideInInspector]
    public Transform car;

    void FixedUpdate()
    {
        if (!insideLoop || car == null)
            return;

        // The car's own input is off, so it is pushed along its way to keep it going round.
        var body = car.GetComponent<Rigidbody2D>();
        Vector2 velocity = body.velocity;
        body.AddForce(velocity.normalized * PushForce);

        // Above the centre and left of it, the car is past the top and heading down.
        if (firstPC.enabled && car.position.y > transform.position.y && car.position.x < transform.position.x)
        {
            firstPC.enabled = false;
            secondPC.enabled = true;
        }
    }
}
