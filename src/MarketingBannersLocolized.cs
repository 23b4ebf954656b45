/// <summary>
/// Serializable set of one banner's per-language entries, each holding a language, an image path
/// and a url.
/// </summary>
[System.Serializable]
public class MarketingBannersLocolized {
    [System.Serializable]
    public struct BannerLocalized{
        public string language;
        public string imagePath;
        public string url;
    }

    public BannerLocalized[] bannersLocalized;
}
