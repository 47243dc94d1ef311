/*
 * Shows output messages in a details-mode list with an icon column, time, category and
 * description, coloured by message level. Each row's Tag holds the message Id, and context menu,
 * double-click, selection and help lookups use that Id as the key into the snap-in's message
 * hashtable. The column layout is restored from the customization service when the columns are
 * built and saved again by ShutDown, keyed by the current UI culture. If no layout is restored,
 * RecalcCols sizes the columns from text widths that AddMessage measures. ListViewItemComparer
 * sorts rows for header clicks, and the two small classes at the end carry serializable column
 * data and a message queue with its flag.
 */
using System.Windows.Forms;
using ListView = System.Windows.Forms.ListView;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using Siemens.Welrator.Hmi.Utah.Common.Utils;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using System.Collections;
using System.Text;
using System.Resources;
using System.Threading;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    #region OutputListView
    /// <summary>
    /// A ListView control for displaying messages as icons, dates, text
    /// </summary>
    public class OutputListView : Siemens.Welrator.Hmi.Utah.Common.UI.Controls.ListView, Siemens.Welrator.Hmi.Utah.Common.Base.IHmiHelpObjectSupport
    {
        #region member variables
        /// <summary>
        /// Last added message
        /// </summary>
        public OutputMessage lastMessage = null;

        /// <summary>
        /// Backreference to OutputSnapIn
        /// </summary>
        private OutputSnapIn snapIn = null;
        
        /// <summary>
        /// Resolved lazily from the ancestors by the Output property.
        /// </summary>
        private OutputControl output = null;

        /// <summary>
        /// ContextMenu resource for OutputView commands
        /// </summary>
        private IContextMenuResource icmRes = null;

        /// <summary>
        /// Designer container, disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.Container components = null;

        // column indices
        private int colIDIcon = 0;
        private int colIDTime = 1;
        private int colIDCategory = 2;
        private int colIDDescription = 3;
        /// <summary>
        /// -1 means no column has been sorted yet, so the first header click on any column sorts it
        /// ascending.
        /// </summary>
        private int sortColumn = -1;
        /// <summary>
        /// Widest measured time text in pixels; it only grows in AddMessage and takes effect the
        /// next time RecalcCols runs.
        /// </summary>
        private int largestWidthTime = 70;
        /// <summary>
        /// Description column width; RecalcCols fits it to the client area until AddMessage
        /// measures a wider description.
        /// </summary>
        private int largestWidthDesc = 300;
        /// <summary>
        /// Once set, it is never cleared here, so the description column keeps its widest measured
        /// width instead of following the control's size.
        /// </summary>
        private bool colWidthDescModified = false;
        /// <summary>
        /// True after a saved layout was applied; RecalcCols then returns at once so the restored
        /// widths are kept.
        /// </summary>
        private bool columnSettingsRestored = false;
        /// <summary>
        /// Set after the first AddMessage, even when no help interface was available, so
        /// registration is tried only once.
        /// </summary>
        private bool helpRegistered = false;
        #endregion

        #region ctor
        /// <summary>
        /// ctor.
        /// </summary>
        public OutputListView()
        {
            // creates designer created members
            InitializeComponent();
            // Columns and any saved layout are set up before events are hooked.
            InitColumns();

            if (OutputSnapIn.cmOutputView != null)
            {
                // The menu comes from a static field on OutputSnapIn; if it is still null here,
                // this view never gets a context menu.
                icmRes = OutputSnapIn.cmOutputView;
            }

            // Must run after icmRes is assigned, because HookEvents attaches the MouseDown handler
            // only when icmRes is non-null.
            HookEvents();
        }
        #endregion

        #region InitColumns
        /// <summary>
        /// Initializes the columns for outputview
        /// </summary>
        public void InitColumns()
        {
            // Header texts come from the resources for this type, so they follow the current UI
            // culture.
            System.Resources.ResourceManager resourceManager =
                new System.Resources.ResourceManager(typeof(OutputListView));

            // clear columns
            Columns.Clear();

            // icon column for images
            ColumnHeader Column_Icon = new ColumnHeader();
            // The first column has no header text and shows only the item image; columns are added
            // in the order that colIDIcon through colIDDescription index.
            Column_Icon.Text = "";
            Column_Icon.TextAlign = HorizontalAlignment.Left;
            Columns.Add(Column_Icon);

            ColumnHeader Column_Time = new ColumnHeader();
            Column_Time.Text = resourceManager.GetString("ListViewTime");
            Column_Time.TextAlign = HorizontalAlignment.Left;
            Columns.Add(Column_Time);

            ColumnHeader Column_Category = new ColumnHeader();
            Column_Category.Text = resourceManager.GetString("ListViewCategory");
            Column_Category.TextAlign = HorizontalAlignment.Left;
            Columns.Add(Column_Category);

            ColumnHeader Column_Description = new ColumnHeader();
            Column_Description.Text = resourceManager.GetString("ListViewDescription");
            Column_Description.TextAlign = HorizontalAlignment.Left;
            Columns.Add(Column_Description);
            #region restore column settings
            // A failure here is only logged; the default columns added above stay in place and
            // RecalcCols sizes them.
            try
            {
                ICustomizationService serv = UtahApplication.ManagerContext.GetService(typeof(ICustomizationService)) as ICustomizationService;
                if (serv != null)
                {
                    // One layout per UI language, e.g. "OUTPUTVIEWCOLUMNS_de-DE".
                    // SaveColumnSettings builds the same key, so a layout is restored under the
                    // culture it was saved with.
                    string key = "OUTPUTVIEWCOLUMNS_" + Thread.CurrentThread.CurrentUICulture.Name;
                    object obj = serv.GetSetting(CustomizationTypes.CurrentUser, key, true);
                    ListViewSettings settings = obj as ListViewSettings;
                    if (settings != null)
                    {
                        settings.RestoreFormat(this);
                        // set the flag to not execute RecalcCols()
                        columnSettingsRestored = true;
                    }
                    else
                    {
                        // A missing setting, or one that is not a ListViewSettings, leaves the
                        // computed widths active.
                        columnSettingsRestored = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception after RestoreFormat has run leaves columnSettingsRestored
                // unchanged, so RecalcCols may still skip.
                ErrorService.AddMessageToLogFile(this, ex);
            }
            #endregion
            // Does nothing when a layout was restored above.
            RecalcCols();
        }
        #endregion
 
        #region ShutDown
        /// <summary>
        /// Called by OutputSnapIn 
        /// </summary>
        public void ShutDown()
        {
            // Persists the current column layout so the next InitColumns can restore it.
            SaveColumnSettings();
        }
        #endregion

        #region SaveColumnSettings
        /// <summary>
        /// Save the column settings
        /// </summary>
        private void SaveColumnSettings()
        {
           
            try
            {
                IConfiguration cfg = UtahApplication.
                SnapinContext.GetService(typeof(IConfiguration)) as IConfiguration;
                if (cfg != null)
                {
                    // check if we still should store the layouts
                    bool bAutoClose = false;
                    // The AUTOCLOSE argument counts only if it is a string equal to "TRUE"
                    // ignoring case, so "true" and "True" both qualify.
                    object objAutoClose = cfg.OtherArgs["AUTOCLOSE"];
                    if (objAutoClose != null && objAutoClose is string
                        && ((string)objAutoClose).ToUpper() == "TRUE")
                    {
                        bAutoClose = true;
                    }

                    // don't save or build layouts in AUTOCLOSE mode while silent going down

                    if (!(bAutoClose && cfg.SilentMode)) 
                    {
                        ICustomizationService serv =
                            UtahApplication.SnapinContext.GetService(typeof(ICustomizationService)) as ICustomizationService;
                        if (serv != null)
                        {
                            // Captures this control's current columns, including any widths or
                            // order the user changed.
                            ListViewSettings settings = new ListViewSettings(this);
                            string key = "OUTPUTVIEWCOLUMNS_" + Thread.CurrentThread.CurrentUICulture.Name;
                            // Stored for the current user under the same culture-specific key that
                            // InitColumns reads.
                            serv.SaveSetting(CustomizationTypes.CurrentUser, key, settings);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorService.AddMessageToLogFile(this, ex);
            }
        }
        #endregion

        #region FillImageList
        /// <summary>
        /// Fills the ImageList if SmallImageList is not set.
        /// </summary>
        private bool FillImageList()
        {
            // The image list is fetched once; after that this returns true without asking the
            // snap-in again.
            if (this.SmallImageList == null)
            {
                // get her from output snapin
                if (SnapIn == null)
                {
                    // False only when no image list is set and no snap-in can be found yet; a
                    // later call retries.
                    return false;
                }
                SmallImageList = SnapIn.GetImageList();
            }
            return true;
        }
        #endregion

        #region HookEvents
        /// <summary>
        /// Hook doubleclick, column click, visibility and mouse down events
        /// </summary>
        private void HookEvents()
        {
            this.DoubleClick += new EventHandler(ListView_DoubleClicked);
            this.ColumnClick += new ColumnClickEventHandler(ListView_ColumnClicked);
            this.VisibleChanged += new EventHandler(ListView_VisibleChanged);

            // The context menu can only open on right-click when the menu resource existed at
            // construction time.
            if (icmRes != null)
            {
                this.MouseDown +=
                    new MouseEventHandler(OnMouseDownEventHandler);
            }
        }
        #endregion
 
        #region OnSizeChanged
        /// <summary>
        /// Raises the SizeChanged event
        /// </summary>
        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
        }
        #endregion

        #region RecalcCols
        /// <summary>
        /// Adjust the column width
        /// </summary>
        public virtual void RecalcCols()
        {

            // A restored layout wins: widths are not recalculated while this flag is set, and only
            // InitColumns resets it.
            if (columnSettingsRestored == true)
            {
                return;
            } 
            #region recalculate column widths
            try
             { 
                // set proper header width only if the columns have already been initialized
                if (Columns.Count > 0)
                {
                    // Icon and category columns get fixed widths; time uses the widest time text
                    // measured so far.
                    Columns[colIDIcon].Width = 20;
                    Columns[colIDTime].Width = largestWidthTime;
                    Columns[colIDCategory].Width = 100;

                    // changing Description col width manually disables recalculation
                    if (!colWidthDescModified)
                    {
                        // Gives the description column the rest of the client width. Example:
                        // client 600, icon 20, time 70, category 100 gives 410; a client width of
                        // 300 gives 110, which the next step raises to 200.
                        largestWidthDesc = ClientSize.Width -
                            Columns[colIDIcon].Width -
                            Columns[colIDTime].Width -
                            Columns[colIDCategory].Width;

                        // make sure description col is at least 200 pixels
                        largestWidthDesc = (largestWidthDesc > 200) ?
                            largestWidthDesc : 200;
                    }
                    // When colWidthDescModified is set, the widest measured description width is
                    // used instead.
                    Columns[colIDDescription].Width = largestWidthDesc;
                }
            }
            catch (Exception ex)
            {
                ErrorService.AddMessageToLogFile(this, ex);
            }
            #endregion       
        }
        #endregion

        #region CalculateColWidth
        /// <summary>
        /// Measures text in the control's font inside a 1000 x 1000 layout box, so text wraps at
        /// about 1000 pixels and the width cannot grow past that. The float size is truncated to
        /// whole pixels.
        /// </summary>
        Size CalculateColWidth(string text)
        {
            Graphics g = CreateGraphics();
            int charFitted, linesFilled;
            SizeF layoutSize = new SizeF(1000, 1000);
            StringFormat format = StringFormat.GenericDefault;
            Size size = g.MeasureString(text, Font, layoutSize, format,
                out charFitted, out linesFilled).ToSize();
            // The Graphics object is disposed right after measuring.
            g.Dispose();

            return size;
        }
        #endregion

        #region ClearItems
        /// <summary>
        /// Clears all entries immediatly
        /// </summary>
        public void ClearItems()
        {
            // Update repaints at once. The measured widths for time and description are not reset.
            Items.Clear();
            Update();
        }
        #endregion

        #region AddMessage
        /// <summary>
        /// Adds a message immediatly
        /// </summary>
        public void AddMessage(OutputMessage msg)
        {
            // The public overload always scrolls the new row into view and repaints immediately.
            AddMessage(msg, true, true);
        }
        /// <summary>
        /// Adds a message immediatly
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="bEnsureVisible"></param>
        /// <param name="bUpdateRequired"></param>
        internal void AddMessage(OutputMessage msg, bool bEnsureVisible, bool bUpdateRequired)
        {
            if (SnapIn != null)
            {
                // Adding a message makes this list the snap-in's current view.
                SnapIn.CurrentView = this;
            }
            // Ensures row images are available before the first item is added.
            FillImageList();

            if (!helpRegistered)
            {
                // Registers this control as an IHmiHelpObjectSupport provider with the help system
                // on the first message.
                HelpIDResolver resolver = HelpIDResolver.GetInstance();
                if (resolver.IHelp != null)
                {
                    resolver.IHelp.RegisterHelpInterface(this);
                }
                helpRegistered = true;
            }
            lastMessage = msg;

            // desired colour of the entry
            Color col = Color.Black;

            // Error rows are red, Warning rows blue, Info rows black; any other level keeps the
            // default black.
            switch (msg.Level)
            {
                case MessageLevels.Error:
                    col = Color.Red;
                    break;
                case MessageLevels.Warning:
                    col = Color.Blue;
                    break;
                case MessageLevels.Info:
                    col = Color.Black;
                    break;
            }

            // The first subitem becomes the item's text; it is left empty so that the icon column
            // shows only the image.
            ListViewItem.ListViewSubItem Sub_Icon = new ListViewItem.ListViewSubItem();
            Sub_Icon.ForeColor = col;

            int strWidth;
            // Column Time
            ListViewItem.ListViewSubItem Sub_Time = new ListViewItem.ListViewSubItem();
            // The time of adding, with hundredths, e.g. "14:03:27.45"; it has no date, so sorting
            // orders rows by time of day only.
            Sub_Time.Text = DateTime.Now.ToString("HH:mm:ss.ff");
            Sub_Time.ForeColor = col;

            // calculate desired col width for the time column - is larger text?
            strWidth = CalculateColWidth(Sub_Time.Text).Width;
            // Example: if the measured width is 74 and largestWidthTime is 70, it becomes 74 and
            // is applied on the next RecalcCols.
            if (strWidth > largestWidthTime)
            {
                largestWidthTime = strWidth;
            }

            // Column Category
            ListViewItem.ListViewSubItem Sub_Cat = new ListViewItem.ListViewSubItem();
            // The category text comes from the hosting OutputControl, found among the ancestors.
            Sub_Cat.Text = Output.GetCatText(msg.Cat);
            Sub_Cat.ForeColor = col;

            // Column Description
            ListViewItem.ListViewSubItem Sub_Desc = new ListViewItem.ListViewSubItem();
            #region process Description
            try
            {
                // Only Environment.NewLine sequences are replaced, which keeps the row on one
                // line; any other line-break characters stay.
                string strDesc = msg.Description.ToString();
                if (strDesc.IndexOf(System.Environment.NewLine) > -1)
                {
                    strDesc = strDesc.Replace(System.Environment.NewLine, " ");
                }
                // An empty description falls back to the exception's full text.
                if (strDesc.Length == 0 && msg.MessageException != null)
                {
                    strDesc = msg.MessageException.ToString();
                }
                Sub_Desc.Text = strDesc;
            }
            catch (Exception ex)
            {
                ErrorService.AddMessageToLogFile(this, ex);
                // If reading the description fails, the row shows that exception's text instead.
                Sub_Desc.Text = ex.ToString();
            }
            #endregion
            Sub_Desc.ForeColor = col;
            // calculate desired col width for the description column
            strWidth = CalculateColWidth(Sub_Desc.Text).Width;
            // A description wider than the current description column takes over that width.
            // Setting colWidthDescModified stops RecalcCols from fitting this column to the client
            // width. Like largestWidthTime, the new width is applied on the next RecalcCols call.
            if (strWidth > largestWidthDesc)
            {
                largestWidthDesc = strWidth;
                // mark column width to be changed manually
                colWidthDescModified = true;
            }

            // Subitems are placed by column index so they line up with the columns built in
            // InitColumns.
            ListViewItem.ListViewSubItem[] subStrings = new ListViewItem.ListViewSubItem[4];
            subStrings[colIDIcon] = Sub_Icon;
            subStrings[colIDTime] = Sub_Time;
            subStrings[colIDCategory] = Sub_Cat;
            subStrings[colIDDescription] = Sub_Desc;

            ListViewMsgItem itemToAdd = null;
            bool bHasHelp = false;
            // Only non-empty help keywords count, so a null or empty string leaves the row without
            // an image.
            if (msg.HelpKeywords != null)
            {
                if (msg.HelpKeywords.Length > 0)
                {
                    bHasHelp = true;
                }
            }
            if (bHasHelp)
            {
                // Rows with help keywords get image index 2; -1 in the other branch means no
                // image.
                itemToAdd = new ListViewMsgItem(subStrings, 2, msg.Id);
            }
            else
            {
                itemToAdd = new ListViewMsgItem(subStrings, -1, msg.Id);
            }

            // The Id in Tag is the key for the snap-in's Messages table and for RemoveMessage.
            itemToAdd.Tag = msg.Id;
            Items.Add(itemToAdd);

            // Internal callers can skip scrolling and repainting, for example when adding several
            // messages in a row.
            if (bEnsureVisible)
            {
                itemToAdd.EnsureVisible();
            }

            if (bUpdateRequired)
            {
                Update();
            }
        }
        #endregion

        #region ShowMessage
        /// <summary>
        /// Show a specified message
        /// </summary>
        public void ShowMessage(OutputMessage msg)
        {
            // Searches from the end, so the most recently added row with a matching Id is shown;
            // if none matches, nothing happens. The cast assumes every row was added by
            // AddMessage.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                if (msg.Id == ((ListViewMsgItem)Items[i]).MessageId)
                {
                    // Scrolls the row into view without selecting it.
                    EnsureVisible(i);
                    Update();
                    break;
                }
            }
        }
        #endregion

        #region RemoveMessage
        /// <summary>
        /// Removes a certain message from the list box due to an special event
        /// </summary>
        /// <param name="message">Message to be removed</param>
        public bool RemoveMessage(OutputMessage message)
        {
            try
            {
                // Removes only the first matching row and returns true; returns false when no row
                // matches.
                for (int i = 0; i < Items.Count; i++)
                {
                    ListViewItem item = Items[i];
                    // The unboxing cast expects Tag to hold the Id stored by AddMessage; a failed
                    // cast is caught, logged and reported as false.
                    if ((long)item.Tag == message.Id)
                    {
                        // Information was found
                        Items.Remove(item);
                        Update();

                        // we are done
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so callers only see false.
                ErrorService.AddMessageToLogFile(this, ex);
            }
            return false;
        }
        #endregion

        #region snapIn
        /// <summary>
        /// Resolved through Output and cached once found; it stays null while the control has no
        /// OutputControl ancestor.
        /// </summary>
        internal OutputSnapIn SnapIn
        {
            get
            {
                if (snapIn == null)
                {
                    if (Output != null)
                    {
                        snapIn = Output.SnapIn;
                    }

                }
                return snapIn;
            }
        }
        #endregion

        internal OutputControl Output
        {
            get
            {
                if (output == null)
                {
                    // The nearest OutputControl among the ancestors: the parent, or the control
                    // that hosts this list's tab page. While there is none, nothing is cached and
                    // the lookup is retried on the next read.
                    for (Control parent = Parent; output == null && parent != null; parent = parent.Parent)
                    {
                        output = parent as OutputControl;
                    }
                }
                // Can be null when this list is not yet placed under an OutputControl.
                return output;

            }
        }

        #region Messages
        /// <summary>
        /// Messagehashtable
        /// </summary>
        private Hashtable Messages
        {
            get
            {
                // Returns the table of the snap-in cached by SnapIn, keyed by message Id as stored
                // in each row's Tag.
                return snapIn.Messages;
            }
        }
        #endregion

        #region GetSelectedMessage
        /// <summary>
        /// Giving object of currently selected message
        /// </summary>
        /// <returns>Object reference that initiated the message</returns>
        public OutputMessage GetSelectedMessage()
        {
            OutputMessage msg = null;
            ListView.SelectedListViewItemCollection items = this.SelectedItems;
            // MultiSelect is false, so at most one row is selected; the result is null when
            // nothing is selected or the Id is not in the table.
            if (items.Count > 0)
            {
                ListViewItem item = items[0];
                msg = (OutputMessage)Messages[item.Tag];
            }
            return msg;
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region InitializeComponent
        /// <summary>
        /// Sets up details view, full-row and single selection, clickable headers so that
        /// ColumnClick fires, and user column reordering.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OutputListView));
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.FullRowSelect = true;
            this.Activation = ItemActivation.OneClick;
            this.AllowColumnReorder = true;
            this.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.Location = new System.Drawing.Point(32, 48);
            this.MultiSelect = false;
            this.Name = "listView1";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TabIndex = 2;
            this.View = System.Windows.Forms.View.Details;

            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                });
            this.Name = "OutputListView";
            this.Size = new System.Drawing.Size(232, 192);
            this.ResumeLayout(false);
        }
        #endregion
 
        #region OnMouseDownEventHandler
        /// <summary>
        /// on mouse down 
        /// </summary>
        private void OnMouseDownEventHandler(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only a right-click opens the menu, and only when this view has a menu resource.
            if (e.Button == MouseButtons.Right && icmRes != null)
            {
                // A click on empty space below the rows opens no menu.
                ListViewItem item = this.GetItemAt(e.X, e.Y);

                if (item == null)
                {
                    return;
                }

                // select the item
                item.Selected = true;
                // The clicked row is selected before the menu opens, so the menu commands act on
                // it.
                item.Focused = true;

                OutputMessage message = (OutputMessage)Messages[item.Tag];

                if(message != null)
                {
                    // The menu items are static and shared by every view, so their enabled states
                    // are set again on each right-click.
                    OutputSnapIn.cmCopy.Enabled = true;
                    if (message.Source != null)
                    {
                        // Jump-to is only offered when the message has a source object to
                        // activate.
                        OutputSnapIn.cmJumpTo.Enabled = true;
                    }
                    else
                    {
                        OutputSnapIn.cmJumpTo.Enabled = false;
                    }

                    if (message.HelpKeywords != null && message.HelpKeywords.Length > 0)
                    {
                        OutputSnapIn.cmShowHelp.Enabled = true;
                    }
                    else
                    {
                        OutputSnapIn.cmShowHelp.Enabled = false;
                    }

                }
                else
                {
                    // A row whose Id is not in the table gets a menu with all three commands
                    // disabled.
                    OutputSnapIn.cmCopy.Enabled = false;
                    OutputSnapIn.cmJumpTo.Enabled = false;
                    OutputSnapIn.cmShowHelp.Enabled = false;
                }
                // Mouse coordinates are client-relative and must be converted to screen
                // coordinates for Show.
                icmRes.Show(this, 
                    this.PointToScreen(new Point(e.X, e.Y)));
            }
        }
        #endregion

        #region ListView_DoubleClicked
        /// <summary>
        /// Called when list item is double clicked
        /// </summary>
        private void ListView_DoubleClicked(object sender, System.EventArgs e)
        {
            // Uses the selection, which the first click of the double-click has already set.
            ListView.SelectedListViewItemCollection items = this.SelectedItems;
            if (items.Count > 0)
            {
                ListViewItem item = items[0];
                OutputMessage message =
                    (OutputMessage)Messages[item.Tag];
                if (message != null)
                {
                    object objSource = message.Source;
                    if (objSource != null)
                    {
                        // activate the object
                        if (SnapIn != null)
                        {
                            // Activation only happens when the message has a source and the
                            // snap-in could be resolved.
                            SnapIn.ActivateObject(objSource, message.ErrorID, message.UserObject);
                        }
                    }
                }
            }
        }
        #endregion


        #region ListView_ColumnClicked
        /// <summary>
        /// Sort the listview on the basis of event fired by clicking the listview column
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">parameter to listen for column click event</param>
        private void ListView_ColumnClicked(object sender, ColumnClickEventArgs e)
        {
           // Clicking the same column again flips the sort order; clicking a different column
           // starts ascending.
           if(e.Column != sortColumn)
           {
                sortColumn = e.Column;
                Sorting = SortOrder.Ascending;
            }else
            {
                if (Sorting == SortOrder.Ascending)
                    Sorting = SortOrder.Descending;
                else
                    Sorting = SortOrder.Ascending;
            }
            // Set the ListViewItemSorter property to a new ListViewItemComparer 
            // object.
            this.ListViewItemSorter = new ListViewItemComparer(e.Column,Sorting);
            // Call the sort method to manually sort.

            Sort();
        }
        #endregion

        #region ListView_VisibleChanged
        private void ListView_VisibleChanged(object sender, System.EventArgs e)
        {
            // A list that becomes visible becomes the snap-in's current view, which helps when
            // several lists sit on tab pages.
            if (this.Visible == true && SnapIn != null)
            {
                SnapIn.CurrentView = this;
            }
        }
        #endregion

        #region IHmiHelpObjectSupport
        #region GetHelpString
        /// <summary>
        /// ptMouse is in screen coordinates; the result is null outside the client area or when no
        /// known message is under the point.
        /// </summary>
        public string GetHelpString(object sender, Point ptMouse)
        {
            string strHelp = null;
            Point clientPoint = this.PointToClient(ptMouse);
            if (!this.ClientRectangle.Contains(clientPoint))
            {
                return null;
            }

            ListViewItem item = this.GetItemAt(clientPoint.X, clientPoint.Y);
            if (item != null)
            {
                OutputMessage message = (OutputMessage)Messages[item.Tag];
                if (message != null)
                {
                    StringBuilder sb = new StringBuilder();
                    // The tooltip text is the description, a line break, then the exception text
                    // if there is one.
                    sb.Append(message.Description.ToString());
                    sb.Append(System.Environment.NewLine);
                    if (message.MessageException != null)
                    {
                        sb.Append(message.MessageException.ToString());
                    }
                    strHelp = sb.ToString();
                }
            }
            return strHelp;
        }
        #endregion

        #region GetSupportType
        /// <summary>
        /// Uses the current cursor position; when no row is under it, the selected row decides
        /// instead.
        /// </summary>
        public HelpSupportType GetSupportType()
        {
            bool hasHelp = false;
            Point ptMouse = Control.MousePosition;
            Point clientPoint = this.PointToClient(ptMouse);
            ListViewItem item = this.GetItemAt(clientPoint.X, clientPoint.Y);
            if (item != null)
            {
                OutputMessage message = (OutputMessage)Messages[item.Tag];
                if (message != null)
                {
                    string strKeyword = message.HelpKeywords;
                    if (strKeyword != null && strKeyword.Length > 0)
                    {
                        hasHelp = true;
                    }
                }
            }
            else
            {
                ListView.SelectedListViewItemCollection items = this.SelectedItems;
                if (items.Count > 0)
                {
                    item = items[0];
                    OutputMessage message = (OutputMessage)Messages[item.Tag];
                    if (message != null)
                    {
                        string strKeyword = message.HelpKeywords;
                        if (strKeyword != null && strKeyword.Length > 0)
                        {
                            hasHelp = true;
                        }
                    }
                }
            }

            if (hasHelp)
            {
                // Keyword help is offered only when that message has a non-empty HelpKeywords
                // string.
                return HelpSupportType.Keyword;
            }
            return HelpSupportType.None;
        }
        #endregion

        #region HelpFile
        public string HelpFile(object sender)
        {
            // No help file is provided; help goes through keywords only.
            return null;
        }
        #endregion

        #region GetActualValue
        public string GetActualValue(object sender, string key)
        {
            // No per-key value is provided for help.
            return null;
        }
        #endregion

        #region GetHelpKey
        /// <summary>
        /// Same lookup as GetSupportType, but at the given screen point: the row under it,
        /// otherwise the selected row, returns its keyword string.
        /// </summary>
        public string GetHelpKey(object sender, Point ptMouse)
        {
            Point clientPoint = this.PointToClient(ptMouse);
            ListViewItem item = this.GetItemAt(clientPoint.X, clientPoint.Y);
            if (item != null)
            {
                OutputMessage message = (OutputMessage)Messages[item.Tag];
                if (message != null)
                {
                    string strKeyword = message.HelpKeywords;
                    if (strKeyword != null && strKeyword.Length > 0)
                    {
                        return strKeyword;
                    }
                }
            }
            else
            {
                ListView.SelectedListViewItemCollection items = this.SelectedItems;
                if (items.Count > 0)
                {
                    item = items[0];
                    OutputMessage message = (OutputMessage)Messages[item.Tag];
                    if (message != null)
                    {
                        string strKeyword = message.HelpKeywords;
                        if (strKeyword != null && strKeyword.Length > 0)
                        {
                            return strKeyword;
                        }
                    }
                }
            }
           // Null when neither row has a known message with keywords.
           return null;
        }
        #endregion

        #region GetHelpObjectRectangle
        public Rectangle GetHelpObjectRectangle (object sender)
        {
            // to keep the NotSupported cursor shown up
            Rectangle r = Bounds;

            // With no selection the whole control's bounds are returned; otherwise the selected
            // row's bounds.
            ListViewItem item = null;
            ListView.SelectedListViewItemCollection items = this.SelectedItems;
            if (items.Count > 0)
            {
                item = items[0];
                r = item.Bounds;
            }
            return r;
        }
        #endregion
        #endregion

    }
    #endregion

    /// <summary>
    /// Help class to implement a custom sorting of information on a ListView 
    /// </summary>
    internal class ListViewItemComparer : IComparer
    {
        #region member variables
        /// <summary>
        /// Col to sort
        /// </summary>
        private int col;
        /// <summary>
        /// sortorder
        /// </summary>
        private SortOrder order;
        #endregion

        #region ctor
        /// <summary>
        /// Instantiates a ListViewComparer object
        /// </summary>
        public ListViewItemComparer()
        {
            // Defaults to the first column, ascending.
            col = 0;
            order = SortOrder.Ascending;
        }
        /// <summary>
        /// Instantiates a ListViewComparer object
        /// </summary>
        /// <param name="column">column</param>
        /// <param name="order">sortorder</param>
        public ListViewItemComparer(int column, SortOrder order)
        {
            col = column;
            this.order = order;
        }
        #endregion

        #region Compare
        /// <summary>
        /// compare
        /// </summary>
        public int Compare(object x, object y)
        {
            // Stays -1 if parsing the time fails; the error is logged and x ranks before y (after
            // y when descending).
            int retVal = -1;
            // Index 1 is the time column (colIDTime). Its text comes from the "HH:mm:ss.ff" format
            // in AddMessage, so it is parsed back to a DateTime rather than compared as a string.
            if (col == 1)
            {
                try
                {
                    DateTime dtx = DateTime.Parse(
                        ((ListViewItem)x).SubItems[col].Text);
                    // DateTime.Parse reads the "HH:mm:ss.ff" text with the current culture and the
                    // current date, so only the time of day decides the order.
                    DateTime dty = DateTime.Parse(
                        ((ListViewItem)y).SubItems[col].Text);
                    retVal = dtx.CompareTo(dty);
                }
                catch (Exception ex)
                {
                    ErrorService.AddMessageToLogFile(this, ex);
                }
            }
            else
            {

                // All other columns compare their subitem text with the culture-sensitive,
                // case-sensitive String.Compare.
                retVal = String.Compare(((ListViewItem)x).SubItems[col].Text,
                    ((ListViewItem)y).SubItems[col].Text);
            }

            if (order == SortOrder.Descending)
            {
                // Descending order negates the result, e.g. 1 becomes -1, so the larger value
                // sorts first.
                retVal *= -1;
            }

            return retVal;
        }
        #endregion
    }

    /// <summary>
    /// Class describing a column of a Listview
    /// </summary>
    [Serializable]
    public class ListViewColumn
    {
        /// <summary>
        /// Public fields so that binary serialization, enabled by [Serializable], stores header,
        /// width and display order.
        /// </summary>
        public string header;
        public int width;
        public int order; 

            /// <summary>
        /// Instantiates a ListViewColumn object
        /// </summary>
        public ListViewColumn(string colHeader, int colWidth, int colOrder)
        {
            // Values are stored as given, with no range checks.
            header = colHeader;
            width = colWidth;
            order = colOrder;
        }
    }
    
    /// <summary>
    /// Message synchronization object,
    /// Needed for multithreaded InvokeRequiered synchronization
    /// </summary>
    internal class OutputMessageSynchronizeQueue
    {
        /// <summary>
        /// Queuelist for asynchronously displaying messages
        /// </summary>
        internal ArrayList messageQueue = null;
        /// <summary>
        /// flag if main thread has initialized invoke
        /// </summary>
        internal bool bProcessMessageQueueFired = false;
    }
}
