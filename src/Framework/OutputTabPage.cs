/*
 * Tab page that holds one OutputListView for a single category and stretches the list to fill the
 * page whenever the page is resized, keeping the list's offset as an equal margin on every side.
 */
namespace Siemens.Welrator.Hmi.Utah.Framework
{
    using System;

    using System.Windows.Forms;

	/// <summary>
	/// Tab page showing the output messages of one category.
	/// </summary>
	public class OutputTabPage : System.Windows.Forms.TabPage
    {
        /// <summary>
        /// Public so the tab control can add, remove and clear messages directly.
        /// </summary>
        public OutputListView outputList;
        /// <summary> Required designer variable.</summary>
        private System.ComponentModel.Container components;

        private int cat;
        /// <summary>
        /// Set only by the constructor; the tab control matches pages by this value.
        /// </summary>
        public int Category
        {
            get
            {
                return this.cat;
            }
        }

        public OutputTabPage( int cat )
		{			
            this.cat = cat;
            this.InitializeComponent();
            
            this.outputList.Items.Clear();
		}

        
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.RecalcOutputList();
        }

        protected virtual void RecalcOutputList()
        {
            int w, h;

            System.Drawing.Size s = this.ClientSize;
            w = s.Width - 2 * this.outputList.Location.X;
            // With the list at (8, 8), a client area of 400 by 176 gives a list of 384 by 160.
            h = this.ClientSize.Height - 2 * this.outputList.Location.Y;
            this.outputList.Size = new System.Drawing.Size( w, h );
        }

        /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }

        #region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.outputList = new Siemens.Welrator.Hmi.Utah.Framework.OutputListView();
            this.SuspendLayout();
            // 
            // outputList
            // 
            this.outputList.Location = new System.Drawing.Point(8, 8);
            this.outputList.Name = "outputList";
            this.outputList.Size = new System.Drawing.Size(200, 100);
            this.outputList.TabIndex = 3;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.outputList});
            this.Name = "UserControl1";
            this.Size = new System.Drawing.Size(400, 176);
            this.ResumeLayout(false);
        }
        #endregion	 
    }
}
