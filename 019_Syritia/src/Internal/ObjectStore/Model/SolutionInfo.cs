/*
 * Descriptive metadata for a solution. Single-valued strings are serialized as XML attributes,
 * multi-valued lists as repeated elements, and free-form pairs as ExtendedInfos elements. Each
 * public setter, and SetExtendedInfo, raises a dirty flag. Save writes the whole object through
 * the owning Solution under SolutionName only while that flag is set, then clears it. Solution and
 * SolutionName are internal, so XmlSerializer ignores them, and they must be assigned before Save
 * can write.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections.Specialized;
using Syritia.ObjectStore;
using Syritia.Components;


namespace Syritia.Internal.ObjectStore.Model
{
	[Serializable]
	[TypeConverter(typeof(SolutionInfoConverter))]
	public sealed class SolutionInfo : ISolutionInfo
	{
		/// <summary>
		/// Skipped by binary serialization, so a deserialized instance has a null Solution until it
		/// is set again. Save on a changed instance needs it non-null.
		/// </summary>
		[NonSerialized]
		private Solution solution;
		private string solutionName;

		private string extent;
		private string audience;

		private string _abstract;
		private string valid;

		private string issued;
		private string dateSubmitted;
		private string dateCopyrighted;
		private string dateAccepted;
		private string created;
		private string available;

		private string mediator;
		private string educationLevel;

		private string rights;
		private string language;

		private string format;

		private string type;
		private string date;

		private string description;
		private string identifier;
		private string coverage;
		private string title;

		/// <summary>
		/// Lists start empty rather than null, so the getters return a usable list unless a setter
		/// has stored null.
		/// </summary>
		private List<string> bibliographicCitations = new List<string>();
		private List<string> licenses = new List<string>();
		private List<string> alternatives = new List<string>();
		private List<string> tableOfContents = new List<string>();

		private List<string> modifies = new List<string>();
		private List<string> relations = new List<string>();
		private List<string> resources = new List<string>();
		private List<string> publishers = new List<string>();
		private List<string> subjects = new List<string>();
		private List<string> creators = new List<string>();
		private List<string> contributors = new List<string>();

		/// <summary>
		/// Null means no extra pairs; GetExtendedInfo then yields an empty collection.
		/// </summary>
		private NameValue[] extendedInfo;

		/// <summary>
		/// Dirty flag, set by every setter even when the new value equals the old one. Only Save
		/// clears it.
		/// </summary>
		private bool changed;


		internal Solution Solution
		{
			get { return solution; }
			set { solution = value; }
		}

		/// <summary>
		/// Key handed to Solution.WriteMetaData when saving.
		/// </summary>
		internal string SolutionName
		{
			get { return solutionName; }
			set { solutionName = value; }
		}



		/// <summary>
		/// Replacing the array marks the object changed. Editing an element of the existing array
		/// in place does not.
		/// </summary>
		[XmlElement("ExtendedInfos")]
		public NameValue[] ExtendedInfo
		{
			get { return extendedInfo; }
			set
			{
				extendedInfo = value;
				changed = true;
			}
		}

		public void Save()
		{
			if (changed)
			{
				// The flag is cleared only after the write returns. If WriteMetaData throws,
				// changed stays true and a later Save tries again.
				this.Solution.WriteMetaData(this.SolutionName, this);
				changed = false;
			}
		}


		#region ISolutionInfo Members

		[XmlAttribute]
		public string Title
		{
			get { return title; }
			set
			{
				title = value;
				changed = true;
			}
		}

		/// <summary>
		/// Each item of the list is written as its own repeated element with this name. The other
		/// list properties below follow the same pattern.
		/// </summary>
		[XmlElement(typeof(string), ElementName = "Constributor")]
		public List<string> Contributors
		{
			get { return contributors; }
			set
			{
				contributors = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Coverage
		{
			get { return coverage; }
			set
			{
				coverage = value;
				changed = true;
			}
		}

		[XmlElement(typeof(string), ElementName = "Creator")]
		public List<string> Creators
		{
			get { return creators; }
			set
			{
				creators = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Identifier
		{
			get { return identifier; }
			set
			{
				identifier = value;
				changed = true;
			}
		}

		[XmlElement(typeof(string), ElementName = "Subject")]
		public List<string> Subjects
		{
			get { return subjects; }
			set
			{
				subjects = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Description
		{
			get { return description; }
			set
			{
				description = value;
				changed = true;
			}
		}

		[XmlElement(typeof(string), ElementName = "Publisher")]
		public List<string> Publishers
		{
			get { return publishers; }
			set
			{
				publishers = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Date
		{
			get { return date; }
			set
			{
				date = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Type
		{
			get { return type; }
			set
			{
				type = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Format
		{
			get { return format; }
			set
			{
				format = value;
				changed = true;
			}
		}

		[XmlElement(typeof(string), ElementName="Resource")]
		public List<string> Resources
		{
			get { return resources; }
			set
			{
				resources = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Language
		{
			get { return language; }
			set
			{
				language = value;
				changed = true;
			}
		}

		[XmlElement(typeof(string), ElementName = "Relation")]
		public List<string> Relations
		{
			get { return relations; }
			set
			{
				relations = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Rights
		{
			get { return rights; }
			set
			{
				rights = value;
				changed = true;
			}
		}

		/// <summary>
		/// Builds a new collection on each call, so edits to the result do not reach this object.
		/// Pairs sharing a name are merged by NameValueCollection: ("k","a") and ("k","b") give
		/// "a,b" for key "k".
		/// </summary>
		NameValueCollection ISolutionInfo.GetExtendedInfo()
		{
			NameValueCollection nameValueCollection = new System.Collections.Specialized.NameValueCollection();

			if (extendedInfo != null)
			{
				foreach (NameValue nameValue in extendedInfo)
				{
					nameValueCollection.Add(nameValue.Name, nameValue.Value);
				}
			}

			return nameValueCollection;
		}

		/// <summary>
		/// Rebuilds the array with one pair per distinct key, sized by userData.Count.
		/// userData[key] joins multiple values with commas, so a key holding "a" and "b" is stored
		/// as one pair "k"="a,b". Passing null clears the pairs. Either way the object is marked
		/// changed.
		/// </summary>
		void ISolutionInfo.SetExtendedInfo(NameValueCollection userData)
		{
			if (userData != null)
			{
				this.extendedInfo = new NameValue[userData.Count];

				int i = 0;
				foreach (string key in userData.Keys)
				{
					this.extendedInfo[i] = new NameValue(key, userData[key]);
					i++;
				}
			}
			else
			{
				this.extendedInfo = null;
			}

			this.changed = true;
		}

		[XmlAttribute]
		public string EducationLevel
		{
			get { return educationLevel; }
			set
			{
				educationLevel = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Mediator
		{
			get { return mediator; }
			set
			{
				mediator = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Available
		{
			get { return available; }
			set
			{
				available = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Created
		{
			get { return created; }
			set
			{
				created = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string DateAccepted
		{
			get { return dateAccepted; }
			set
			{
				dateAccepted = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string DateCopyrighted
		{
			get { return dateCopyrighted; }
			set
			{
				dateCopyrighted = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string DateSubmitted
		{
			get { return dateSubmitted; }
			set
			{
				dateSubmitted = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Issued
		{
			get { return issued; }
			set
			{
				issued = value;
				changed = true;
			}
		}

		[XmlElement(typeof(string), ElementName = "Modify")]
		public List<string> Modifies
		{
			get { return modifies; }
			set
			{
				modifies = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Valid
		{
			get { return valid; }
			set
			{
				valid = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Abstract
		{
			get { return _abstract; }
			set
			{
				_abstract = value;
				changed = true;
			}
		}

		[XmlElement(typeof(string), ElementName = "Content")]
		public List<string> TableOfContents
		{
			get { return tableOfContents; }
			set
			{
				tableOfContents = value;
				changed = true;
			}
		}

		[XmlElement(typeof(string), ElementName = "Alternative")]
		public List<string> Alternatives
		{
			get { return alternatives; }
			set
			{
				alternatives = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Audience
		{
			get { return audience; }
			set
			{
				audience = value;
				changed = true;
			}
		}

		[XmlAttribute]
		public string Extent
		{
			get { return extent; }
			set
			{
				extent = value;
				changed = true;
			}
		}

		[XmlElement(typeof(string), ElementName = "License")]
		public List<string> Licenses
		{
			get { return licenses; }
			set
			{
				licenses = value;
				changed = true;
			}
		}

		[XmlElement(typeof(string), ElementName = "BibliographicCitation")]
		public List<string> BibliographicCitations
		{
			get { return bibliographicCitations; }
			set
			{
				bibliographicCitations = value;
				changed = true;
			}
		}

		/// <summary>
		/// Read-only state that is left out of the XML and hidden from property grids and data
		/// binding.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		[Bindable(false)]
		public bool Changed
		{
			get { return this.changed; }
		}


		/// <summary>
		/// These explicit members return the same List instances as the public properties. Add or
		/// Remove through them alters the stored data without setting changed, so Save writes
		/// nothing unless some setter has also run.
		/// </summary>
		IList<string> ISolutionInfo.Alternatives
		{
			get { return this.Alternatives; }
		}

		IList<string> ISolutionInfo.BibliographicCitations
		{
			get { return this.BibliographicCitations; }
		}

		IList<string> ISolutionInfo.Contributors
		{
			get { return this.Contributors; }
		}

		IList<string> ISolutionInfo.Creators
		{
			get { return this.Creators; }
		}

		IList<string> ISolutionInfo.Licenses
		{
			get { return this.Licenses; }
		}

		IList<string> ISolutionInfo.Modifies
		{
			get { return this.Modifies; }
		}

		IList<string> ISolutionInfo.Publishers
		{
			get { return this.Publishers; }
		}

		IList<string> ISolutionInfo.Relations
		{
			get { return this.Relations; }
		}

		IList<string> ISolutionInfo.Resources
		{
			get { return this.Resources; }
		}

		IList<string> ISolutionInfo.Subjects
		{
			get { return this.Subjects; }
		}

		IList<string> ISolutionInfo.TableOfContents
		{
			get { return this.TableOfContents; }
		}

		#endregion
	}
}
