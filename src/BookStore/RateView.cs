using UnityEngine;

namespace BookStore
{
    /// <summary>
    /// One page of the rate popup; closeEvent is the analytics event sent when the popup is
    /// closed on this page.
    /// </summary>
    public class RateView : MonoBehaviour
    {
        public string closeEvent;

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
