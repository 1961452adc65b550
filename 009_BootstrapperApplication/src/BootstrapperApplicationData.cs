/*
 * Loads BootstrapperApplicationData.xml from the application directory when constructed and turns
 * every WixBalCondition element into a condition model holding its Condition and Message
 * attributes. GetAllConditions hands out copies of that list. Any failure while loading or reading
 * is logged, and the conditions collected up to that point are kept.
 */
using BootstrapperApplication.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace BootstrapperApplication
{
    [Export(typeof(IBootstrapperApplicationData))]
    public sealed class BootstrapperApplicationData : IBootstrapperApplicationData
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ManagedBootstrapperApplication bootstrapperApplication;

        /// <summary>
        /// Filled only by the constructor; it stays empty when the file is missing or unreadable.
        /// </summary>
        private List<IBootstrapperConditionModel> bootstrapperConditionList = new List<IBootstrapperConditionModel>();

        public BootstrapperApplicationData(ManagedBootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;

            // A missing file, malformed XML or an element without Condition or Message ends the
            // whole loop, because the attribute indexer returns null and .Value then throws;
            // earlier conditions stay in the list.
            try
            {
                string bootstrapperApplicationDataPath = Path.Combine(this.bootstrapperApplication.GetBootstrapperApplicationDirectory(), BootstrapperDataModel.BootstrapperApplicationDataFileName);

                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(bootstrapperApplicationDataPath);

                // GetElementsByTagName matches at any depth in the document, not only under the
                // root.
                var xmlNodes = xmlDocument.GetElementsByTagName(@"WixBalCondition");

                if (xmlNodes != null)
                {
                    foreach (XmlNode xmlNode in xmlNodes)
                    {
                        var conditionValue = xmlNode.Attributes[@"Condition"].Value;
                        var conditionMessage = xmlNode.Attributes[@"Message"].Value;

                        BootstrapperConditionModel bootstrapperConditionModel = new BootstrapperConditionModel(conditionValue, conditionMessage);
                        bootstrapperConditionList.Add(bootstrapperConditionModel);
                    }

                }
            }
            catch (Exception e)
            {
                // Only the message is logged, not the exception type or stack trace.
                bootstrapperApplication.Logger.LogError(e.Message);
            }
        }

        public IBootstrapperConditionModel[] GetAllConditions()
        {
            // ToArray makes a new array on each call, so callers can't change the internal list.
            return bootstrapperConditionList.ToArray();
        }
    }

    /// <summary>
    /// Pairs a condition expression with the message shown for it; both are set once in the
    /// constructor.
    /// </summary>
    class BootstrapperConditionModel : IBootstrapperConditionModel
    {
        public string ConditionValue => conditionValue;

        public string ConditionMessage => conditionMessage;

        private string conditionValue;
        private string conditionMessage;

        public BootstrapperConditionModel(string conditionValue, string conditionMessage)
        {
            this.conditionValue = conditionValue;
            this.conditionMessage = conditionMessage;
        }
    }
}
