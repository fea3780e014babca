using PosServer.Data.DTO.Dictionaries.Notifications;
using PosServer.Data.DTO.Enums.PosEnums;
using PosServer.Data.DTO.Enums.PosEnums.SignalR;
using PosServer.Data.DTO.Enums.ServerEnums;
using PosServer.Data.DTO.Enums.ServerEnums.SignalR;
using PosServer.Data.DTO.SignalR;
using System;

namespace PosServer.Implementation.Converters
{
    internal static class NotificationConverter
    {
        /// <summary>
        /// Converts the severity to importance
        /// </summary>
        /// <param name="severity">The current severity</param>
        /// <returns>The importance</returns>
        private static Importance GetImportance(Severity severity)
        {
            return severity switch
            {
                Severity.NonCritical => Importance.Info,
                Severity.HighImportance => Importance.High,
                Severity.TopLevelCritical => Importance.Critic,
                _ => Importance.Default,
            };
        }

        /// <summary>
        /// Converts the periodicity to notification type
        /// </summary>
        /// <param name="periodicity">The current periodicity</param>
        /// <returns>The notification type</returns>
        private static NotificationType GetNotificationType(Periodicity periodicity)
        {
            return periodicity switch
            {
                Periodicity.Daily => NotificationType.Daily,
                Periodicity.Permanent => NotificationType.Instant,
                _ => NotificationType.Instant,
            };
        }

        /// <summary>
        /// Gets the notification information from the specified notification.
        /// </summary>
        /// <param name="notification">The notification received from the SignalR service.</param>
        /// <returns>The notification information.</returns>
        internal static NotificationInfo GetNotificationInfo(Notification notification)
        {
            var importance = GetImportance(notification.Severity);
            
            return new NotificationInfo
            {
                Id = Guid.NewGuid(),
                SendingStatus = SendingStatus.NotSend,
                DateTime = DateTime.Now,
                Importance = importance == Importance.Critic ? Importance.WarningEnded : importance,
                Type = importance == Importance.Critic ? NotificationType.WarningEnded : NotificationType.Info,
                Title = notification.Title,
                Data = notification.Content
            };
        }

        /// <summary>
        /// Gets the notification information from the specified server system event.
        /// </summary>
        /// <param name="serverSystemEvent">The system event received from the SignalR service.</param>
        /// <param name="notificationType">The type of the notification.</param>
        /// <param name="data">The data of the notification.</param>
        /// <returns>The notification information.</returns>
        internal static NotificationInfo GetNotificationInfo(ServerSystemEvent serverSystemEvent, NotificationType notificationType, object data)
        {
            return new NotificationInfo
            {
                Id = Guid.NewGuid(),
                SendingStatus = SendingStatus.NotSend,
                DateTime = serverSystemEvent.RaisedAt,
                Importance = Importance.Action,
                Type = notificationType,
                Title = null,
                Data = data
            };
        }

        /// <summary>
        /// Gets the notification information from the specified new inventory task
        /// </summary>
        /// <param name="inventoryTask">The inventory task received from the SignalR service.</param>
        /// <returns>The notification information.</returns>
        internal static NotificationInfo GetNotificationInfo(NewInventoryTask inventoryTask)
        {
            // Only the periodicity is used; the task's other contents are not kept, and Title and
            // Data stay null.
            var type = GetNotificationType(inventoryTask.Periodicity);
            return new NotificationInfo
            {
                Id = Guid.NewGuid(),
                DateTime = DateTime.Now,
                SendingStatus = SendingStatus.NotSend,
                Importance = Importance.Quest,
                Type = type,
                Title = null,
                Data = null
            };
        }

        /// <summary>
        /// Gets the notification information from act of cooking task
        /// </summary>
        /// <param name="actOfCookingTask">The act of cooking task</param>
        /// <returns>The notification information</returns>
        internal static NotificationInfo GetNotificationInfo(NewActOfCookingTask actOfCookingTask)
        {
            return new NotificationInfo
            {
                Id = Guid.NewGuid(),
                DateTime = DateTime.Now,
                SendingStatus = SendingStatus.NotSend,
                Importance = Importance.Quest,
                Type = NotificationType.ActOfCooking,
                Title = null,
                Data = null
            };
        }

        /// <summary>
        /// Creates a notification info
        /// </summary>
        /// <param name="importance">The importance of the notification. Possible values are 1 - Error, 2 - Warning, 3 - Information, 4 - Action needed, 5- Quest.</param>
        /// <param name="title">The title of the notification.</param>
        /// <param name="data">The data of the notification.</param>
        /// <returns>The created notification info object.</returns>
        internal static NotificationInfo CreateNotificationInfo(Importance importance, string title, object data) =>
            new()
            {
                Id = Guid.NewGuid(),
                Type = NotificationType.Info,
                Importance = importance,
                SendingStatus = SendingStatus.Send,
                DateTime = DateTime.Now,
                Title = title,
                Data = data,
            };
    }
}
