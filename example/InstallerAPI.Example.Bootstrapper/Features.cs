/*
 * One contract with two exports, each carrying its name as metadata.
 */
using System.ComponentModel.Composition;

namespace InstallerAPI.Example.Bootstrapper
{
    /// <summary>
    ///     A feature of the product
    /// </summary>
    public interface IFeature
    {
    }

    /// <summary>
    ///     Metadata view of a feature export
    /// </summary>
    public interface IFeatureMetadata
    {
        string Name { get; }
    }

    /// <summary>
    ///     The core feature
    /// </summary>
    [Export(typeof(IFeature))]
    [ExportMetadata("Name", "Core")]
    public sealed class CoreFeature : IFeature
    {
    }

    /// <summary>
    ///     The documentation feature
    /// </summary>
    [Export(typeof(IFeature))]
    [ExportMetadata("Name", "Documentation")]
    public sealed class DocumentationFeature : IFeature
    {
    }
}
