/*
 * Keeps one output tab page per message category, routes messages to those pages, and sizes every
 * page from the parent output control. All public calls find their page through GetOutputTabPage.
 * That lookup creates the category 0 page when needed, and it sends categories 1 and 2 to that
 * page when they have none of their own. Any other missing category gets a new page through
 * AddCategory and AddTabPage. Each resize of the control re-fits every page.
 */
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using System.Drawing;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// Tab control holding one output tab page per message category.
    /// </summary>
    public class OutputTabControl : Siemens.Welrator.Hmi.Utah.Common.UI.Controls.TabControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Offset of each page inside the control; it is subtracted twice from the available width
        /// and height, so the page keeps an equal margin on both sides.
        /// </summary>
        protected Point defaultLocation;
        /// <summary>
        /// Page height used only when a page is added while the control has no parent.
        /// </summary>
        protected int defaultTabPageHeight;

        public OutputTabControl()
        {

            defaultLocation = new Point(4, 22);
            defaultTabPageHeight = 110;
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Each resize of this control re-fits the pages to the parent's current width and
            // MultiLineModeHeight.
            this.RecalcTabPages();
        }

        protected virtual void RecalcTabPages()
        {
            if (this.TabCount == 0 ||
                ( OutputControl ) this.Parent == null)
            {
                return;
            }
            // For a parent 500 wide with a MultiLineModeHeight of 200, pages become 492 by 156,
            // because X is 4 and Y is 22.
            int w = (( OutputControl ) this.Parent).ClientSize.Width - 2 * defaultLocation.X;
            int h = (( OutputControl ) this.Parent).MultiLineModeHeight - 2 * defaultLocation.Y;
            Size s = new Size(w, h);
            for (int i = 0; i < this.TabCount; ++i)
            {
                this.TabPages[i].Size = s;
            }
        }

        protected void AddTabPage(int cat)
        {
            OutputTabPage page = new OutputTabPage(cat);
            page.Location = defaultLocation;
            int w, h;

            Rectangle r = this.DisplayRectangle;
            // Fallback size from this control's own display area and defaultTabPageHeight, kept
            // only when there is no parent.
            w = (r.Right - this.DisplayRectangle.Left)- 2 * defaultLocation.X;
            h = defaultTabPageHeight;

            if ((OutputControl)this.Parent != null)
            {
                w = ((OutputControl)this.Parent).ClientSize.Width - 2 * defaultLocation.X;
                h = ( (OutputControl)this.Parent ).MultiLineModeHeight - 2 * defaultLocation.Y;
                // The category texts belong to the parent; a page added before parenting has none.
                page.Text = page.Name = ( (OutputControl)this.Parent ).GetCatText(cat);
            }
            page.Size = new Size(w, h);
            page.TabIndex = 0;
            this.Controls.Add(page);
        }

        protected OutputTabPage GetOutputTabPage(int cat)
        {
            OutputTabPage ret = null;

            // Scans every page and keeps the last match, so a category that appears twice resolves
            // to the later page.
            for (int i = 0; i < this.TabPages.Count; ++i)
            {
                if (((OutputTabPage)this.TabPages[i]).Category == cat)
                {
                    ret = (OutputTabPage)TabPages[i];
                }
            }

            if (ret == null)
            {
                if (cat == 0)
                {
                    // The new category 0 page is found by scanning again, because AddTabPage
                    // returns nothing.
                    this.AddTabPage(0); // important to have a infos tab
                    for (int i = 0; i < this.TabPages.Count; ++i)
                    {
                        if (((OutputTabPage)this.TabPages[i]).Category == cat)
                        {
                            ret = (OutputTabPage)TabPages[i];
                        }
                    }
                }
                else     // no output category, then we select the info - result
                {
                    // Categories 1 and 2, and any negative value, share the category 0 page, which
                    // is created if needed; other categories return null, so the caller can add
                    // their page.
                    if (cat < 3)    // must be info or status
                    {
                        ret = this.GetOutputTabPage(0);
                    }
                }
            }

            return ret;
        }

        protected void AddCategory(int cat)
        {
            // The lookup already answers categories below 3 with the category 0 page, so only
            // category 0 and categories of 3 or more get a page of their own here.
            OutputTabPage tab = this.GetOutputTabPage(cat);
            if (tab == null) // not already there
            {
                this.AddTabPage(cat);
            }
        }

        public void ClearCategory(int cat)
        {
            OutputTabPage tab = this.GetOutputTabPage(cat);

            if (tab != null)
            {
                tab.outputList.Items.Clear();
            }
        }

        public void AddMessage(OutputMessage msg)
        {
            OutputTabPage tab = this.GetOutputTabPage(msg.Cat);

            if (tab != null)
            {
                tab.outputList.AddMessage(msg);
                this.SelectedTab = tab;
                return;
            }

            // For a category with no page, such as 5, the page is added first and then looked up
            // again, so this second lookup finds it.
            this.AddCategory(msg.Cat);         // add category
            OutputTabPage tabPage = this.GetOutputTabPage(msg.Cat);          // get the tab page
            tabPage.outputList.AddMessage(msg);  // add the message
            this.SelectedTab = tabPage;
        }

        public void ShowMessage(OutputMessage msg)
        {
            OutputTabPage tab = this.GetOutputTabPage(msg.Cat);

            if (tab != null)
            {
                this.SelectedTab = tab;
                return;
            }

            // AddMessage creates the page, so the recursive call finds it and only selects it.
            this.AddMessage(msg);
            this.ShowMessage(msg);
        }

        public bool RemoveMessage(OutputMessage message)
        {
            bool ret = false;
            OutputTabPage tab = this.GetOutputTabPage(message.Cat);

            if (tab != null)
            {
                ret = tab.outputList.RemoveMessage(message);
            }
            return ret;
        }

        public void Initialize()
        {
            // Creates the category 0 page in advance; it only gets its text when the control
            // already has a parent.
            this.AddCategory(0);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            this.HotTrack = true;
        }
    }
}
