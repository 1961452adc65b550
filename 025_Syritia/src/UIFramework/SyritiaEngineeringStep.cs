/*
 * Declares engineering steps and a manager for them. The manager exposes the step collection and a
 * settable active step, and it raises load, closing and closed events. Each step exposes its
 * names, tooltip, icon and enabled state, with events raised when the icon or enabled state
 * changes.
 */
using System;
namespace Syritia.UIFramework {
	public interface ISyritiaEngineeringStepManagement {
		System.Collections.ICollection EngineeringSteps { get; }
		ISyritiaEngineeringStep ActiveEngineeringStep { get; set; }

		event EventHandler<SyritiaEngineeringStepEventArgs> EngineeringStepLoaded;

		event EventHandler<SyritiaEngineeringStepCancelEventArgs> EngineeringStepClosing;

		event EventHandler<SyritiaEngineeringStepEventArgs> EngineeringStepClosed;
	}
	public interface ISyritiaEngineeringStep {
		string SystemName { get; }
		string DisplayName { get; }
		string ToolTipText { get; }
		string IconName { get; set; }
		bool Enabled { get; set; }
		bool Default { get; }
		string DefaultWorkSystemName { get; }

		event EventHandler EnabledChanged;
		event EventHandler IconNameChanged;
	}
}
