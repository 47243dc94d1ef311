// Stand-in for the host framework's resource manager: it reads a snap-in's resource definitions
// (context menus and their items) and creates the frames of the host window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Framework.Resources
{
	public enum ResourceType
	{
		Local,
		Global
	}

	public enum CustomVisibleStates
	{
		Default,
		NotVisible
	}

	public static class TypeResolver
	{
		/// <summary>
		/// The owner type of the project's resources.
		/// </summary>
		public static readonly Type Project = typeof(TypeResolver);
	}

	public interface IResourceManager
	{
		void CreateResource(IContext context, ISnapIn snapIn);
		object GetResource(string name, Type owner);
		object CreateResource(string name, ResourceType type, string file, Type owner);
	}

	public interface IContextMenuResource
	{
		void Show(Control control, Point screenPoint);
	}

	public interface IMenuItemResource
	{
		bool Enabled { set; }
	}

	public interface IFrame
	{
		string Text { set; }
		bool Visible { get; }
		IView AssociatedView { get; }
		void Release();
		event EventHandler VisibleChanged;
		event EventHandler DockChanged;
	}

	public interface IDockableFrame : IFrame
	{
		new bool Visible { get; set; }
		CustomVisibleStates CustomVisibleState { get; }
		bool AutoHide { get; }
		void SetVisible(bool visible, bool activate);
		Color AutoHideBackColor { set; }
		void SetView(IView view);
	}

	public interface IEditFrame : IFrame
	{
		new bool Visible { get; set; }
		void SelectTab();
		void SetView(IView view);
	}

	public class ContextMenuResource : IContextMenuResource
	{
		public readonly ContextMenuStrip Menu = new ContextMenuStrip();

		public void Show(Control control, Point screenPoint)
		{
			Menu.Show(screenPoint);
		}
	}

	/// <summary>
	/// A menu item; a click dispatches its command id through the command router.
	/// </summary>
	public class MenuItemResource : IMenuItemResource
	{
		public readonly ToolStripMenuItem Item;

		public MenuItemResource(string text, string commandId, ICommandRouter router)
		{
			Item = new ToolStripMenuItem(text);
			Item.Click += delegate { router.DispatchCommand(Item, new CommandArgs(commandId)); };
		}

		public bool Enabled
		{
			get { return Item.Enabled; }
			set { Item.Enabled = value; }
		}
	}

	/// <summary>
	/// A frame holds one view in a container of the host window.
	/// </summary>
	public abstract class Frame : IFrame
	{
		private bool visible;
		private IView view;
		private HostResourceManager owner;
		protected readonly Control Container;

		protected Frame(HostResourceManager owner, Control container)
		{
			this.owner = owner;
			Container = container;
		}

		public event EventHandler VisibleChanged;
		public event EventHandler DockChanged;

		public abstract string Text { get; set; }

		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					Container.Visible = value;
					if (VisibleChanged != null)
					{
						VisibleChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		public IView AssociatedView
		{
			get { return view; }
		}

		public void SetView(IView view)
		{
			this.view = view;
			view.Control.Dock = DockStyle.Fill;
			Container.Controls.Add(view.Control);
			view.Control.BringToFront();
		}

		/// <summary>
		/// Forgets the frame, takes it out of the window and closes its view.
		/// </summary>
		public void Release()
		{
			owner.Forget(this);
			Container.Parent.Controls.Remove(Container);
			if (view != null)
			{
				view.Close();
			}
			Container.Dispose();
		}
	}

	/// <summary>
	/// A pane at the bottom of the host window, with a caption.
	/// </summary>
	public class DockableFrame : Frame, IDockableFrame
	{
		private Label caption = new Label();

		public DockableFrame(HostResourceManager owner, Control paneArea)
			: base(owner, new Panel())
		{
			caption.Dock = DockStyle.Top;
			Container.Controls.Add(caption);
			Container.Dock = DockStyle.Fill;
			Container.Visible = false;
			paneArea.Controls.Add(Container);
		}

		public override string Text
		{
			get { return caption.Text; }
			set { caption.Text = value; }
		}

		public CustomVisibleStates CustomVisibleState { get; set; }

		public bool AutoHide { get; set; }

		public Color AutoHideBackColor
		{
			get { return Container.BackColor; }
			set { Container.BackColor = value; }
		}

		public void SetVisible(bool visible, bool activate)
		{
			Visible = visible;
			if (visible && activate)
			{
				Container.Focus();
			}
		}
	}

	/// <summary>
	/// A tab in the editor area of the host window.
	/// </summary>
	public class EditFrame : Frame, IEditFrame
	{
		public EditFrame(HostResourceManager owner, TabControl editorArea)
			: base(owner, new TabPage())
		{
			editorArea.TabPages.Add((TabPage)Container);
		}

		public override string Text
		{
			get { return Container.Text; }
			set { Container.Text = value; }
		}

		public void SelectTab()
		{
			((TabControl)Container.Parent).SelectedTab = (TabPage)Container;
		}
	}

	/// <summary>
	/// Local resources are kept per owner type, global ones by name.
	/// </summary>
	public class HostResourceManager : IResourceManager
	{
		private Dictionary<string, object> resources = new Dictionary<string, object>();
		private TabControl editorArea;
		private Control paneArea;
		private ICommandRouter router;

		public HostResourceManager(TabControl editorArea, Control paneArea, ICommandRouter router)
		{
			this.editorArea = editorArea;
			this.paneArea = paneArea;
			this.router = router;
		}

		/// <summary>
		/// Reads the resource definitions (.xml) embedded in the snap-in's assembly and creates
		/// their context menus and menu items.
		/// </summary>
		public void CreateResource(IContext context, ISnapIn snapIn)
		{
			Assembly assembly = snapIn.GetType().Assembly;
			foreach (string resourceName in assembly.GetManifestResourceNames())
			{
				if (!resourceName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				XmlDocument doc = new XmlDocument();
				using (Stream stream = assembly.GetManifestResourceStream(resourceName))
				{
					doc.Load(stream);
				}
				foreach (XmlElement menuElement in doc.GetElementsByTagName("ContextMenu"))
				{
					ContextMenuResource menu = new ContextMenuResource();
					resources[Key(menuElement.GetAttribute("Name"), snapIn.GetType())] = menu;
					foreach (XmlElement itemElement in menuElement.GetElementsByTagName("MenuItem"))
					{
						MenuItemResource item = new MenuItemResource(itemElement.GetAttribute("Text"), itemElement.GetAttribute("Command"), router);
						menu.Menu.Items.Add(item.Item);
						resources[Key(itemElement.GetAttribute("Name"), snapIn.GetType())] = item;
					}
				}
			}
		}

		public object GetResource(string name, Type owner)
		{
			object resource;
			if (resources.TryGetValue(Key(name, owner), out resource) || resources.TryGetValue(name, out resource))
			{
				return resource;
			}
			return null;
		}

		/// <summary>
		/// A global resource is a pane of the host window, a local one a tab of its editor area.
		/// </summary>
		public object CreateResource(string name, ResourceType type, string file, Type owner)
		{
			if (type == ResourceType.Global)
			{
				return resources[name] = new DockableFrame(this, paneArea);
			}
			return resources[Key(name, owner)] = new EditFrame(this, editorArea);
		}

		internal void Forget(Frame frame)
		{
			foreach (KeyValuePair<string, object> resource in new List<KeyValuePair<string, object>>(resources))
			{
				if (resource.Value == frame)
				{
					resources.Remove(resource.Key);
				}
			}
		}

		private static string Key(string name, Type owner)
		{
			return owner.FullName + "/" + name;
		}
	}
}
