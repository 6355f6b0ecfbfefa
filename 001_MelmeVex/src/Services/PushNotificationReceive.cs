/*
 * Contract exposing a messageReceived event, which PushNotificationService subscribes to.
 */
using System;
namespace MelmeVex.Services
{
	public interface PushNotificationReceive
	{
		event EventHandler messageReceived;
	}
}
