/*
 * Implements the "File.Exit" command. When the framework is user-interactive, it terminates only
 * if CanTerminate agrees. Otherwise it terminates without asking.
 */
namespace Syritia.Internal.Components
{
    using Syritia.Components;

    internal class FileExitCommand : Command
    {
        private SyritiaComponentFramework componentFramework;

        public FileExitCommand()
        {
            this.Init();
        }

        /// <summary>
        /// Only this constructor sets the framework that OnExecute calls into.
        /// </summary>
        internal FileExitCommand(SyritiaComponentFramework componentFramework)
        {
            this.componentFramework = componentFramework;
            this.Init();
        }

        private void Init()
        {
            this.OriginalName = "File.Exit";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            if (this.componentFramework.UserInteractive)
            {
                if (this.componentFramework.CanTerminate())
                {
                    this.componentFramework.Terminate();
                }
            }
            else
            {
                this.componentFramework.Terminate();
            }
        }
    }

}
