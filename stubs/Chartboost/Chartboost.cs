// Stand-in for the Chartboost ad service: it prints what it is asked; showing an interstitial
// then raises didFinishInterstitialEvent with the location's name. No network, no ads.
using System;

public class CBLocation {
    public static readonly CBLocation Default = new CBLocation("Default");

    private readonly string name;

    private CBLocation(string name) {
        this.name = name;
    }

    public override string ToString() {
        return name;
    }
}

public static class Chartboost {
    public static event Action<string> didFinishInterstitialEvent;

    public static void init(string appId, string appSignature, string secondAppId, string secondAppSignature, bool debug) {
        Console.WriteLine("chartboost: init");
    }

    public static void cacheInterstitial(CBLocation location) {
        Console.WriteLine("chartboost: cache interstitial " + location);
    }

    public static void showInterstitial(CBLocation location) {
        Console.WriteLine("chartboost: show interstitial " + location);
        var finished = didFinishInterstitialEvent;
        if(finished != null)
            finished(location.ToString());
    }
}
