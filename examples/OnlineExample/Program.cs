// Example of the online library (036 with 006, 007, 052): does the part of the native engineering
// program, which calls MPOnlineAdapter. Start the PLC stand-in first, then, from the output folder:
//   xvfb-run -a mono OnlineExample.exe <port> [password]
// It logs in (answering the login form with the password), starts and stops the PLC, shows the PLC
// info screen for three seconds, reads and writes a variable list, and downloads two project images
// keeping the retain values over the second download.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Syritia.MPOnline;
using Syritia.Online.Services;

internal static class Program
{
	private const string Total = "ProConOS_solvaDor.ResGlobalVars.Saved.Total";

	[STAThread]
	private static int Main(string[] args)
	{
		string password = args.Length > 1 ? args[1] : "";
		Timer answer = new Timer { Interval = 3000 };
		answer.Tick += (sender, e) => AnswerDialogs(password);
		answer.Start();

		using (MPOnlineAdapter adapter = new MPOnlineAdapter("Configuration", "Resource", "DLL SOCOMM.DLL -ip127.0.0.1 -p" + args[0] + " -to5000"))
		{
			if (!adapter.Connect())
			{
				Console.WriteLine("login failed");
				return 1;
			}
			Console.WriteLine("connected, secure login: {0}", adapter.IsSecureLoggedIn());
			Console.WriteLine("states 0x{0:X}", adapter.GetCombinedServerStates());
			adapter.Stop();
			Console.WriteLine("stopped, states 0x{0:X}", adapter.GetCombinedServerStates());
			adapter.ClearErrors();
			adapter.Start(StartMode.WarmStart);
			Console.WriteLine("started, errors cleared, states 0x{0:X}", adapter.GetCombinedServerStates());

			bool resetBreakpoints;
			adapter.ShowInfoDialog(out resetBreakpoints);
			Console.WriteLine("info screen closed, reset breakpoints: {0}", resetBreakpoints);

			VariableListManager variables = new VariableListManager(adapter);
			VariableList list = variables.CreateList();
			list.AddVariable(Total);
			variables.WriteRawList(list, BitConverter.GetBytes(1234));
			Console.WriteLine("{0} = {1}", Total, BitConverter.ToInt32(variables.ReadRawList(list), 0));

			string folder = Path.Combine(Path.GetTempPath(), "OnlineExample");
			Directory.CreateDirectory(folder);
			Download(adapter, BuildImage(folder, "ImageA", false));
			variables.WriteRawList(list, BitConverter.GetBytes(1234));
			string imageB = BuildImage(folder, "ImageB", true);
			Console.WriteLine("retain area initialized by the download: {0}", adapter.BackupRetainVariables(imageB));
			Download(adapter, imageB);
			adapter.RestoreRetainVariables();
			Console.WriteLine("after the download and restore: {0} = {1}", Total, BitConverter.ToInt32(variables.ReadRawList(list), 0));
			adapter.Disconnect();
		}
		return 0;
	}

	/// <summary>
	/// Answers the login form with the password; closes any other dialog after showing its texts.
	/// </summary>
	private static void AnswerDialogs(string password)
	{
		foreach (Form form in Application.OpenForms)
		{
			SecureLoginForm login = form as SecureLoginForm;
			if (login != null)
			{
				login.User = "admin";
				login.Controls["textBoxPassword"].Text = password;
				login.DialogResult = DialogResult.OK;
			}
			else
			{
				PrintTexts(form, "");
				form.Close();
			}
			return;
		}
	}

	private static void PrintTexts(Control control, string indent)
	{
		if (control is System.Windows.Forms.Label || control is GroupBox || control is Form)
			Console.WriteLine("{0}{1}", indent, control.Text);
		foreach (Control child in control.Controls)
			PrintTexts(child, control is GroupBox || control is Form ? indent + "  " : indent);
	}

	private static void Download(MPOnlineAdapter adapter, string image)
	{
		int percent;
		bool finished = false;
		while (!finished)
		{
			if (!adapter.GetFileTransferState(image, "IMAGE_RAM:META.DAT", out percent, out finished))
				throw new InvalidOperationException("download failed");
			System.Threading.Thread.Sleep(50);
		}
		Console.WriteLine("downloaded {0}", Path.GetFileName(image));
	}

	/// <summary>
	/// A project image as the compiler would make it: the global variables with the retained block
	/// Saved (Total, Level); the second image retains one more variable.
	/// </summary>
	private static string BuildImage(string folder, string name, bool withAdded)
	{
		AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, folder);
		ModuleBuilder module = assembly.DefineDynamicModule(name, name + ".dll");
		TypeBuilder retain = module.DefineType("ProConOS_solvaDor.RETAIN", TypeAttributes.Public, typeof(Attribute));
		ConstructorBuilder retainConstructor = retain.DefineDefaultConstructor(MethodAttributes.Public);
		retain.CreateType();
		TypeBuilder block = module.DefineType("ProConOS_solvaDor.RetainBlock", TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.SequentialLayout, typeof(ValueType));
		block.DefineField("Total", typeof(int), FieldAttributes.Public);
		block.DefineField("Level", typeof(short), FieldAttributes.Public);
		Type blockType = block.CreateType();
		TypeBuilder globals = module.DefineType("ProConOS_solvaDor.ResGlobalVars", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
		globals.DefineField("Saved", blockType, FieldAttributes.Public | FieldAttributes.Static).SetCustomAttribute(new CustomAttributeBuilder(retainConstructor, new object[0]));
		if (withAdded)
			globals.DefineField("Added", typeof(int), FieldAttributes.Public | FieldAttributes.Static).SetCustomAttribute(new CustomAttributeBuilder(retainConstructor, new object[0]));
		globals.CreateType();
		assembly.Save(name + ".dll");
		return Path.Combine(folder, name + ".dll");
	}
}
