/*
 * Wraps a project for remoting. All of its members come from RDomainRoot, and the wrapped project
 * is also kept in this class's own typed field.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
  ///<summary>
  /// Public Proxy class for the <see cref="IDomainProject"/> interface.
  ///</summary>
  /// 
  public class RDomainProject : RDomainRoot, IDomainProject
  {
    IDomainProject project;
    
    internal RDomainProject( IDomainProject project):
      base(project)
    {
      this.project = project;
    }

  }
}
