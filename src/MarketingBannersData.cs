/// <summary>
/// Root object holding a list of banners, each with localized variants.
/// </summary>
[System.Serializable]
public class MarketingBannersData {

    // This means there could be a list of banners and each of them may be localized
    public MarketingBannersLocolized[] marketingBannersLocolized;
}
