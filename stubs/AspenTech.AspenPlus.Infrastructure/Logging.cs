// Stand-in for the host's logging: the logger facade it logs through and its SystemEnvironment,
// whose logger appends to a file; also the host's message box button and image enums.
using System;
using System.IO;
using Microsoft.Practices.Composite.Logging;

namespace Microsoft.Practices.Composite.Logging
{
    public enum Category
    {
        Exception
    }

    public enum Priority
    {
        High
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}

namespace AspenTech.AspenPlus.Infrastructure
{
    public class SystemEnvironment
    {
        public static ILoggerFacade Logger { get; set; } = new DebugLogger(Path.Combine(Path.GetTempPath(), "plotwizard.log"));

        /// <summary>Appends each message to the file at FilePath.</summary>
        public class DebugLogger : ILoggerFacade
        {
            public DebugLogger(string filePath)
            {
                FilePath = filePath;
            }

            public string FilePath { get; }

            public void Log(string message, Category category, Priority priority)
            {
                File.AppendAllText(FilePath, DateTime.Now.ToString("s") + " " + category + " " + priority + ": " + message + Environment.NewLine);
            }
        }
    }

    public enum MMMessageBoxButton
    {
        OK = 0
    }

    public enum MMMessageBoxImage
    {
        Error = 16
    }
}
