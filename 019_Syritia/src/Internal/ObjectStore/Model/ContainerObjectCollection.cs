namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Syritia.Internal.ObjectStore.Data;

	/// <summary>
	/// The pooled objects of one data container, by their instance ids.
	/// </summary>
	internal sealed class ContainerObjectCollection : IEnumerable<AutomationObject>
	{
		private readonly IDac container;
		private readonly Dictionary<int, AutomationObject> objects = new Dictionary<int, AutomationObject>();

		public ContainerObjectCollection(IDac container)
		{
			this.container = container;
		}

		public IDac Container
		{
			get { return this.container; }
		}

		public int Count
		{
			get { return this.objects.Count; }
		}

		/// <summary>The object with the instance id, or null.</summary>
		public AutomationObject this[int instanceId]
		{
			get
			{
				AutomationObject obj;
				return this.objects.TryGetValue(instanceId, out obj) ? obj : null;
			}
		}

		public bool Contains(AutomationObject obj)
		{
			AutomationObject pooled;
			return obj != null && this.objects.TryGetValue(obj.InstanceId, out pooled) && pooled == obj;
		}

		public void Add(AutomationObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");
			this.objects[obj.InstanceId] = obj;
		}

		public void Remove(AutomationObject obj)
		{
			if (Contains(obj))
				this.objects.Remove(obj.InstanceId);
		}

		public void Remove(int instanceId)
		{
			this.objects.Remove(instanceId);
		}

		/// <summary>The objects that belong to the root.</summary>
		public ICollection<AutomationObject> GetRootObjects(AutomationRoot root)
		{
			List<AutomationObject> result = new List<AutomationObject>();
			foreach (AutomationObject obj in this.objects.Values)
			{
				if (obj.Root == root)
					result.Add(obj);
			}
			return result;
		}

		/// <summary>Releases the objects of a root that closes.</summary>
		public void OnClosingRoot(AutomationRoot root)
		{
			foreach (AutomationObject obj in GetRootObjects(root))
				this.objects.Remove(obj.InstanceId);
		}

		/// <summary>Releases all objects, the container is closed.</summary>
		public void OnDacClosed()
		{
			this.objects.Clear();
		}

		public IEnumerator<AutomationObject> GetEnumerator()
		{
			return this.objects.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
