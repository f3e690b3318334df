/*
 * Holds every export of T as a lazy entry with metadata view TU. GetInstance returns the cached
 * list, or else composes a second, fresh instance and takes that instance's import list. This
 * object itself is never composed. The lazy entries do not create the parts until their Value is
 * read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using InstallerAPI.Common;

namespace InstallerAPI.MefImpl
{
    /// <summary>
    ///     Class MEF representation this to import terms instances
    /// </summary>
    /// <typeparam name="T">Export namespace</typeparam>
    /// <typeparam name="TU">IMetadataView</typeparam>
    internal sealed class ExtensionsCollection<T, TU> : BaseExtension
    {
        [ImportMany]
        private IEnumerable<Lazy<T, TU>> _importedInstances;

        /// <summary>
        ///     Construct method
        /// </summary>
        public ExtensionsCollection(IEngineWrapper engine) : base(engine)
        {
            _importedInstances = null;
        }

        /// <summary>
        ///     Get instance cache all instances
        /// </summary>
        /// <returns>Returns the extension</returns>
        public IEnumerable<Lazy<T, TU>> GetInstance()
        {
            // MEF sets an empty sequence, not null, when nothing matches, so an empty result is
            // cached and not looked up again.
            if (_importedInstances != null)
            {
                return _importedInstances;
            }

            return _importedInstances = CreateInstances(Engine);
        }

        private static IEnumerable<Lazy<T, TU>> CreateInstances(IEngineWrapper engine)
        {
            var obj = new ExtensionsCollection<T, TU>(engine);
            obj.Initialize();
            return obj._importedInstances;
        }
    }
}
