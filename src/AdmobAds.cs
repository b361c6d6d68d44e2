// Stand-in for the game's ad service (plain): nothing is requested, no ad is ever loaded.
using MoreMountains.Tools;

public class AdmobAds : PersistentSingleton<AdmobAds>
{
    public void RequestInterstitial()
    {
    }
}
