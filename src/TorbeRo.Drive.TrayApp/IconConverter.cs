/*
 * Builds a set of tray animation frames by repeatedly nudging the hue of one bitmap and packing
 * each result into an in-memory icon. ToIconArray drives the loop: it calls ShiftHue, which
 * rewrites the bitmap's pixels in place through ColorFromAhsb, then ToIcon, which writes an icon
 * header and one directory entry through the two layout structs and appends the image as PNG data.
 * The same bitmap is shifted on every pass, so the shifts build up from frame to frame and the
 * caller's bitmap ends up altered.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

internal static class IconConverter
{
    /// <summary>
    /// Encodes the whole image as PNG; ToIcon stores these bytes unchanged as the icon's single
    /// image, which the ICO format allows for 32-bit entries.
    /// </summary>
    private static byte[] ToPngBytes(this Image image)
    {
        using (var stream = new MemoryStream())
        {
            image.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// Lays out a one-image icon as header, then one directory entry, then the PNG data, and reads
    /// it back through the Icon stream constructor.
    /// </summary>
    private static Icon ToIcon(this Image image)
    {
        using (var stream = new MemoryStream())
        using (var writer = new BinaryWriter(stream))
        {
            // An ICO entry stores each side in one byte, so anything larger than 256 is scaled to
            // exactly 256 by 256, without keeping the aspect ratio.
            if (image.Width > 256 || image.Height > 256)
            {
                image = new Bitmap(image, 256, 256);
            }

            var header = new IconHeader();
            header.SetReserved(0);
            // Type 1 marks an icon rather than a cursor; the count of 1 matches the single entry
            // written below.
            header.SetImageType(1);
            header.SetImageCount(1);

            header.Write(writer);

            var headerSize = Marshal.SizeOf(typeof (IconHeader));
            var entrySize = Marshal.SizeOf(typeof (IconDirectoryEntry));
            // The header is three shorts (6 bytes) and the entry is four bytes, two shorts and two
            // ints (16 bytes), so the image data starts at byte 22.
            var offset = headerSize + entrySize;

            var pngBytes = ToPngBytes(image);

            var entry = new IconDirectoryEntry();
            // A side of exactly 256 is stored as 0, which the format reads as 256; a 16 by 16
            // bitmap gets 16 and 16, a 256 by 256 one gets 0 and 0.
            entry.SetWidth(image.Width < 256 ? Convert.ToByte(image.Width) : (byte) 0);
            entry.SetHeight(image.Height < 256 ? Convert.ToByte(image.Height) : (byte) 0);
            entry.SetColorCount(0);
            entry.SetReserved(0);
            entry.SetPlanes(1);
            // Colour count 0 means no palette; 32 bits per pixel describes PNG data with an alpha
            // channel.
            entry.SetBitCount(32);
            entry.SetBytesInRes(pngBytes.Length);
            entry.SetImageOffset(offset);

            entry.Write(writer);

            // After the header and entry the writer already sits at byte 22, so the data lands at
            // the offset the entry advertises.
            writer.Seek(entry.GetImageOffset(), SeekOrigin.Begin);
            writer.Write(pngBytes);

            // Rewinds so the Icon constructor reads from the header rather than from the end of
            // the stream.
            stream.Position = 0;
            return new Icon(stream);
        }
    }

    /// <summary>
    /// Adds 5 degrees to the hue of every pixel with nonzero alpha, keeping alpha, saturation and
    /// brightness, and writes it back into the same bitmap, which it also returns. Fully
    /// transparent pixels are left untouched. Hues pushed above 360 are clamped to 360 by
    /// ColorFromAhsb rather than wrapped, and come out as red.
    /// </summary>
    private static Bitmap ShiftHue(this Bitmap bitmap)
    {
        foreach (var y in Enumerable.Range(0, bitmap.Height))
        {
            foreach (var x in Enumerable.Range(0, bitmap.Width))
            {
                var pixel = bitmap.GetPixel(x, y);
                if (pixel.A > 0)
                {
                    var newPixel = ColorFromAhsb(Convert.ToInt32(pixel.A), pixel.GetHue() + 5, pixel.GetSaturation(), pixel.GetBrightness());
                    bitmap.SetPixel(x, y, newPixel);
                }
            }
        }

        return bitmap;
    }

    /// <summary>
    /// Converts alpha, hue in degrees, and saturation and brightness from 0 to 1 into an RGB
    /// colour, after clamping each input into its range.
    /// </summary>
    private static Color ColorFromAhsb(int alpha, float hue, float saturation, float brightness)
    {
        if (0 > alpha)
            alpha = 0;

        if (255 < alpha)
            alpha = 255;

        if (0 > hue)
            hue = 0;

        if (360 < hue)
            hue = 360;

        if (0 > saturation)
            saturation = 0;

        if (1 < saturation)
            saturation = 1;

        if (0 > brightness)
            brightness = 0;

        if (1 < brightness)
            brightness = 1;

        // With no saturation every channel equals the brightness, giving grey; brightness 0.5
        // gives 128 on each channel, because 127.5 rounds to even.
        if (0 == saturation)
            return Color.FromArgb(alpha, Convert.ToInt32(brightness*255), Convert.ToInt32(brightness*255),
                Convert.ToInt32(brightness*255));

        float fMax, fMid, fMin;

        // fMax and fMin are the strongest and weakest channel levels. Above half brightness they
        // are measured from white; at or below half, from black.
        if (0.5 < brightness)
        {
            fMax = brightness - (brightness*saturation) + saturation;
            fMin = brightness + (brightness*saturation) - saturation;
        }
        else
        {
            fMax = brightness + (brightness*saturation);
            fMin = brightness - (brightness*saturation);
        }

        // The hue circle is split into six 60-degree sextants, and the sextant number picks which
        // channel gets fMax, fMid and fMin in the switch below.
        var iSextant = (int) Math.Floor(hue/60f);
        // Hues from 300 up become negative, so sextant 5 measures its position back from 360.
        if (300f <= hue)
        {
            hue -= 360f;
        }
        hue /= 60f;
        // Leaves hue as a signed offset within the sextant, and fMid is interpolated from it.
        // Example for hue 90, saturation 1, brightness 0.5: fMax is 1 and fMin is 0, the sextant
        // is 1, and 1.5 minus 2 gives -0.5. The odd branch then gives fMid 0.5, and case 1 returns
        // red 128, green 255, blue 0.
        hue -= 2f*(float) Math.Floor(((iSextant + 1f)%6f)/2f);
        if (0 == iSextant%2)
        {
            fMid = hue*(fMax - fMin) + fMin;
        }
        else
        {
            fMid = fMin - hue*(fMax - fMin);
        }

        // The scaled values are clamped again so that every channel passed to Color.FromArgb lies
        // within 0 to 255, which that method requires.
        var iMax = Convert.ToInt32(fMax*255);
        var iMid = Convert.ToInt32(fMid*255);
        var iMin = Convert.ToInt32(fMin*255);

        if (0 > iMax)
            iMax = 0;

        if (255 < iMax)
            iMax = 255;

        if (0 > iMin)
            iMin = 0;

        if (255 < iMin)
            iMin = 255;

        if (0 > iMid)
            iMid = 0;

        if (255 < iMid)
            iMid = 255;

        // Sextant 0, and sextant 6 reached only by a hue of exactly 360, fall to default, with red
        // as the strongest channel.
        switch (iSextant)
        {
            case 1:
                return Color.FromArgb(alpha, iMid, iMax, iMin);
            case 2:
                return Color.FromArgb(alpha, iMin, iMax, iMid);
            case 3:
                return Color.FromArgb(alpha, iMin, iMid, iMax);
            case 4:
                return Color.FromArgb(alpha, iMid, iMin, iMax);
            case 5:
                return Color.FromArgb(alpha, iMax, iMin, iMid);
            default:
                return Color.FromArgb(alpha, iMax, iMid, iMin);
        }
    }

    /// <summary>
    /// Frame i is shifted by 5 times (i + 1) degrees, so 7 frames get 5, 10 and so on up to 35
    /// degrees. A count of zero returns an empty array and leaves the bitmap as it was.
    /// </summary>
    public static Icon[] ToIconArray(Bitmap bmp, int totalIcons)
    {
        var icons = new Icon[totalIcons];
        for (var i = 0; i < totalIcons; i++)
        {
            // The return value is not needed because bmp itself is modified, so the next pass
            // starts from this frame's colours.
            ShiftHue(bmp);
            icons.SetValue(ToIcon(bmp), i);
        }
        return icons;
    }

    #region Icon unmanaged structs

    /// <summary>
    /// Fields follow the ICO header's order and sizes, which Write and the Marshal.SizeOf offset in
    /// ToIcon both rely on.
    /// </summary>
    internal struct IconHeader
    {
        private short reserved;
        private short imageType;
        private short imageCount;

        public IconHeader(BinaryReader reader)
        {
            this = new IconHeader();

            SetReserved(reader.ReadInt16());
            SetImageType(reader.ReadInt16());
            SetImageCount(reader.ReadInt16());
        }

        public short GetReserved()
        {
            return reserved;
        }

        public void SetReserved(short value)
        {
            reserved = value;
        }

        public short GetImageType()
        {
            return imageType;
        }

        public void SetImageType(short value)
        {
            imageType = value;
        }

        public short GetImageCount()
        {
            return imageCount;
        }

        public void SetImageCount(short value)
        {
            imageCount = value;
        }

        /// <summary>
        /// BinaryWriter writes little-endian, the byte order ICO uses.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(GetReserved());
            writer.Write(GetImageType());
            writer.Write(GetImageCount());
        }
    }

    /// <summary>
    /// Sixteen bytes in directory-entry order: width, height, colour count, reserved byte, planes,
    /// bit count, data length and data offset.
    /// </summary>
    internal struct IconDirectoryEntry
    {
        private byte width;
        private byte height;
        private byte colorCount;
        private byte reserved;

        private short planes;
        private short bitCount;

        private int bytesInRes;
        private int imageOffset;

        /// <summary>
        /// Reads fields in the order Write emits them, so a written entry reads back unchanged.
        /// </summary>
        public IconDirectoryEntry(BinaryReader reader)
        {
            this = new IconDirectoryEntry();

            SetWidth(reader.ReadByte());
            SetHeight(reader.ReadByte());
            SetColorCount(reader.ReadByte());
            SetReserved(reader.ReadByte());
            SetPlanes(reader.ReadInt16());
            SetBitCount(reader.ReadInt16());
            SetBytesInRes(reader.ReadInt32());
            SetImageOffset(reader.ReadInt32());
        }

        public byte GetWidth()
        {
            return width;
        }

        public void SetWidth(byte value)
        {
            width = value;
        }

        public byte GetHeight()
        {
            return height;
        }

        public void SetHeight(byte value)
        {
            height = value;
        }

        public byte GetColorCount()
        {
            return colorCount;
        }

        public void SetColorCount(byte value)
        {
            colorCount = value;
        }

        public byte GetReserved()
        {
            return reserved;
        }

        public void SetReserved(byte value)
        {
            reserved = value;
        }

        public short GetPlanes()
        {
            return planes;
        }

        public void SetPlanes(short value)
        {
            planes = value;
        }

        public short GetBitCount()
        {
            return bitCount;
        }

        public void SetBitCount(short value)
        {
            bitCount = value;
        }

        public int GetBytesInRes()
        {
            return bytesInRes;
        }

        public void SetBytesInRes(int value)
        {
            bytesInRes = value;
        }

        public int GetImageOffset()
        {
            return imageOffset;
        }

        public void SetImageOffset(int value)
        {
            imageOffset = value;
        }

        public void Write(BinaryWriter writer)
        {
            writer.Write(GetWidth());
            writer.Write(GetHeight());
            writer.Write(GetColorCount());
            writer.Write(GetReserved());
            writer.Write(GetPlanes());
            writer.Write(GetBitCount());
            writer.Write(GetBytesInRes());
            writer.Write(GetImageOffset());
        }
    };

    #endregion
}
