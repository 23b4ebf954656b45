/*
 * Handles garage navigation across departments with left and right arrows. Each step locks
 * touches, activates the target department, disables the arrows and starts a slide animation. The
 * animation's callback deactivates the old department, re-enables the arrows and unlocks touches.
 * The arrows appear only where there is a department to move to, and the race button animates in
 * on the last department.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIGarage : MonoBehaviour
{
    public DepartmentsController departmentsController;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject raceButton;
    public GameObject homeButton;

    private Animator _rightArrowAnimator;
    private Animator _raceButtonAnimator;
    private Animator _homeButtonAnimator;
    private int _currentDepartmentIndex = 0;
    private int _departmentsCount;

    void Start()
    {
        _rightArrowAnimator = rightArrow.GetComponent<Animator>();
        _raceButtonAnimator = raceButton.GetComponent<Animator>();
        _homeButtonAnimator = homeButton.GetComponent<Animator>();

        _departmentsCount = departmentsController.GetDepartmentsCount();
        departmentsController.GoToDepartment(_currentDepartmentIndex);
    }

    public void GoOutDoor()
    {
        SendEvent();
        ScenesManager.instance.SwitchScene("OutDoor");
    }

    public void GoMap()
    {
        // The switch to the map runs behind the loading screen: the current car is saved and the
        // paint is cleared before Map loads.
        ScenesManager.instance.LoadLoadingScreen(() =>
        {
            SendEvent();
            GarageController.instance.SaveCurrentCar();
            PaintDepartment.instance.ClearPaintTexture();
            ScenesManager.instance.LoadScene("Map");
        });
    }

    public void GoNextDepartment()
    {
        LockTouches.Lock();

        if (_homeButtonAnimator.GetCurrentAnimatorStateInfo(0).IsName("home1"))
            _homeButtonAnimator.Play("home2");
        
        // Captured so that the callback deactivates the department being left, not the new current
        // one.
        var lastDepartment = _currentDepartmentIndex;

        _currentDepartmentIndex++;

        // For example, with 4 departments, reaching index 3 hides the right arrow, and reaching
        // index 1 from 0 shows the left arrow.
        if (_currentDepartmentIndex == _departmentsCount - 1)
        {
            rightArrow.SetActive(false);
        }

        if (_currentDepartmentIndex == 1)
        {
            leftArrow.SetActive(true);
        }

        DeactivateButtons();
        departmentsController.departments[_currentDepartmentIndex].ActivateObjects();

        // Touches stay locked until this callback runs, so a second tap cannot start another move
        // in the middle of the slide.
        GarageAnimations.instance.AnimateNext(() =>
        {
            departmentsController.departments[lastDepartment].DeactivateObjects();
            ActivateButtons();

            if (_currentDepartmentIndex == _departmentsCount - 1)
            {
                _raceButtonAnimator.enabled = true;
                _raceButtonAnimator.Play("RaceButton");
            }

            LockTouches.Unlock();
        });
        
        // Sent before GoToDepartment is called, so the index it reads is the controller's value
        // from before the move.
        SendEvent();
        departmentsController.GoToDepartment(_currentDepartmentIndex);
    }

    public void GoPreviousDepartment()
    {
        LockTouches.Lock();

        if (_homeButtonAnimator.GetCurrentAnimatorStateInfo(0).IsName("home1"))
            _homeButtonAnimator.Play("home2");
        
        var lastDepartment = _currentDepartmentIndex;

        _currentDepartmentIndex--;

        if (_currentDepartmentIndex == 0)
        {
            leftArrow.SetActive(false);
        }

        // When moving back from the last department, the race button returns to its resting state
        // and the right arrow reappears.
        if (_currentDepartmentIndex == _departmentsCount - 2)
        {
            _raceButtonAnimator.Play("RaceButtonOnpos");
            rightArrow.SetActive(true);
        }

        DeactivateButtons();
        departmentsController.departments[_currentDepartmentIndex].ActivateObjects();

        GarageAnimations.instance.AnimatePrevious(() =>
        {
            departmentsController.departments[lastDepartment].DeactivateObjects();
            ActivateButtons();
            
            // The race button's animator is turned off after every backward move and is enabled
            // again only on reaching the last department.
            _raceButtonAnimator.enabled = false;

            LockTouches.Unlock();
        });
        
        SendEvent();
        departmentsController.GoToDepartment(_currentDepartmentIndex);
    }
    
    private void SendEvent()
    {
        var eventParams = new Dictionary<string, object>();
        var args = new Dictionary<string, object>();

        args["time"] = Timer.instance.GetTimeOnScene();
        // The department index is the key, and its value holds the time spent on the scene.
        eventParams[departmentsController.currentDepartmentIndex.ToString()] = args;
        AnalyticsManager.instance.SendEvent("department/exit", eventParams);
    }

    private void DeactivateButtons()
    {
        leftArrow.GetComponent<Button>().interactable = false;
        rightArrow.GetComponent<Button>().interactable = false;
        _rightArrowAnimator.enabled = false;
    }

    private void ActivateButtons()
    {
        leftArrow.GetComponent<Button>().interactable = true;
        rightArrow.GetComponent<Button>().interactable = true;
        _rightArrowAnimator.enabled = true;
    }
}
