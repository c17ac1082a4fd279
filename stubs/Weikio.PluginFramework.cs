// Stand-in for Weikio.PluginFramework, which no registry here serves: the module only takes a catalog, calling nothing on it.
namespace Weikio.PluginFramework.Abstractions;

public interface IPluginCatalog;

public class EmptyPluginCatalog : IPluginCatalog;
