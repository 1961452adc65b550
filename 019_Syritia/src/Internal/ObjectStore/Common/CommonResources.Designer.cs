namespace Syritia.Internal.ObjectStore.Common
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute( "System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0" )]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CommonResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute( "Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode" )]
        internal CommonResources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute( global::System.ComponentModel.EditorBrowsableState.Advanced )]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ( ( resourceMan == null ) )
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager( "Syritia.Internal.ObjectStore.Common.CommonResources", typeof( CommonResources ).Assembly );
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute( global::System.ComponentModel.EditorBrowsableState.Advanced )]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string Error
        {
            get
            {
                return ResourceManager.GetString( "Error", resourceCulture );
            }
        }

        internal static string Information
        {
            get
            {
                return ResourceManager.GetString( "Information", resourceCulture );
            }
        }

        internal static string InvalidFormat
        {
            get
            {
                return ResourceManager.GetString( "InvalidFormat", resourceCulture );
            }
        }

        internal static string NotSupportedType
        {
            get
            {
                return ResourceManager.GetString( "NotSupportedType", resourceCulture );
            }
        }

        internal static string UnknownError
        {
            get
            {
                return ResourceManager.GetString( "UnknownError", resourceCulture );
            }
        }

        internal static string UnknownMessage
        {
            get
            {
                return ResourceManager.GetString( "UnknownMessage", resourceCulture );
            }
        }

        internal static string Warning
        {
            get
            {
                return ResourceManager.GetString( "Warning", resourceCulture );
            }
        }
    }
}
