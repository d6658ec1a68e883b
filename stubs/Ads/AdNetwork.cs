// Stand-in for the ad network SDK's rewarded videos: only what the game's AdsManager calls. No
// video is ready unless the host (the example or a test) makes one ready; a shown video reports
// watched only when the host closes it after the end.
using System;

public static class AdNetwork
{
    private static Action<bool> onClosed;

    public static bool IsVideoReady { get; private set; }

    /// <summary>Shows the ready video; without one it reports not watched at once.</summary>
    public static void ShowRewardedVideo(Action<bool> onVideoClosed)
    {
        if (!IsVideoReady)
        {
            onVideoClosed(false);
            return;
        }
        IsVideoReady = false;
        onClosed = onVideoClosed;
    }

    /// <summary>Host: a video has loaded.</summary>
    public static void MakeVideoReady() => IsVideoReady = true;

    /// <summary>Host: the player closes the video, after its end or before.</summary>
    public static void CloseVideo(bool watchedToEnd)
    {
        Action<bool> closed = onClosed;
        onClosed = null;
        if (closed != null)
            closed(watchedToEnd);
    }
}
