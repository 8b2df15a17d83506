/*
 * Carries a log level, text and creation time for NewMessage events. The default constructor gives
 * Info, empty text and the current local time, and GetMessage formats these as "time - level:
 * text".
 */
using qualelia.Logging;
using System;

namespace qualelia.DBSyncPlugin.Utility
{
    public class MessageEventArgs : EventArgs
    {
        public Level Level { get; set; }
        public string Text { get; set; }

        public DateTime Occurrence { get; set; }

        public MessageEventArgs()
        {
            Level = Level.Info;
            Text = "";
            Occurrence = DateTime.Now;
        }

        public MessageEventArgs(Level level, string msgText) : this()
        {
            Level = level;
            Text = msgText;
        }

        internal string GetMessage()
        {
            return string.Format("{0} - {1}: {2}", Occurrence, Level.ToString(), Text);
        }
    }
}
