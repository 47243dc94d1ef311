/*
 * Wraps a list view row so it carries the numeric id of the message it shows.
 */
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
	internal class ListViewMsgItem : ListViewItem
	{
		private long messageId;

		public long MessageId
		{
			get{return messageId;}
		}

		public ListViewMsgItem(ListViewSubItem[] subitems,int imageIndex, long id) 
			: base(subitems, imageIndex)
		{
			messageId = id;
		}
	}
}
