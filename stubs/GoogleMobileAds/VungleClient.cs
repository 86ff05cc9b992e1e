// Stand-in for the Google Mobile Ads Vungle mediation adapter's Android client: it keeps the consent it is given.
using GoogleMobileAds.Api.Mediation.Vungle;
using GoogleMobileAds.Common.Mediation.Vungle;

namespace GoogleMobileAds.Android.Mediation.Vungle
{
    public class VungleClient : IVungleClient
    {
        VungleConsent consentStatus;
        string consentMessageVersion = "";

        public static VungleClient Instance { get; } = new VungleClient();

        public void UpdateConsentStatus(VungleConsent consentStatus)
        {
            // This stub only stores the status; the adapter's client passes it on to the Vungle
            // SDK.
            this.consentStatus = consentStatus;
        }

        public void UpdateConsentStatus(VungleConsent consentStatus, string consentMessageVersion)
        {
            this.consentStatus = consentStatus;
            this.consentMessageVersion = consentMessageVersion;
        }

        public VungleConsent GetCurrentConsentStatus()
        {
            return consentStatus;
        }

        public string GetCurrentConsentMessageVersion()
        {
            return consentMessageVersion;
        }
    }
}
