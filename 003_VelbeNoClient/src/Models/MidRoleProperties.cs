/*
 * Holds the ad count and start time of one mid-role entry.
 */
namespace VelbeNo.Client.Models
{
    public class MidRoleProperties
    {

        public int AdCount { get; set; }

        public int MidRoleStartTime { get; set; }
    }
}
