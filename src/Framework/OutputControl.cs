/*
 * Hosts a docked output list and passes add, show, remove and clear requests on to it, batching
 * lists of messages into one update. Category numbers map to display text: codes 0 to 8 come from
 * this control's resources, and other codes come from texts registered at run time. ClearCategory
 * walks the messages held by the attached snap-in, so SnapIn must be set before it is called. Each
 * resize keeps the list filling the client area and records the current height.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
	public class OutputControl : System.Windows.Forms.UserControl, IView
	{
		private System.IServiceProvider inServiceProvider;

		/// <summary>
		/// Starts at 125 and is replaced by the client height on every resize.
		/// </summary>
		private int multiLineModeHeight;

		private OutputListView outputList;
		private OutputSnapIn snapin = null;

		private System.ComponentModel.Container components = null;

		private Hashtable registeredCategories = new Hashtable();

		public int MultiLineModeHeight
		{
			get {return multiLineModeHeight;}
		}

		public OutputSnapIn SnapIn
		{
			get { return snapin; }

			set { snapin = value; }
		}

		public OutputControl()
		{
			InitializeComponent();
			inServiceProvider = null;
			multiLineModeHeight = 125;
		}

		public void ShutDown()
		{
			outputList.ShutDown();
		}

		protected void ShowMessageHelp(long id)
		{
		}

		/// <summary>
		/// Built-in codes take priority over registered ones. For example, cat 3 reads the resource
		/// key "actionlist", cat 12 is read from the registered table, and an unknown code yields
		/// an empty string.
		/// </summary>
		public string GetCatText(int cat)
		{
            string s = "";
			string str = null;
			switch (cat)
			{
				case 0:
					str = "general";
					break;
				case 1:
					str = "compiler";
					break;
				case 2:
					str = "download";
					break;
				case 3:
					str = "actionlist";
					break;
				case 4:
					str = "migration";
					break; 
				case 5:
					str = "database";
					break;
				case 6:
					str = "tia";
					break;
				case 7:
					str = "import";
					break;
				case 8:
					str = "export";
					break;
			}
			if (str != null)
			{
			    System.Resources.ResourceManager rm = new System.Resources.ResourceManager (typeof(OutputControl));
				s = rm.GetString (str);
			}
            else
			{
				MultiLanguageString mlstring = registeredCategories[cat] as MultiLanguageString;
                if (mlstring != null) s = mlstring.ToString();
			}
            return s;
		}

		public void RemoveCategory(int cat)
		{
			registeredCategories.Remove(cat);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(OutputControl));
			this.outputList = new OutputListView();
			this.SuspendLayout();
			// 
			// outputList
			// 
			this.outputList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.outputList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.outputList.Name = "outputList";
			this.outputList.TabIndex = 3;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.outputList});
			// 
			// OutputControl
			// 
			this.Name = "OutputControl";
			this.Text = "OutputControl";
			this.ResumeLayout(false);

		}
		#endregion


		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			multiLineModeHeight = this.ClientSize.Height;
			RecalcLayout();
		}

		protected virtual void RecalcLayout()
		{
			if (outputList != null)
			{
				// Shrinks the client size by twice the list's offset on each axis; at ClientSize
				// 400 by 125 with Location (0,0), the list becomes 400 by 125.
				int x = ClientSize.Width-2*outputList.Location.X;
                int y = this.ClientSize.Height - 2 * outputList.Location.Y;                              
				outputList.Size = new Size(x, y);
			}
		}

		public void AddMessage(OutputMessage msg)
		{
			AddMessage(msg, true, true);
			if (msg != null)
			{
				if (outputList != null)
				{
					Invalidate(true);
				}
			}
		}

		private void AddMessage(OutputMessage msg, bool bEnsureVisible, bool bUpdateRequired)
		{
			if (msg != null)
			{
				if (outputList != null)
				{
					outputList.AddMessage(msg, bEnsureVisible, bUpdateRequired);
				}
			}
		}

		internal void AddMessages(System.Collections.ArrayList messages)
		{
			if (outputList != null && messages != null)
			{
				// A single message skips the BeginUpdate and EndUpdate pair and is shown and
				// updated at once.
				if (1==messages.Count)
				{
					AddMessage(messages[0] as OutputMessage, true, true);
					return;
				}
				outputList.BeginUpdate();

				try
				{
					OutputMessage message = null;

					for(int iIndex=0; iIndex< messages.Count; iIndex++)
					{
						message = messages[iIndex] as OutputMessage;
						// Only the last message scrolls into view; with three messages the flags
						// are false, false, true, and per-item updates wait for EndUpdate.
						AddMessage(message, (iIndex+1)==messages.Count, false);
					}
					
				}
				catch
				{
				}
				finally
				{
					// Runs even when adding fails, so the list never stays in update mode.
					Invalidate(true);
					outputList.EndUpdate();
				}
			}
		}



		public void ShowMessage(OutputMessage msg)
		{
			if (msg != null)
			{
				outputList.ShowMessage(msg);
			}
		}

		public void Clear()
		{
			outputList.ClearItems();
		}

		public void ClearCategory(int cat)
		{
			// Reads SnapIn.Messages, so this throws if no snap-in was assigned.
			IDictionaryEnumerator enm =  SnapIn.Messages.GetEnumerator();
			enm.Reset();
			while (enm.MoveNext())
			{
				OutputMessage msg = enm.Value as OutputMessage;
				if (msg != null && msg.Cat == cat)
				{
					outputList.RemoveMessage(msg);
				}
			}
		}

		public void RegisterCategory(MultiLanguageString categoryText, int categoryID)
		{
			// Hashtable.Add throws on a duplicate id, so each id can be registered only once until
			// RemoveCategory drops it.
			registeredCategories.Add(categoryID, categoryText);
		}

		public bool RemoveMessage(OutputMessage message)
		{
			return outputList.RemoveMessage(message);
		}
		
		public void Initialize()
		{
			// Creates the window handle first if needed, then recalculates the columns.
			if (!IsHandleCreated) CreateHandle();
			if (outputList != null)
			{
				outputList.RecalcCols();
			}
		}
		
		public void CultureChanged()
		{
			outputList.InitColumns();
		}


		#region IView Members

		bool IView.CanClose()
		{
			return true;
		}

		bool IView.Close()
		{
			// Disposes the control and reports success; CanClose above never refuses.
			Dispose();
			return true;
		}

		public Control Control
		{
			get
			{
				return this;
			}
		}

		ISnapIn IView.SnapIn
		{
			get { return snapin; }
		}

		System.IServiceProvider IView.ServiceProvider
		{
			get
			{
				if (inServiceProvider != null)
				{
					return inServiceProvider;
				}

				return null;
			}
		}
		#endregion
	}
}
