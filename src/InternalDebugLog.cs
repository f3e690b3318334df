/*
 * Keeps one debug log per log name and folder, created on first request and cached for the life of
 * the process. GetLog builds the cache key, CreateLog makes the instance, makes sure the folder
 * exists and writes a header, and any failure yields null. That null is cached for the key like a
 * real log. Every write opens the file in append mode, writes, flushes and closes it while holding
 * one static lock that all instances share, so lines from different logs never interleave.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using InstallerAPI.Extensions;

namespace InstallerAPI
{
    /// <summary>
    ///     Internal debug implementation
    /// </summary>
    public sealed class InternalDebugLog
    {
        /// <summary>
        /// Keyed by "name@folder", so the same name used with two folders gives two separate files;
        /// it can hold null entries for logs that could not be created.
        /// </summary>
        private static readonly ConcurrentDictionary<string, InternalDebugLog> DebugLogs =
            new ConcurrentDictionary<string, InternalDebugLog>();

        /// <summary>
        /// Static, so writes to every log file in the process go through this one lock, not one
        /// lock per file.
        /// </summary>
        private static readonly object SyncObject = new object();

        private readonly string _fileName;
        private readonly string _logPath;

        private InternalDebugLog(string assemblyName, string directory)
        {
            _logPath = directory;

            // The "G" pattern follows the current culture; slashes and colons are replaced so the
            // time can be part of a file name.
            var date = DateTime.Now.ToString("G").Replace("/", "_").Replace(":", "_");
            // The application domain name, usually the executable's name, prefixes the file so
            // logs from different hosts stay apart.
            var friendlyName = Thread.GetDomain()?.FriendlyName ?? "InternalDebugLog";
            _fileName = $"{friendlyName}.{assemblyName}.{date}.log";
        }

        public static InternalDebugLog GetLog(string logName, string logPath = null)
        {
            const string commonLogPath = @"LanteVan\InstallerData\UnhandledExceptionEventHandler";
            var directory = logPath ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                commonLogPath);

            // When two threads race on a new key, the factory can run more than once, and each run
            // writes a header line, but only one instance is kept.
            return DebugLogs.GetOrAdd($"{logName}@{directory}", key => CreateLog(logName, directory));
        }

        private static InternalDebugLog CreateLog(string assemblyName, string directory)
        {
            try
            {
                var start = DateTime.Now;

                var debugLog = new InternalDebugLog(assemblyName, directory);
                debugLog.CreateLogsFolder();
                debugLog.InitializationComplete(start);

                return debugLog;
            }
            catch (Exception)
            {
                // no op if cannot create debug logger
            }

            // Reached only when construction, folder creation or the header write throws; callers
            // must allow for a null log.
            return null;
        }

        public void WriteLine(string msg = null)
        {
            WriteDebugLine(msg);
        }

        public void WriteWithoutDataLine(string msg = null)
        {
            WriteDebugWithoutDataLine(msg);
        }

        private void WriteDebugLine(string msg)
        {
            lock (SyncObject)
            {
                if (_logPath.IsNotNullOrWhiteSpace())
                {
                    // The file is reopened for every line, so no handle stays open between writes
                    // and the file can be read while logging goes on.
                    var tfl = new TextFileLog(Path.Combine(_logPath, _fileName));
                    try
                    {
                        tfl.WriteLine(msg);
                    }
                    finally
                    {
                        tfl.Close();
                    }
                }
            }
        }

        private void WriteDebugWithoutDataLine(string msg)
        {
            lock (SyncObject)
            {
                if (_logPath.IsNotNullOrWhiteSpace())
                {
                    var tfl = new TextFileLog(Path.Combine(_logPath, _fileName));
                    try
                    {
                        tfl.WriteWithoutDataLine(msg);
                    }
                    finally
                    {
                        tfl.Close();
                    }
                }
            }
        }

        /// <summary>
        /// The start time is taken before the instance is built, so the header shows when creation
        /// began, not when it ended.
        /// </summary>
        private void InitializationComplete(DateTime start)
        {
            WriteDebugWithoutDataLine("----------------------------------------------------------");
            WriteDebugLine($"Logging initialization to {_fileName} is completed at about {start:yyyy.MM.dd_HH.mm.ss}.");
        }

        private void CreateLogsFolder()
        {
            lock (SyncObject)
            {
                if (!Directory.Exists(_logPath))
                {
                    Directory.CreateDirectory(_logPath);
                }
            }
        }
    }

    /// <summary>
    /// Wraps an append-mode writer on one file. File.AppendText creates the file if it is missing,
    /// and each write is flushed at once.
    /// </summary>
    internal sealed class TextFileLog
    {
        private readonly TextWriter _file;

        public TextFileLog(string pathToLog)
        {
            _file = TextWriter.Synchronized(File.AppendText(pathToLog));
        }

        public void WriteLine(string msg)
        {
            // Each line gets a local-time prefix such as "yyyy.MM.dd_HH.mm.ss: ".
            _file.WriteLine($"{DateTime.Now:yyyy.MM.dd_HH.mm.ss}: {msg}");
            _file.Flush();
        }

        public void WriteWithoutDataLine(string msg)
        {
            // A null message still writes an empty line.
            _file.WriteLine(msg ?? string.Empty);
            _file.Flush();
        }

        public void Close()
        {
            _file.Close();
        }
    }
}
