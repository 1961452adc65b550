namespace Syritia.Fdt.Container
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Gives the container's texts (ContainerResource) to the localized property attributes.
    /// </summary>
    internal static class ContainerResources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("Syritia.Fdt.Container.ContainerResource", typeof(ContainerResources).Assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// Looks the key up in the static ResourceManager of the given type; a missing text gives
        /// the key itself.
        /// </summary>
        internal static string GetString(Type resourceType, string key)
        {
            PropertyInfo property = resourceType == null ? null : resourceType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            ResourceManager manager = property == null ? null : property.GetValue(null, null) as ResourceManager;
            string text = null;
            try
            {
                text = manager == null ? null : manager.GetString(key);
            }
            catch (MissingManifestResourceException)
            {
            }
            return string.IsNullOrEmpty(text) ? key : text;
        }
    }

    /// <summary>
    /// Description (and display name) of a property, read from a resource type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string displayNameKey;
        private readonly string descriptionKey;
        private readonly Type resourceType;

        public LocalizedDescriptionAttribute(string displayNameKey, string descriptionKey, Type resourceType)
        {
            this.displayNameKey = displayNameKey;
            this.descriptionKey = descriptionKey;
            this.resourceType = resourceType;
        }

        public string DisplayName
        {
            get { return ContainerResources.GetString(resourceType, displayNameKey); }
        }

        public override string Description
        {
            get { return ContainerResources.GetString(resourceType, descriptionKey); }
        }
    }

    /// <summary>
    /// Category of a property, read from a resource type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        private readonly Type resourceType;

        public LocalizedCategoryAttribute(string categoryKey, Type resourceType)
            : base(categoryKey)
        {
            this.resourceType = resourceType;
        }

        protected override string GetLocalizedString(string value)
        {
            return ContainerResources.GetString(resourceType, value);
        }
    }
}
