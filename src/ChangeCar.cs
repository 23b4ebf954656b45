/*
 * Wires the Button on the same GameObject so that each click calls changeCar on the assigned
 * CarList.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeCar : MonoBehaviour

{
    public CarList carlist;
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(TaskOnClick);
    }

    void TaskOnClick()
    {
        carlist.changeCar();
    }
}
