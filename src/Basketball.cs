/*
 * Detaches the ball from its parent, then destroys it once it falls below -50.
 */
using UnityEngine;

public class Basketball : MonoBehaviour
{
    private void Start()
    {
        // Without a parent, the ball no longer follows the parent's transform.
        transform.SetParent(null);
    }

    private void Update()
    {
        if (transform.position.y < -50f)
        {
            Destroy(gameObject);
        }
    }
}
