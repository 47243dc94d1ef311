using System;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// Column layout of a ListView (header, width, display order), saved through the
    /// customization service and given back to a list with the same columns.
    /// </summary>
    [Serializable]
    public class ListViewSettings
    {
        /// <summary>
        /// One record per column, in column order.
        /// </summary>
        private ListViewColumn[] columns;

        /// <summary>
        /// Instantiates a ListViewSettings object from the current columns of the list
        /// </summary>
        public ListViewSettings(ListView listView)
        {
            columns = new ListViewColumn[listView.Columns.Count];
            for (int i = 0; i < columns.Length; i++)
            {
                ColumnHeader column = listView.Columns[i];
                columns[i] = new ListViewColumn(column.Text, column.Width, column.DisplayIndex);
            }
        }

        /// <summary>
        /// Gives each column whose header was recorded its width and display order back.
        /// </summary>
        public void RestoreFormat(ListView listView)
        {
            // Display indices are set in ascending order, so each one stays where it was put.
            ListViewColumn[] byOrder = (ListViewColumn[])columns.Clone();
            Array.Sort(byOrder, delegate(ListViewColumn x, ListViewColumn y) { return x.order.CompareTo(y.order); });
            foreach (ListViewColumn record in byOrder)
            {
                foreach (ColumnHeader column in listView.Columns)
                {
                    if (column.Text == record.header)
                    {
                        column.Width = record.width;
                        column.DisplayIndex = record.order;
                        break;
                    }
                }
            }
        }
    }
}
