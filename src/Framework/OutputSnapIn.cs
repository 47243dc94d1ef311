/*
 * Shows the messages of the message handler in an output list control. The control sits in a
 * dockable frame or, in the Micro edition, in a tabbed editor frame. Producers call AddMessage on
 * any thread, and it appends to a shared queue under a lock. A thread-pool timer checks the queue
 * every 500 ms and posts ProcessMessageQueue to the control's thread. That method takes the whole
 * queue under the same lock and hands it to the control as one batch. A culture change is
 * debounced by a second timer and rebuilds the view from the handler's message table, and
 * context-menu commands act on the message selected in CurrentView.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Utils;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
	[UtahGlobal]
	[UtahSnapIn]
	[Startup(ProjectTargets.ApplicationExplorer, StartupAttribute.StartupOptions.AllInTheme | StartupAttribute.StartupOptions.Init)]
	public class OutputSnapIn : SnapInBase, IMessageOutput
	{
		#region constants

		/// <summary>
		/// ObjectEditCmdId is both handled in DoCommand and dispatched by ActivateObject through
		/// the command router; the other IDs are the commands DoCommand answers.
		/// </summary>
		internal const string ObjectEditCmdId = "Project.ObjectEdit";
		internal const string ShowOutputViewId = "OutputView.Show";
		internal const string SelectTabOutputViewId = "OutputView.SelectTab";
		internal const string ShowHelpCmdId = "OutputView.ShowHelp";
		internal const string JumpToCmdId = "OutputView.JumpTo";
		internal const string CopyToClipboardCmdId = "OutputView.CopyToClipboard";
		internal const string CopyAllToClipboardCmdId = "OutputView.CopyAllToClipboard";
		internal const string ClearAllCmdId = "OutputView.ClearAll";

		#endregion

		// DelayProcessing after this time the first bulk update is applied to the output view
		private const int BulkDelayProcessing = 500;

		/// <summary>
		/// This object is the lock for its queue list and its posted flag. It is created with the
		/// instance and never reassigned, so every lock in this class uses the same monitor.
		/// </summary>
		private OutputMessageSynchronizeQueue messageSynchronizeQueue = new OutputMessageSynchronizeQueue();

		/// <summary>
		/// Created once in DoPostAttach and disposed in DoDetach; its callback runs on a
		/// thread-pool thread, not on the UI thread.
		/// </summary>
		private System.Threading.Timer bulkUpdateTimer;

		private IFrame outputFrame;
		private string frameName;

		private OutputControl outputWindow;
		private IMessageHandler msgHandler;
		/// <summary>
		/// Last message of the most recent batch shown, re-shown by VisibleChanged when the frame
		/// becomes visible; Clear resets it to null.
		/// </summary>
		private OutputMessage lastMessage;

		private ImageList imageList;

		// Context menus
		internal static IContextMenuResource cmOutputView;
		/// <summary>
		/// These menu fields are static, so each DoCreateResources call overwrites them for every
		/// instance.
		/// </summary>
		internal static IMenuItemResource cmJumpTo;
		internal static IMenuItemResource cmShowHelp;
		internal static IMenuItemResource cmCopy;
		internal static IMenuItemResource cmCopyAll;
		internal static IMenuItemResource cmClearAll;

		// Timer to handle culture changes
		private UtahTimer cultureTimer;

		/// <summary>
		/// Set from the configuration in DoCreateResources; it decides between the tabbed editor
		/// frame and the dockable frame throughout the class.
		/// </summary>
		private bool bIsMicroEdition = false;

		// Micro only: the UI thread, where AddMessage has the output tab created or selected.
		private SynchronizationContext uiContext;

		/// <summary>
		/// Assigned from outside through the CurrentView setter; the commands, help and copy-all
		/// read it and do nothing useful while it is null.
		/// </summary>
		private OutputListView currentView;

		/// <summary>
		/// OutOfMemoryException and StackOverflowException are rethrown to the caller; every other
		/// exception is written to the Log channel and swallowed.
		/// </summary>
		internal static void CheckRethrowGlobalExceptions(object sender, System.Exception ex)
		{
			if (ex is OutOfMemoryException || ex is StackOverflowException)
			{
				throw ex;
			}

			ErrorService.AddMessage(sender, OutputChannels.Log, ex);
		}

		#region constructors

		public OutputSnapIn()
		{
		}
		#endregion

		#region overrides

		/// <summary>
		/// Registers this instance with the SnapInHost as the IMessageOutput implementation.
		/// </summary>
		protected override void DoSetTypeResponsibility()
		{
			base.DoSetTypeResponsibility();

			// Register at the SnapInHost
			SnapInHost.Add(typeof(IMessageOutput), this);
		}

		/// <summary>
		/// For the Simotion integration this returns before anything is built, so imageList, the
		/// menu resources, uiContext and the frame all stay null.
		/// </summary>
		protected override void DoCreateResources()
		{
			IConfiguration config = Context.GetService(typeof(IConfiguration)) as IConfiguration;
			if (config != null)
			{
				if (config.Integration == Integrations.Simotion)
				{
					return;
				}

				if (config.Edition == Editions.Micro)
				{
					this.bIsMicroEdition = true;
				}
			}

			// Load the imagelist
			ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(OutputSnapIn));
			imageList = new ImageList();
			imageList.ColorDepth = ColorDepth.Depth8Bit;
			imageList.ImageSize = new Size(16, 16);
			// GetIcon indexes these images by the numeric severity, so their order in the stream
			// must match the MessageLevels values.
			imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resourceManager.GetObject("imageList.ImageStream")));
			imageList.TransparentColor = System.Drawing.Color.Transparent;

			// required resources
			ResourceManager.CreateResource(Context, this);

			cmOutputView = ResourceManager.GetResource("OutputViewContextMenu", this.GetType()) as IContextMenuResource;
			cmJumpTo = ResourceManager.GetResource("JumpTo", this.GetType()) as IMenuItemResource;
			cmShowHelp = ResourceManager.GetResource("ShowHelp", this.GetType()) as IMenuItemResource;
			cmCopy = ResourceManager.GetResource("CopyToClipboard", this.GetType()) as IMenuItemResource;
			cmCopyAll = ResourceManager.GetResource("CopyAllToClipboard", this.GetType()) as IMenuItemResource;
			cmClearAll = ResourceManager.GetResource("ClearAll", this.GetType()) as IMenuItemResource;

			if (!this.bIsMicroEdition)
			{
				// Load the resources (Frame)
				CreateOutputFrame(false);
			}
			else
			{
				// A WindowsFormsSynchronizationContext posts to the thread that constructs it, so
				// Micro relies on this running on the UI thread; the frame itself is only created
				// later, from AddMessage.
				this.uiContext = new WindowsFormsSynchronizationContext();
			}
		}

		#region event handling

		protected override void DoHookEvents()
		{
		}

		#endregion

		protected override bool DoAttach()
		{
			base.DoAttach();

			// Makes this instance available to other components as the IMessageOutput service.
			Context.AddService(typeof(IMessageOutput), this);

			return true;
		}


		protected override void DoPostAttach()
		{
			// register for messages
			msgHandler = (IMessageHandler)Context.GetService(typeof(IMessageHandler));
			// Once added as an output channel, the handler delivers messages to AddMessage and
			// Clear; DoDetach removes it again.
			if (msgHandler != null)
			{
				msgHandler.AddOutputChannel(this);
			}

			IEventManager eventSvc = Context.GetService(typeof(IEventManager)) as IEventManager;
			if (eventSvc != null)
			{
				// get notified by Culture changes
				eventSvc["CultureChanged"].Targets += new HmiObjectEventHandler(this.OnCultureChanged);

				// get notified when the hmi project is closing
				eventSvc["ProjectClosed"].Targets += new HmiObjectEventHandler(this.OnProjectClosed);

				// get notified when the application is shutting down
				eventSvc["ApplicationExit"].Targets += new System.ComponentModel.CancelEventHandler(OnAppExit);
			}

			// The control exists here only if CreateOutputFrame already ran, which happens in
			// DoCreateResources outside the Micro edition.
			if (outputWindow != null)
			{
				outputWindow.Initialize();
			}

			// The guard keeps a repeated attach from starting a second timer; the first tick comes
			// after 500 ms and ticks repeat every 500 ms.
			if (null == this.bulkUpdateTimer)
			{
				TimerCallback cb = new TimerCallback(ProcessMessagesTimer_Event);
				this.bulkUpdateTimer = new System.Threading.Timer(cb, null, OutputSnapIn.BulkDelayProcessing, OutputSnapIn.BulkDelayProcessing);
			}
		}

		/// <summary>
		/// The timer is disposed first so no new ticks are queued, then the handler, event and
		/// frame subscriptions made elsewhere are undone.
		/// </summary>
		protected override void DoDetach()
		{
			if (null != this.bulkUpdateTimer)
			{
				this.bulkUpdateTimer.Dispose();
				this.bulkUpdateTimer = null;
			}

			// remove from msg handler
			if (msgHandler != null)
			{
				msgHandler.RemoveOutputChannel(this);
				msgHandler = null;
			}

			IEventManager eventSvc = Context.GetService(typeof(IEventManager)) as IEventManager;
			if (eventSvc != null)
			{
				// no longer interested in Culture changes
				eventSvc["CultureChanged"].Targets -= new HmiObjectEventHandler(this.OnCultureChanged);

				// no longer interested in wether the hmi project is closing
				eventSvc["ProjectClosed"].Targets -= new HmiObjectEventHandler(this.OnProjectClosed);

				// no longer interested when the application is shutting down
				eventSvc["ApplicationExit"].Targets -= new System.ComponentModel.CancelEventHandler(OnAppExit);
			}

			if (this.outputFrame != null)
			{
				this.outputFrame.VisibleChanged -= new EventHandler(VisibleChanged);
				this.outputFrame.DockChanged -= new EventHandler(VisibleChanged);
			}
		}
		#endregion

		#region command handling

		/// <summary>
		/// Returns true when the command was handled; unknown IDs, and ObjectEdit for any object
		/// other than the output view folder, return false.
		/// </summary>
		protected override bool DoCommand(object sender, CommandArgs args)
		{
			bool proceed = false;

			switch (args.CommandID)
			{
				case ShowHelpCmdId:
					OutputListView helpView = this.CurrentView;
					if (helpView != null)
					{
						OutputMessage helpMessage = helpView.GetSelectedMessage();
						if (helpMessage != null)
						{
							ShowMessageHelp(helpMessage);
						}
					}
					proceed = true;
					break;

				case JumpToCmdId:
					OutputListView jumpToView = this.CurrentView;
					if (jumpToView != null)
					{
						OutputMessage jumpToMessage = jumpToView.GetSelectedMessage();
						if (jumpToMessage != null)
						{
							ActivateObject(jumpToMessage.Source, jumpToMessage.ErrorID, jumpToMessage.UserObject);
						}
					}
					proceed = true;
					break;

				case CopyToClipboardCmdId:
					OutputListView copyView = this.CurrentView;
					if (copyView != null)
					{
						OutputMessage copyMessage = copyView.GetSelectedMessage();
						if (copyMessage != null)
						{
							CopyToClipboard(copyMessage);
						}
					}
					proceed = true;
					break;

				case CopyAllToClipboardCmdId:
					OutputListView copyAllView = this.CurrentView;
					if (copyAllView != null)
					{
						CopyAllToClipboard();
					}
					proceed = true;
					break;

				// Clears the handler's message store rather than only the view.
				case ClearAllCmdId:
					// Delete all messages
					msgHandler.Clear();
					proceed = true;
					break;

				case OutputSnapIn.ShowOutputViewId:
					OpenOutputWindow();
					proceed = true;
					break;

				case OutputSnapIn.ObjectEditCmdId:

					// determine wether we are connected with the outputview folder
					if (((ObjectEditCommandArgs)args).ObjectToEdit is IHmiFolder)
					{
						IHmiFolder folder = ((ObjectEditCommandArgs)args).ObjectToEdit as IHmiFolder;

						// Only the simple folder named "ProjectOutputViewFolder" opens the output
						// view; ObjectEdit for any other folder is left unhandled.
						if ((folder.FolderType == FolderTypes.HmiSimple) && (folder.FolderIdenifier.FolderName == "ProjectOutputViewFolder"))
						{
							CreateOutputFrame(true);
							proceed = true;
						}
					}

					break;

				case OutputSnapIn.SelectTabOutputViewId:
					// Always passes true, so this builds or selects the tabbed editor frame
					// whatever the edition.
					CreateOutputFrame(true);
					proceed = true;
					break;

				default:
					break;
			}

			return proceed;
		}

		/// <summary>
		/// Debounces culture changes: every call restarts a 500 ms countdown, so a burst of three
		/// changes 100 ms apart leads to one ChangeCulture, 500 ms after the last.
		/// </summary>
		protected virtual void OnCultureChanged(object sender, HmiObjectEventArgs args)
		{
			if (null == this.cultureTimer)
			{
				this.cultureTimer = new UtahTimer();
				this.cultureTimer.Tick += new EventHandler(this.ChangeCulture);
			}

			// Start a timer, execute the change, when timer is expired
			this.cultureTimer.Interval = OutputSnapIn.BulkDelayProcessing;
			this.cultureTimer.Stop();
			this.cultureTimer.Start();
		}

		private void OnProjectClosed(object source, HmiObjectEventArgs e)
		{
			// Micro only, and only if the view agrees to close. outputFrame is cleared before
			// Release so the next CreateOutputFrame builds a fresh frame.
			if (this.bIsMicroEdition && this.outputFrame != null && this.outputFrame.AssociatedView != null && this.outputFrame.AssociatedView.CanClose())
			{
				IFrame frame = outputFrame;
				this.outputFrame = null;
				frame.Release();
			}
		}

		private void OnAppExit(object source, System.ComponentModel.CancelEventArgs args)
		{
			if (outputWindow != null)
			{
				outputWindow.ShutDown();
			}
		}

		/// <summary>
		/// The timer is disposed and nulled so the next culture change creates a new one. Clearing
		/// frameName makes FrameName reload the caption in the new culture.
		/// </summary>
		private void ChangeCulture(object sender, System.EventArgs e)
		{
			this.cultureTimer.Stop();
			this.cultureTimer.Tick -= new EventHandler(this.ChangeCulture);
			this.cultureTimer.Dispose();
			this.cultureTimer = null;

			this.frameName = null;
			if (outputWindow != null)
			{
				outputWindow.CultureChanged();
				ReloadMessages();
			}
		}

		/// <summary>
		/// Empties the view and the pending queue, then re-queues every handler message in key
		/// order. For keys 3, 1 and 2, SortedList yields 1, 2, 3; the keys must be mutually
		/// comparable, or the SortedList constructor throws.
		/// </summary>
		private void ReloadMessages()
		{
			Clear();

			if (msgHandler != null)
			{
				Hashtable msgTbl = msgHandler.Messages;
				SortedList sortedList = new SortedList(msgTbl);
				System.Collections.IDictionaryEnumerator myEnumerator = sortedList.GetEnumerator();
				while (myEnumerator.MoveNext())
				{
					OutputMessage m = myEnumerator.Value as OutputMessage;
					if (m != null)
					{
						// Re-added messages go through the queue and appear on the next timer
						// tick, not immediately.
						AddMessage(m);
					}
				}
			}
		}
		#endregion

		#region IMessageOutput implementation

		public OutputChannels Medium
		{
			get
			{
				return OutputChannels.OutputView;
			}
		}

		/// <summary>
		/// Called by the message handler on any thread; the work is kept short under the lock, and
		/// the control is only touched later by ProcessMessageQueue.
		/// </summary>
		public void AddMessage(OutputMessage msg)
		{
			lock (this.messageSynchronizeQueue)
			{
				try
				{
					// The list is created lazily because ProcessMessageQueue sets it to null each
					// time it takes a batch.
					if (messageSynchronizeQueue.messageQueue == null)
					{
						messageSynchronizeQueue.messageQueue = new ArrayList();
					}

					// In Micro the output view is a tab, and it is created or selected on the UI
					// thread when a message arrives.
					if (bIsMicroEdition)
					{
						// Post returns without waiting, so each message queues one
						// CreateOutputFrame call on the UI thread.
						this.uiContext.Post(delegate { CreateOutputFrame(true); }, null);
					}

					messageSynchronizeQueue.messageQueue.Add (msg);
				}
				catch (System.Exception exc)
				{
					OutputSnapIn.CheckRethrowGlobalExceptions(this, exc);
				}
			}
		}

		/// <summary>
		/// The posted flag keeps at most one ProcessMessageQueue pending at a time. The flag is set
		/// only when the control's handle exists and the queue has messages, because BeginInvoke
		/// needs a handle; until then messages wait in the queue.
		/// </summary>
		private void ProcessMessagesTimer_Event(object infoObject)
		{
			bool enterInvoke = false;

			try
			{
				if (null != this.messageSynchronizeQueue)
				{
					lock (this.messageSynchronizeQueue)
					{
						enterInvoke = false == this.messageSynchronizeQueue.bProcessMessageQueueFired;
						if (enterInvoke)
						{
							if ((null != this.outputWindow) && (this.outputWindow.IsHandleCreated) &&
								(null != this.messageSynchronizeQueue.messageQueue) && (0 < this.messageSynchronizeQueue.messageQueue.Count))
							{
								this.messageSynchronizeQueue.bProcessMessageQueueFired = true;
							}
							else
							{
								enterInvoke = false;
							}
						}
					}
				}

			}
			catch (System.Exception exc)
			{
				OutputSnapIn.CheckRethrowGlobalExceptions(this, exc);

				enterInvoke = false;
			}

			if (enterInvoke)
			{
				try
				{
					if (null != this.outputWindow)
					{
						// BeginInvoke returns at once, and ProcessMessageQueue then runs on the
						// control's thread.
						outputWindow.BeginInvoke(new MethodInvoker(this.ProcessMessageQueue));
					}
				}
				catch (System.Exception exc)
				{
					// Nothing was posted, so the next tick may try again.
					lock (this.messageSynchronizeQueue)
					{
						this.messageSynchronizeQueue.bProcessMessageQueueFired = false;
					}
					OutputSnapIn.CheckRethrowGlobalExceptions(this, exc);
				}
			}
		}

		/// <summary>
		/// Runs on the control's thread. The swap hands the whole list to this call and leaves null
		/// for AddMessage to replace. Clearing the flag lets the next tick post again even while
		/// this batch is still being added.
		/// </summary>
		private void ProcessMessageQueue()
		{
			// Swap Message Queues in a synchronized manner
			ArrayList messageQueue = null;
			lock (this.messageSynchronizeQueue)
			{
				try
				{
					messageQueue = this.messageSynchronizeQueue.messageQueue;
					this.messageSynchronizeQueue.messageQueue = null;
					this.messageSynchronizeQueue.bProcessMessageQueueFired = false;
				}
				catch (System.Exception exc)
				{
					OutputSnapIn.CheckRethrowGlobalExceptions(this, exc);
				}
			}

			try
			{
				if (null != this.outputWindow && (false == this.outputWindow.IsDisposed) &&
					null != messageQueue && 0 < messageQueue.Count)
				{
					if (!this.bIsMicroEdition)
					{
						// Outside Micro each batch opens the dockable frame; Micro relies on the
						// CreateOutputFrame calls posted by AddMessage instead.
						OpenOutputWindow();
					}

					this.outputWindow.AddMessages(messageQueue);

					// Save last message for update on visibility change
					this.lastMessage = messageQueue[messageQueue.Count - 1] as OutputMessage;
				}
			}
			catch (System.Exception exc)
			{
				OutputSnapIn.CheckRethrowGlobalExceptions(this, exc);
			}
		}

		/// <summary>
		/// Resets the control, any queued but unshown messages and lastMessage, then restores the
		/// plain caption.
		/// </summary>
		public void Clear()
		{
			if (outputWindow != null)
			{
				outputWindow.Clear();
			}

			//clear it also on the message level just in case.
			lock (this.messageSynchronizeQueue)
			{
				if (null != this.messageSynchronizeQueue.messageQueue)
				{
					this.messageSynchronizeQueue.messageQueue.Clear();
				}
			}

			// clear the last message
			lastMessage = null;

			// update the caption
			if (this.outputFrame != null)
			{
				this.outputFrame.Text = this.FrameName;
			}
		}

		/// <summary>
		/// The category is ignored; every message is cleared.
		/// </summary>
		public void ClearCategory(int cat)
		{
			Clear();
		}

		/// <summary>
		/// Always returns false and removes nothing.
		/// </summary>
		public bool RemoveMessage(long messageId)
		{
			bool ret = false;

			// this is not supported by the UtahListView

			return ret;
		}

		public void RegisterCategory(MultiLanguageString categoryText, int categoryID)
		{
			if (outputWindow != null)
			{
				outputWindow.RegisterCategory(categoryText, categoryID);
			}
		}

		public void ShowOutputWindow()
		{
			OpenOutputWindow();
		}

		/// <summary>
		/// Does nothing when the message has no help keywords; otherwise the help manager receives
		/// CurrentView, not the message itself.
		/// </summary>
		public void ShowMessageHelp(OutputMessage msg)
		{
			if (msg.HelpKeywords != null && msg.HelpKeywords.Length > 0)
			{
				HelpIDResolver resolver = HelpIDResolver.GetInstance();
				IHmiHelpManager helpManager = resolver.Manager;
				if (helpManager != null)
				{
					helpManager.ShowCompleteHelp(this.CurrentView);
				}
			}
		}

		/// <summary>
		/// Hooked to both VisibleChanged and DockChanged; when the frame is visible it resets the
		/// caption and has the control show lastMessage.
		/// </summary>
		private void VisibleChanged(object sender, EventArgs e)
		{
			if (outputFrame != null && outputFrame.Visible)
			{
				outputFrame.Text = this.FrameName;

				if (outputWindow != null)
				{
					outputWindow.ShowMessage(lastMessage);
				}
			}
		}

		/// <summary>
		/// The severity's numeric value is used as the image index, so a value outside the list's
		/// range makes the indexer throw.
		/// </summary>
		public Bitmap GetIcon(MessageLevels severity)
		{
			return (Bitmap)imageList.Images[(int)severity];
		}

		internal ImageList GetImageList()
		{
			return imageList;
		}

		/// <summary>
		/// A null source does nothing. IErrorActivation is tested first, so a source that is also
		/// an IHmiObject is handled only by MessageActivate. The other two cases dispatch an
		/// ObjectEdit command through the router.
		/// </summary>
		internal void ActivateObject(object obj, string errorID, object userObject)
		{
			if (obj == null)
			{
				return;
			}

			if (obj is IErrorActivation)
			{
				// see if validate is interested in the activation
				IErrorActivation validate = obj as IErrorActivation;
				validate.MessageActivate(errorID, userObject);
			}
			else if (obj is HmiObjectHandle)
			{
				// we have an HMI object handle, determine the real reference and activate that
				HmiObjectHandle handle = (HmiObjectHandle)obj;

				// activate –> open in the detail view
				IHmiObject hmiObject = null;
				// A handle is resolved against the main project context; without one, or if the
				// handle resolves to null, nothing is dispatched.
				IContext projectContext = UtahApplication.MainProjectContext;
				if (projectContext != null)
				{
					hmiObject = handle.GetHmiObject(projectContext);
				}

				if (hmiObject != null)
				{
					ICommandRouter router = (ICommandRouter)Context.GetService(typeof(ICommandRouter));

					if (router != null)
					{
						ObjectEditCommandArgs newArgs = new ObjectEditCommandArgs(OutputSnapIn.ObjectEditCmdId, hmiObject, userObject);
						router.DispatchCommand(this, newArgs);
					}
				}
			}
			else if (obj is IHmiObject)
			{
				IHmiObject hmiObj = obj as IHmiObject;

				if (hmiObj != null)
				{
					ICommandRouter router = (ICommandRouter)Context.GetService(typeof(ICommandRouter));

					if (router != null)
					{
						ObjectEditCommandArgs newArgs = new ObjectEditCommandArgs(OutputSnapIn.ObjectEditCmdId, hmiObj, userObject);
						router.DispatchCommand(this, newArgs);
					}
				}
			}
		}

		/// <summary>
		/// Looks up the frame through the resource-manager service and creates it for the current
		/// edition if it is missing. A dockable frame is shown unless its custom state is
		/// NotVisible, sliding out with SetVisible when auto-hidden. An editor frame only has its
		/// tab selected, in Micro.
		/// </summary>
		private void OpenOutputWindow()
		{
			IResourceManager resourceManager = (IResourceManager)Context.GetService(typeof(IResourceManager));
			if (resourceManager != null)
			{
				IFrame frame = resourceManager.GetResource("OutputFrame", TypeResolver.Project) as IFrame;

				if (frame == null)
				{
					frame = CreateOutputFrame(this.bIsMicroEdition);
				}

				// Get the Output frame and open it if it is closed
				IDockableFrame dockableFrame = frame as IDockableFrame;
				if (dockableFrame != null)
				{
					bool bHasBeenVisible = dockableFrame.Visible;
					if (dockableFrame.CustomVisibleState != CustomVisibleStates.NotVisible)
					{
						if (dockableFrame.AutoHide)
						{
							if (!bHasBeenVisible)
							{
								dockableFrame.SetVisible(true, true);
							}
						}
						else
						{
							if (!bHasBeenVisible)
							{
								dockableFrame.Visible = true;
							}
						}
					}
				}
				else
				{
					IEditFrame editFrame = frame as IEditFrame;
					if (editFrame != null)
					{
						if (this.bIsMicroEdition)
						{
							editFrame.SelectTab();
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one line as a 9-character level label, the error ID, the description and any
		/// exception text. For a Warning with ID W12 and text "x" this gives "Warning: W12 x "; a
		/// message whose level is not one of the four cases gets no label. Failures are logged to
		/// the Log channel.
		/// </summary>
		private void CopyToClipboard(OutputMessage msg)
		{
			if (msg != null)
			{
				try
				{
					System.Text.StringBuilder sb = new StringBuilder();

					switch (msg.Level)
					{
						case MessageLevels.Failure:
							sb.Append("Error  : ");
							break;

						case MessageLevels.Warning:
							sb.Append("Warning: ");
							break;

						case MessageLevels.Information:
							sb.Append("Info   : ");
							break;

						case MessageLevels.None:
							sb.Append("       : ");
							break;
					}
					sb.Append(msg.ErrorID);
					sb.Append(" ");
					sb.Append(msg.Description.ToString());
					sb.Append(" ");

					if (msg.MessageException != null)
					{
						sb.Append(msg.MessageException.ToString());
					}

					Clipboard.SetDataObject(sb.ToString(), true);
				}
				catch (Exception ex)
				{
					ErrorService.AddMessage(this, OutputChannels.Log, ex);
				}
			}
		}

		/// <summary>
		/// Copies every row in display order, starting with the texts of sub-items 1 and 2 (the
		/// second padded to 15 characters), then the same level, ID, description and exception text
		/// as CopyToClipboard. A failing row is logged and skipped, though text appended before the
		/// failure stays. The clipboard is set even when there are no rows.
		/// </summary>
		private void CopyAllToClipboard()
		{
			StringBuilder sb = new StringBuilder();
			OutputListView ctrl = this.CurrentView;

			if (ctrl != null)
			{
				ListView.ListViewItemCollection items = ctrl.Items;
				for (int i = 0; i < items.Count; i++)
				{
					try
					{
						ListViewMsgItem item = items[i] as ListViewMsgItem;

						sb.Append(item.SubItems[1].Text);
						sb.Append(" ");
						sb.Append(item.SubItems[2].Text.PadRight(15, ' '));
						sb.Append(" ");

						// The row's Tag is the key of its message in the handler's table.
						OutputMessage msg = (OutputMessage)this.Messages[item.Tag];

						switch (msg.Level)
						{
							case MessageLevels.Failure:
								sb.Append("Error  : ");
								break;

							case MessageLevels.Warning:
								sb.Append("Warning: ");
								break;

							case MessageLevels.Information:
								sb.Append("Info   : ");
								break;

							case MessageLevels.None:
								sb.Append("       : ");
								break;
						}
						sb.Append(msg.ErrorID);
						sb.Append(" ");
						sb.Append(msg.Description.ToString());
						sb.Append(" ");

						if (msg.MessageException != null)
						{
							sb.Append(msg.MessageException.ToString());
						}

						sb.Append(Environment.NewLine);
					}
					catch (Exception ex)
					{
						ErrorService.AddMessage(this, OutputChannels.Log, ex);
					}
				}
			}

			Clipboard.SetDataObject(sb.ToString(), true);
		}

		private void WriteLog(OutputMessage msg)
		{
		}
		#endregion

		#region Properties

		public OutputListView CurrentView
		{
			get
			{
				return currentView;
			}
			set
			{
				currentView = value;
			}
		}

		/// <summary>
		/// Returns the handler's live table, or null when no handler is attached.
		/// </summary>
		public Hashtable Messages
		{
			get
			{
				if (msgHandler != null)
				{
					return msgHandler.Messages;
				}

				return null;
			}
		}

		/// <summary>
		/// Loaded once from this assembly's resources. If "FrameCaption" is missing the field stays
		/// null, so every read repeats the lookup.
		/// </summary>
		private string FrameName
		{
			get
			{
				if (null == this.frameName)
				{
					System.Resources.ResourceManager resManager = new System.Resources.ResourceManager(typeof(OutputSnapIn));
					string caption = resManager.GetString("FrameCaption");
					if (caption != null)
					{
						this.frameName = caption;
					}
				}

				return this.frameName;
			}
		}
		#endregion

		/// <summary>
		/// The parameter shadows the field, so callers choose the frame kind: DoCommand passes
		/// true, OpenOutputWindow passes the edition. A new frame gets a new control, the
		/// visibility hooks and a reload of all messages. An existing Micro frame only has its tab
		/// selected, and an existing dockable frame is returned unchanged.
		/// </summary>
		private IFrame CreateOutputFrame(bool bIsMicroEdition)
		{
			if (bIsMicroEdition)
			{
				// For Micro, the Output view is replaced by a data tabbed editor
				this.outputFrame = this.ResourceManager.GetResource("OutputFrame", this.GetType()) as IFrame;
				if (null == this.outputFrame)
				{
					// Create the Micro edition view dynamically and load the layout information
					this.outputFrame = this.ResourceManager.CreateResource("OutputFrame", ResourceType.Local, "OutputView.xml", this.GetType()) as IFrame;

					IEditFrame editFrame = this.outputFrame as IEditFrame;
					if (editFrame != null)
					{
						editFrame.Text = this.FrameName;

						this.outputWindow = new OutputControl();
						if (null != this.outputWindow)
						{
							this.outputWindow.SnapIn = this;

							editFrame.SetView(this.outputWindow);

							this.outputWindow.Initialize();
						}

						editFrame.VisibleChanged += new EventHandler(VisibleChanged);
						editFrame.DockChanged += new EventHandler(VisibleChanged);

						// The control is created and attached before the reload so the queued
						// messages have a target when the timer processes them.
						ReloadMessages();

						editFrame.Visible = true;
					}
				}
				else
				{
					IEditFrame editFrame = this.outputFrame as IEditFrame;
					if (editFrame != null)
					{
						editFrame.SelectTab();
					}
				}
			}
			else
			{
				// MEGA view, Output Frame
				this.outputFrame = this.ResourceManager.GetResource("OutputFrame", this.GetType()) as IFrame;
				if (null == this.outputFrame)
				{
					this.outputFrame = this.ResourceManager.CreateResource("OutputFrame", ResourceType.Global, "OutputView.xml", this.GetType()) as IFrame;
					IDockableFrame dockableFrame = this.outputFrame as IDockableFrame;
					if (dockableFrame != null)
					{
						dockableFrame.AutoHideBackColor = Color.White;

						dockableFrame.Text = this.FrameName;

						this.outputWindow = new OutputControl();
						if (null != this.outputWindow)
						{
							this.outputWindow.SnapIn = this;

							dockableFrame.SetView(this.outputWindow);

							this.outputWindow.Initialize();
						}

						dockableFrame.VisibleChanged += new EventHandler(VisibleChanged);
						dockableFrame.DockChanged += new EventHandler(VisibleChanged);
						ReloadMessages();
					}
				}
			}

			return this.outputFrame;
		}
	}
}
