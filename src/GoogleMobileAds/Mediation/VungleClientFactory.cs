namespace GoogleMobileAds.Mediation {
 public class VungleClientFactory {
   /// <summary>
   /// Called when the client is to load a native mediation Vungle ad.
   /// </summary>
   public static Common.Mediation.Vungle.IVungleClient VungleInstance() {
     // Always returns the Android client's shared instance, whatever the build platform.
     return Android.Mediation.Vungle.VungleClient.Instance;
   }
 }
}
