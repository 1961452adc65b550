/*
 * Declares an options page's steps: initialize, validate, show error, apply and help.
 */
using Syritia.Documents;

namespace Syritia.UIFramework {
	public interface ISyritiaOptionsPage {
		void Initialize();

		bool Validate();
		void ShowError();
		void Apply();

		void Help();
		bool CanHelp();
	}
}
