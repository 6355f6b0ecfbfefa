using System;

namespace VelbeNo.Client.Models.Commands
{
    /// <summary>
    /// Change Language command
    /// </summary>
    [Serializable]
    public class ChangeLanguageCommand : AbstractCommand
    {
        /// <summary>
        /// Create new command
        /// </summary>
        public ChangeLanguageCommand()
        {

        }
    }
}
