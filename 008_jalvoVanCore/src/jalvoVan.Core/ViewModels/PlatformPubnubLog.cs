/*
 * Gives the PubNub SDK a log sink that writes each line both to a trace file in the current
 * directory and to a static in-memory list, which other code also appends to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PubnubApi;

namespace jalvoVan.Core.ViewModels
{
    public class PlatformPubnubLog : IPubnubLog
    {
        /// <summary>
        /// Starts with one entry: the local time when the class is first used.
        /// </summary>
        public static List<string> MyPubnubLog { get; set; } = new List<string>() { DateTime.Now.ToString() };

        public PlatformPubnubLog()
        {
            String currentPath = Directory.GetCurrentDirectory();
            Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(currentPath, "pubnubmessaging.log")));

        }
        public void WriteToLog(string logText)
        {
            Trace.WriteLine(logText);
            MyPubnubLog.Add(logText);
            Trace.Flush();
        }
    }
}
