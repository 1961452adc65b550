/*
 * Holds a catalog's module types as children keyed by a composite string: simple name, version and
 * catalog name, joined by commas with invariant formatting. Lookups try that exact key first and
 * otherwise fall back to matching SimpleName, picking either a given version or the highest one.
 * Creation builds the key, has the ObjectManager construct the ModuleType under the root, and adds
 * it here. Removal is refused while a module type still has a member or serves as another type's
 * base. Catalog renames are passed on to every module type.
 */
namespace Syritia.Internal.ObjectStore.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Text;
    using Syritia.Internal.ObjectStore.Common;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;
    using Syritia.Internal.ObjectStore.Model.Collections;

    [Serializable]
    public sealed class CatalogAssembly : AutomationComposite, ICatalogAssembly
    {
        public CatalogAssembly()
        {
        }

        public CatalogAssembly(
            AutomationRoot root,
            AutomationComposite container,
            int instanceId,
            string name,
            int index,
            short switches,
            AutomationComposite parent)
            : base(root, container, instanceId, name, index, switches, parent)
        {
        }

        public CatalogAssembly(
            AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }

        public CatalogAssembly(CatalogAssembly original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
        }

        public CatalogAssembly(CatalogAssembly original)
            : base(original)
        {
        }

        private CatalogAssembly(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override AutomationObject Clone()
        {
            return new CatalogAssembly(this);
        }

        public IEnumerable<ModuleType> ModuleTypes
        {
            get { return GetChildren<ModuleType>(); }
        }

        public ModuleType GetModuleType(string name)
        {
            // Goes through GetChild, so a plain simple name resolves to the highest version when
            // no key matches exactly.
            return GetChild(name) as ModuleType;
        }

        public ModuleType GetModuleType(string name, Version version)
        {
            // A null name yields null rather than throwing, and a null version falls back to the
            // highest-version lookup.
            if (name == null)
            {
                return null;
            }
            else if (version == null)
            {
                return GetModuleType(name);
            }

            // With a version given, the full key is tried by name first. The SimpleName and
            // version scan runs only when that lookup misses, and a direct hit is returned.
            ModuleType mt = this[name] as ModuleType;

            if (mt == null)
            {
                foreach (ModuleType other in GetChildren<ModuleType>())
                {
                    if (other.SimpleName == name && other.Version == version)
                    {
                        return other;
                    }
                }
            }

            return mt;
        }

        public string CreateName(string template, Version version)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            else if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            // Keeps only letters, digits and underscores from the template, then appends a counter
            // until Contains no longer reports the composed key. The counter accumulates. With
            // template "My Module", version 0.0.0 and root "Cat", the key "MyModule,0.0.0,Cat" is
            // tried first, then the names "MyModule1" and "MyModule12", and so on.
            char[] chars = template.ToCharArray();
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < chars.Length; i++)
            {
                if (Char.IsLetterOrDigit(chars[i]) || chars[i] == '_')
                {
                    sb.Append(chars[i]);
                }
            }

            string name = sb.ToString();
            string twotName = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", name, version, Root.Name);
            int index = 1;

            while (Contains(twotName))
            {
                name += index.ToString();
                twotName = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", name, version, Root.Name);
                index++;
            }

            return name;
        }

        public ModuleType CreateModuleType(AutomationModule member, ModuleType baseModuleType)
        {
            if (member == null)
            {
                throw new ArgumentNullException("member");
            }

            // A member-based type always starts at version 0.0.0 and takes its name from
            // CreateName, so repeated calls for same-named members get distinct keys.
            Version version = new Version(0, 0, 0);
            string name = CreateName(member.Name, version);
            string twotName = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", name, version, Root.Name);
            ModuleTypeArgs args = new ModuleTypeArgs();
            // The display name is the member's ToString. Member links the type back to its module,
            // and that link is what blocks its removal in OnCanRemove.
            args.DisplayName = member.ToString();
            args.Member = member;
            args.Version = version;
            args.BaseType = baseModuleType;

            ModuleType mt = ObjectStore.ObjectManager.CreateObject<ModuleType>(
                Root, twotName, args);
            
            Add(mt);
            return mt;
        }

        public ModuleType CreateModuleType(string name, string displayName, Version version, ModuleType baseModuleType)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // The caller's name is used unchanged, with no uniqueness check, and keyed with this
            // catalog's root name.
            string twoName = string.Format(
                CultureInfo.InvariantCulture, "{0},{1},{2}", name, version, Root.Name);
            ModuleTypeArgs args = new ModuleTypeArgs();
            args.DisplayName = displayName;
            args.Version = version;
            args.BaseType = baseModuleType;

            ModuleType mt = ObjectStore.ObjectManager.CreateObject<ModuleType>(
                Root, twoName, args);

            Add(mt);
            return mt;
        }

        public ModuleType CreateModuleType(string name, string displayName, Version version, string sourceCatalog, ModuleType baseModuleType)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // The third part of the key is sourceCatalog rather than this root's name.
            string twoName = string.Format(
                CultureInfo.InvariantCulture, "{0},{1},{2}", name, version, sourceCatalog);
            ModuleTypeArgs args = new ModuleTypeArgs();
            args.DisplayName = displayName;
            args.Version = version;
            args.BaseType = baseModuleType;

            ModuleType mt = ObjectStore.ObjectManager.CreateObject<ModuleType>(
                Root, twoName, args);

            Add(mt);
            return mt;
        }

        public AutomationObject GetChild(string name)
        {
            // Tries the exact key first. On a miss, it scans the module types with that SimpleName
            // and keeps the one with the greatest Version; ties keep the first found, because the
            // comparison is strict. Example: versions 1.0 and 1.2 under the same simple name
            // resolve to 1.2. Children that aren't module types are found only by exact key.
            AutomationObject child = this[name];
            
            if (child == null)
            {
                ModuleType maxVerType = null;

                foreach (ModuleType moduleType in GetChildren<ModuleType>())
                {
                    if (moduleType.SimpleName == name)
                    {
                        if (maxVerType == null || moduleType.Version > maxVerType.Version)
                        {
                            maxVerType = moduleType;
                        }
                    }
                }

                child = maxVerType;
            }

            return child;
        }

        protected override bool OnCanRemove(AutomationObject obj, CanResult reason)
        {
            if (base.OnCanRemove(obj, reason))
            {
                // A module type can be removed only when it has no member and no sibling names it
                // as BaseType. Either blocking case records ReasonCanRemoveModuleType with its
                // display name. Objects other than module types pass whenever the base allows.
                ModuleType moduleType = obj as ModuleType;

                if (moduleType != null)
                {
                    if (moduleType.Member != null)
                    {
                        CanResult.SetReason(
                            reason,
                            ModelResources.ReasonCanRemoveModuleType,
                            moduleType.DisplayName);

                        return false;
                    }
                    else
                    {
                        foreach (ModuleType other in GetChildren<ModuleType>())
                        {
                            if (other.BaseType == moduleType)
                            {
                                CanResult.SetReason(
                                    reason,
                                    ModelResources.ReasonCanRemoveModuleType,
                                    moduleType.DisplayName);

                                return false;
                            }
                        }
                    }
                }

                return true;
            }

            // Removal is refused when the base check fails.
            return false;
        }

        internal void OnCatalogNameChanged(string oldName, string newName)
        {
            // Each module type is told of the old and new catalog name.
            foreach (ModuleType mt in ModuleTypes)
            {
                mt.OnCatalogRenamed(oldName, newName);
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        public override Type InterfaceType
        {
            get
            {
                return typeof(ICatalogAssembly);
            }
        }

        #region ICatalogAssembly implement

        IModuleType ICatalogAssembly.GetModuleType(string name)
        {
            return GetModuleType(name);
        }

        IEnumerable<IModuleType> ICatalogAssembly.ModuleTypes
        {
            get { return GetChildren<IModuleType>(); }
        }
        #endregion ICatalogAssembly implement

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int instanceId, string name, int index, short switches, AutomationComposite parent)
        {
            return new CatalogAssembly(root, container, instanceId, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            return new CatalogAssembly((CatalogAssembly)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new CatalogAssembly(root, name, args);
        }
    }
}
