/*
 * Contract to set Vungle consent status, optionally with a consent message version, and read back
 * the current status and version.
 */
using GoogleMobileAds.Api.Mediation.Vungle;

namespace GoogleMobileAds.Common.Mediation.Vungle
{
    public interface IVungleClient
    {
        void UpdateConsentStatus(VungleConsent consentStatus);

        void UpdateConsentStatus(VungleConsent consentStatus, string consentMessageVersion);

        VungleConsent GetCurrentConsentStatus();

        string GetCurrentConsentMessageVersion();
    }
}
