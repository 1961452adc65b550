/*
 * Describes one XML-serialized mapping that names a base editor type, the editor type to use and
 * the value type to create. Read and Write move arrays of these through one fixed configuration
 * section. At startup, ObjectStoreComponent writes EditorType and CreationType into static
 * properties on the base editor type.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

using Syritia.Components;

namespace Syritia.ObjectStore {
	[XmlRoot("UITypeEditor")]
	public class UITypeEditorConfiguration : SyritiaComponentConfigurationListItem {

		private String baseEditorType;
		private String editorType;
		private String creationType;

		/// <summary>
		/// XmlSerializer omits an attribute whose value equals its DefaultValue, so an empty string
		/// is not written.
		/// </summary>
		[XmlAttribute("baseEditorType")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The full qualified type name of the base UITypeEditor.")]
		[DefaultValue("")]
		public String BaseEditorType {
			get { return this.baseEditorType; }
			set { this.baseEditorType = value; }
		}

		[XmlAttribute("editorType")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The full qualified type name of the actual UITypeEditor.")]
		[DefaultValue("")]
		public String EditorType {
			get { return this.editorType; }
			set { this.editorType = value; }
		}

		[XmlAttribute("creationType")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The full qualified type name of the actual value type.")]
		[DefaultValue("")]
		public String CreationType {
			get { return this.creationType; }
			set { this.creationType = value; }
		}

		public static UITypeEditorConfiguration[] Read(ISyritiaConfigurationService configurationService) {
			if (configurationService == null)
				throw new ArgumentNullException("configurationService");
			UITypeEditorConfiguration[] config = configurationService.ReadConfiguration("Syritia.ObjectStore.UITypeEditors") as UITypeEditorConfiguration[];
			// A missing section, or one of another type, gives an empty array, so callers can loop
			// without a null check.
			if (config == null)
				config = new UITypeEditorConfiguration[0];
			return config;
		}

		public static void Write(ISyritiaConfigurationService configurationService, UITypeEditorConfiguration[] uiTypeEditors) {
			if (configurationService == null)
				throw new ArgumentNullException("configurationService");
			configurationService.WriteConfiguration("Syritia.ObjectStore.UITypeEditors", uiTypeEditors);
		}
	}
}
