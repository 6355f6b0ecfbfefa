using System;

namespace VelbeNo.Client.Models.Commands
{
    /// <summary>
    /// Play video command
    /// </summary>
    [Serializable]
    public class PlayVideoCommand : AbstractCommand
    {
        /// <summary>
        /// Create new command
        /// </summary>
        public PlayVideoCommand()
        {

        }
    }
}
