/*
 * Scatters the dandelion when a Car-tagged collider enters its trigger, then ignores further
 * entries for 10 seconds while its second child is disabled, re-enabling it through Reset.
 */
using UnityEngine;

public class Dandelion : MonoBehaviour
{
    public ParticleSystem dandelionParticle;

    float delay;

    void OnTriggerEnter2D(Collider2D c)
    {

        if (Time.time < delay)
            return;

        //make no collisions every next 10 seconds
        if (c.gameObject.tag.Equals("Car"))
        {
            delay = Time.time + 10f;

            transform.GetChild(1).gameObject.SetActive(false);//disable collider
            dandelionParticle.Play();
            var vel = dandelionParticle.velocityOverLifetime;
            // Seeds blow with a fifth of the car's horizontal speed; 20 gives 4.
            vel.x = c.gameObject.GetComponent<Rigidbody2D>().velocity.x/5;
            Invoke("Reset", 10f);
        }

    }

    void Reset()
    {
        transform.GetChild(1).gameObject.SetActive(true);//enable collider
    }
}
