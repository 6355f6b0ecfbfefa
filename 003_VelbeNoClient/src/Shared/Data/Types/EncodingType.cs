namespace VelbeNo.Client.Shared.Data.Types
{
    /// <summary>
    /// Live members sit at 7 to 10, after the on-demand kinds; keep numbers fixed when adding.
    /// </summary>
    public enum EncodingType
    {
        OnDemand = 0,
        SmoothStreaming = 1,
        DynamicPackaging = 2,
        HLSStreaming = 3,
        Thumbnail = 4,
        PreviewVideo = 5,
        MpegDashStreaming = 6,
        LiveTransportStream = 7,
        LiveHLS = 8,
        VideoLivestreaming = 9,
        VideoDashLivestreaming = 10
    }
}
