using System.Drawing;
using System.Drawing.Imaging;

/// <summary>
/// Derived looks of menu and tray images.
/// </summary>
internal static class BitmapProcessor
{
    /// <summary>
    /// A grey copy, for the icon of a tray that is stopped or disabled.
    /// </summary>
    public static Bitmap MakeGrayscale(Bitmap source)
    {
        return Draw(source, new ColorMatrix(new[]
        {
            new[] { 0.3f, 0.3f, 0.3f, 0f, 0f },
            new[] { 0.59f, 0.59f, 0.59f, 0f, 0f },
            new[] { 0.11f, 0.11f, 0.11f, 0f, 0f },
            new[] { 0f, 0f, 0f, 1f, 0f },
            new[] { 0f, 0f, 0f, 0f, 1f }
        }));
    }

    /// <summary>
    /// A half-transparent copy, for a drive that is not mounted.
    /// </summary>
    public static Bitmap MakeTransparent(Bitmap source)
    {
        return Draw(source, new ColorMatrix { Matrix33 = 0.5f });
    }

    private static Bitmap Draw(Bitmap source, ColorMatrix matrix)
    {
        var result = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb);
        using (var attributes = new ImageAttributes())
        using (var graphics = Graphics.FromImage(result))
        {
            attributes.SetColorMatrix(matrix);
            graphics.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
        }
        return result;
    }
}
