/*
 * A project is an automation root that forbids renaming through Name and adding folders directly.
 * It counts as the working item only when it is the solution's working project. After closing or
 * removal it first runs the base behaviour, then notifies ProjectManager.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Data;
using System.ComponentModel;
using System;

namespace Syritia.Internal.ObjectStore.Model
{
	public class Project : AutomationRoot, IDomainProject, IProject
	{
		[ReadOnly(true)]
		public override string Name
		{
			get { return base.Name; }
			// Any assignment throws, so the name cannot be changed through this property.
			set { throw new NotSupportedException(); }
		}

		[Browsable(false)]
		[Bindable(false)]
		public override Type InterfaceType
		{
			get { return typeof(IDomainProject); }
		}

		public override bool IsWorkingItem
		{
			get { return this == ObjectStore.Solution.WorkingProject; }
		}

		public Project(ObjectStore objectStore, int instanceId, string name, short switches, IDac container) : base(objectStore, instanceId, name, switches, container)
		{
		}

		public Project(ObjectStore objectStore, string name, IDac container) : base(objectStore, name, container)
		{
		}

		public Project(Project original) : base(original)
		{
		}

		public override void Close()
		{
			// Base close runs first, so ProjectManager is notified only after the project is
			// closed.
			base.Close();
			ProjectManager.OnProjectClosed(this);
		}

		public override IFolder AddFolder()
		{
			throw new NotSupportedException();
		}

		public override IFolder AddFolder(string name)
		{
			throw new NotSupportedException();
		}

		protected override void OnRemoved(AutomationComposite removeRoot)
		{
			base.OnRemoved(removeRoot);
			ProjectManager.OnProjectRemoved(this);
		}

		/// <summary>
		/// The base implementation is not called. A rename only forces ObjectManager to load the
		/// whole project.
		/// </summary>
		protected override void OnNameChanged(string oldName)
		{
			ObjectManager.LoadCompletely(this);
		}
	}
}
