/*
 * Merges a main config file with the sibling user config file by loading a framework type at
 * runtime, constructing it with both paths and invoking its MergeConfigFiles method. Any failure
 * along the way gives exit code 1.
 */
using System;
using System.IO;
using System.Reflection;

namespace MergeConfigFiles {
	static class Program {
		public static int Main(string[] args) {
			if (args.Length == 0)  {
				ShowUsage();
				return 1;
			}
			
			try {
				string mainFileName = args[0];
				// Path.ChangeExtension replaces only the last extension, so "App.exe.config" gives
				// "App.exe.User.config"; a name without an extension just gains one.
				string userFileName = Path.ChangeExtension(mainFileName, "User.config");
				
				// Type.GetType returns null rather than throwing when the type isn't found, hence
				// the check.
				Type t = Type.GetType("Syritia.Components.SyritiaComponentFramework, Syritia.ComponentsImpl");
				if (t == null) {
					Console.WriteLine("Error: ComponentFramework not found.");
					return 1;
				}
				
				MethodInfo mi = t.GetMethod("MergeConfigFiles");
				if (mi == null) {
					Console.WriteLine("Error: Method ComponentFramework.MergeConfigFiles not found.");
					return 1;
				}
				
				// Needs a constructor taking both path strings; otherwise it throws, and the catch
				// reports that.
				object framework = Activator.CreateInstance(t, new object[] { mainFileName, userFileName });
				if (framework == null) {
					Console.WriteLine("Error: ComponentFramework could not be instantiated.");
					return 1;
				}
				
				Console.WriteLine("Merging config files based on '{0}'", mainFileName);
				// Exceptions thrown inside the merge arrive wrapped in TargetInvocationException,
				// so ToString below shows both.
				mi.Invoke(framework, null);
			} catch (Exception ex) {
				Console.WriteLine("Failed!");
				Console.WriteLine("--------------------------------------");
				Console.WriteLine(ex.ToString());
				Console.WriteLine("--------------------------------------");
				return 1;
			}
			
			Console.WriteLine("OK!");
			return 0;
		}
		
		static void ShowUsage() {
			// The colour is restored afterwards so the console isn't left yellow.
			ConsoleColor oldColor = Console.ForegroundColor;
			Console.ForegroundColor = ConsoleColor.Yellow;
			Console.WriteLine("Usage: MergeConfigFiles.exe <MainConfigFile>");
			Console.ForegroundColor = oldColor;
		}
	}
}
