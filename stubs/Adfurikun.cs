// Plain stand-in for the Adfurikun ad SDK's two utilities, no network: a load finishes on a later
// frame and reports success through the caller's delegates; the banner and the interstitial are
// blank, and the host's `show` tells what they show. Not the SDK.
using System;
using UnityEngine;

public class AdfurikunBannerUtility : MonoBehaviour
{
    public Action<string> onLoadFinish;
    public Action<string, int> onLoadError;
    bool loading;
    internal int width, height;
    internal bool shown;

    public void loadBannerView() => loading = true;

    public void initializeBannerView(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public void playBannerView() => shown = true;

    void Update()
    {
        if (!loading) return;
        loading = false;
        onLoadFinish?.Invoke("");
    }
}

public class AdfurikunInterstitialUtility : MonoBehaviour
{
    public Action<string> onPrepareSuccess;
    public Action<string, int> onPrepareFailure;
    public Action<string, string> onFinishPlaying;
    bool loading, prepared;
    internal float playing;   // seconds left of the ad on screen

    public void loadInterstitial() => loading = true;

    public bool isPreparedInterstitial() => prepared;

    public void playInterstitial()
    {
        prepared = false;
        playing = 1;
    }

    void Update()
    {
        if (loading)
        {
            loading = false;
            prepared = true;
            onPrepareSuccess?.Invoke("");
        }
        if (playing > 0 && (playing -= Time.deltaTime) <= 0) onFinishPlaying?.Invoke("", "");
    }
}
