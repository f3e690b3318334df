/*
 * Shared base for MEF import holders: it keeps the engine, and Initialize fills the subclass's
 * import fields from the process-wide default container, which the first call builds with this
 * engine.
 */
using System.ComponentModel.Composition;
using InstallerAPI.Common;

namespace InstallerAPI.MefImpl
{
    /// <summary>
    ///     Base class for all MEF extension type
    /// </summary>
    internal abstract class BaseExtension
    {
        protected readonly IEngineWrapper Engine;

        /// <summary>
        ///     Construct method
        /// </summary>
        protected BaseExtension(IEngineWrapper engine)
        {
            Engine = engine;
        }

        /// <summary>
        ///     Compose MEF container
        /// </summary>
        protected void Initialize()
        {
            Mef.GetDefaultContainer(Engine).SatisfyImportsOnce(this);
        }
    }
}
