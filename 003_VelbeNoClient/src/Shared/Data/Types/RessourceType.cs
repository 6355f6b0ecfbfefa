/*
 * Resource kinds with fixed numbers; the three live kinds sit at 4 to 6.
 */
namespace VelbeNo.Client.Shared.Data.Types
{
    public enum RessourceType
    {
        Thumbnail = 0,
        Video = 1,
        Image = 2,
        RawVideo = 3,
        LiveStream = 4,
        LiveHLS = 5,
        LiveTransportStream = 6
    }
}
