/*
 * Options page for picking the startup UI language. Initialize fills the combo box from the
 * "Syritia.UIFramework.UILanguages" configuration section and preselects an entry. Only after that
 * does it subscribe to selection changes, which show a warning while the selection differs from
 * the stored startup language. Apply writes the selected culture name back through the
 * configuration service. Every configuration access goes through Site.GetService, so the control
 * must be sited before Initialize, Apply or a selection change runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.UIFramework;

using static Syritia.Internal.StandardUI.Tracing;
using Syritia.Components;
using Syritia.Properties;
using System.Diagnostics;
using System.Globalization;

namespace Syritia.StandardUI
{
  /// <summary>
  /// Options page for choosing the UI language used at the next start. Apply stores the choice
  /// under "Syritia.SyritiaComponentFramework.StartupUILanguage"; the running UI is not changed.
  /// </summary>
  public class InternationalSettingsOptionsPageControl : UserControl, ISyritiaOptionsPage
  {
    private System.Windows.Forms.Label languageLabel;
    private System.Windows.Forms.ComboBox languageComboBox;
    private System.Windows.Forms.Label infoLabel;
    /// <summary>
    /// Shows the "language changed but not restarted" warning next to the combo box; it is owned by
    /// the components container.
    /// </summary>
    private System.Windows.Forms.ErrorProvider languageErrorProvider;
    private System.ComponentModel.IContainer components;

    public InternationalSettingsOptionsPageControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Fills the combo box and then chooses the selection in three steps, each one able to override
    /// the one before: an exact match on the current UI culture, a match on its neutral parent, and
    /// then the stored startup language.
    /// </summary>
    private void initializeLanguageList()
    {
      ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService) this.Site.GetService (typeof (ISyritiaConfigurationService));
      if (configurationService!=null)
      {
        UILanguageConfiguration[] uiLanguageConfigurationsList = (UILanguageConfiguration[]) configurationService.ReadConfiguration("Syritia.UIFramework.UILanguages");
        if (uiLanguageConfigurationsList!=null)
        {
          foreach (UILanguageConfiguration uiLanguageConfigurationObject in uiLanguageConfigurationsList)
          {
            // Each configuration entry is handled on its own, so one bad entry does not stop the
            // rest from being listed.
            try
            {
              // An entry that fails validation is traced but still added to the list.
              uiLanguageConfigurationObject.Validate();
              if (!uiLanguageConfigurationObject.IsValid)
              {
                SyritiaStandardUI.TraceEvent(TraceEventType.Error, 0, "Invalid UILanguageConfiguration detected: {0}", uiLanguageConfigurationObject.ErrorMessage);
              }
              this.languageComboBox.Items.Add (new LanguageItem (uiLanguageConfigurationObject.LanguageName));
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException e)
            {
              SyritiaStandardUI.TraceEvent(TraceEventType.Error, 0, "Reading UILanguageConfiguration: {0}", e.Message);
            }
          }
        }
        else
        {
          SyritiaStandardUI.TraceEvent(TraceEventType.Error, 0, "No 'Syritia.UIFramework.UILanguages' section defined in configuration file!");
        }
      }

      // The search compares display text, which is the culture's NativeName because
      // LanguageItem.ToString returns it, so matches are made on native names rather than culture
      // codes.
      int idxCurrentUICulture = this.languageComboBox.FindStringExact (CultureInfo.CurrentUICulture.NativeName);
      if (idxCurrentUICulture>=0)
      {
        this.languageComboBox.SelectedIndex = idxCurrentUICulture;
      }
      else if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName != "iv" && !CultureInfo.CurrentUICulture.IsNeutralCulture)
      {
        CultureInfo nci = new CultureInfo (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
        idxCurrentUICulture = this.languageComboBox.FindStringExact (nci.NativeName);
        if (idxCurrentUICulture>=0)
        {
          this.languageComboBox.SelectedIndex = idxCurrentUICulture;
        }
      }

      // Now overwrite current UI culture if it has been changed but application has not been restarted
      StartupUILanguageConfiguration dbConfigWithLanguage = configurationService!=null ? (StartupUILanguageConfiguration) configurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.StartupUILanguage") : null;
      // A stored startup language that differs from the current selection means the language was
      // changed without a restart, so that pending choice is shown instead, but only if it is in
      // the list.
      if (dbConfigWithLanguage!=null && this.languageComboBox.SelectedItem!=null && ((LanguageItem) this.languageComboBox.SelectedItem).Name!=dbConfigWithLanguage.LanguageName)
      {
        idxCurrentUICulture = this.languageComboBox.FindStringExact (new CultureInfo(dbConfigWithLanguage.LanguageName).NativeName);
        if (idxCurrentUICulture>=0)
        {
          this.languageComboBox.SelectedIndex = idxCurrentUICulture;
        }
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Disposing the container also disposes the ErrorProvider created with it.
      if(disposing && components!=null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternationalSettingsOptionsPageControl));
      this.languageLabel = new System.Windows.Forms.Label();
      this.languageComboBox = new System.Windows.Forms.ComboBox();
      this.infoLabel = new System.Windows.Forms.Label();
      this.languageErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.languageErrorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // languageLabel
      // 
      resources.ApplyResources(this.languageLabel, "languageLabel");
      this.languageLabel.Name = "languageLabel";
      // 
      // languageComboBox
      // 
      this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.languageErrorProvider.SetIconPadding(this.languageComboBox, ((int)(resources.GetObject("languageComboBox.IconPadding"))));
      resources.ApplyResources(this.languageComboBox, "languageComboBox");
      this.languageComboBox.Name = "languageComboBox";
      // 
      // infoLabel
      // 
      resources.ApplyResources(this.infoLabel, "infoLabel");
      this.infoLabel.Name = "infoLabel";
      // 
      // languageErrorProvider
      // 
      this.languageErrorProvider.ContainerControl = this;
      resources.ApplyResources(this.languageErrorProvider, "languageErrorProvider");
      // 
      // InternationalSettingsOptionsPageControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.infoLabel);
      this.Controls.Add(this.languageComboBox);
      this.Controls.Add(this.languageLabel);
      this.Name = "InternationalSettingsOptionsPageControl";
      ((System.ComponentModel.ISupportInitialize)(this.languageErrorProvider)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Always accepts, because the DropDownList style only allows choices from the list.
    /// </summary>
    bool ISyritiaOptionsPage.Validate()
    {
      return true;
    }

    /// <summary>
    /// Stores the culture Name (for example "de-DE"), not the displayed native name. Nothing is
    /// written when the service is missing or nothing is selected.
    /// </summary>
    public void Apply()
    {
      ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService) this.Site.GetService (typeof (ISyritiaConfigurationService));
      if (configurationService!=null && this.languageComboBox.SelectedItem!=null)
      {
        StartupUILanguageConfiguration newStartupUILanguageConfiguration = new StartupUILanguageConfiguration();
        newStartupUILanguageConfiguration.LanguageName = ((LanguageItem) this.languageComboBox.SelectedItem).Name;
        configurationService.WriteConfiguration("Syritia.SyritiaComponentFramework.StartupUILanguage", newStartupUILanguageConfiguration);
      }
    }

    /// <summary>
    /// The handler is attached only after the list has been filled, so preselecting an entry during
    /// initialization raises no warning.
    /// </summary>
    public void Initialize()
    {
      this.initializeLanguageList();
      this.languageComboBox.SelectedValueChanged += new System.EventHandler(this.OnLangugeComboBoxSelectedValueChanged);
    }

    public void Help()
    {
    }

    /// <summary>
    /// The page offers no help, so Help is never meaningful.
    /// </summary>
    public bool CanHelp()
    {
      return false;
    }

    public void ShowError()
    {
    }

    /// <summary>
    /// Shows the restart warning when the selection differs from the stored startup language and
    /// that language is in the list. It clears the warning when they match. If they differ and the
    /// stored language is not listed, any existing error is left as it is.
    /// </summary>
    private void OnLangugeComboBoxSelectedValueChanged(object sender, EventArgs e)
    {
      ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService) this.Site.GetService (typeof (ISyritiaConfigurationService));
      if (configurationService!=null)
      {
        StartupUILanguageConfiguration dbConfigWithLanguage = (StartupUILanguageConfiguration) configurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.StartupUILanguage");
        if (dbConfigWithLanguage!=null && ((LanguageItem) this.languageComboBox.SelectedItem)!=null)
        {
          if (((LanguageItem) this.languageComboBox.SelectedItem).Name!=dbConfigWithLanguage.LanguageName)
          {
            if (this.languageComboBox.FindStringExact (new CultureInfo (dbConfigWithLanguage.LanguageName).NativeName)>=0)
            {
              this.languageErrorProvider.SetError (this.languageComboBox, Properties.Resources.LanguageChangedButAppNotRestarted);
            }
          }
          else
          {
            languageErrorProvider.SetError (languageComboBox, String.Empty);
          }
        }
      }
    }

    #region Inner Classes (Helper classes)
    // ----------------------------------------------------------------------------------------
    // Inner Classes (Helper classes)
    // ----------------------------------------------------------------------------------------
    private class LanguageItem 
    {
      /// <summary>
      /// Wraps a culture so that the combo box shows its native name while Name gives the culture
      /// identifier that is stored.
      /// </summary>
      private CultureInfo cultureInfo;
      
      public LanguageItem(string name)
      {
        this.cultureInfo = new CultureInfo(name);
      }
      
      public override string ToString()
      {
        return this.cultureInfo.NativeName;
      }
      
      public string Name
      {
        get
        {
          return cultureInfo.Name;
        }
      }
    }
		#endregion
	}
}
