/*
 * Singleton that switches the active department and restarts the timer on each switch.
 */
using UnityEngine;

public class DepartmentsController : MonoBehaviour
{
    public static DepartmentsController instance;
    public DepartmentBase[] departments;

    /// <summary>
    /// Starts at 0, so the first switch pops in department 0. Choosing the current index pops that
    /// department in and straight back up.
    /// </summary>
    public int currentDepartmentIndex { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    public void GoToDepartment(int index)
    {
        var departmentOut = departments[currentDepartmentIndex];
        departmentOut.PopIn();

        var departmentIn = departments[index];
        departmentIn.PopUp();

        departmentIn.PrepareCar();

        currentDepartmentIndex = index;

        Timer.instance.StartTimer(true);
    }

    public int GetDepartmentsCount()
    {
        return departments.Length;
    }
}
