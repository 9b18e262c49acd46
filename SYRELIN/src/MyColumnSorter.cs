/*
 * Compares ListView rows by the text of one column so that a ListView can sort them, with the
 * caller setting SortColumn and Order before a sort. Columns whose subitem Tag reads "date" or
 * "price" are parsed and compared as dates or numbers. Any other column is compared as
 * case-insensitive text. The result is returned as is for ascending order and negated for
 * descending order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace SYRELIN
{
	public class MyColumnSorter : IComparer
    {
        private int ColumnToSort;
        private SortOrder OrderOfSort;
        private CaseInsensitiveComparer ObjectCompare;

        public MyColumnSorter()
		{
            ColumnToSort = 0;
            OrderOfSort = SortOrder.None;
            ObjectCompare = new CaseInsensitiveComparer();
		}

        public int Compare(object x, object y)
        {
            int compareResult;
            ListViewItem listviewX, listviewY;

            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            // The kind of comparison is chosen from the first item's subitem Tag only, and the
            // second item's Tag is not checked.
            if (listviewX.SubItems[ColumnToSort].Tag != null && listviewX.SubItems[ColumnToSort].Tag.ToString() == "date")
            {
                var dt1 = DateTime.MinValue;
                var dt2 = DateTime.MinValue;
                // When parsing fails, TryParse leaves DateTime.MinValue, so an unreadable date
                // sorts before every valid date in ascending order.
                DateTime.TryParse(listviewX.SubItems[ColumnToSort].Text, out dt1);
                DateTime.TryParse(listviewY.SubItems[ColumnToSort].Text, out dt2);
                compareResult = dt1.CompareTo(dt2);
            }
            else if (listviewX.SubItems[ColumnToSort].Tag != null && listviewX.SubItems[ColumnToSort].Tag.ToString() == "price")
            {
                double price1 = 0, price2 = 0;
                // Remove(0, 1) drops the leading character, such as a currency sign, and text that
                // still won't parse counts as 0. For example, "$9.99" against "$10.00" compares
                // 9.99 with 10.00 and gives -1, which becomes 1 when descending.
                double.TryParse(listviewX.SubItems[ColumnToSort].Text.Remove(0, 1), out price1);
                double.TryParse(listviewY.SubItems[ColumnToSort].Text.Remove(0, 1), out price2);
                compareResult = price1.CompareTo(price2);
            }
            else
            {
                compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
            }

            if (OrderOfSort == SortOrder.Ascending)
            {
                return compareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                return (-compareResult);
            }
            else
            {
                // With SortOrder.None every pair compares as equal.
                return 0;
            }
        }

        public int SortColumn
        {
            set
            {
                ColumnToSort = value;
            }
            get
            {
                return ColumnToSort;
            }
        }
        public SortOrder Order
        {
            set
            {
                OrderOfSort = value;
            }
            get
            {
                return OrderOfSort;
            }
        }
    }
}
