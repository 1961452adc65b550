/*
 * Lets a component save its state as string key/value pairs and later restore it from them.
 */
using System.Windows.Forms;
using System.Collections.Generic;

namespace Syritia.UIFramework
{
	public interface ISyritiaMementoOriginator {
		System.Collections.Generic.IDictionary<string, string> CreateMemento();

		void RestoreMemento(System.Collections.Generic.IDictionary<string, string> memento);
	}
}
