/*
 * Distinguishes series, episodes and movies; Serie is zero, so it is the default.
 */
namespace VelbeNo.Client.Shared.Data.Types
{
    public enum ContentItemType
    {
        Serie = 0,
        Episode = 1,
        Movie = 2
    }
}
