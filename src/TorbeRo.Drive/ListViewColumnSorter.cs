/*
 * Sorts ListView rows by the text of one column, compared case-insensitively, and applies the
 * stored sort order to each result. The caller sets the column index and the order before sorting.
 * A new sorter uses column 0 with order None, so it treats every pair as equal until an order is
 * set.
 */
using System.Collections;
using System.Windows.Forms;

public class ListViewColumnSorter : IComparer
{
    private SortOrder sortOrder;
    private CaseInsensitiveComparer comparer;
    private int columnIndex;

    protected int ReadColumnIndex()
    {
        return this.columnIndex;
    }

    private void WriteColumnIndex(int value)
    {
        this.columnIndex = value;
    }

    public ListViewColumnSorter()
    {
        this.WriteColumnIndex(0);
        this.sortOrder = SortOrder.None;
        this.comparer = new CaseInsensitiveComparer();
    }

    public int Compare(object x, object y)
    {
        int result;
        ListViewItem itemX = (ListViewItem) x;
        ListViewItem itemY = (ListViewItem) y;
        // The comparison runs once and is then kept, negated or dropped by the order checks below.
        // For "b" against "A" it is positive, so Descending returns a negative value.
        result = this.CompareSubItems(itemX, itemY);
        if (this.sortOrder == SortOrder.Ascending)
        {
            return result;
        }
        if (this.sortOrder == SortOrder.Descending)
        {
            return -result;
        }
        return 0;
    }

    protected virtual int CompareSubItems(ListViewItem x, ListViewItem y)
    {
        // Both items must have a subitem at the current column index.
        return this.comparer.Compare(x.SubItems[this.ReadColumnIndex()].Text, y.SubItems[this.ReadColumnIndex()].Text);
    }

    public void SetColumnIndex(int value)
    {
        this.WriteColumnIndex(value);
    }

    public int GetColumnIndex()
    {
        return this.ReadColumnIndex();
    }

    public void SetSortOrder(SortOrder value)
    {
        this.sortOrder = value;
    }

    public SortOrder GetSortOrder()
    {
        return this.sortOrder;
    }
}
