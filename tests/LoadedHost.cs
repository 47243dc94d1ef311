using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Siemens.Welrator.Hmi.Utah.Host;

/// <summary>
/// OutputSnapIn loaded as the example loads it, with its host window shown.
/// </summary>
sealed class LoadedHost : IDisposable
{
	public readonly HostWindow Window;
	public readonly OutputSnapIn SnapIn;
	public readonly string SettingsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".settings");

	/// <summary>
	/// Starts with a fresh settings file; a --settings in args comes later and wins.
	/// </summary>
	public LoadedHost(params string[] args)
	{
		Window = OutputHost.Program.Start(new[] { "--settings", SettingsFile }.Concat(args).ToArray());
		SnapIn = (OutputSnapIn)Window.SnapIn;
		Window.Show();
		Application.DoEvents();
	}

	public MessageHandler Handler { get { return (MessageHandler)Window.Context.GetService(typeof(IMessageHandler)); } }
	public EventManager Events { get { return (EventManager)Window.Context.GetService(typeof(IEventManager)); } }
	public Configuration Config { get { return (Configuration)Window.Context.GetService(typeof(IConfiguration)); } }
	public HostResourceManager Resources { get { return (HostResourceManager)Window.Context.GetService(typeof(IResourceManager)); } }
	public DockableFrame Pane { get { return (DockableFrame)Resources.GetResource("OutputFrame", TypeResolver.Project); } }
	public OutputListView List { get { return Find<OutputListView>(Window); } }

	/// <summary>
	/// Adds the messages and pumps the message loop until the list shows them all.
	/// </summary>
	public OutputListView Show(params OutputMessage[] messages)
	{
		int before = List == null ? 0 : List.Items.Count;
		foreach (OutputMessage msg in messages)
		{
			Handler.AddMessage(msg);
		}
		Pump(() => List != null && List.Items.Count == before + messages.Length);
		return List;
	}

	public static OutputMessage Msg(MessageLevels level, int cat, string text, string keywords = null, object source = null)
	{
		return new OutputMessage { Level = level, Cat = cat, Description = new MultiLanguageString(text), HelpKeywords = keywords, Source = source, ErrorID = "E" + cat };
	}

	/// <summary>
	/// Sends the command of a context menu item, as a click on it does.
	/// </summary>
	public void Run(string item)
	{
		((MenuItemResource)Resources.GetResource(item, typeof(OutputSnapIn))).Item.PerformClick();
		Application.DoEvents();
	}

	public static bool Pump(Func<bool> done, int milliseconds = 5000)
	{
		DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
		while (!done() && DateTime.Now < end)
		{
			Application.DoEvents();
			Thread.Sleep(10);
		}
		return done();
	}

	public static T Find<T>(Control root) where T : Control
	{
		foreach (Control child in root.Controls)
		{
			T found = child as T ?? Find<T>(child);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public void Dispose()
	{
		Window.Close();
		Window.Dispose();
		File.Delete(SettingsFile);
	}
}
