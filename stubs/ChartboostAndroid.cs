// Stand-in for the Chartboost ads plug-in: ads are not rebuilt; each call prints one line with its
// arguments.
using System;

public static class ChartboostAndroid {

	public static void init(string appId, string appSignature, bool flag)
	{
		Console.WriteLine("ChartboostAndroid.init(" + appId + ", " + appSignature + ", " + flag + ")");
	}

	public static void showInterstitial(string location)
	{
		Console.WriteLine("ChartboostAndroid.showInterstitial(" + location + ")");
	}
}
