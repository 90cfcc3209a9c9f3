using System;
using System.Windows.Forms;
using TorbeRo.Drive.Product;
using TorbeRo.Drive.Options;

namespace TorbeRo.Drive.UI.Dialogs
{
  [System.Reflection.Obfuscation(Exclude = true)] 
  public class About : BaseBannerDialog
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblProductName;
    private System.Windows.Forms.Label lblVersion;
    private System.Windows.Forms.Label lblCopyright;
    private System.Windows.Forms.Label lblLicenseKey;
    private System.Windows.Forms.LinkLabel lnkWebsite;
    private System.Windows.Forms.LinkLabel lnkLicenseAgreement;
    private System.Windows.Forms.Label lblRegistered;
    private System.Windows.Forms.Label lblExpirationDate;
    private System.Windows.Forms.LinkLabel linkBuyProduct;
    private System.Windows.Forms.TextBox textLicense;
    private System.Windows.Forms.TextBox lblLicensedTo;
    private System.Windows.Forms.TextBox lblLicenseExpiresOnValue;
    private System.Windows.Forms.Label lblLicenseExpiresOn;
    private System.Windows.Forms.TextBox textNotForResell;

    public About()
    {
      // This must run first, because every control field is null until it does and the assignments
      // below would throw.
      InitializeComponent();
      // The strAbout resource is a format string, and the product's long name fills its
      // placeholder.
      Text = String.Format(Properties.Resources.strAbout, AppContext.ProductLongName());

      lblProductName.Text = AppContext.ProductLongName();
      lblCopyright.Text = Resources.CopyrightText;
      // The read-only text boxes take the form's back colour so they look like labels while their
      // text can still be selected and copied.
      textLicense.BackColor = BackColor;
      lblLicensedTo.BackColor = BackColor;
      lblLicenseExpiresOnValue.BackColor = BackColor;
      textNotForResell.BackColor = BackColor;

      // Setting IsRegistered fills and shows the licence fields; the branches below only decide
      // the trial expiry line.
      IsRegistered = LicenseManager<LicenseService>.IsRegistered();

      // The registration state is queried again here rather than reusing the value just assigned.
      if (LicenseManager<LicenseService>.IsRegistered())
      {
        // Once this label is hidden, the &= below cannot make it visible again.
        lblExpirationDate.Visible = false;
      }
      else if (((LicenseInfo)LicenseManager<LicenseService>.IsTrial()).
          GetState() == LicenseStatus.IsValid)
      {
        // Reached only for an unregistered copy whose trial is valid; with no date the label keeps
        // its designer text.
        DateTime? exp = LicenseManager<LicenseService>.LicenseExpirationDate();

        if (exp.HasValue)
        {
          lblExpirationDate.Text = String.Format(Properties.Resources.strLabelTrialExpiresOn,
            exp.Value.ToLongDateString());
        }
      }
      else
      {
        // Reached when the copy is unregistered and the trial state is anything other than
        // IsValid. Unlike the other texts, this one is a literal rather than a resource string.
        lblExpirationDate.Text = "Trial is not activated.";
      }

      lnkWebsite.Text = Resources.WebSite;
      // &= keeps the label hidden for registered copies and also hides it for OEM builds or when
      // HideAbout is set.
      lblExpirationDate.Visible &= !AppContext.IsOEM() && !AppContext.HideAbout();
      // OK takes Cancel's position; Escape also closes through OK, since CancelButton is btnOK.
      btnOK.Location = btnCancel.Location;
      ProductVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }

    /// <summary>
    /// This property is write-only, and its only effect is on lblVersion's text.
    /// </summary>
    public String ProductVersion
    {
      set
      {
        // Null or empty leaves the designer's version text in place.
        if (String.IsNullOrEmpty(value))
          return;

        lblVersion.Text = String.Format(Properties.Resources.strBuild, value);
      }
    }

    public bool IsRegistered
    {
      // Write-only. Every licence-related control stays hidden for OEM builds or when HideAbout is
      // set, whatever the value.
      set
      {
        lblRegistered.Visible = (value && !AppContext.IsOEM() && !AppContext.HideAbout());
        if (value)
        {
          // The e-mail address and activation key go into read-only text boxes so they can be
          // copied.
          lblLicensedTo.Text = LicenseSettings.Instance.UserEmail;
          textLicense.Text = LicenseSettings.Instance.ActivateKey;

          DateTime? exp = LicenseManager<LicenseService>.LicenseExpirationDate();

          // Without an expiry date, both expiry controls are hidden. textNotForResell is not
          // touched in that case, so it keeps its designer visibility.
          if (exp.HasValue)
          {
            lblLicenseExpiresOn.Visible = !AppContext.IsOEM() && !AppContext.HideAbout();
            lblLicenseExpiresOnValue.Visible = !AppContext.IsOEM() && !AppContext.HideAbout();
            textNotForResell.Visible = !AppContext.IsOEM() && !AppContext.HideAbout();
            // ToLongDateString uses the current culture's long date pattern.
            lblLicenseExpiresOnValue.Text = LicenseManager<LicenseService>.LicenseExpirationDate().Value.ToLongDateString();
          }
          else
          {
            lblLicenseExpiresOn.Visible = false;
            lblLicenseExpiresOnValue.Visible = false;
          }
        }
        else
        {
          // Unregistered: key and expiry are blanked and hidden, and only the purchase link is
          // shown below.
          lblRegistered.Text = Properties.Resources.strIsNotLicensed;
          // The key caption is cleared here and also hidden further down.
          lblLicenseKey.Text = String.Empty;
          lblLicenseExpiresOnValue.Text = String.Empty;
          lblLicenseExpiresOn.Visible = false;
          lblLicenseExpiresOnValue.Visible = false;
        }

        // Example: if the value is false and neither OEM nor HideAbout applies, these three are
        // hidden and only the purchase link shows. With OEM set, all four are hidden whatever the
        // value is.
        lblLicensedTo.Visible = value && !AppContext.IsOEM() && !AppContext.HideAbout();
        lblLicenseKey.Visible = value && !AppContext.IsOEM() && !AppContext.HideAbout();
        textLicense.Visible = value && !AppContext.IsOEM() && !AppContext.HideAbout();
        linkBuyProduct.Visible = !value && !AppContext.IsOEM() && !AppContext.HideAbout();
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      // The base class Dispose runs whether or not disposing is true.
      base.Dispose(disposing);
    }

    #region Web functions

    private void lnkWebsite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      // Opens the same address that the link label displays.
      AppHelpers.OpenUrlAsync(Resources.WebSite);
    }

    private void lnkLicenseAgreement_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        // Opens license.txt from the application folder with its associated program; a missing
        // file or association is reported in a message box instead of propagating.
        System.Diagnostics.Process.Start(Application.StartupPath + @"\license.txt");
      }
      catch (Exception ex)
      {
        // The error box uses the dialog's caption as its title.
        MessageBoxHelper.ShowError(this, ex.Message, Text);
      }
    }

    private void linkBuyProduct_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      AppHelpers.OpenUrlAsync(AppContext.PurchaseUrl());
    }

    #endregion

    #region Dialog form events

    private void btnOK_Click(object sender, EventArgs e)
    {
      // Because CancelButton is btnOK, pressing Escape also ends up here.
      Close();
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
      this.lblProductName = new System.Windows.Forms.Label();
      this.lblVersion = new System.Windows.Forms.Label();
      this.lblCopyright = new System.Windows.Forms.Label();
      this.lblLicenseKey = new System.Windows.Forms.Label();
      this.lnkWebsite = new System.Windows.Forms.LinkLabel();
      this.lnkLicenseAgreement = new System.Windows.Forms.LinkLabel();
      this.lblRegistered = new System.Windows.Forms.Label();
      this.lblExpirationDate = new System.Windows.Forms.Label();
      this.linkBuyProduct = new System.Windows.Forms.LinkLabel();
      this.textLicense = new System.Windows.Forms.TextBox();
      this.lblLicensedTo = new System.Windows.Forms.TextBox();
      this.lblLicenseExpiresOnValue = new System.Windows.Forms.TextBox();
      this.lblLicenseExpiresOn = new System.Windows.Forms.Label();
      this.textNotForResell = new System.Windows.Forms.TextBox();
      this.ButtonsPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      // 
      // btnOK
      // 
      
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // ButtonsPanel
      // 
      resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");
      // 
      // lblProductName
      // 
      resources.ApplyResources(this.lblProductName, "lblProductName");
      this.lblProductName.BackColor = System.Drawing.Color.Transparent;
      this.lblProductName.Name = "lblProductName";
      // 
      // lblVersion
      // 
      resources.ApplyResources(this.lblVersion, "lblVersion");
      this.lblVersion.BackColor = System.Drawing.Color.Transparent;
      this.lblVersion.Name = "lblVersion";
      // 
      // lblCopyright
      // 
      resources.ApplyResources(this.lblCopyright, "lblCopyright");
      this.lblCopyright.BackColor = System.Drawing.Color.Transparent;
      this.lblCopyright.Name = "lblCopyright";
      // 
      // lblLicenseKey
      // 
      resources.ApplyResources(this.lblLicenseKey, "lblLicenseKey");
      this.lblLicenseKey.BackColor = System.Drawing.Color.Transparent;
      this.lblLicenseKey.Name = "lblLicenseKey";
      // 
      // lnkWebsite
      // 
      this.lnkWebsite.ActiveLinkColor = System.Drawing.Color.Navy;
      resources.ApplyResources(this.lnkWebsite, "lnkWebsite");
      this.lnkWebsite.BackColor = System.Drawing.Color.Transparent;
      this.lnkWebsite.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
      this.lnkWebsite.LinkColor = System.Drawing.Color.Navy;
      this.lnkWebsite.Name = "lnkWebsite";
      this.lnkWebsite.TabStop = true;
      this.lnkWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWebsite_LinkClicked);
      // 
      // lnkLicenseAgreement
      // 
      this.lnkLicenseAgreement.ActiveLinkColor = System.Drawing.Color.Navy;
      this.lnkLicenseAgreement.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.lnkLicenseAgreement, "lnkLicenseAgreement");
      this.lnkLicenseAgreement.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.lnkLicenseAgreement.LinkColor = System.Drawing.Color.Navy;
      this.lnkLicenseAgreement.Name = "lnkLicenseAgreement";
      this.lnkLicenseAgreement.TabStop = true;
      this.lnkLicenseAgreement.UseCompatibleTextRendering = true;
      this.lnkLicenseAgreement.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLicenseAgreement_LinkClicked);
      // 
      // lblRegistered
      // 
      resources.ApplyResources(this.lblRegistered, "lblRegistered");
      this.lblRegistered.BackColor = System.Drawing.Color.Transparent;
      this.lblRegistered.Name = "lblRegistered";
      // 
      // lblExpirationDate
      // 
      resources.ApplyResources(this.lblExpirationDate, "lblExpirationDate");
      this.lblExpirationDate.BackColor = System.Drawing.Color.Transparent;
      this.lblExpirationDate.Name = "lblExpirationDate";
      // 
      // linkBuyProduct
      // 
      this.linkBuyProduct.ActiveLinkColor = System.Drawing.Color.Navy;
      resources.ApplyResources(this.linkBuyProduct, "linkBuyProduct");
      this.linkBuyProduct.BackColor = System.Drawing.Color.Transparent;
      this.linkBuyProduct.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.linkBuyProduct.LinkColor = System.Drawing.Color.Navy;
      this.linkBuyProduct.Name = "linkBuyProduct";
      this.linkBuyProduct.TabStop = true;
      this.linkBuyProduct.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBuyProduct_LinkClicked);
      // 
      // textLicense
      // 
      resources.ApplyResources(this.textLicense, "textLicense");
      this.textLicense.BackColor = System.Drawing.SystemColors.Window;
      this.textLicense.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textLicense.Name = "textLicense";
      this.textLicense.ReadOnly = true;
      // 
      // lblLicensedTo
      // 
      resources.ApplyResources(this.lblLicensedTo, "lblLicensedTo");
      this.lblLicensedTo.BackColor = System.Drawing.SystemColors.Window;
      this.lblLicensedTo.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.lblLicensedTo.Name = "lblLicensedTo";
      this.lblLicensedTo.ReadOnly = true;
      // 
      // lblLicenseExpiresOnValue
      // 
      resources.ApplyResources(this.lblLicenseExpiresOnValue, "lblLicenseExpiresOnValue");
      this.lblLicenseExpiresOnValue.BackColor = System.Drawing.SystemColors.Window;
      this.lblLicenseExpiresOnValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.lblLicenseExpiresOnValue.Name = "lblLicenseExpiresOnValue";
      this.lblLicenseExpiresOnValue.ReadOnly = true;
      // 
      // lblLicenseExpiresOn
      // 
      resources.ApplyResources(this.lblLicenseExpiresOn, "lblLicenseExpiresOn");
      this.lblLicenseExpiresOn.BackColor = System.Drawing.Color.Transparent;
      this.lblLicenseExpiresOn.Name = "lblLicenseExpiresOn";
      // 
      // textNotForResell
      // 
      resources.ApplyResources(this.textNotForResell, "textNotForResell");
      this.textNotForResell.BackColor = System.Drawing.SystemColors.Window;
      this.textNotForResell.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textNotForResell.Name = "textNotForResell";
      this.textNotForResell.ReadOnly = true;
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnOK;
      this.Controls.Add(this.textNotForResell);
      this.Controls.Add(this.lblLicenseExpiresOnValue);
      this.Controls.Add(this.lblLicenseExpiresOn);
      this.Controls.Add(this.lblRegistered);
      this.Controls.Add(this.lblLicensedTo);
      this.Controls.Add(this.textLicense);
      this.Controls.Add(this.linkBuyProduct);
      this.Controls.Add(this.lblExpirationDate);
      this.Controls.Add(this.lnkLicenseAgreement);
      this.Controls.Add(this.lnkWebsite);
      this.Controls.Add(this.lblLicenseKey);
      this.Controls.Add(this.lblCopyright);
      this.Controls.Add(this.lblVersion);
      this.Controls.Add(this.lblProductName);
      this.Name = "About";
      this.Controls.SetChildIndex(this.ButtonsPanel, 0);
      this.Controls.SetChildIndex(this.bannerPanel, 0);
      this.Controls.SetChildIndex(this.lblProductName, 0);
      this.Controls.SetChildIndex(this.lblVersion, 0);
      this.Controls.SetChildIndex(this.lblCopyright, 0);
      this.Controls.SetChildIndex(this.lblLicenseKey, 0);
      this.Controls.SetChildIndex(this.lnkWebsite, 0);
      this.Controls.SetChildIndex(this.lnkLicenseAgreement, 0);
      this.Controls.SetChildIndex(this.lblExpirationDate, 0);
      this.Controls.SetChildIndex(this.linkBuyProduct, 0);
      this.Controls.SetChildIndex(this.textLicense, 0);
      this.Controls.SetChildIndex(this.lblLicensedTo, 0);
      this.Controls.SetChildIndex(this.lblRegistered, 0);
      this.Controls.SetChildIndex(this.lblLicenseExpiresOn, 0);
      this.Controls.SetChildIndex(this.lblLicenseExpiresOnValue, 0);
      this.Controls.SetChildIndex(this.textNotForResell, 0);
      this.ButtonsPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
