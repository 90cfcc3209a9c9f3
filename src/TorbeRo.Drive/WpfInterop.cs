/*
 * Bridges WinForms/GDI+ and WPF. It turns images and icons into WPF image sources and maps
 * visibility and window-state values between the frameworks. It also lets a WPF window be shown
 * modally over a Win32 owner or passed where an IWin32Window is expected, runs actions on the WPF
 * dispatcher, and walks the visual tree upward. Bitmap conversions go through a GDI HBITMAP that
 * is deleted right after WPF copies its pixels.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;


public static class WpfInterop
{
    /// <summary>
    /// Frees the GDI handle returned by Bitmap.GetHbitmap, which would otherwise stay allocated
    /// after each conversion.
    /// </summary>
    [DllImport("gdi32.dll")]
    private static extern bool DeleteObject(IntPtr hObject);
    /// <summary>
    /// False maps to Collapsed rather than Hidden, so the element also gives up its layout space.
    /// </summary>
    public static Visibility ToVisibility(bool visible)
    {
        if (!visible)
        {
            return Visibility.Collapsed;
        }
        return Visibility.Visible;
    }

    public static System.Windows.Controls.Image ToWpfImage(System.Drawing.Image image)
    {
        System.Windows.Controls.Image wpfImage = new System.Windows.Controls.Image();
        // Copying into a Bitmap lets any Image subtype reach GetHbitmap, and the copy is disposed
        // once converted.
        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image);
        IntPtr hBitmap = bitmap.GetHbitmap();
        // CreateBitmapSourceFromHBitmap copies the pixels, which is why the handle can be deleted
        // on the next line. Int32Rect.Empty takes the whole bitmap.
        ImageSource source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        DeleteObject(hBitmap);
        bitmap.Dispose();
        wpfImage.Source = source;
        wpfImage.Width = image.Width;
        wpfImage.Height = image.Height;
        wpfImage.Stretch = Stretch.Fill;
        return wpfImage;
    }

    public static ImageSource ToImageSource(System.Drawing.Icon icon)
    {
        // No HBITMAP is created here, so nothing needs freeing, and the icon's handle stays owned
        // by the Icon.
        ImageSource source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        return source;
    }

    public static ImageSource BitmapToImageSource(System.Drawing.Bitmap bitmap)
    {
        IntPtr hBitmap = bitmap.GetHbitmap();
        ImageSource source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        DeleteObject(hBitmap);
        return source;
    }

    /// <summary>
    /// Only Maximized and Minimized have their own mapping, and every other value becomes Normal.
    /// </summary>
    public static WindowState ToWindowState(System.Windows.Forms.FormWindowState state)
    {
        switch (state)
        {
            case System.Windows.Forms.FormWindowState.Maximized:
                return WindowState.Maximized;
            case System.Windows.Forms.FormWindowState.Minimized:
                return WindowState.Minimized;
            default:
                return WindowState.Normal;
        }
    }

    public static System.Windows.Forms.FormWindowState ToFormWindowState(WindowState state)
    {
        switch (state)
        {
            case WindowState.Maximized:
                return System.Windows.Forms.FormWindowState.Maximized;
            case WindowState.Minimized:
                return System.Windows.Forms.FormWindowState.Minimized;
            default:
                return System.Windows.Forms.FormWindowState.Normal;
        }
    }

    public static bool? ShowDialogWithOwner(this Window window, IntPtr owner)
    {
        System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(window);
        // The owner is set before ShowDialog so the Win32 window owns the dialog for its whole
        // modal run.
        helper.Owner = owner;
        window.ShowDialog();
        // DialogResult is read after ShowDialog returns and is null if the window closed without
        // one being set.
        return window.DialogResult;
    }

    public static System.Windows.Forms.IWin32Window AsWin32Window(this Window window)
    {
        return new WindowHandleWrapper(window);
    }

    /// <summary>
    /// Creates a WPF Application when none exists so that Application.Current and its dispatcher
    /// are available. Off the dispatcher thread, Invoke blocks until the action has run there; on
    /// it, the action runs directly.
    /// </summary>
    public static void RunOnUiThread(Action action)
    {
        if (Application.Current == null)
        {
            new Application();
        }
        if (!Application.Current.Dispatcher.CheckAccess())
        {
            Application.Current.Dispatcher.Invoke(action, new object[0]);
            return;
        }
        action.Invoke();
    }

    /// <summary>
    /// Starts from the parent, never the child itself, and returns default(T), which is null, once
    /// the root is passed without a match. Example: for a button in a panel in a window,
    /// FindAncestor&lt;Window&gt; checks each visual parent in turn until it reaches the window.
    /// </summary>
    public static T FindAncestor<T>(DependencyObject child) where T : DependencyObject
    {
        DependencyObject parent = VisualTreeHelper.GetParent(child);
        if (parent == null)
        {
            return default(T);
        }
        T ancestor = parent as T;
        if (ancestor != null)
        {
            return ancestor;
        }
        return FindAncestor<T>(parent);
    }

    private class WindowHandleWrapper : System.Windows.Forms.IWin32Window
    {
        public IntPtr Handle { get; private set; }

        public WindowHandleWrapper(Window window)
        {
            // The handle is read once, and it is IntPtr.Zero if the window's native handle has not
            // been created yet.
            Handle = new System.Windows.Interop.WindowInteropHelper(window).Handle;
        }
    }
}
