/*
 * Adds sorting support to ListView. ListViewEx marks one column header with an up or down
 * triangle. The LviColumnComparer classes are IComparer implementations that compare the text of
 * one column in two ListViewItems. The base class fetches the two texts and flips the sign for the
 * descending orders. Each subclass decides how two texts compare: as text, as whole numbers, or by
 * surname and then the full name.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Common.Forms
{
    /// <summary>
    /// Sort orders of a list column; the name column goes on through the surname orders up to
    /// LastGroupToNameAlias.
    /// </summary>
    public enum MySortOrder
    {
        Ascending,
        Descending,
        SurnameAscending,
        SurnameDescending,
        /// <summary>
        /// This is an alias and not a fifth order: it has the value 3, the same as
        /// SurnameDescending.
        /// </summary>
        LastGroupToNameAlias = SurnameDescending
    }

    /// <summary>
    /// A ListView that marks the sorted column in its header.
    /// </summary>
    public class ListViewEx : ListView
    {
        const string AscendingMark = " \u25B2";
        const string DescendingMark = " \u25BC";

        /// <summary>
        /// Visits every column and strips any mark left from an earlier call before adding one to
        /// the given column only. At most one header ends up marked, and a column index out of
        /// range leaves every header unmarked.
        /// </summary>
        public void SetSortIcon(int column, MySortOrder order)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                string text = Columns[i].Text;
                if (text.EndsWith(AscendingMark) || text.EndsWith(DescendingMark))
                    text = text.Substring(0, text.Length - AscendingMark.Length);
                if (i == column)
                    text += (order == MySortOrder.Ascending || order == MySortOrder.SurnameAscending) ? AscendingMark : DescendingMark;
                Columns[i].Text = text;
            }
        }
    }

    public abstract class LviColumnComparer : IComparer
    {
        protected readonly int column;
        protected readonly MySortOrder order;

        protected LviColumnComparer(int column, MySortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            int result = CompareTexts(Text(x), Text(y));
            // Negating the subclass result reverses the order for both descending orders. The
            // texts themselves compare the same way in either direction.
            return (order == MySortOrder.Descending || order == MySortOrder.SurnameDescending) ? -result : result;
        }

        protected abstract int CompareTexts(string x, string y);

        string Text(object item)
        {
            ListViewItem lvi = (ListViewItem)item;
            // An item with fewer subitems than the column compares as empty text instead of
            // throwing.
            return column < lvi.SubItems.Count ? lvi.SubItems[column].Text : string.Empty;
        }
    }

    public class LviTextColumnComparer : LviColumnComparer
    {
        public LviTextColumnComparer(int column, MySortOrder order) : base(column, order) { }

        protected override int CompareTexts(string x, string y)
        {
            return string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
        }
    }

    /// <summary>
    /// Compares numbers; a text that is no number sorts before all numbers.
    /// </summary>
    public class LviIntColumnComparer : LviColumnComparer
    {
        public LviIntColumnComparer(int column, MySortOrder order) : base(column, order) { }

        protected override int CompareTexts(string x, string y)
        {
            long a, b;
            // If both texts parse, they sort by number. Otherwise bool.CompareTo ranks false
            // before true, so a non-number sorts before a number and two non-numbers compare as
            // equal; "abc" against "5" gives -1.
            bool isA = long.TryParse(x, out a), isB = long.TryParse(y, out b);
            if (isA && isB) return a.CompareTo(b);
            return isA.CompareTo(isB);
        }
    }

    /// <summary>
    /// Compares "Name Surname" texts by name, or by surname (the last word) in the surname orders.
    /// </summary>
    public class LviNameSurnameColumnComparer : LviColumnComparer
    {
        public LviNameSurnameColumnComparer(int column, MySortOrder order) : base(column, order) { }

        protected override int CompareTexts(string x, string y)
        {
            if (order == MySortOrder.SurnameAscending || order == MySortOrder.SurnameDescending)
            {
                // In the surname orders, surnames are compared first; a tie falls through to
                // comparing the whole texts.
                int result = string.Compare(Surname(x), Surname(y), StringComparison.CurrentCultureIgnoreCase);
                if (result != 0) return result;
            }
            return string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
        }

        static string Surname(string fullName)
        {
            // The last space-separated word is taken, so " Name  Surname " gives "Surname" and a
            // blank text gives an empty string.
            string[] words = fullName.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return words.Length > 0 ? words[words.Length - 1] : string.Empty;
        }
    }
}
