/*
 * Builds a side-scrolling race track from preset pieces in shuffled order, followed by a finish
 * piece, and lays repeated background pieces behind it. It then switches pieces on and off as the
 * car advances. Initialize loads the finish and background assets for the current location,
 * records the start points and starts the spawn coroutine. That coroutine generates the track and
 * background, unloads unused assets, hides the loading screen and resets the timer. Update waits
 * for generation to finish. After that it turns the car's x into half-piece indexes, and each
 * change of index enables the neighbouring piece nearer the car and disables the other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using BookStore;

public class TracksGenerator : MonoBehaviour {

    public GameObject startTrackPiece;
    public Transform firstTrackBeginPoint;
    public Transform firstBackgroundBeginPoint;
    /// <summary>
    /// Indexed by the shuffled numbers 0 to 9, so it needs ten entries. Entries that are not picked
    /// are destroyed, and the array reference is dropped after generation.
    /// </summary>
    public GameObject[] trackPiceses;

    /// <summary>
    /// Number of shuffled pieces laid out; it cannot exceed the ten indexes in the shuffle queue.
    /// </summary>
    public int onSceneTrackPiecesCount;
    [HideInInspector]
    public int onSceneBackgroundPiecesCount;

    /// <summary>
    /// Spacing along x between consecutive track pieces, also used as the width for the half-piece
    /// banding.
    /// </summary>
    public float deltaTrackDistance;
    [HideInInspector]
    public float deltaBackgroundDistance;
    public bool initializeOnStart;

    private List<GameObject> _trackPiecesPool;
    private List<GameObject> _backgroundPiecesPool;
    private Transform _carTransform;
    private float _trackPieceStartPointX;
    private float _backgroundPieceStartPointX;
    /// <summary>
    /// Last half-piece index seen. Starting at 0 means no event fires while the car stays in the
    /// first band.
    /// </summary>
    private int _currentHalfTrackPieceIndex = 0;
    private int _currentTrackPieceIndex = 0;
    private int _currentHalfBackgroundPieceIndex = 0;
    private int _currentBackgroundPieceIndex = 0;
    private GameObject _finishTrackPiece;
    private GameObject _backgroundPiece;
    /// <summary>
    /// Gates Update, because both pools are null until generation finishes.
    /// </summary>
    private bool _isTrackGenerated = false;

    private void Start() {
        if (initializeOnStart)
            Initialize();
    }

    public void Initialize(System.Action onComplete = null) {
        StartCoroutine(InitializeCoroutine(onComplete));
    }
    
    private IEnumerator InitializeCoroutine(System.Action onComplete = null) {
        var currentRaceSceneName = UserPreferences.instance.currentGameLocation;

        _finishTrackPiece = ResourcesManager.GetTrackFinish(currentRaceSceneName);
        // The yields spread the two asset loads over separate frames.
        yield return null;
        _backgroundPiece = ResourcesManager.GetTrackBackground(currentRaceSceneName);
        yield return null;

        // Background spacing and count come from the loaded asset's BackgroundPiece component and
        // overwrite any inspector values.
        var backgroundPieceComponent = _backgroundPiece.GetComponent<BackgroundPiece>();
        deltaBackgroundDistance = backgroundPieceComponent.length;
        onSceneBackgroundPiecesCount = backgroundPieceComponent.onSceneCount;

        _trackPieceStartPointX = firstTrackBeginPoint.position.x;
        _backgroundPieceStartPointX = firstBackgroundBeginPoint.position.x;

        // The spawn coroutine yields on its first step, so the car lookup and the clearing of the
        // start points run before any piece is placed. The start points were only needed for the
        // two reads above.
        StartCoroutine(TrackSpawnCoroutine(onComplete));
        // Requires an object tagged Car to exist at this point.
        _carTransform = GameObject.FindGameObjectWithTag("Car").transform;

        firstBackgroundBeginPoint = null;
        firstTrackBeginPoint = null;
    }

    private IEnumerator TrackSpawnCoroutine(System.Action onComplete = null) {
        yield return StartCoroutine(GenerateRandomizedTrack());
        yield return StartCoroutine(GenerateBackground());
        _isTrackGenerated = true;

        // After both pools are built, unused assets are unloaded and polled at each frame end,
        // then a garbage collection is forced before the short pause.
        AsyncOperation unloadAsyncOperation = Resources.UnloadUnusedAssets();
        while(!unloadAsyncOperation.isDone)
            yield return new WaitForEndOfFrame();
        System.GC.Collect();

        yield return new WaitForSeconds(0.4f);

        // The loading screen is hidden and the timer reset only once the track is fully built, and
        // the caller's callback runs after that.
        LoadingScreen.instance.Hide();
        Timer.instance.ResetSceneTimer();

        if(onComplete != null)
            onComplete();
    }

    private void Update() {
        if (!_isTrackGenerated)
            return;
        if (_carTransform == null)
            return;
        TryUpdateTrack();
        TryUpdateBackground();
    }

    private void TryUpdateBackground() {
        // Half-piece index, e.g. car 30 past the start with length 20 gives 30/10 = 3. The cast
        // truncates toward zero, so anything from -10 to 10 maps to 0.
        var halfBackgroundPieceIndex = (int)((_carTransform.position.x - _backgroundPieceStartPointX) / (deltaBackgroundDistance / 2));
        if (_currentHalfBackgroundPieceIndex != halfBackgroundPieceIndex) {
            _currentHalfBackgroundPieceIndex = halfBackgroundPieceIndex;
            OnHalfBackgroundEntered(halfBackgroundPieceIndex);
        }
    }

    private void TryUpdateTrack() {
        // Same banding as the background. With deltaTrackDistance 100 and the car 260 past the
        // start, 260/50 gives half index 5, the second half of piece 2.
        var halfTrackPieceIndex = (int)((_carTransform.position.x - _trackPieceStartPointX) / (deltaTrackDistance/2));
        // Work happens only when the band changes, so pieces are toggled once per crossing rather
        // than every frame.
        if (_currentHalfTrackPieceIndex != halfTrackPieceIndex) {
            _currentHalfTrackPieceIndex = halfTrackPieceIndex;
            OnHalfTrackEntered(halfTrackPieceIndex);
        }
    }

    /// <summary>
    /// An even half index 2n means the car is in the first half of piece n, so the previous piece
    /// is enabled and the next disabled. An odd index means the second half, so the reverse
    /// happens. For example, half 3 gives piece 1, disables pool[0] and enables pool[2].
    /// </summary>
    private void OnHalfTrackEntered(int halfTrackIndex) {
        // Band 0 covers the start area and the first half of piece 0. The start piece is shown and
        // pool[1] hidden, then the method returns early.
        if (halfTrackIndex == 0) {
            _currentTrackPieceIndex = 0;
            startTrackPiece.SetActive(true);
            SetActiveNextTrackPiece(false);
            return;
        }
        else if (halfTrackIndex == 1) {
            // Entering the second half of piece 0 hides the start piece and then falls through to
            // the normal odd-band toggling.
            startTrackPiece.SetActive(false);
        }
        _currentTrackPieceIndex = (halfTrackIndex / 2);
        // Once the car is past the last shuffled piece, nothing else changes.
        if (_currentTrackPieceIndex > onSceneTrackPiecesCount-1) 
            return;
        // On the last shuffled piece, the finish piece (last in the pool, at index
        // onSceneTrackPiecesCount) is shown, and the method returns without toggling neighbours.
        if (_currentTrackPieceIndex >= onSceneTrackPiecesCount - 1) {
            _finishTrackPiece.SetActive(true);
            return;
        }
        if (halfTrackIndex % 2 == 0) {
            SetActiveNextTrackPiece(false);
            SetActivePreviousTrackPiece(true);
        }
        else if (halfTrackIndex % 2 == 1) {
            SetActivePreviousTrackPiece(false);
            SetActiveNextTrackPiece(true);
        }
    }

    private void OnHalfBackgroundEntered(int halfBackgroundIndex) {
        // Band 0 only resets the index; the first background piece was left active during
        // generation.
        if (halfBackgroundIndex == 0) {
            _currentBackgroundPieceIndex = 0;
            return;
        }
        // Stops on the last background piece, because pool[index+1] would then run past the end of
        // the list.
        _currentBackgroundPieceIndex = (halfBackgroundIndex / 2);
        if (_currentBackgroundPieceIndex >= onSceneBackgroundPiecesCount - 1)
            return;
        if (halfBackgroundIndex % 2 == 0) {
            SetActiveNextBackgroundPiece(false);
            SetActivePreviousBackgroundPiece(true);
        }
        else if (halfBackgroundIndex % 2 == 1) {
            SetActivePreviousBackgroundPiece(false);
            SetActiveNextBackgroundPiece(true);
        }
    }

    private void SetActivePreviousTrackPiece(bool value) {
        // Piece 0 has no predecessor in the pool, so the call is skipped there.
        if (_currentTrackPieceIndex != 0)
            _trackPiecesPool[_currentTrackPieceIndex - 1].SetActive(value);
    }

    private void SetActiveNextTrackPiece(bool value) {
        // No bounds check is made here. Callers return before the index reaches the last pool
        // entry, and the track pool always holds at least the finish piece after piece 0.
        _trackPiecesPool[_currentTrackPieceIndex + 1].SetActive(value);
    }

    private void SetActivePreviousBackgroundPiece(bool value) {
        if(_currentBackgroundPieceIndex != 0)
            _backgroundPiecesPool[_currentBackgroundPieceIndex - 1].SetActive(value);
    }

    private void SetActiveNextBackgroundPiece(bool value) {
        _backgroundPiecesPool[_currentBackgroundPieceIndex + 1].SetActive(value);
    }

    private IEnumerator GenerateRandomizedTrack() {
        // Shuffles the indexes 0 to 9. The first onSceneTrackPiecesCount of them choose the pieces
        // laid out left to right.
        var uniqueRandomNumbers = RandomExt.RandomizeOrder(new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        var uniqueRandomNumbersQueue = new Queue<int>(uniqueRandomNumbers);
        Debug.LogWarning(uniqueRandomNumbersQueue.Count);
        _trackPiecesPool = new List<GameObject>();
        var nextTrackPos = _trackPieceStartPointX;

        for (int i = 0; i < onSceneTrackPiecesCount; i++) {
            yield return null;
            // Dequeue throws if more than ten pieces are requested.
            var currentTrackPieceIndex = uniqueRandomNumbersQueue.Dequeue();
            GameObject trackPieceGameObject = trackPiceses[currentTrackPieceIndex];
            // The existing source objects are reparented and moved, not copied. The Vector2
            // position puts z at 0 in this generator's local space.
            trackPieceGameObject.transform.SetParent(transform);
            trackPieceGameObject.transform.localPosition = new Vector2(nextTrackPos, 0);

            // All closures share the for-loop variable, so without this copy every callback would
            // see the final count.
            var index = i;
            // Each piece runs its own random trimming. When it completes, every piece except the
            // first is hidden.
            trackPieceGameObject.GetComponent<TrackPiece>().Initialize(() => {
                if (index != 0)
                    trackPieceGameObject.SetActive(false);
            });
            _trackPiecesPool.Add(trackPieceGameObject);
            nextTrackPos += deltaTrackDistance;
        }

        // Whatever remains in the queue names source pieces that were not used; they are
        // destroyed.
        var unusefulTrackPiecesCount = uniqueRandomNumbersQueue.Count;
        for(int i = 0; i < unusefulTrackPiecesCount; i++) {
            var trackPieceIndex = uniqueRandomNumbersQueue.Dequeue();
            Destroy(trackPiceses[trackPieceIndex]);
            trackPiceses[trackPieceIndex] = null;
        }
        trackPiceses = null;

        // The loaded finish asset is replaced by a fresh instance placed one spacing beyond the
        // last piece, hidden until the car reaches the final shuffled piece.
        _finishTrackPiece = Instantiate(_finishTrackPiece);
        _finishTrackPiece.transform.SetParent(transform);
        _finishTrackPiece.transform.localPosition = new Vector2(nextTrackPos, 0);
        _finishTrackPiece.SetActive(false);
        _trackPiecesPool.Add(_finishTrackPiece);
    }

    /// <summary>
    /// Instantiates the background asset onSceneBackgroundPiecesCount times at
    /// deltaBackgroundDistance spacing, one per frame. Each instance keeps its own z, and only the
    /// first stays active.
    /// </summary>
    private IEnumerator GenerateBackground() {
        _backgroundPiecesPool = new List<GameObject>();
        var nextBackgroundPos = _backgroundPieceStartPointX;

        for (int i = 0; i < onSceneBackgroundPiecesCount; i++) {
            yield return null;
            GameObject backgroundPieceGameObject = Instantiate(_backgroundPiece);
            backgroundPieceGameObject.transform.SetParent(transform);
            var localPos = backgroundPieceGameObject.transform.localPosition;
            backgroundPieceGameObject.transform.localPosition = new Vector3(nextBackgroundPos, 0, localPos.z);
            if (i != 0)
                backgroundPieceGameObject.SetActive(false);
            _backgroundPiecesPool.Add(backgroundPieceGameObject);
            nextBackgroundPos += deltaBackgroundDistance;
        }
    }

    /// <summary>
    /// Shuffles by sorting on random keys and retries until the order differs from the input.
    /// Arrays of zero or one element are rejected because no different order exists for them.
    /// </summary>
    public T[] UniqueRandomArray<T>(T[] input, System.Random rnd) {
        if (input.Length <= 1)
            throw new ArgumentException("Input array must have at least two elements, otherwise the output would be the same.", "input");
        T[] output;
        do {
            output = input.OrderBy(x => rnd.Next()).ToArray();
        } while (input.SequenceEqual(output));
        return output;
    }
} 

/// <summary>
/// Returns a new shuffled array by pairing each element with a random key and sorting on that key,
/// leaving the input array unchanged. Each call creates its own System.Random.
/// </summary>
public static class RandomExt {
    public static T[] RandomizeOrder<T>(this T[] array) {
        System.Random rand = new System.Random();
        return array.Select(x => new { x, r = rand.Next() })
        .OrderBy(x => x.r).Select(x => x.x).ToArray();
    }

}
