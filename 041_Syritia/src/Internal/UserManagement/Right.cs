using System;
using System.ComponentModel;
using Syritia.UserManagement;

namespace Syritia.Internal.UserManagement
{
	/// <summary>
	/// A Right born by a <see cref="User"/> or <see cref="Role"/>.
	/// </summary>
	[SerializableAttribute]
	public class Right : IRight, INotifyPropertyChanged
	{
		static int cnt = 0;

		string name;
		string expr;

		/// <summary>
		/// Holds the parsed form; setting Expression does not touch it, so it must be assigned
		/// separately. The copy constructor does not carry it over.
		/// </summary>
		internal IAccessExpression AccessExpression
		{
			get
			{
				return expression;
			}
			set
			{
				expression = value;
			}
		}

		IAccessExpression expression;

		/// <summary>
		/// Creates a new instance of a <see cref="Right"/>.
		/// </summary>
		public Right()
		{
			// Default names run Right1, Right2 and so on, counted across all Right instances in
			// the process.
			name = "Right" + (++cnt).ToString();
			expr = "";
		}

		/// <summary>
		/// Creates a new instance of a <see cref="Right"/>.
		/// </summary>
		/// <param name="name">The name of the right.</param>
		public Right(string name)
		{
			this.name = name;
			expr = "";
		}

		/// <summary>
		/// Creates a new instance of a <see cref="Right"/>.
		/// </summary>
		/// <param name="name">The name of the right.</param>
		/// <param name="expression">The role expression that defines the privileged roles.</param>
		public Right(string name, string expression)
		{
			this.name = name;
			this.expr = expression;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Right"/> class.
		/// </summary>
		/// <param name="original"></param>
		public Right(IRight original)
		{
			if ( original == null )
			{
				throw new ArgumentNullException("original");
			}
			name = original.Name;
			expr = original.Expression;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if ( PropertyChanged != null )
			{
				PropertyChanged(this, e);
			}
		}

		/// <summary>
		/// Gets/sets the name of the <see cref="Right"/>.
		/// </summary>
		[DefaultValue("Right"), Description("The name of this right.")]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// Notifies only on an actual change, by ordinal string comparison, so setting the
				// same value raises nothing.
				if ( name != value )
				{
					name = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}


		/// <summary>
		/// Gets/sets the role expression that defines the roles this <see cref="Right"/> is granted to.
		/// </summary>
		[DefaultValue(""), Description("The expression that defines the roles this right is granted to.")]
		public string Expression
		{
			get
			{
				return expr;
			}
			// An empty or whitespace-only value parses to TrueExpression, which grants the right
			// under all conditions.
			set
			{
				if ( expr != value )
				{
					expr = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Expression"));
				}
			}
		}

		/// <summary>
		/// Returns the name, whereas Role returns its display name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
