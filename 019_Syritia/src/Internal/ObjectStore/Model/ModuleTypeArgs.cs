/*
 * Carries five settable values on top of AutomationObjectArgs: a display name, a version, a base
 * module type, a member object and an abstract flag. Each property reads and writes its own
 * private field without checks, so null values pass through unchanged.
 */
using System;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using System.ComponentModel;
using Syritia.Internal.ObjectStore.Common;

namespace Syritia.Internal.ObjectStore.Model
{
    public sealed class ModuleTypeArgs : AutomationObjectArgs
    {
        string displayName;
        Version version;
        ModuleType baseType;
        AutomationObject member;
        bool isAbstract;

        public ModuleType BaseType
        {
            get { return baseType; }
            set { baseType = value; }
        }

        public AutomationObject Member
        {
            get { return member; }
            set { member = value; }
        }

        public bool IsAbstract
        {
            // Returns false until a value is assigned.
            get { return isAbstract; }
            set { isAbstract = value; }
        }

        public Version Version
        {
            get { return version; }
            set { version = value; }
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }
    }
}
