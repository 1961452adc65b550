namespace Syritia.Internal.ObjectStore.Common
{
	using System;
	using System.Collections.Generic;
	using System.Text;

	/// <summary>
	/// A path of object names. An absolute path starts with a null element before the root's name
	/// and is written with a leading '/', e.g. { null, "P", "A" } is "/P/A"; an empty element steps
	/// to the parent and is written "..", e.g. { "", "C" } is "../C".
	/// </summary>
	[Serializable]
	public sealed class ObjectPath : IEquatable<ObjectPath>
	{
		private const char Separator = '/';
		private const string Up = "..";

		private readonly string[] path;

		public ObjectPath(string[] path)
		{
			if (path == null)
				throw new ArgumentNullException("path");
			this.path = (string[])path.Clone();
		}

		/// <summary>The elements of the path.</summary>
		public ObjectPath(string text)
			: this(ToPath(text))
		{
		}

		public string[] Path
		{
			get { return (string[])this.path.Clone(); }
		}

		/// <summary>True unless the path starts at a root.</summary>
		public bool IsRelative
		{
			get { return this.path.Length == 0 || this.path[0] != null; }
		}

		public bool IsAbsolute
		{
			get { return !IsRelative; }
		}

		/// <summary>
		/// The relative path from this absolute path to another absolute one: one empty element for
		/// each step up to their common part, then the names down to the target.
		/// </summary>
		public ObjectPath MakeRelative(ObjectPath target)
		{
			if (target == null)
				throw new ArgumentNullException("target");
			int common = 0;
			while (common < this.path.Length && common < target.path.Length && string.Equals(this.path[common], target.path[common], StringComparison.Ordinal))
				common++;
			List<string> list = new List<string>();
			for (int i = common; i < this.path.Length; i++)
				list.Add(string.Empty);
			for (int i = common; i < target.path.Length; i++)
				list.Add(target.path[i]);
			return new ObjectPath(list.ToArray());
		}

		/// <summary>
		/// This path followed by a relative one; an empty element steps up.
		/// </summary>
		public ObjectPath Combine(ObjectPath relative)
		{
			if (relative == null)
				throw new ArgumentNullException("relative");
			List<string> list = new List<string>(this.path);
			foreach (string element in relative.path)
			{
				if (string.IsNullOrEmpty(element))
				{
					if (list.Count > 0)
						list.RemoveAt(list.Count - 1);
				}
				else
					list.Add(element);
			}
			return new ObjectPath(list.ToArray());
		}

		public static ObjectPath Parse(string text)
		{
			return new ObjectPath(ToPath(text));
		}

		/// <summary>Splits a path text into its elements.</summary>
		public static string[] ToPath(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			List<string> list = new List<string>();
			if (text.Length == 0)
				return list.ToArray();
			int start = 0;
			if (text[0] == Separator)
			{
				list.Add(null);
				start = 1;
			}
			if (start < text.Length)
			{
				foreach (string element in text.Substring(start).Split(Separator))
					list.Add(element == Up ? string.Empty : element);
			}
			return list.ToArray();
		}

		/// <summary>Joins path elements into a path text.</summary>
		public static string ToString(string[] path)
		{
			if (path == null)
				throw new ArgumentNullException("path");
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < path.Length; i++)
			{
				if (i == 0 && path[i] == null)
				{
					sb.Append(Separator);
					continue;
				}
				if (i > 0 && !(i == 1 && path[0] == null))
					sb.Append(Separator);
				sb.Append(string.IsNullOrEmpty(path[i]) ? Up : path[i]);
			}
			return sb.ToString();
		}

		public override string ToString()
		{
			return ToString(this.path);
		}

		public bool Equals(ObjectPath other)
		{
			if (other == null || other.path.Length != this.path.Length)
				return false;
			for (int i = 0; i < this.path.Length; i++)
				if (!string.Equals(this.path[i], other.path[i], StringComparison.Ordinal))
					return false;
			return true;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ObjectPath);
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
	}
}
