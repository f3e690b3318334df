/*
 * Reads log files back and checks InternalDebugLog's file layout: a dashed header, timestamped
 * lines, untimed lines and exceptions on their own line.
 */
using System;
using System.IO;
using System.Linq;
using InstallerAPI.Extensions;
using Xunit;

namespace InstallerAPI.Tests
{
    public class InternalDebugLogTests
    {
        /// <summary>
        ///     The text of every log file in the folder that belongs to the named log
        /// </summary>
        internal static string ReadLogs(string directory, string logName)
        {
            // Log files carry the log name between dots, so this pattern picks only that log's
            // files.
            return string.Concat(Directory.GetFiles(directory, $"*.{logName}.*.log").Select(File.ReadAllText));
        }

        [Fact]
        public void LogWritesHeaderLinesAndExceptions()
        {
            // A fresh folder per run means the files hold only this test's lines.
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "logs");
            var log = InternalDebugLog.GetLog("Sample", directory);

            log.LogInfo("first line");
            log.WriteWithoutDataLine("no time");
            log.LogError("failed", new InvalidOperationException("broken"));

            Assert.Same(log, InternalDebugLog.GetLog("Sample", directory));
            var lines = ReadLogs(directory, "Sample").Split(Environment.NewLine);
            Assert.Equal(new string('-', 58), lines[0]);
            Assert.Matches(@"^\d{4}\.\d\d\.\d\d_\d\d\.\d\d\.\d\d: Logging initialization to .*Sample.* is completed", lines[1]);
            Assert.Matches(@"^\d{4}\.\d\d\.\d\d_\d\d\.\d\d\.\d\d: first line$", lines[2]);
            Assert.Equal("no time", lines[3]);
            Assert.EndsWith(": failed", lines[4]);
            // LogError writes the message, then the exception's full type name and message on the
            // next line.
            Assert.Equal("System.InvalidOperationException: broken", lines[5]);
        }
    }
}
