/*
 * Builds one process-wide MEF container from the folders and assemblies of the running program and
 * this library, and resolves services from it. GetService first resolves the engine wrapper,
 * unless that is what is asked for, so later failures can be reported to the engine. It then asks
 * the container, falls back to composing a single import, and retries a few times before logging
 * that nothing was found. Every lookup runs through SafeActionExecute, which reports exceptions
 * through HandleException and turns them into false plus a default value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using InstallerAPI.Common;
using InstallerAPI.Enumeration;
using InstallerAPI.Extensions;

namespace InstallerAPI.MefImpl
{
    /// <summary>
    ///     Container utility class
    /// </summary>
    public static class Mef
    {
        /// <summary>
        /// Created lazily by GetDefaultContainer and reused for every later lookup; nothing resets
        /// it.
        /// </summary>
        private static CompositionContainer _defaultContainer;

        /// <summary>
        ///     Returns an instance of a service by type
        /// </summary>
        /// <typeparam name="T">Service type</typeparam>
        /// <returns>Instance of service type</returns>
        public static T GetService<T>()
        {
            // When T is the engine wrapper itself, the lookup runs with a null engine, which also
            // ends the recursion; any failures in that lookup are reported without an engine.
            var engine = typeof(IEngineWrapper).IsAssignableFrom(typeof(T)) ? null : GetService<IEngineWrapper>();

            return ExtractFromCompositionContainer<T>(engine);
        }

        /// <summary>
        ///     Returns the default container
        /// </summary>
        /// <returns>Default container</returns>
        public static CompositionContainer GetDefaultContainer(IEngineWrapper engine = null)
        {
            // The engine argument matters only on the call that builds the container; after that
            // it is ignored. If the build throws, the field stays null and the next call tries
            // again.
            return _defaultContainer ?? (_defaultContainer = InternalGetDefaultContainer(engine));
        }

        /// <summary>
        ///     Try gets an instance of a service by type
        /// </summary>
        /// <typeparam name="T">Service type</typeparam>
        /// <param name="instance">Instance of service type or default back</param>
        /// <param name="engine">The engine object (may be null)</param>
        /// <returns>true/false mean result</returns>
        public static bool TryImportValue<T>(out T instance, IEngineWrapper engine = null)
        {
            // True means no exception was thrown, not that an export was found; the import allows
            // a default, so a missing export gives true with default(T).
            return SafeActionExecute(engine, () => new SingleExtension<T>(engine).GetInstance(), out instance, default(T),
                                     $"Failure TryImportValue for {typeof(T).FullName}");
        }

        /// <summary>
        ///     Try gets an instance of a service by type
        /// </summary>
        /// <typeparam name="T">Service type</typeparam>
        /// <typeparam name="TU">Service metadata type view</typeparam>
        /// <param name="instance">Instance of service type or default back</param>
        /// <param name="engine">The engine object (may be null)</param>
        /// <returns>true/false mean result</returns>
        public static bool TryImportValues<T, TU>(
            out IEnumerable<Lazy<T, TU>> instance, IEngineWrapper engine = null)
        {
            // On failure, instance is an empty sequence rather than null, so callers can enumerate
            // it without checking.
            return SafeActionExecute(engine, () => new ExtensionsCollection<T, TU>(engine).GetInstance(), out instance,
                                     Enumerable.Empty<Lazy<T, TU>>(),
                                     $"Failure TryImportValues for {typeof(T).FullName}");
        }

        private static bool SafeActionExecute<TResult>(IEngineWrapper engine, Func<TResult> action, out TResult result,
                                                       TResult defaultValue, string errorMessage)
        {
            // All three flags are equal: they are true only when the engine's log level could be
            // read and is Trace.
            SeverityLevel logLevel;
            var logLevelStatus = ExceptionExtensions.GetEngineLogLevel(out logLevel, engine);
            var logError = logLevelStatus
                           && logLevel == SeverityLevel.Trace;
            var logStack = logLevelStatus
                           && logLevel == SeverityLevel.Trace;
            var needBreak = logLevelStatus
                            && logLevel == SeverityLevel.Trace;

            // Set before the try so the out value is the default on every failure path.
            result = defaultValue;
            try
            {
                // A null action counts as success and yields the default value.
                result = action == null ? defaultValue : action();
                return true;
            }
            catch (ObjectDisposedException ex)
            {
                // Disposed objects are reported with the engine alone, without the message or the
                // Trace flags.
                ex.HandleException(engine);
            }
            catch (AggregateException ex)
            {
                ex.HandleException(engine, errorMessage, needBreak, logStack, logError);
                // Each inner exception is reported on its own, after the wrapper.
                foreach (var inner in ex.InnerExceptions)
                {
                    inner.HandleException(engine);
                }
            }
            catch (CompositionException ex)
            {
                ex.HandleException(engine, errorMessage, needBreak, logStack, logError);
                // Each composition error is reported with the display name of the part that failed
                // and the description MEF gives.
                foreach (var error in ex.Errors)
                {
                    error.Exception.HandleException(engine, $"{error.Element.DisplayName}: {error.Description}");
                }
                foreach (var rootCause in ex.RootCauses)
                {
                    rootCause.HandleException(engine);
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                ex.HandleException(engine, errorMessage, needBreak, logStack, logError);
                foreach (var inner in ex.LoaderExceptions)
                {
                    inner.HandleException(engine);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException(engine, errorMessage, needBreak, logStack, logError);
            }

            return false;
        }

        private static CompositionContainer InternalGetDefaultContainer(IEngineWrapper engine)
        {
            try
            {
                // GetDefaultCatalogs is a lazy iterator; ToArray forces all directory and assembly
                // scanning to happen here, inside the try.
                return new CompositionContainer(new AggregateCatalog(GetDefaultCatalogs().ToArray()));
            }
            catch (Exception ex)
            {
                ex.HandleException(engine);
                // Rethrown after reporting, so the caller's SafeActionExecute sees the failure and
                // the cached container stays unset.
                throw;
            }
        }

        /// <summary>
        /// Walks the entry assembly, then this library's assembly, then the executing assembly. The
        /// shared lists keep each folder and each assembly, by name or by file, from being added
        /// twice. For example, an entry executable in the same folder as this library yields one
        /// DirectoryCatalog, which holds this library's DLL, and one AssemblyCatalog for the
        /// executable.
        /// </summary>
        private static IEnumerable<ComposablePartCatalog> GetDefaultCatalogs()
        {
            ICollection<string> assemblyList = new List<string>();
            ICollection<string> directories = new List<string>();

            var catalogs = GetAssemblySpecificCatalogs(Assembly.GetEntryAssembly(), directories, assemblyList);
            foreach (var catalog in catalogs)
            {
                yield return catalog;
            }
            catalogs = GetAssemblySpecificCatalogs(Assembly.GetAssembly(typeof(BaseExtension)), directories, assemblyList);
            foreach (var catalog in catalogs)
            {
                yield return catalog;
            }
            catalogs = GetAssemblySpecificCatalogs(Assembly.GetExecutingAssembly(), directories, assemblyList);
            foreach (var catalog in catalogs)
            {
                yield return catalog;
            }

            // The application-base catalog is used only when no assembly gave a usable folder, for
            // example when the entry assembly is null.
            if (!directories.Any())
            {
                yield return new ApplicationCatalog();
            }
        }

        private static IEnumerable<ComposablePartCatalog> GetAssemblySpecificCatalogs(Assembly assembly,
                                                                                      ICollection<string> directories,
                                                                                      ICollection<string> assemblyList)
        {
            if (assembly != null)
            {
                var assemblyDirectory = Path.GetDirectoryName(assembly.Location);
                // Assemblies without a folder are skipped here but can still add an
                // AssemblyCatalog below.
                if (!string.IsNullOrWhiteSpace(assemblyDirectory) && !directories.Contains(assemblyDirectory))
                {
                    directories.Add(assemblyDirectory);
                    var directoryCatalog = new DirectoryCatalog(assemblyDirectory);
                    foreach (var file in directoryCatalog.LoadedFiles)
                    {
                        assemblyList.Add(file);
                    }
                    yield return directoryCatalog;
                }

                // Deduplicated by full display name and by the files that the directory catalogs
                // hold, so the same assembly reached twice adds one catalog.
                if (!assemblyList.Contains(assembly.FullName) && !assemblyList.Contains(assembly.Location))
                {
                    assemblyList.Add(assembly.FullName);
                    yield return new AssemblyCatalog(assembly);
                }
            }
        }

        /// <summary>
        /// Does one lookup, up to seven more if the result is the default, and then logs an error
        /// through the engine. With a null engine, LogError does nothing and the caller just gets
        /// default(T).
        /// </summary>
        private static T ExtractFromCompositionContainer<T>(IEngineWrapper engine)
        {
            var instance = InternalGetService<T>(engine);
            if (EqualityComparer<T>.Default.Equals(instance, default(T)))
            {
                AttemptInitAction(() =>
                {
                    instance = InternalGetService<T>(engine);
                    return instance;
                });
            }
            if (EqualityComparer<T>.Default.Equals(instance, default(T)))
            {
                engine.LogError("[ExtractFromCompositionContainer]: service with type " + typeof(T).Name +
                                " not found. Something went wrong...");
            }
            return instance;
        }

        /// <summary>
        /// GetExportedValue throws when there are zero exports or more than one. That exception is
        /// reported, and a single import with AllowDefault is then tried in its place.
        /// </summary>
        private static T InternalGetService<T>(IEngineWrapper engine)
        {
            T result;
            SafeActionExecute(engine, () => GetDefaultContainer(engine).GetExportedValue<T>(), out result, default(T),
                              $"Failure GetService for {typeof(T).FullName}");

            if (EqualityComparer<T>.Default.Equals(result, default(T)))
            {
                TryImportValue(out result, engine);
            }

            return result;
        }

        /// <summary>
        /// Runs action until it returns a non-default value or attempt passes attempts. With the
        /// defaults, attempt goes from 0 to 6, so the action runs at most seven times, with a short
        /// busy-wait between runs.
        /// </summary>
        private static void AttemptInitAction<T>(Func<T> action, int attempts = 5, int attempt = 0)
        {
            if (action == null)
            {
                return;
            }

            while (true)
            {
                var result = action();
                if (!EqualityComparer<T>.Default.Equals(result, default(T)) || attempt > attempts)
                {
                    break;
                }

                attempt++;
                Thread.SpinWait(10);
            }
        }
    }
}
