/*
 * Names one UI language as a culture name in an XML attribute, defaulting to en-US. Validate
 * accepts only names that create a specific culture, and records failures in the base class's
 * IsValid and ErrorMessage.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.UIFramework
{
    [XmlRoot("UILanguage")]
    public class UILanguageConfiguration : SyritiaComponentConfigurationListItem
    {
        // Name of language
        [XmlAttribute]
        [Description("The name of the UI language.")]
        [DefaultValue("en-US")]
        [SyritiaConfigurationKeyAttribute]
        public string LanguageName
        {
            get { return languageName; }
            set { languageName = value; }
        }

        private string languageName = "en-US";

        public override void Validate()
        {
            try
            {
                CultureInfo ci = new CultureInfo(this.languageName);

                // This rejects neutral cultures such as "de". It also rejects the invariant
                // culture, which an empty name creates and which reports "iv" as its two-letter
                // name.
                if (!ci.IsNeutralCulture && ci.TwoLetterISOLanguageName != "iv")
                    base.IsValid = true;
                else
                {
                    base.IsValid = false;
                    base.ErrorMessage = String.Format(CultureInfo.CurrentUICulture, "Neutral or invariant culture is not supported: {0}", this.languageName);
                }
            }
            catch (ArgumentException ex)
            {
                // Unknown names throw CultureNotFoundException and a null name throws
                // ArgumentNullException. Both derive from ArgumentException, so both land here
                // with their own message.
                base.IsValid = false;
                base.ErrorMessage = ex.Message;
            }
        }

        // ------------------------------------------------------------------
        /// <summary>Returns the name of the language.</summary>
        public override string ToString()
        {
            if (String.IsNullOrEmpty(LanguageName))
                return base.ToString();
            else
                return LanguageName;
        }
    }
}
