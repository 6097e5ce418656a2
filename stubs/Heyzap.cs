// Stand-in for Heyzap's ad SDK: an ad service, not rebuilt; it shows nothing and writes one line.
using System;

/// <summary>
/// Shows no ad, unlike the real SDK; only prints.
/// </summary>
public static class HZInterstitialAd
{
    public static void show(string tag)
    {
        Console.WriteLine("HZInterstitialAd.show " + tag);
    }
}
