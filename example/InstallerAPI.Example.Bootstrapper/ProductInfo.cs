/*
 * A service of the example bootstrapper application, exported once.
 */
using System.ComponentModel.Composition;

namespace InstallerAPI.Example.Bootstrapper
{
    /// <summary>
    ///     The product the bootstrapper installs
    /// </summary>
    public interface IProductInfo
    {
        string Name { get; }
    }

    /// <summary>
    ///     The exported product
    /// </summary>
    [Export(typeof(IProductInfo))]
    public sealed class ProductInfo : IProductInfo
    {
        public string Name => "Example Product";
    }
}
