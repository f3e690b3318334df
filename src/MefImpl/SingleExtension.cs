/*
 * Holds one optional import of T. GetInstance returns the cached value when it is not the default;
 * otherwise it composes a fresh helper instance and takes its import. The helper's default result
 * is never treated as cached, so each call while no export exists composes again.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using InstallerAPI.Common;

namespace InstallerAPI.MefImpl
{
    /// <summary>
    ///     Class MEF representation this to import just one instance
    /// </summary>
    /// <typeparam name="T">Export namespace</typeparam>
    internal sealed class SingleExtension<T> : BaseExtension
    {
        /// <summary>
        /// AllowDefault makes a missing export leave the field at default(T) instead of failing
        /// composition; more than one matching export still fails.
        /// </summary>
        [Import(AllowDefault = true)]
        private T _importedInstance;

        /// <summary>
        ///     Construct method
        /// </summary>
        public SingleExtension(IEngineWrapper engine) : base(engine)
        {
            _importedInstance = default(T);
        }

        /// <summary>
        ///     Get instance cache single values
        /// </summary>
        /// <returns>Returns the extension</returns>
        public T GetInstance()
        {
            return !EqualityComparer<T>.Default.Equals(_importedInstance, default(T))
                       ? _importedInstance
                       : _importedInstance = CreateInstance(Engine);
        }

        private static T CreateInstance(IEngineWrapper engine)
        {
            var obj = new SingleExtension<T>(engine);
            obj.Initialize();
            return obj._importedInstance;
        }
    }
}
