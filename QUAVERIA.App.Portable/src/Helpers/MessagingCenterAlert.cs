/*
 * Holds the title, message and cancel text of an alert, plus an optional callback for when it
 * completes.
 */
using System;

namespace QUAVERIA.App.Portable.Helpers
{
    public class MessagingCenterAlert
    {
        public static void Init()
        {
            var date = DateTime.UtcNow;
        }

        public string Title { get; set; }

        public string Message { get; set; }

        public string Cancel { get; set; }

        public Action OnCompleted { get; set; }
    }
}
