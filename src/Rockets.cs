/*
 * Drives rocket effects on a car part, in the City scene only. On Awake it shows all children and
 * removes the attach point and the collider. On each physics step it sets the weight of Animator
 * layer 1 from the car body's horizontal speed. Cars whose wheel maxSpeed is under 800 use a
 * reference speed of 12.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Rockets : MonoBehaviour
{
    private CarWheel _carWheel;
    private Animator _animator;
    private Rigidbody2D _rigidBody2D;

    public float maxSpeed = 30f;
    public bool invertedAnimation;

    private void Awake()
    {
        var scene = SceneManager.GetActiveScene().name;
        
        if(scene != "City")
            return;
        
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }

        Destroy(transform.Find("AttachPoint").gameObject);
        Destroy(GetComponent<Collider2D>());
    }

    private void Start()
    {
        var scene = SceneManager.GetActiveScene().name;
        
        if(scene != "City")
            return;
        
        // The CarWheel and the Rigidbody2D sit two levels up, on the car.
        _carWheel = transform.parent.parent.GetComponent<CarWheel>();
        _rigidBody2D = transform.parent.parent.GetComponent<Rigidbody2D>();
        _animator = transform.GetComponent<Animator>();

        if (_carWheel.maxSpeed < 800)
            maxSpeed = 12;
    }

    private void FixedUpdate()
    {
        var scene = SceneManager.GetActiveScene().name;
        
        if(scene != "City")
            return;
        
        if (!_animator)
        {
            return;
        }

        if (!_carWheel)
        {
            return;
        }

        // Inverted: the weight rises with speed and has a floor of 0.3, so 12 out of 30 gives 0.4.
        // Otherwise the weight falls as speed rises, is capped at 0.7 and is 0 at or above
        // maxSpeed, so 12 gives 18/30 = 0.6 and 3 gives 0.7.
        float weight = Mathf.Abs(_rigidBody2D.velocity.x) / maxSpeed;
        if (weight < 0.3f)
            weight = 0.3f;

        if (!invertedAnimation)
        {
            if (maxSpeed > Mathf.Abs(_rigidBody2D.velocity.x))
            {
                weight = Mathf.Abs(maxSpeed - Mathf.Abs(_rigidBody2D.velocity.x)) / maxSpeed;
                if (weight > 0.7f)
                    weight = 0.7f;
            }
            else
            {
                weight = 0;
            }
        }

        _animator.SetLayerWeight(1, weight);
    }
}
