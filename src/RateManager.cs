/*
 * Decides when to offer app rating. When the main menu or the cars list loads, it may show the
 * rate button. When the garage loads after a race, it may open the rate popup, at most once per
 * session. There are four one-shot prompts, each stored as a preference flag and gated by session
 * count, finished tracks, buying status or platform. They are used up in order, one per popup.
 * GoToStore marks the app as rated, which stops both paths.
 */
using System.Collections.Generic;
using Cars;
using UnityEngine;

public class RateManager : MonoBehaviour
{
    [SerializeField] private BookStore.UserPreferences _userPreferences = null;
    public static RateManager instance;
    bool _isRateShownInSession;
    public bool isStartFromRace;

    /// <summary>
    /// Once the show_rate_button key exists, its stored value decides. Before that, the button
    /// unlocks and true is saved after more than one session with at least one finished track.
    /// </summary>
    private bool canShowRateBtn
    {
        get
        {
            if (_userPreferences.prefs.HasKey("show_rate_button"))
                return _userPreferences.prefs.Get<bool>("show_rate_button");
            
            if (_userPreferences.Session > 1 && _userPreferences.trackFinishCount > 0)
            {
                canShowRateBtn = true;
                return true;
            }
            
            return false;
        }
        set
        {
            _userPreferences.prefs.Set("show_rate_button", value);
            _userPreferences.Save();
        }
    }
    
    private bool _canShowFirstRate
    {
        get
        {
            // The first prompt needs more than one finished track and more than one session. An
            // unset flag counts as true.
            return _userPreferences.prefs.Get<bool>("show_native_first_rate", true) && _userPreferences.trackFinishCount > 1 && _userPreferences.Session > 1;
        }
        set
        {
            _userPreferences.prefs.Set("show_native_first_rate", value);
            _userPreferences.Save();
        }
    }
    private bool _canShowSecondRate
    {
        get
        {
            // The second prompt is for buying users only.
            return _userPreferences.prefs.Get<bool>("show_native_second_rate", true)  && _userPreferences.isBuyingUser;
        }
        set
        {
            _userPreferences.prefs.Set("show_native_second_rate", value);
            _userPreferences.Save();
        }
    }
    
    private bool _canShowThirdRate
    {
        get
        {
            // The third prompt waits for more than seven sessions.
            return _userPreferences.prefs.Get<bool>("show_native_third_rate", true)  && _userPreferences.Session > 7;
        }
        set
        {
            _userPreferences.prefs.Set("show_native_third_rate", value);
            _userPreferences.Save();
        }
    }
    
    private bool _canShowFourthRate
    {
        get
        {
            // The fourth prompt never appears on platforms other than Android and needs more than
            // fifteen sessions.
            if (Application.platform != RuntimePlatform.Android) return false;
            return _userPreferences.prefs.Get<bool>("show_native_fourth_rate", true)  && _userPreferences.Session > 15;
        }
        set
        {
            _userPreferences.prefs.Set("show_native_fourth_rate", value);
            _userPreferences.Save();
        }
    }
    
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        ScenesManager.onMainMenuLoaded += ShowRateBtnIfAvailable;
        ScenesManager.onCarsListLoaded += ShowRateBtnIfAvailable;
        ScenesManager.onGarageLoaded += ShowRateIfAvailable;
    }

    public void ShowRateBtnIfAvailable()
    {
        if (!Misc.InternetAvailable())
            return;

        if (!_userPreferences.likeApp)
            return;

        if (_userPreferences.isRated)
            return;

        if (canShowRateBtn)
        {
            
            var rateBtn = FindObjectOfType<RateBtn>();
            if (rateBtn != null) 
                rateBtn.Show();
        }
    }
    
    public void ShowRateIfAvailable()
    {
        // The flag is cleared on its first check, so only the first garage load after a race can
        // get past this point.
        if (isStartFromRace)
            isStartFromRace = false;
        else
            return;
        
        if (_userPreferences.isRated)
            return;
        
        if (!_userPreferences.likeApp)
            return;

        if (!Misc.InternetAvailable())
            return;

        if (_isRateShownInSession)
            return;

        // At least one prompt must still be available.
        if (!_canShowFirstRate && !_canShowSecondRate && !_canShowThirdRate && !_canShowFourthRate)
            return;

        ShowRatePopup();
    }

    private void ShowRatePopup()
    {
        var ratePopup = PopupsController.instance.ratePopup;
        ratePopup.Show();

        // Only the first available prompt is used up. For example, if the first and third are both
        // available, only the first flag is cleared and the third waits for a later session.
        if (_canShowFirstRate)
            _canShowFirstRate = false;
        else if (_canShowSecondRate)
            _canShowSecondRate = false;
        else if (_canShowThirdRate)
            _canShowThirdRate = false;
        else if (_canShowFourthRate)
            _canShowFourthRate = false;

        OnTimelineRatePopupShown();
    }

    /// <summary>
    /// Marks the session so no second automatic popup appears in it, and counts this showing.
    /// </summary>
    void OnTimelineRatePopupShown()
    {
        _isRateShownInSession = true;
        BookStore.UserPreferences.instance.rateShowCount++;
        var args = new Dictionary<string, object>();
        args["times"] = BookStore.UserPreferences.instance.rateShowCount;
        AnalyticsManager.instance.SendEvent("rate_show", args);
    }
    
    /// <summary>
    /// A press opens the popup directly, without using up a prompt or marking the session.
    /// </summary>
    public void OnRateBtnPress()
    {
        var ratePopup = PopupsController.instance.ratePopup;
        ratePopup.Show();
    }

    public void HideRateBtn()
    {
        var rateBtn = FindObjectOfType<RateBtn>();
        if (rateBtn != null) 
            rateBtn.Hide();
    }
    
    public void GoToStore()
    {
        // The app is marked as rated before the store opens, so both the button check and the
        // popup check return early from then on.
        _userPreferences.isRated = true;
        Application.OpenURL("https://store-link.example/s/rate?lang=" + _userPreferences.Language);
    }
}
