using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Siemens.Welrator.Hmi.Utah.Host;
using Siemens.Welrator.Hmi.Utah.Project;

namespace OutputHost
{
	/// <summary>
	/// Does the host's part: builds the context, loads OutputSnapIn and shows the host window.
	/// Each line of standard input, Level;Category;Text[;HelpKeywords[;Source]], becomes a message.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			HostWindow window = Start(args);
			// The input thread posts to the window, so its handle must exist before the thread starts.
			IntPtr handle = window.Handle;
			Thread input = new Thread(delegate() { ReadMessages(window); });
			input.IsBackground = true;
			input.Start();
			Application.Run(window);
		}

		/// <summary>
		/// Options: --edition Micro, --integration Simotion, --settings FILE (the column layouts;
		/// OutputHost.settings in the user's application data folder without it).
		/// </summary>
		public static HostWindow Start(string[] args)
		{
			Configuration config = new Configuration();
			string settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OutputHost.settings");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--edition")
				{
					config.Edition = (Editions)Enum.Parse(typeof(Editions), args[i + 1], true);
				}
				else if (args[i] == "--integration")
				{
					config.Integration = (Integrations)Enum.Parse(typeof(Integrations), args[i + 1], true);
				}
				else if (args[i] == "--settings")
				{
					settings = args[i + 1];
				}
			}

			Context context = new Context();
			CommandRouter router = new CommandRouter();
			HostWindow window = new HostWindow(context);
			context.AddService(typeof(IConfiguration), config);
			context.AddService(typeof(IMessageHandler), new MessageHandler());
			context.AddService(typeof(IEventManager), new EventManager());
			context.AddService(typeof(ICommandRouter), router);
			context.AddService(typeof(ICustomizationService), new CustomizationService(settings));
			context.AddService(typeof(IResourceManager), new HostResourceManager(window.EditorArea, window.PaneArea, router));
			UtahApplication.MainProjectContext = UtahApplication.ManagerContext = UtahApplication.SnapinContext = context;

			OutputSnapIn snapIn = new OutputSnapIn();
			router.Add(snapIn);
			snapIn.Attach(context);
			window.SnapIn = snapIn;
			return window;
		}

		private static void ReadMessages(HostWindow window)
		{
			MessageHandler handler = (MessageHandler)window.Context.GetService(typeof(IMessageHandler));
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] parts = line.Split(';');
				OutputMessage msg = new OutputMessage();
				msg.Level = (MessageLevels)Enum.Parse(typeof(MessageLevels), parts[0], true);
				msg.Cat = int.Parse(parts[1]);
				msg.Description = new MultiLanguageString(parts[2]);
				msg.HelpKeywords = parts.Length > 3 ? parts[3] : null;
				msg.Source = parts.Length > 4 && parts[4].Length > 0 ? new HmiObject(parts[4]) : null;
				window.BeginInvoke(new MethodInvoker(delegate { handler.AddMessage(msg); }));
			}
		}
	}
}
