/*
 * Keeps road and house objects tiled beneath a camera that moves along x by snapping them to
 * fixed-width slots. Update turns the camera x into separate road and house slot counters, and
 * each change of a counter repositions that set of objects around the new slot.
 */
using UnityEngine;

public class StartScreenTilling : MonoBehaviour {

    public Camera cam;
    public GameObject[] road;
    public GameObject[] houses;
    public float roadOffset = 500.0f;
    public float housesOffset = 330.0f;

    /// <summary>
    /// Starting at -1 makes the first Update, with the camera near x 0, step to slot 0 and place
    /// the road, because 0 &gt;= -1*500 + 250.
    /// </summary>
    private int roadCount = -1;
    private int currentRoad;
    private int housesCount;

    void Update() {
        float distance = cam.transform.position.x;
        // Each counter moves at most one slot per frame. With offset 500 and count 2, it rises
        // once x reaches 1250 and falls once x drops below 750.
        if (distance >= roadCount * roadOffset + roadOffset / 2) {
            roadCount++;
            UpdateRoad();
        }

        if (distance < roadCount * roadOffset - roadOffset / 2) {
            roadCount--;
            UpdateRoad();
        }

        if (distance >= housesCount * housesOffset + housesOffset / 2) {
            housesCount++;
            UpdateHouses();
        }

        if (distance < housesCount * housesOffset - housesOffset / 2) {
            housesCount--;
            UpdateHouses();
        }
    }

    /// <summary>
    /// Puts the current road object on the slot, advances the round-robin index, and places the
    /// next object one slot behind. With two objects they swap roles on every call.
    /// </summary>
    void UpdateRoad() {
        road[currentRoad].transform.position = new Vector3(roadCount * roadOffset, 0, 0);
        currentRoad++;
        if (currentRoad >= road.Length) currentRoad = 0;
        road[currentRoad].transform.position = new Vector3((roadCount - 1) * roadOffset, 0, 0);
    }

    void UpdateHouses() {
        // Needs at least two house objects. The pair sits on the previous slot and the current
        // slot, and each keeps its own y while z is set to 1.
        houses[0].transform.position = new Vector3((housesCount - 1) * housesOffset, houses[0].transform.position.y, 1);

        houses[1].transform.position = new Vector3(housesCount * housesOffset, houses[1].transform.position.y, 1);
    }
}
