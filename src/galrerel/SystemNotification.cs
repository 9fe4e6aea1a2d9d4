namespace galrerel
{
    /**
     * Our notification manager. Allows you to create and schedule new system notifications on
     * the device. All native implementations will try to keep the number of concurrent notifications
     * as low as possible by updating existing notifications.
     */
    public class SystemNotification
    {
        public SystemNotification() {
        }

        public static void RequestNotificationPermission() {
            Platform.Instance.RequestNotificationPermission();
        }

        /**
         * Schedules given notification to be shown in the given amount of seconds with
         * default sound and icon.
         */
        public static void Schedule(string title, string message, int delayInSeconds) {
            // Null sound and icon names leave the choice to the platform, and the badge stays off.
            Schedule(title, message, null, null, false, delayInSeconds);
        }
        
        /**
         * Schedules given notification to be shown in the given amount of seconds.
         */
        public static void Schedule(string title, string message, string soundName, string iconName, bool displayBadge, int delayInSeconds) {
            // Every argument is passed on unchanged. The delay is given in seconds.
            Platform.Instance.ScheduleSystemNotification(title, message, soundName, iconName, displayBadge, delayInSeconds);
        }
        
        /// <summary>
        /// Clears all system notifications through the platform; single notifications cannot be
        /// removed here.
        /// </summary>
        public static void Clear() {
            Platform.Instance.RemoveAllSystemNotifications();
        }
    } // class
} // namespace
