/*
 * Builds the list of cultures the installer offers from Cultures.txt in the application directory
 * and exposes en-US as the neutral culture. MEF calls OnImportsSatisfied once Logger is imported;
 * it reads the names, turns each into a culture item and then picks the neutral one. Logger must
 * already be set at that point, since both helpers log. Names that CultureInfo rejects are logged
 * and skipped.
 */
using BootstrapperApplication.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BootstrapperApplication
{
    [Export(typeof(IBootstrapperCultureModel))]
    public sealed class BootstrapperCultureModel : IBootstrapperCultureModel, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// One or more names per line, separated by semicolons or commas.
        /// </summary>
        private const string CulturesFileName = @"Cultures.txt";
        private const string NeutralCultureName = @"en-US";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ManagedBootstrapperApplication bootstrapperApplication;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IBootstrapperCultureModelItem neutralCulture;

        [Import]
        public IBootstrapperLogger Logger { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<IBootstrapperCultureModelItem> cultures = new List<IBootstrapperCultureModelItem>();

        public BootstrapperCultureModel(ManagedBootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;
        }

        public void OnImportsSatisfied()
        {
            FillCultures();
            // First throws when no item has Id en-US; ReadCultures always adds that name, so this
            // holds as long as en-US resolves to a CultureInfo.
            neutralCulture = cultures.First(temp => temp.Id == NeutralCultureName);
        }

        /// <summary>
        /// Items appear in file order, with en-US last when the file didn't list it.
        /// </summary>
        public IReadOnlyCollection<IBootstrapperCultureModelItem> Cultures => cultures;

        public IBootstrapperCultureModelItem NeutralCulture
        {
            get
            {
                return neutralCulture;
            }
        }

        private void FillCultures()
        {
            foreach (string cultureName in ReadCultures())
            {
                try
                {
                    // GetCultureInfo throws CultureNotFoundException for an unknown name, which
                    // the catch turns into a logged skip.
                    var cultureInfo = CultureInfo.GetCultureInfo(cultureName);
                    cultures.Add(new BootstrapperCultureModelItem(cultureInfo));
                    Logger.LogInformation("Added culture '{0}'.", cultureName);
                }
                catch (Exception e)
                {
                    Logger.LogError("Failed to read culture '{0}': {1}.", cultureName, e.Message);
                }
            }
        }

        private IEnumerable<string> ReadCultures()
        {
            List<string> result = new List<string>();

            string path = Path.Combine(bootstrapperApplication.GetBootstrapperApplicationDirectory(), CulturesFileName);

            if (File.Exists(path))
            {
                try
                {
                    Logger.LogInformation("Read configuration file '{0}'.", path);
                    string[] cultures = File.ReadAllLines(path);
                    // Example: the line "de-DE; fr-FR,," splits into "de-DE", " fr-FR", "" and "",
                    // and trimming plus dropping empties leaves de-DE and fr-FR. Duplicates are
                    // kept.
                    result.AddRange(cultures.SelectMany(temp => temp.Split(';', ',')).Select(temp => temp.Trim()).Where(temp => !String.IsNullOrEmpty(temp)));
                }
                catch (Exception e)
                {
                    // ReadAllLines fails before anything is added, so a read error leaves result
                    // empty and only en-US is returned.
                    Logger.LogError("Failed to read configuration file '{0}': {1}.", path, e);
                }
            }

            // List.Contains compares strings ordinally, so "en-us" in the file doesn't count and
            // en-US is still appended.
            if (result.Contains(NeutralCultureName) == false)
            {
                result.Add(NeutralCultureName);
            }

            return result;
        }

        /// <summary>
        /// Wraps a CultureInfo, using its Name as Id and its numeric culture identifier as LCID.
        /// </summary>
        private sealed class BootstrapperCultureModelItem : IBootstrapperCultureModelItem
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly CultureInfo cultureInfo;

            public BootstrapperCultureModelItem(CultureInfo cultureInfo)
            {
                this.cultureInfo = cultureInfo;
            }

            public string Id => cultureInfo.Name;

            public int LCID => cultureInfo.LCID;
        }
    }
}
