/*
 * Stands for the host that loads the example bootstrapper application: resolves the engine and
 * services through Mef, and prints the install path for each related operation of a bundle that
 * is detected as present.
 */
using System;
using System.Collections.Generic;
using InstallerAPI.Common;
using InstallerAPI.Enumeration;
using InstallerAPI.Example.Bootstrapper;
using InstallerAPI.Extensions;
using InstallerAPI.MefImpl;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace InstallerAPI.Example.Host
{
    /// <summary>
    /// Sets the console engine's level, resolves the engine and services through Mef, and logs each
    /// result through the LogInfo shortcut, which ignores a null engine. A lookup for a contract
    /// nothing exports gives null and reports its failure through the same engine. Features come as
    /// lazy exports whose metadata names are read, then each RelatedOperation value is run through
    /// CalculateChosenPath for an Edit choice on an Install session with the bundle present.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // Level is static and read by every ConsoleEngine instance, so setting it here governs
            // the engine Mef resolves below.
            ConsoleEngine.Level = SeverityLevel.Info;

            var engine = Mef.GetService<IEngineWrapper>();
            engine.LogInfo($"Engine: {engine?.GetType().Name}");
            engine.LogInfo($"Service: {Mef.GetService<IProductInfo>()?.Name}");

            engine.LogInfo("Asking for a contract that nothing exports:");
            engine.LogInfo($"Result: {Mef.GetService<IServiceProvider>()?.ToString() ?? "null"}");

            IEnumerable<Lazy<IFeature, IFeatureMetadata>> features;
            if (Mef.TryImportValues(out features, engine))
            {
                foreach (var feature in features)
                {
                    engine.LogInfo($"Feature: {feature.Metadata.Name}");
                }
            }

            IProductInfo product;
            if (Mef.TryImportValue(out product, engine))
            {
                engine.LogInfo($"Imported: {product?.Name}");
            }

            foreach (RelatedOperation operation in Enum.GetValues(typeof(RelatedOperation)))
            {
                // With these arguments Install gives Edit; a null result means there is nothing to
                // do.
                var path = operation.CalculateChosenPath(ChosenPath.Edit, InitialPath.Install,
                                                         InstallationState.DetectedPresent);
                engine.LogInfo($"{operation}: {path?.ToString() ?? "nothing to do"}");
            }
        }
    }
}
