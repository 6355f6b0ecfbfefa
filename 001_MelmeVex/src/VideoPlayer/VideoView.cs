namespace MelmeVex.VideoPlayer
{
    /// <summary>
    /// The app's video surface: the MediaManager Forms view, used by the video page contents.
    /// </summary>
    public class VideoView : MediaManager.Forms.VideoView
    {
    }
}
