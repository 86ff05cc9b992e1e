// Stand-in for the Google Mobile Ads AppLovin mediation adapter's Android client: it keeps what it is told.
using GoogleMobileAds.Common.Mediation.AppLovin;
using UnityEngine;

namespace GoogleMobileAds.Android.Mediation.AppLovin
{
    public class AppLovinClient : IAppLovinClient
    {
        bool hasUserConsent, isAgeRestrictedUser;

        public static AppLovinClient Instance { get; } = new AppLovinClient();

        public void Initialize()
        {
            Debug.Log("AppLovin initialized, consent " + hasUserConsent + ", age restricted " + isAgeRestrictedUser);
        }

        public void SetHasUserConsent(bool hasUserConsent)
        {
            this.hasUserConsent = hasUserConsent;
        }

        public void SetIsAgeRestrictedUser(bool isAgeRestrictedUser)
        {
            this.isAgeRestrictedUser = isAgeRestrictedUser;
        }
    }
}
