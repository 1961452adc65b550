using System.ComponentModel;

namespace Syritia.ObjectStore.PatternMatching
{
    /// <summary>
    /// Implementation of elements which may access (by
    /// NestedContainer) other elements of a Windows.Forms
    /// Control which itself is met only by the component
    /// site.
    /// </summary>
    public interface IInitializableRuleElement
    {
        /// <summary>
        /// Sets the component site, which is easily
        /// accessible by a Windows.Forms
        /// Control/Container/Component/DesignMode.
        /// </summary>
        /// <param name="site">Site for this element.</param>
        void SetComponentSite(ISite site);
    }
}
