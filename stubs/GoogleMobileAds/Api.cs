// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): the types src/GoogleMobileAds names in its interfaces, nothing more.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
