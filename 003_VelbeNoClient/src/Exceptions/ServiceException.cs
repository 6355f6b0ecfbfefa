/*
 * Service error with settable code and header messages, filled after construction since no
 * constructor takes them.
 */
using VelbeNo.Client.Models;
using System;

namespace VelbeNo.Client.Exceptions
{
    /// <summary>
    /// Exception for service errors
    /// </summary>
    public class ServiceException : Exception
	{
		public ErrorCode Code { get; set; }
		public ServiceResultHeaderMessage ServerMessage { get; set; }
		public ServiceResultHeaderMessage InternalServerMessage { get; set; }
	}
}
