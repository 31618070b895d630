// Stand-in for the AdMob ads plug-in (an ad service): prints each call with its values.
using System;

public static class AdMobAndroid {
	public static void init (string id) { Console.WriteLine("AdMob init " + id); }
	public static void requestInterstital (string id) { Console.WriteLine("AdMob requestInterstital " + id); }
	public static void hideBanner (bool hide) { Console.WriteLine("AdMob hideBanner " + hide); }
	public static void displayInterstital () { Console.WriteLine("AdMob displayInterstital"); }
}
