/*
 * Supplies tray icons derived from the application icon and caches them in static fields: seven
 * hue-shifted 16 by 16 animation frames, with packaged resource frames as a fallback, and a
 * grayscale copy of the base icon.
 */
using System;
using System.Drawing;
using TorbeRo.Drive.TrayApp.Properties;

internal static class IconProvider
{
    private static int FrameCount
    {
        get { return 7; }
    }

    public static Icon[] GetFrames()
    {
        try
        {
            return frames ?? (frames = IconConverter.ToIconArray(
                new Bitmap(AppContext.GetIcon().ToBitmap(), new Size(16, 16)),
                FrameCount));
        }
        catch (Exception e)
        {
            // A failure while building frames is logged, and the frames are loaded from resources
            // named AppInfo.ae() followed by 1 to 7. This result is cached too, so conversion is
            // not retried.
            Log.LogError(AppInfo.af(), e);
            frames = new Icon[FrameCount];
            for (int i = 0; i < FrameCount; i++)
            {
                frames.SetValue(Resources.ResourceManager.GetObject(string.Concat(AppInfo.ae(), i + 1)), i);
            }
            return frames;
        }
    }

    public static Icon GetBaseIcon()
    {
        return AppContext.GetIcon();
    }

    public static Icon GetCachedIcon()
    {
        if (cachedIcon == null)
        {
            var bitmap = BitmapProcessor.MakeGrayscale(GetBaseIcon().ToBitmap());
            var icon = IntPtr.Zero;
            icon = bitmap.GetHicon();
            cachedIcon = Icon.FromHandle(icon);
        }
        return cachedIcon;
    }

    private static Icon[] frames;
    private static Icon cachedIcon;
}
