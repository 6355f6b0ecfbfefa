using System;
using System.Runtime.Serialization;
using VelbeNo.Client.Models.Interfaces;

namespace VelbeNo.Client.Models.Commands
{
    /// <summary>
    /// Abstract command base class
    /// </summary>
    [Serializable]
    public abstract class AbstractCommand : IModelCommand
    {
        /// <summary>
        /// Name/ClassName according to the command class without "Command" part
        /// </summary>
        [DataMember]
        public string Name => GetType().Name.EndsWith("Command")
            ? GetType().Name.Substring(0, GetType().Name.Length - "Command".Length) : GetType().Name;
    }
}
