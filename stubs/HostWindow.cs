// Stand-in for the host framework's main window: an editor area (tabs), a pane area at the bottom
// and the host's menu, whose items dispatch commands and fire events at the loaded snap-in.
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Host
{
	public class HostWindow : Form
	{
		public readonly IContext Context;
		public readonly TabControl EditorArea = new TabControl();
		public readonly Panel PaneArea = new Panel();
		private CultureInfo[] cultures = { new CultureInfo("en-US"), new CultureInfo("de-DE") };

		public HostWindow(IContext context)
		{
			Context = context;
			Text = "Output host";
			Size = new Size(800, 600);
			EditorArea.Dock = DockStyle.Fill;
			PaneArea.Dock = DockStyle.Bottom;
			PaneArea.Height = 200;

			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem view = new ToolStripMenuItem("View");
			view.DropDownItems.Add("Output", null, delegate { Dispatch(new CommandArgs("OutputView.Show")); });
			view.DropDownItems.Add("Output tab", null, delegate { Dispatch(new CommandArgs("OutputView.SelectTab")); });
			view.DropDownItems.Add("Output view folder", null, delegate
			{
				Dispatch(new ObjectEditCommandArgs("Project.ObjectEdit", new HmiFolder("ProjectOutputViewFolder", FolderTypes.HmiSimple), null));
			});
			ToolStripMenuItem options = new ToolStripMenuItem("Options");
			options.DropDownItems.Add("Language", null, delegate
			{
				Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture.Name == cultures[0].Name ? cultures[1] : cultures[0];
				Fire("CultureChanged", new HmiObjectEventArgs());
			});
			ToolStripMenuItem project = new ToolStripMenuItem("Project");
			project.DropDownItems.Add("Close", null, delegate { Fire("ProjectClosed", new HmiObjectEventArgs()); });
			menu.Items.AddRange(new ToolStripItem[] { view, options, project });

			Controls.Add(EditorArea);
			Controls.Add(PaneArea);
			Controls.Add(menu);
			MainMenuStrip = menu;
		}

		/// <summary>
		/// The snap-in that the host detaches when its window closes.
		/// </summary>
		public SnapInBase SnapIn { get; set; }

		private void Dispatch(CommandArgs args)
		{
			((ICommandRouter)Context.GetService(typeof(ICommandRouter))).DispatchCommand(this, args);
		}

		private void Fire(string name, System.EventArgs args)
		{
			((IEventManager)Context.GetService(typeof(IEventManager)))[name].Fire(this, args);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			Fire("ApplicationExit", new CancelEventArgs());
			if (SnapIn != null)
			{
				SnapIn.Detach();
				SnapIn = null;
			}
		}
	}
}
