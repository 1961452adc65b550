/*
 * Event data pairing an engineering step with the inherited Cancel flag, which a handler can set
 * to request cancellation.
 */
using System.ComponentModel;
using Syritia.Components;

namespace Syritia.UIFramework
{
    public class SyritiaEngineeringStepChancelEventArgs : CancelEventArgs
    {
        private ISyritiaEngineeringStep es;

        /// <summary>
        /// 工序定义接口
        /// </summary>
        public ISyritiaEngineeringStep EngineeringStep
        {
           get{ return es;}
        }

        /// <summary>
        /// Cancel starts false through the base constructor, and the step is kept exactly as
        /// passed, even null.
        /// </summary>
        public SyritiaEngineeringStepChancelEventArgs(ISyritiaEngineeringStep engineeringStep)
        {
            es=engineeringStep;
        }
    }
}
