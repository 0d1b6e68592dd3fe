// Stand-in for IConfigurationSource of Microsoft Enterprise Library (Microsoft.Practices.EnterpriseLibrary.Common),
// which NuGet does not serve: only the member its callers use.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>
    /// Source of configuration sections.
    /// </summary>
    public interface IConfigurationSource
    {
        /// <summary>
        /// The section of the given name, or null if there is none.
        /// </summary>
        object GetSection(string sectionName);
    }
}
