/*
 * A combo box that paints each entry itself, drawing an image from its ImageList followed by the
 * item's text. The add, replace, insert, remove and clear wrappers keep the Items collection and a
 * map from each item object to its image index in step. OnDrawItem reads that map whenever it
 * paints a row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// ReSharper disable once CheckNamespace
public class ImageIndexComboBox : System.Windows.Forms.ComboBox
{
    const int m_NormalItemHeight = 1;

    /// <summary>
    /// Keyed by the item object itself, so items that compare equal share one entry and the last
    /// image index set for them wins.
    /// </summary>
    readonly Dictionary<object, int> _iconIndicesForItems = new Dictionary<object, int>();

    public ImageList GetImageList()
    {
        return iconsList;
    }

    public void SetImageList(ImageList value)
    {
        iconsList = value;
    }

    ImageList iconsList = new ImageList();

    public ImageIndexComboBox()
    {
        // Fixed owner-draw mode makes WinForms call OnDrawItem for every list row and for the edit
        // area.
        DrawMode = DrawMode.OwnerDrawFixed;
    }

    public void AddItem(object text, int imageIndex)
    {
        // Items whose ToString returns null are neither mapped nor added to the list.
        if (ReferenceEquals((string) text.ToString(), null))
            return;
        if (_iconIndicesForItems.ContainsKey(text))
            _iconIndicesForItems[text] = imageIndex;
        else
            _iconIndicesForItems.Add(text, imageIndex);

        Items.Add(text);
    }

    public void RemoveItemAt(int index)
    {
        // Out-of-range indices are ignored instead of throwing.
        if (index < 0 || index > Items.Count - 1)
            return;

        _iconIndicesForItems.Remove(Items[index]);
        Items.RemoveAt(index);
    }

    public void ReplaceItem(int index, object text, int imageIndex)
    {
        // The old item's mapping is dropped before the new one is stored, so replacing an item
        // with an equal object leaves the new image index in place.
        _iconIndicesForItems.Remove(Items[index]);
        if (_iconIndicesForItems.ContainsKey(text))
            _iconIndicesForItems[text] = imageIndex;
        else
            _iconIndicesForItems.Add(text, imageIndex);
        Items[index] = text;
    }

    public void InsertItem(int index, object text, int imageIndex)
    {
        if (_iconIndicesForItems.ContainsKey(text))
            _iconIndicesForItems[text] = imageIndex;
        else
            _iconIndicesForItems.Add(text, imageIndex);
        Items.Insert(index, text);
    }

    public void ClearItems()
    {
        _iconIndicesForItems.Clear();
        Items.Clear();
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        e.DrawBackground();
        e.DrawFocusRectangle();
        SolidBrush brush;
        SolidBrush background;

        // A disabled control uses system inactive colours instead of the event's colours; the
        // using blocks below dispose both brushes.
        if (this.Enabled)
            {
                brush = new SolidBrush(e.ForeColor);
                background = new SolidBrush(e.BackColor);
        }
        else
        {
            brush = new SolidBrush(SystemColors.InactiveCaption);
            background = new SolidBrush(SystemColors.Control);
        }
        using (brush)
        {
            using (background)
            {
            // A negative index means the edit area is painted with nothing selected, so only the
            // control's Text is drawn, with no image.
            if (e.Index < 0)
            {
                e.Graphics.FillRectangle(background, e.Bounds);
                e.Graphics.DrawString(Text, e.Font, brush, e.Bounds.Left+iconsList.ImageSize.Width+1, e.Bounds.Top+1);
            }
            else
            {
                e.Graphics.FillRectangle(background, e.Bounds);
            if (_iconIndicesForItems.ContainsKey(Items[e.Index]))
            {
                int index = _iconIndicesForItems[Items[e.Index]];
                // The image is drawn only when the stored index lies in 0..Count-1. The text is
                // offset by the image width plus one pixel either way, so with 16-pixel images the
                // text starts at Left + 17 whether or not an image was drawn.
                if (GetImageList().Images.Count > index && index>-1)
                    GetImageList().Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, index);
                
                    e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, brush,
                                          e.Bounds.Left + iconsList.ImageSize.Width + 1, e.Bounds.Top + 1);
            }
            else
            {
                // Unmapped items keep the same text offset, so their labels line up with the rows
                // that have images.
                e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, brush,
                                          e.Bounds.Left + iconsList.ImageSize.Width + 1, e.Bounds.Top + 1);
            }
            }
            base.OnDrawItem(e);
        }
    }
    }
}
