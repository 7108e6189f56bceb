// Stand-in for the AdMob ad plug-in: shows no ad, only counts the interstitials asked for.
public class AdmobAd {
	static readonly AdmobAd instance = new AdmobAd();
	public int InterstitialsAsked;

	public static AdmobAd Instance() => instance;
	public void LoadInterstitialAd() => InterstitialsAsked++;
}
