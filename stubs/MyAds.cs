// Stand-in for the ad service, which can't be had here: every placement has an ad ready, and
// playing one prints a line.
using System;

public static class MyAds {
	public static void onLoadPlacement2() { }
	public static bool isAdAvailable2() => true;
	public static bool isAdAvailable0() => true;
	public static void onPlayPlacement0() => Console.WriteLine("ad: interstitial (placement 0) plays");
}
