/*
 * Mutable value type pairing a file name with a timestamp, set together by its constructor.
 */
using System;

namespace qualelia.DBSyncPlugin.Utility
{
    public struct DateAndName
    {
        public DateTime time;
        public string filename;

        public DateAndName(string filename, DateTime time)
        {
            this.time = time;
            this.filename = filename;
        }
    }
}
