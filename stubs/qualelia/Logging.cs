// Stand-in for the host program's logging library (qualelia.Logging), which can't be had:
// a small file logger that writes each entry to its file in the format it was created with.
using System;
using System.IO;
using qualelia.Logging.Loggers;

namespace qualelia.Logging
{
    public enum Level
    {
        All, Verbose, Info, Warning, Exception
    }

    public abstract class Logger
    {
        /// <summary>
        /// entries below this level are not written
        /// </summary>
        public Level Level { get; set; }

        public static Logger CreateFileLogger(string fileName, string format)
        {
            return new FileLogger(fileName, format);
        }

        public void Log(string message)
        {
            Log(Level.Info, message);
        }

        public void Log(Level level, string message)
        {
            if (level >= Level)
                Write(level, message);
        }

        protected abstract void Write(Level level, string message);
    }
}

namespace qualelia.Logging.Loggers
{
    public class FileLogger : Logger
    {
        private readonly string _fileName;
        private readonly string _format;
        private StreamWriter _writer;

        public FileLogger(string fileName, string format)
        {
            _fileName = fileName;
            _format = format;
        }

        // settings of the host's logger that this stand-in keeps without acting on them
        public bool IsBufferingEnabled { get; set; }
        public bool IsContextEnabled { get; set; }
        public int AutoFlushInterval { get; set; }
        public int BufferSize { get; set; }
        public int MaximumArchiveFiles { get; set; }
        public int MaximumZipFiles { get; set; }
        public bool MakeDailyArchive { get; set; }
        public string DailyString { get; set; }

        public bool IsOpen => _writer != null;

        public void Open()
        {
            _writer = new StreamWriter(_fileName, true) { AutoFlush = true };
        }

        public void Close()
        {
            _writer?.Dispose();
            _writer = null;
        }

        protected override void Write(Level level, string message)
        {
            _writer?.WriteLine(_format.Replace("{ts}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Replace("{ln}", level.ToString()).Replace("{msg}", message));
        }
    }
}
