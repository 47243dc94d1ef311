// Stand-in for the host framework's snap-in model, views, messages and help interfaces.
// The real framework is not to be had; this holds only what the snap-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface ISnapIn
	{
	}

	/// <summary>
	/// Base of every snap-in. The host calls Attach, Command and Detach; they run the Do... steps.
	/// </summary>
	public abstract class SnapInBase : ISnapIn
	{
		private IContext context;

		public IContext Context
		{
			get { return context; }
		}

		public IResourceManager ResourceManager
		{
			get { return context.GetService(typeof(IResourceManager)) as IResourceManager; }
		}

		/// <summary>
		/// Sets the context and runs the lifecycle in the host's order.
		/// </summary>
		public bool Attach(IContext context)
		{
			this.context = context;
			DoSetTypeResponsibility();
			DoCreateResources();
			DoHookEvents();
			bool attached = DoAttach();
			DoPostAttach();
			return attached;
		}

		public bool Command(object sender, CommandArgs args)
		{
			return DoCommand(sender, args);
		}

		public void Detach()
		{
			DoDetach();
		}

		protected virtual void DoSetTypeResponsibility() { }
		protected virtual void DoCreateResources() { }
		protected virtual void DoHookEvents() { }
		protected virtual bool DoAttach() { return true; }
		protected virtual void DoPostAttach() { }
		protected virtual void DoDetach() { }
		protected virtual bool DoCommand(object sender, CommandArgs args) { return false; }
	}

	/// <summary>
	/// Objects that snap-ins offer to the whole application, by type.
	/// </summary>
	public static class SnapInHost
	{
		private static Hashtable responsibilities = new Hashtable();

		public static void Add(Type type, object obj)
		{
			responsibilities[type] = obj;
		}

		public static object Get(Type type)
		{
			return responsibilities[type];
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class UtahGlobalAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class UtahSnapInAttribute : Attribute
	{
	}

	public enum ProjectTargets
	{
		ApplicationExplorer
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class StartupAttribute : Attribute
	{
		[Flags]
		public enum StartupOptions
		{
			Init = 1,
			AllInTheme = 2
		}

		public StartupAttribute(ProjectTargets target, StartupOptions options)
		{
		}
	}

	public interface IContext
	{
		object GetService(Type serviceType);
		void AddService(Type serviceType, object service);
	}

	/// <summary>
	/// Services by type.
	/// </summary>
	public class Context : IContext
	{
		private Dictionary<Type, object> services = new Dictionary<Type, object>();

		public object GetService(Type serviceType)
		{
			object service;
			services.TryGetValue(serviceType, out service);
			return service;
		}

		public void AddService(Type serviceType, object service)
		{
			services[serviceType] = service;
		}
	}

	/// <summary>
	/// The application's contexts, set by the host at start.
	/// </summary>
	public static class UtahApplication
	{
		public static IContext MainProjectContext { get; set; }
		public static IContext ManagerContext { get; set; }
		public static IContext SnapinContext { get; set; }
	}

	public interface IView
	{
		bool CanClose();
		bool Close();
		Control Control { get; }
		ISnapIn SnapIn { get; }
		IServiceProvider ServiceProvider { get; }
	}

	public class CommandArgs : EventArgs
	{
		private string commandID;

		public CommandArgs(string commandID)
		{
			this.commandID = commandID;
		}

		public string CommandID
		{
			get { return commandID; }
		}
	}

	/// <summary>
	/// Info and Error are the list's names for Information and Failure. The numbers are the
	/// image indices of the output view's icons.
	/// </summary>
	public enum MessageLevels
	{
		None = 0,
		Information = 1,
		Warning = 2,
		Failure = 3,
		Info = Information,
		Error = Failure
	}

	/// <summary>
	/// A text for the user; the stand-in holds one text for every culture.
	/// </summary>
	public class MultiLanguageString
	{
		private string text;

		public MultiLanguageString(string text)
		{
			this.text = text;
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class OutputMessage
	{
		public long Id { get; set; }
		public int Cat { get; set; }
		public MessageLevels Level { get; set; }
		public MultiLanguageString Description { get; set; }
		public object Source { get; set; }
		public string ErrorID { get; set; }
		public object UserObject { get; set; }
		public Exception MessageException { get; set; }
		public string HelpKeywords { get; set; }
	}

	public enum HelpSupportType
	{
		None,
		Keyword
	}

	public interface IHmiHelpObjectSupport
	{
		string GetHelpString(object sender, Point ptMouse);
		HelpSupportType GetSupportType();
		string HelpFile(object sender);
		string GetActualValue(object sender, string key);
		string GetHelpKey(object sender, Point ptMouse);
		Rectangle GetHelpObjectRectangle(object sender);
	}
}
