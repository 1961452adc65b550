/*
 * Immutable pair of an integer id and a string value, both set at construction.
 */
namespace Syritia.Internal.ObjectStore.Data
{
	public class StringEntry
	{
		private int id;
		public int Id
		{
			get
			{
				return id;
			}
		}

		private string value;
		public string Value
		{
			get
			{
				return value;
			}
		}

		public StringEntry(int id, string value)
		{
			this.id = id;
			this.value = value;
		}
	}
}
