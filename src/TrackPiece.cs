/*
 * Keeps one randomly chosen environment object and one entertainment object on a track piece and
 * destroys the rest, one element per frame. Initialize starts a coroutine that runs the
 * environment pass, then the entertainment pass, then the optional callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrackPiece : MonoBehaviour {
    public GameObject[] environmentObjects;
    public GameObject[] entertainmentObjects;

    public void Initialize(System.Action onComplete = null) {
        StartCoroutine(InitializeCoroutine(onComplete));
    }
    
    private IEnumerator InitializeCoroutine(System.Action onComplete = null) {
        yield return StartCoroutine(InitializeEnvironments());
        yield return StartCoroutine(InitializeEntertainments());
        if (onComplete != null)
            onComplete();
    }

    private IEnumerator InitializeEnvironments() {
        int length = environmentObjects.Length;
        // The int overload of Random.Range excludes the maximum, so the kept index is 0 to
        // length-1. With an empty array the loop simply does nothing.
        int randomNumber = Random.Range(0, length);

        for(int i = 0; i < length; i++) {
            // Yielding before each element spreads the Destroy calls across frames, so a pass over
            // n objects takes n frames.
            yield return null;
            if (i != randomNumber) {
                Destroy(environmentObjects[i]);
                // Destroyed slots are set to null, so only the chosen entry keeps a reference.
                environmentObjects[i] = null;
            }
            else {
                environmentObjects[randomNumber].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same selection as the environment pass, with its own independent random pick.
    /// </summary>
    private IEnumerator InitializeEntertainments() {
        int length = entertainmentObjects.Length;
        int randomNumber = Random.Range(0, length);

        for(int i = 0; i < length; i++) {
            yield return null;
            if (i != randomNumber) {
                Destroy(entertainmentObjects[i]);
                entertainmentObjects[i] = null;
            }
            else {
                entertainmentObjects[randomNumber].SetActive(true);
            }
        }
    }
}
