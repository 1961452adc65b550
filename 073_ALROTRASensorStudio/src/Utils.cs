/*
 * Provides two static helpers used before the main UI exists. The first decides whether the 3.5
 * SP1 framework extension is present, judged by the file version of one build-tasks DLL under the
 * system root. The second picks the thread's UI culture: it tries the per-user User.config, then
 * the executable's own .config, reading the LanguageName attribute at the same XPath in both. The
 * first non-empty value that forms a valid CultureInfo wins, otherwise en-US is set. Listed
 * failures are swallowed, so callers get false or a fallback instead of an error.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace ALROTRA.SensorStudio
{
    /// <summary>
    /// Class which defines some ALROTRA.SensorStudio specific Utils
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Method checks if the framework extension 3.5 SP1 of the OS was correct installed
        /// </summary>
        /// <returns>true, if framework extension 3.5 SP1 is installed, else false.</returns>
        public static bool IsFramework35SP1Installed()
        {
            // Without a SystemRoot variable or without the DLL on disk, the method returns false
            // without reading any version.
            bool found = false;

            string systemRoot = System.Environment.GetEnvironmentVariable("SystemRoot");
            if(!string.IsNullOrEmpty(systemRoot))
            {
                string buildTaskFilePath = Path.Combine(systemRoot, @"Microsoft.NET\Framework\v3.5\Microsoft.Build.Tasks.v3.5.dll");
                if(File.Exists(buildTaskFilePath))
                {
                    try
                    {
                        FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(buildTaskFilePath);
                        // All four file-version parts are compared, so 3.5.30729.0 counts as older
                        // than the minimum 3.5.30729.1, while 3.5.30730.0 counts as newer.
                        System.Version frameworkExVersion = new System.Version(fileVersion.FileMajorPart, fileVersion.FileMinorPart, fileVersion.FileBuildPart, fileVersion.FilePrivatePart);
                        System.Version minVersion = new System.Version("3.5.30729.1");
                        if (frameworkExVersion >= minVersion)
                        {
                            found = true;
                        }
                    }
                    catch (FileNotFoundException )
                    {
                        
                    }
                    catch (System.ArgumentOutOfRangeException)
                    {

                    }
                }
            }

            return found;
        }


        /// <summary>
        /// Method set thread culture 
        /// </summary>
        public static void SetCultureUI()
        {
            global::System.Xml.XmlTextReader reader = null;
            try
            {
                string mySettingsPath = Application.UserAppDataPath;
                string settingsFile = Path.Combine(mySettingsPath, "User.config");
                global::System.Xml.XmlDocument xmlDoc = new global::System.Xml.XmlDocument();
                reader = new global::System.Xml.XmlTextReader(settingsFile);
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the settings file.
                reader.XmlResolver = null;
                xmlDoc.Load(reader);

                System.Xml.XmlElement rootElem = xmlDoc.DocumentElement;
                // The leading // searches the whole document, so the element may sit at any depth;
                // the result is the attribute node, whose Value is a culture name such as de-DE.
                System.Xml.XmlNode langNode = rootElem.SelectSingleNode("//Syritia.SyritiaComponentFramework.StartupUILanguage/StartupUILanguage/@LanguageName");

                if (langNode != null && !string.IsNullOrEmpty(langNode.Value))
                {
                    // An unknown name makes CultureInfo throw an ArgumentException-derived error,
                    // which is caught, so the executable's config gets its turn.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(langNode.Value);
                    return;
                }
            }
            catch (System.ArgumentException)
            {
            }
            catch (System.Xml.XmlException)
            {
            }
            catch (FileNotFoundException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (System.InvalidOperationException)
            {
            }
            catch (System.UriFormatException)
            {
            }
            finally
            {
                // The finally closes the reader after the early return and after every caught
                // error, releasing the file before the second attempt.
                if (reader != null)
                {
                    reader.Close();
                }
            }
                       

            reader = null;

            try
            {
                string myExecutable = Application.ExecutablePath;
                // Appending .config to the full executable path names the application
                // configuration file in the same folder, so App.exe becomes App.exe.config.
                myExecutable += ".config";
                global::System.Xml.XmlDocument xmlDoc = new global::System.Xml.XmlDocument();
                reader = new global::System.Xml.XmlTextReader(myExecutable);
                reader.XmlResolver = null;
                xmlDoc.Load(reader);

                System.Xml.XmlElement rootElem = xmlDoc.DocumentElement; 
                System.Xml.XmlNode langNode = rootElem.SelectSingleNode("//Syritia.SyritiaComponentFramework.StartupUILanguage/StartupUILanguage/@LanguageName");

                if (langNode != null && !string.IsNullOrEmpty(langNode.Value))
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(langNode.Value);
                    return;
                }
            }
            catch (System.Xml.XmlException)
            {
            }
            catch (FileNotFoundException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (System.InvalidOperationException)
            {
            }
            catch (System.UriFormatException)
            {
            }
            catch (System.ArgumentException)
            {
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }


            // This is reached only when neither file supplies a usable language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
        } //SetCultureUI
    }
}
