/*
 * Declares a control bar control whose only member is a parameterless Initialize.
 */
using System.Windows.Forms;

namespace Syritia.UIFramework {
	public interface IControlBarControl {
		void Initialize();
	}
}
