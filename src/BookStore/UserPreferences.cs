using I2.Loc;
using UnityEngine;

namespace BookStore
{
    /// <summary>
    /// Persistent player data. Counters and flags live in PlayerPrefs; the purchase state is only
    /// what Billing learns from the store, and the chosen location lasts one run.
    /// </summary>
    public class UserPreferences : MonoBehaviour
    {
        public static UserPreferences instance;

        public string[] freeCarsKeys;

        [HideInInspector] public string lastTouchedIAP;
        [HideInInspector] public string currentGameLocation;
        [HideInInspector] public string currentGameLocationKey;
        [HideInInspector] public bool isPurchased;
        [HideInInspector] public bool isBuyingUser;

        public readonly Prefs prefs = new Prefs();

        public bool likeApp
        {
            get { return prefs.Get("like_app", true); }
            set { prefs.Set("like_app", value); }
        }

        public int rateShowCount
        {
            get { return prefs.Get("rate_show_count", 0); }
            set { prefs.Set("rate_show_count", value); }
        }

        public bool isRated
        {
            get { return prefs.Get("is_rated", false); }
            set { prefs.Set("is_rated", value); }
        }

        public int Session
        {
            get { return prefs.Get("session", 0); }
            private set { prefs.Set("session", value); }
        }

        public int trackFinishCount
        {
            get { return prefs.Get("track_finish_count", 0); }
            set { prefs.Set("track_finish_count", value); }
        }

        public string Language
        {
            get { return LocalizationManager.CurrentLanguageCode; }
        }

        void Awake()
        {
            // The launch is counted only when no live instance is left from this run, so reloading
            // a scene that holds one does not count again.
            if (instance == null)
            {
                Session++;
                Save();
            }

            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
