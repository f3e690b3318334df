/*
 * Checks Mef lookups against the example bootstrapper's exports and the test assembly's own
 * export, capturing what ConsoleEngine prints when a lookup fails. Run swaps the process-wide
 * Console.Out and the static ConsoleEngine.Level, which is why this collection disables parallel
 * runs. Failed lookups are expected to return null and report through the engine, adding the stack
 * and the debug log only at Trace.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using InstallerAPI.Common;
using InstallerAPI.Enumeration;
using InstallerAPI.Example.Bootstrapper;
using InstallerAPI.MefImpl;
using Xunit;

namespace InstallerAPI.Tests
{
    /// <summary>
    ///     Lookups through Mef with the example bootstrapper application's exports, whose engine
    ///     writes to the console
    /// </summary>
    [Collection(nameof(MefTests))]
    [CollectionDefinition(nameof(MefTests), DisableParallelization = true)]
    public class MefTests
    {
        /// <summary>
        ///     An export of the program's own assembly, which also sits in the program's folder
        /// </summary>
        [Export]
        public sealed class EntryService
        {
        }

        private static string Run(SeverityLevel level, Action action)
        {
            var previous = Console.Out;
            var output = new StringWriter();
            // The level decides how much a failure reports, so it is set before the action runs.
            ConsoleEngine.Level = level;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally so a throwing action does not leave the console captured for
                // later tests.
                Console.SetOut(previous);
            }
            return output.ToString();
        }

        [Fact]
        public void GetServiceFindsTheEngineAndTheService()
        {
            Assert.IsType<ConsoleEngine>(Mef.GetService<IEngineWrapper>());
            Assert.Equal("Example Product", Mef.GetService<IProductInfo>().Name);
            // EntryService is exported by this test assembly, so the lookup must see more than the
            // example bootstrapper's exports.
            Assert.IsType<EntryService>(Mef.GetService<EntryService>());
        }

        [Fact]
        public void GetServiceReportsAMissingServiceThroughTheEngine()
        {
            IServiceProvider service = null;

            var output = Run(SeverityLevel.Info, () => service = Mef.GetService<IServiceProvider>());

            Assert.Null(service);
            Assert.Contains("[Error] Failure GetService for System.IServiceProvider", output);
            Assert.Contains("[Error] [ExtractFromCompositionContainer]: service with type IServiceProvider not found", output);
            // "   at " starts each stack frame line, so its absence shows that no stack is written
            // at Info.
            Assert.DoesNotContain("   at ", output);
        }

        [Fact]
        public void AtTraceAFailedLookupAlsoReportsTheStackAndTheDebugLog()
        {
            var output = Run(SeverityLevel.Trace, () => Mef.GetService<IComparable>());

            Assert.Contains($"Failure GetService for System.IComparable{Environment.NewLine}ImportCardinalityMismatchException", output);
            Assert.Contains("   at ", output);
            Assert.Contains("Failure GetService for System.IComparable", EngineTests.ReadLibraryLog());
        }

        [Fact]
        public void TryImportValueTakesTheSingleExport()
        {
            IProductInfo product;

            // IProductInfo has a single export, ProductInfo, which is what comes back.
            Assert.True(Mef.TryImportValue(out product, new ConsoleEngine()));
            Assert.IsType<ProductInfo>(product);
        }

        [Fact]
        public void TryImportValuesGivesEveryExportWithItsMetadata()
        {
            IEnumerable<Lazy<IFeature, IFeatureMetadata>> features;

            Assert.True(Mef.TryImportValues(out features, new ConsoleEngine()));
            // Sorted because the order of the exports is not asserted.
            Assert.Equal(new[] { "Core", "Documentation" }, features.Select(f => f.Metadata.Name).OrderBy(n => n));
        }
    }
}
