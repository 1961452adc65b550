/*
 * Tags an assembly with a platform version string and reads that tag back as a Version from the
 * process entry assembly. The read returns false when there is no entry assembly or when the entry
 * assembly has no matching tag.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Syritia.ObjectStore
{
  [global::System.AttributeUsage(global::System.AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyPlatformVersionAttribute : global::System.Attribute
  {
    public AssemblyPlatformVersionAttribute(string platformVersion)
    {
      this.PlatformVersion = platformVersion;
    }
    
    public string PlatformVersion { get; }
    
    public static bool TryGetPlatformVersion(out Version version)
    {
      version = null;
      var entryAssembly = Assembly.GetEntryAssembly();
      if (entryAssembly == null)
      {
        return false;
      }
      // Matching uses attribute data, compared by simple type name and a single string constructor
      // argument, so no attribute instance is loaded. Only the first match is used, and a
      // malformed version string throws from the Version constructor instead of returning false.
      var customAttributesData = entryAssembly.GetCustomAttributesData().Where(a => a.AttributeType.Name == nameof(AssemblyPlatformVersionAttribute) && a.ConstructorArguments.Count == 1 && a.ConstructorArguments[0].ArgumentType == typeof(string)).ToArray();
      if (customAttributesData.Length > 0)
      {
        version = new Version(new AssemblyPlatformVersionAttribute((string)customAttributesData[0].ConstructorArguments[0].Value).PlatformVersion);
      }
      return version != null;
    }
  }
}
