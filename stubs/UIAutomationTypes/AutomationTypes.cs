// Stand-in for the UI Automation types of .NET (UIAutomationTypes), for Mono, which lacks them: the
// identifiers that the output window's automation providers name, with the numbers of UI
// Automation. There is no automation client here that would ask for them.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Automation
{
    /// <summary>An automation identifier by its number.</summary>
    public class AutomationIdentifier
    {
        internal AutomationIdentifier(int id)
        {
            this.Id = id;
        }

        public int Id { get; private set; }
    }

    /// <summary>An automation property.</summary>
    public class AutomationProperty : AutomationIdentifier
    {
        internal AutomationProperty(int id)
            : base(id)
        {
        }
    }

    /// <summary>A kind of element.</summary>
    public class ControlType : AutomationIdentifier
    {
        public static readonly ControlType ListItem = new ControlType(50007);

        public static readonly ControlType List = new ControlType(50008);

        private ControlType(int id)
            : base(id)
        {
        }
    }

    public static class AutomationElementIdentifiers
    {
        public static readonly AutomationProperty ControlTypeProperty = new AutomationProperty(30003);

        public static readonly AutomationProperty NameProperty = new AutomationProperty(30005);

        public static readonly AutomationProperty IsKeyboardFocusableProperty = new AutomationProperty(30009);

        public static readonly AutomationProperty AutomationIdProperty = new AutomationProperty(30011);

        public static readonly AutomationProperty HelpTextProperty = new AutomationProperty(30013);
    }
}
