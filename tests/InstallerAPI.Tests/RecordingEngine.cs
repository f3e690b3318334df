/*
 * Test double for IEngineWrapper that records every logged line and can be made to fail when its
 * level is read.
 */
using System;
using System.Collections.Generic;
using InstallerAPI.Common;
using InstallerAPI.Enumeration;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace InstallerAPI.Tests
{
    /// <summary>
    ///     Test engine that keeps each line it is given
    /// </summary>
    internal sealed class RecordingEngine : IEngineWrapper
    {
        public readonly List<Tuple<LogLevel, string>> Lines = new List<Tuple<LogLevel, string>>();

        public SeverityLevel? Level { get; set; } = SeverityLevel.Info;

        /// <summary>
        /// A null Level throws here, which lets tests reach GetEngineLogLevel's failure path.
        /// </summary>
        public SeverityLevel EngineLogLevel => Level ?? throw new InvalidOperationException("no level");

        public void Log(LogLevel level, string message)
        {
            Lines.Add(Tuple.Create(level, message));
        }
    }
}
