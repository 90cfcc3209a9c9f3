/*
 * Serves images, icons and strings from the resource set tied to the ResourceImagePanel type
 * through read-only properties, and adds two labels set up from the same resources.
 * InitializeComponent creates the ComponentResourceManager that every property reads through, and
 * both constructors call it before anything else can be read. A shared instance is built when the
 * type is first used. Each getter does a fresh keyed lookup on every call and casts the result to
 * Image, Icon or string.
 */
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using TorbeRo.Base;


public class ResourceImagePanel : Component
{
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// This is set by the static field initializer, so Instance is never null and always returns
    /// this one object, which is created without a container.
    /// </summary>
    private static ResourceImagePanel defaultInstance = new ResourceImagePanel();

    public Label PrimaryLabel;
    public Label SecondaryLabel;

    public static ResourceImagePanel Instance
    {
        get { return defaultInstance; }
    }

    public ResourceImagePanel()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The component is registered with the container first, so disposing the container also
    /// disposes this component.
    /// </summary>
    public ResourceImagePanel(IContainer container)
    {
        container.Add(this);
        InitializeComponent();
    }

    /// <summary>
    /// The components container is disposed only when called through Dispose(), not from a
    /// finalizer, and only if one was assigned.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// This is assigned only in InitializeComponent, and every property below depends on it being
    /// set.
    /// </summary>
    System.ComponentModel.ComponentResourceManager resources;

    /// <summary>
    /// ApplyResources copies the stored property values for each label under a key prefix, and the
    /// same string then becomes the control's Name. UseMnemonic is false so that an ampersand in
    /// the text is shown as-is rather than marking an access key.
    /// </summary>
    private void InitializeComponent()
    {
        resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceImagePanel));
        PrimaryLabel = new Label();
        SecondaryLabel = new Label();
        resources.ApplyResources(PrimaryLabel, Localization.StringTable.Entry129());
        PrimaryLabel.Name = Localization.StringTable.Entry129();
        PrimaryLabel.UseMnemonic = false;
        resources.ApplyResources(SecondaryLabel, Localization.StringTable.Entry130());
        SecondaryLabel.Name = Localization.StringTable.Entry130();
        SecondaryLabel.UseMnemonic = false;
    }

    public Image HeaderImage
    {
        // GetObject returns null for a missing key, and the cast passes that null through. A
        // stored value of another type throws InvalidCastException. Lookups follow the current UI
        // culture and fall back to the neutral resources.
        get { return ((System.Drawing.Image)(resources.GetObject(Localization.StringTable.Entry131()))); }
    }

    public Image FooterImage
    {
        get { return ((System.Drawing.Image)(resources.GetObject(Localization.StringTable.Entry132()))); }
    }

    public Image LeftImage
    {
        get { return ((System.Drawing.Image)(resources.GetObject(Localization.StringTable.Entry133()))); }
    }

    public Image RightImage
    {
        get { return ((System.Drawing.Image)(resources.GetObject(Localization.StringTable.Entry134()))); }
    }

    public Image TopImage
    {
        get { return ((System.Drawing.Image)(resources.GetObject(Localization.StringTable.Entry135()))); }
    }

    public Image BottomImage
    {
        get { return ((System.Drawing.Image)(resources.GetObject(Localization.StringTable.Entry136()))); }
    }

    public Image LargeImage
    {
        get { return ((System.Drawing.Image)(resources.GetObject(Localization.StringTable.Entry137()))); }
    }

    public Icon AppIcon
    {
        get
        {
            // This is the same keyed lookup as the images, but cast to Icon, so a missing key
            // yields null.
            object obj = resources.GetObject(Localization.StringTable.Entry138());
            return (Icon)obj;
        }
    }

    public Icon TrayIcon
    {
        get
        {
            object obj = resources.GetObject(Localization.StringTable.Entry139());
            return (Icon)obj;
        }
    }

    public Image PreviewImage
    {
        get { return ((System.Drawing.Image)(resources.GetObject(Localization.StringTable.Entry140()))); }
    }

    public string TitleText
    {
        // Unlike the other text properties, this one uses GetObject with a cast instead of
        // GetString. Both return null when the key is missing.
        get { return ((string)(resources.GetObject(Localization.StringTable.Entry141()))); }
    }

    public string SubtitleText
    {
        // GetString returns null for a missing key and throws InvalidOperationException if the
        // value stored there is not a string.
        get { return resources.GetString(Localization.StringTable.Entry142()); }
    }

    public string HelpText
    {
        get { return resources.GetString(Localization.StringTable.Entry143()); }
    }

    public string HintText
    {
        get { return resources.GetString(Localization.StringTable.Entry144()); }
    }

    public string ErrorText
    {
        get { return resources.GetString(Localization.StringTable.Entry145()); }
    }

    public string WarningText
    {
        get { return resources.GetString(Localization.StringTable.Entry146()); }
    }

    public string InfoText
    {
        get { return resources.GetString(Localization.StringTable.Entry147()); }
    }

    public string NoteText
    {
        get { return resources.GetString(Localization.StringTable.Entry148()); }
    }

    public string CaptionText
    {
        get { return resources.GetString(Localization.StringTable.Entry149()); }
    }

    public string TooltipText
    {
        get { return resources.GetString(Localization.StringTable.Entry150()); }
    }

    public string PlaceholderText
    {
        get { return resources.GetString(Localization.StringTable.Entry151()); }
    }

    public string PromptText
    {
        get { return resources.GetString(Localization.StringTable.Entry152()); }
    }

    public string OkText
    {
        get { return resources.GetString(Localization.StringTable.Entry153()); }
    }

    public string CancelText
    {
        get { return resources.GetString(Localization.StringTable.Entry154()); }
    }

    public string YesText
    {
        get { return resources.GetString(Localization.StringTable.Entry155()); }
    }

    public string NoText
    {
        get { return resources.GetString(Localization.StringTable.Entry156()); }
    }

    public string CloseText
    {
        get { return resources.GetString(Localization.StringTable.Entry157()); }
    }

    public string ApplyText
    {
        get { return resources.GetString(Localization.StringTable.Entry158()); }
    }

    public string ResetText
    {
        get { return resources.GetString(Localization.StringTable.Entry159()); }
    }

    public string SaveText
    {
        get { return resources.GetString(Localization.StringTable.Entry160()); }
    }
}
