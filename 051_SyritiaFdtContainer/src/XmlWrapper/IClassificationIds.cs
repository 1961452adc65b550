using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// List of classification ids
	/// FDT 1.2 - ClassificationIds / <see href="http://documentation.jig-fdt.com/1.4/ClassificationIdsElements.htm">Online Documentation</see>
	/// </summary>
	/// <resource>No resources</resource>
    public interface IClassificationIds : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The domain is null when it is not given.
        /// </summary>
        IList<IClassificationId> ClassificationIdList { get; }
        ClassificationDomainId? ClassificationDomainId { get; }
    }
}
