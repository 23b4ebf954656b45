using UnityEngine;

/// <summary>
/// The driver's animations; the state names are those of the hero's Animator.
/// </summary>
public class HeroAnimation : MonoBehaviour
{
    private const string HelloState = "Hello";
    private static readonly string[] ScaryStates = { "ScaryUp", "ScaryDown" };

    [HideInInspector]
    public Animator heroAnimator;
    public string stopEnter = "StopEnter";
    public string stun = "Stun";

    [HideInInspector]
    public bool isScaryed;

    void Awake()
    {
        heroAnimator = GetComponent<Animator>();
    }

    public void Play(string state)
    {
        heroAnimator.Play(state);
    }

    /// <summary>
    /// CarWheel passes 0 when the car is thrown up and 1 when it falls.
    /// </summary>
    public void PlayScary(int index)
    {
        Play(ScaryStates[index]);
    }

    public void PlayHello()
    {
        Play(HelloState);
    }
}
