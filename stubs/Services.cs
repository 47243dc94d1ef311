// Stand-in for the host framework's services: message handler, configuration, events, command
// routing, customization and help. Each does the host's plain work for the run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	public enum OutputChannels
	{
		OutputView,
		Log
	}

	public interface IMessageOutput
	{
		OutputChannels Medium { get; }
		void AddMessage(OutputMessage msg);
		void Clear();
		void ClearCategory(int cat);
		bool RemoveMessage(long messageId);
		void RegisterCategory(MultiLanguageString categoryText, int categoryID);
		void ShowOutputWindow();
		void ShowMessageHelp(OutputMessage msg);
		Bitmap GetIcon(MessageLevels severity);
	}

	public interface IMessageHandler
	{
		void AddOutputChannel(IMessageOutput channel);
		void RemoveOutputChannel(IMessageOutput channel);
		void Clear();
		Hashtable Messages { get; }
	}

	/// <summary>
	/// Numbers the messages, hands each to the output view channels and then keeps it by its Id.
	/// </summary>
	public class MessageHandler : IMessageHandler
	{
		private List<IMessageOutput> channels = new List<IMessageOutput>();
		private Hashtable messages = new Hashtable();
		private long lastId;

		public void AddMessage(OutputMessage msg)
		{
			msg.Id = ++lastId;
			foreach (IMessageOutput channel in channels.ToArray())
			{
				if (channel.Medium == OutputChannels.OutputView)
				{
					channel.AddMessage(msg);
				}
			}
			messages[msg.Id] = msg;
		}

		public void AddOutputChannel(IMessageOutput channel)
		{
			channels.Add(channel);
		}

		public void RemoveOutputChannel(IMessageOutput channel)
		{
			channels.Remove(channel);
		}

		public void Clear()
		{
			messages.Clear();
			foreach (IMessageOutput channel in channels.ToArray())
			{
				channel.Clear();
			}
		}

		public Hashtable Messages
		{
			get { return messages; }
		}
	}

	public enum Integrations
	{
		None,
		Simotion
	}

	public enum Editions
	{
		Standard,
		Micro
	}

	public interface IConfiguration
	{
		Integrations Integration { get; }
		Editions Edition { get; }
		Hashtable OtherArgs { get; }
		bool SilentMode { get; }
	}

	/// <summary>
	/// The options the host was started with.
	/// </summary>
	public class Configuration : IConfiguration
	{
		private Hashtable otherArgs = new Hashtable();

		public Integrations Integration { get; set; }
		public Editions Edition { get; set; }
		public bool SilentMode { get; set; }

		public Hashtable OtherArgs
		{
			get { return otherArgs; }
		}
	}

	public class HmiObjectEventArgs : EventArgs
	{
	}

	public delegate void HmiObjectEventHandler(object sender, HmiObjectEventArgs args);

	/// <summary>
	/// The delegates of one named event; += and -= take a delegate of any type.
	/// </summary>
	public class EventTargets
	{
		private List<Delegate> targets = new List<Delegate>();

		public static EventTargets operator +(EventTargets eventTargets, Delegate target)
		{
			eventTargets.targets.Add(target);
			return eventTargets;
		}

		public static EventTargets operator -(EventTargets eventTargets, Delegate target)
		{
			eventTargets.targets.Remove(target);
			return eventTargets;
		}

		internal Delegate[] ToArray()
		{
			return targets.ToArray();
		}
	}

	public class HmiEvent
	{
		public EventTargets Targets { get; set; }

		public HmiEvent()
		{
			Targets = new EventTargets();
		}

		/// <summary>
		/// Calls each target with the sender and the arguments.
		/// </summary>
		public void Fire(object sender, EventArgs args)
		{
			foreach (Delegate target in Targets.ToArray())
			{
				target.DynamicInvoke(sender, args);
			}
		}
	}

	public interface IEventManager
	{
		HmiEvent this[string name] { get; }
	}

	public class EventManager : IEventManager
	{
		private Dictionary<string, HmiEvent> events = new Dictionary<string, HmiEvent>();

		public HmiEvent this[string name]
		{
			get
			{
				if (!events.ContainsKey(name))
				{
					events[name] = new HmiEvent();
				}
				return events[name];
			}
		}
	}

	public interface ICommandRouter
	{
		void DispatchCommand(object sender, CommandArgs args);
	}

	/// <summary>
	/// Offers a command to each loaded snap-in until one takes it. An object edit that no snap-in
	/// takes is the host's editor opening the object.
	/// </summary>
	public class CommandRouter : ICommandRouter
	{
		private List<SnapInBase> snapIns = new List<SnapInBase>();

		public void Add(SnapInBase snapIn)
		{
			snapIns.Add(snapIn);
		}

		public void DispatchCommand(object sender, CommandArgs args)
		{
			foreach (SnapInBase snapIn in snapIns.ToArray())
			{
				if (snapIn.Command(sender, args))
				{
					return;
				}
			}
			ObjectEditCommandArgs editArgs = args as ObjectEditCommandArgs;
			if (editArgs != null)
			{
				Console.WriteLine("Edit: " + editArgs.ObjectToEdit);
			}
		}
	}

	public enum CustomizationTypes
	{
		CurrentUser
	}

	public interface ICustomizationService
	{
		object GetSetting(CustomizationTypes type, string key, bool create);
		void SaveSetting(CustomizationTypes type, string key, object setting);
	}

	/// <summary>
	/// Keeps the settings per customization type and key in a file, so they last from one run to the next.
	/// </summary>
	public class CustomizationService : ICustomizationService
	{
		private Hashtable settings = new Hashtable();
		private string path;

		public CustomizationService(string path)
		{
			this.path = path;
			if (File.Exists(path))
			{
				using (FileStream stream = File.OpenRead(path))
				{
					settings = (Hashtable)new BinaryFormatter().Deserialize(stream);
				}
			}
		}

		public object GetSetting(CustomizationTypes type, string key, bool create)
		{
			return settings[type + "/" + key];
		}

		public void SaveSetting(CustomizationTypes type, string key, object setting)
		{
			settings[type + "/" + key] = setting;
			using (FileStream stream = File.Create(path))
			{
				new BinaryFormatter().Serialize(stream, settings);
			}
		}
	}

	public interface IHmiHelpManager
	{
		void ShowCompleteHelp(object obj);
	}

	/// <summary>
	/// The host's help: keeps the registered help objects and shows a keyword's help by writing it
	/// to standard output.
	/// </summary>
	public class HelpManager : IHmiHelpManager
	{
		private List<IHmiHelpObjectSupport> helpObjects = new List<IHmiHelpObjectSupport>();

		public void RegisterHelpInterface(IHmiHelpObjectSupport helpObject)
		{
			helpObjects.Add(helpObject);
		}

		public void ShowCompleteHelp(object obj)
		{
			IHmiHelpObjectSupport helpObject = obj as IHmiHelpObjectSupport;
			if (helpObject != null && helpObject.GetSupportType() == HelpSupportType.Keyword)
			{
				Console.WriteLine("Help: " + helpObject.GetHelpKey(obj, Control.MousePosition));
			}
		}
	}

	public class HelpIDResolver
	{
		private static HelpIDResolver instance = new HelpIDResolver();
		private HelpManager manager = new HelpManager();

		public static HelpIDResolver GetInstance()
		{
			return instance;
		}

		public IHmiHelpManager Manager
		{
			get { return manager; }
		}

		public HelpManager IHelp
		{
			get { return manager; }
		}
	}
}
