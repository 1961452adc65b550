/*
 * Declares one method that takes a CommandInfo in order to decorate it.
 */
namespace Syritia.UIFramework {
	public interface ISyritiaCommandManagerDecoratorSupport {
		void DecorateCommand(CommandInfo commandInfo);
	}
}
