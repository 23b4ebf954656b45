/*
 * Adds nothing to DepartmentBase, so every hook keeps its base behavior.
 */
using UnityEngine;

public class WheelDepartment : DepartmentBase
{
    
}
