/*
 * Cycles through a list of cars, showing one at a time.
 */
using UnityEngine;

public class CarList : MonoBehaviour 
{

	public GameObject[] cars;
	Transform t;
	public int current = 0;

	public void changeCar()
	{
		cars[current].SetActive(false);
		t = cars[current].transform;
		// Setting current to -1 lets the increment wrap it to 0 after the last car.
		if(current+ 1 >= cars.Length)
			current = -1;
		current++;
		cars[current].SetActive(true);
		// The next car appears 3 units above the previous one, with the same rotation.
		cars[current].transform.position = t.position + new Vector3(0,3,0);
		cars[current].transform.rotation = t.rotation;
	}
}
