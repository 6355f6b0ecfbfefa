/*
 * Routes push notification messages to in-app navigation. The constructor fetches the platform
 * INotificationManager through Xamarin.Forms DependencyService. Init starts it and subscribes a
 * static handler to its messageReceived event, and the finalizer removes that subscription. The
 * handler turns a PlayVideo message into a video page deep link and a PlayLivestream message into
 * the current live event's command. It then hands either one to AppNavigationService.
 */
using System;
using VelbeNo.Client.Services.Navigation;
using VelbeNo.Client.Models.Commands;
using VelbeNo.Client.Models;
using SymeNix.AppServices.Models;
using VelbeNo.Client.Models.Interfaces;

namespace MelmeVex.Services
{
    public class PushNotificationService
    {
        readonly Interfaces.INotificationManager notificationInterface;

        public PushNotificationService()
        {
            notificationInterface = Xamarin.Forms.DependencyService.Get<Interfaces.INotificationManager>();
        }

        public void Init()
        {
            notificationInterface.Init();
			(notificationInterface as PushNotificationReceive).messageReceived += NotificationInterface_messageReceived;
        }

        ~PushNotificationService()
        {
			(notificationInterface as PushNotificationReceive).messageReceived -= NotificationInterface_messageReceived;
        }

        private static void NotificationInterface_messageReceived(object sender, EventArgs e)
        {
			// Args that are not PushNotificationReceiveEventArgs, or that carry no Message, are
			// ignored; commands other than the two cases below also do nothing.
			PushNotificationReceiveEventArgs pushMessage = e as PushNotificationReceiveEventArgs;
			if (pushMessage == null || pushMessage.Message == null)
				return;

            switch (pushMessage.Message.Command)
            {
                case PushNotificationCommand.PlayVideo:
                    var command = new OpenPageCommand("VideoPage");
					command.DataProviderLink = Link.CreateLink("Video", "VideoPage");

                    // A null or empty video id ends the handler without navigating.
                    if (string.IsNullOrEmpty(pushMessage.Message.VideoId))
                        return;

                    command.DataProviderLink.Id = pushMessage.Message.VideoId;
                    // Url is computed from the link only after Id is assigned.
                    command.DataProviderLink.Url = command.DataProviderLink.ToUrl();

                    var menuItem = new CustomVideoMenuItem()
                    {
                        Command = command,
                        Code = "Deeplink"
                    };
                    AppNavigationService.Instance.NavigateToCustomVideoMenuItem(menuItem, false);
                    break;

                case PushNotificationCommand.PlayLivestream:
                    Console.WriteLine("### PushNotificationService PlayLivestream command");
                    // With no current live event there is no command to navigate with, so the
                    // message is dropped.
                    if (ViewModels.LiveEventManager.Instance.LiveEvent == null)
                        return;

                    var liveMenuItem = new CustomVideoMenuItem()
                    {
                        Command = ViewModels.LiveEventManager.Instance.LiveEvent.Command,
                        Code = "Deeplink"
                    };
                    AppNavigationService.Instance.NavigateToCustomVideoMenuItem(liveMenuItem, false);
                    break;
            }
        }
    }
}
