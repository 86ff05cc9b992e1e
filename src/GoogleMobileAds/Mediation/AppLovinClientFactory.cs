namespace GoogleMobileAds.Mediation {
 public class AppLovinClientFactory {
   /// <summary>
   /// Called when the client is to load a native mediation AppLovin ad.
   /// </summary>
   public static Common.Mediation.AppLovin.IAppLovinClient AppLovinInstance() {
     // Always returns the Android client's shared instance, whatever the build platform.
     return Android.Mediation.AppLovin.AppLovinClient.Instance;
   }
 }
}
