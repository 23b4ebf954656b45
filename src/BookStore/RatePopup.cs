/*
 * Drives the rate-the-app popup. Show resets the popup to the start view and logs a rate_show
 * event. SwitchView swaps between RateView pages so that only one is visible at a time. The rate
 * and contact actions either run at once or run behind parentalGatePopup. Rating needs an internet
 * connection and hands off to RateManager, which hides the rate button and opens the store.
 */
using System;
using System.Collections.Generic;

namespace BookStore
{
    public class RatePopup : BasePopup
    {
        public RateView startView;
        public BasePopup connectionAlertPopup;
        
        private RateView _currentRateView;
        
        public void SwitchView(RateView view)
        {
            if (_currentRateView != null)
                _currentRateView.Hide();
            
            view.Show();
            _currentRateView = view;
        }

        public void Rate(bool showParentalGate)
        {
            // Without internet only the connection alert is shown. The rate popup stays open and
            // no event is logged.
            if (!Cars.Misc.InternetAvailable())
            {
                connectionAlertPopup.Show();
                return;
            }
            
            Action rateAction = () =>
            {
                SendEvent("rate_rateapp");
                RateManager.instance.HideRateBtn();
                RateManager.instance.GoToStore();
                Hide();
            };
            
            // With the gate, rateAction runs only through the gate's first callback, and onClose
            // is passed as its second.
            if (showParentalGate)
                parentalGatePopup.Show(() => { rateAction(); }, onClose);
            else
                rateAction();
        }

        public void LikeApp(bool like)
        {
            // A dislike also hides the rate button, while a like leaves the button as it is.
            UserPreferences.instance.likeApp = like;
            if (like)
            {
                SendEvent("rate_likeapp");
            }
            else
            {
                RateManager.instance.HideRateBtn();
                SendEvent("rate_dontlikeapp");
            }
        }
        
        public void ContactUs(bool showParentalGate)
        {
            Action contactUsAction = () =>
            {
                SendEvent("rate_writeletter");
                Mail.OpenContactUs();
                Hide();
            };
            
            if(showParentalGate)
                parentalGatePopup.Show(() => { contactUsAction(); }, onClose);
            else
                contactUsAction();
        }

        public void Close()
        {
            // Logs the close event of whichever view is current, so Close relies on Show or
            // SwitchView having set one first.
            SendEvent(_currentRateView.closeEvent);
            Hide();
        }

        public void Show()
        {
            SwitchView(startView);
            _currentRateView = startView;
            
            var args = new Dictionary<string, object>();
            args["times"] = UserPreferences.instance.rateShowCount;
            SendEvent("rate_show", args);
            
            base.Show();
        }
    }
}
