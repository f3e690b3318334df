/*
 * Exercises the engine logging shortcuts and ExceptionExtensions against RecordingEngine, which
 * keeps every line with its level. The tests check which LogLevel each shortcut uses, that a null
 * engine is ignored, how GetEngineLogLevel reports an unreadable level, and the text
 * HandleException builds for the engine and for the library's debug log.
 */
using System;
using System.IO;
using InstallerAPI.Common;
using InstallerAPI.Enumeration;
using InstallerAPI.Extensions;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace InstallerAPI.Tests
{
    public class EngineTests
    {
        [Fact]
        public void ShortcutsReachTheEngineAtTheirLevel()
        {
            var engine = new RecordingEngine();

            // Each shortcut maps to one LogLevel, LogInfo to Standard; the call on a null engine
            // must neither throw nor add a line.
            engine.LogVerbose("v");
            engine.LogError("e");
            engine.LogDebug("d");
            engine.LogInfo("i");
            ((IEngineWrapper)null).LogInfo("ignored");

            Assert.Equal(new[]
            {
                Tuple.Create(LogLevel.Verbose, "v"), Tuple.Create(LogLevel.Error, "e"),
                Tuple.Create(LogLevel.Debug, "d"), Tuple.Create(LogLevel.Standard, "i")
            }, engine.Lines);
        }

        [Fact]
        public void GetEngineLogLevelReadsOnlyAReadableLevel()
        {
            SeverityLevel level;

            Assert.True(ExceptionExtensions.GetEngineLogLevel(out level, new RecordingEngine { Level = SeverityLevel.Error }));
            Assert.Equal(SeverityLevel.Error, level);
            Assert.False(ExceptionExtensions.GetEngineLogLevel(out level, null));
            // A null Level makes EngineLogLevel throw, which GetEngineLogLevel turns into false.
            Assert.False(ExceptionExtensions.GetEngineLogLevel(out level, new RecordingEngine { Level = null }));
        }

        [Fact]
        public void HandleExceptionReportsTheExceptionAndAsksForTheStack()
        {
            var engine = new RecordingEngine();
            var exception = Thrown();

            exception.HandleException(engine);
            // The first call expects just "TypeName: Message"; the second puts the message and a
            // newline first and appends the stack, which names Thrown.
            exception.HandleException(engine, "while testing", logStack: true);

            Assert.All(engine.Lines, line => Assert.Equal(LogLevel.Error, line.Item1));
            Assert.Equal("InvalidOperationException: broken", engine.Lines[0].Item2);
            Assert.StartsWith($"while testing{Environment.NewLine}InvalidOperationException: broken{Environment.NewLine}",
                              engine.Lines[1].Item2);
            Assert.Contains(nameof(Thrown), engine.Lines[1].Item2);
        }

        [Fact]
        public void HandleExceptionWritesTheDebugLogEvenWithoutAnEngine()
        {
            // A fresh Guid makes the match come only from this call, since every log file in the
            // folder is read.
            var message = Guid.NewGuid().ToString();

            Thrown().HandleException(null, message, logError: true);

            // The debug log shows the full type name, System.InvalidOperationException, unlike the
            // short name sent to the engine.
            Assert.Contains($"{message}{Environment.NewLine}System.InvalidOperationException: broken", ReadLibraryLog());
        }

        /// <summary>
        ///     The text of the library's own debug logs, in the folder GetLog uses by default
        /// </summary>
        internal static string ReadLibraryLog()
        {
            var directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                         @"LanteVan\InstallerData\UnhandledExceptionEventHandler");
            return InternalDebugLogTests.ReadLogs(directory, "InstallerAPI");
        }

        /// <summary>
        /// Throwing and catching gives the exception a stack trace, so logStack has something to
        /// append.
        /// </summary>
        private static Exception Thrown()
        {
            try
            {
                throw new InvalidOperationException("broken");
            }
            catch (InvalidOperationException ex)
            {
                return ex;
            }
        }
    }
}
