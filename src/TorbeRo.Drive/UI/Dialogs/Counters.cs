/*
 * Shows live traffic counters in a property grid bound to a GridOptions object. Load starts a
 * one-second timer whose ticks launch a background worker, which fetches traffic details from the
 * alarm dispatcher off the UI thread. Its completion handler copies them into the grid object and
 * refreshes the grid, and FormClosing stops the timer. A pin button added to the grid's own
 * toolbar toggles TopMost and saves that choice.
 */
using System;
using System.Windows.Forms;
using TorbeRo.Shared.Dialogs;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Remote;

namespace TorbeRo.Drive.UI.Dialogs
{
  public class Counters : BaseDialog
  {
    #region Components
    private System.ComponentModel.IContainer components;
    readonly GridOptions MyCounters = new GridOptions();
    /// <summary>
    /// Passed from DoWork, on the worker thread, to RunWorkerCompleted, on the UI thread.
    /// </summary>
    private TrafficDetails m_trafficDetails;

    private PropertyGrid CountersGrid;
    #endregion

    public Counters()
    {
      InitializeComponent();
      SetupForm();

      Text = String.Format(Properties.Resources.CountersFormTitle, AppContext.ProductLongName(), Text);
    }

    void SetupForm()
    {
      CountersGrid.SelectedObject = MyCounters;
      ToolStrip toolStrip = null;

      // Finds the grid's built-in toolbar among its child controls; if there is none, the method
      // returns early and TopMost keeps the designer's value of true.
      foreach (Control child in CountersGrid.Controls)
      {
        toolStrip = child as ToolStrip;
        if (toolStrip != null)
          break;
      }

      if (toolStrip == null)
        return;

      var buttonItem = new ToolStripButton(Properties.Resources.strStayOnTop);
      buttonItem.Alignment = ToolStripItemAlignment.Right;
      buttonItem.CheckOnClick = true;
      buttonItem.Checked = AppConfiguration.Settings.CountersAlwaysOnTop;
      buttonItem.Image = Properties.Resources.pin;

      TopMost = AppConfiguration.Settings.CountersAlwaysOnTop;

      buttonItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
      buttonItem.ToolTipText = Properties.Resources.strStayOnTop;
      // Subscribed only after Checked is set from the saved setting, so setting up the button does
      // not fire the handler and re-save the settings.
      buttonItem.CheckedChanged += MyButtonCheckedChanged;

      toolStrip.Items.Add(buttonItem);
    }

    void MyButtonCheckedChanged(Object sender, EventArgs e)
    {
      var buttonItem = (ToolStripButton)sender;
      TopMost = buttonItem.Checked;
      AppConfiguration.Settings.CountersAlwaysOnTop = buttonItem.Checked;
      AppConfiguration.SaveSettings();
    }

    void MyPropertyGridPropertySortChanged(object sender, EventArgs e)
    {
      // Setting Categorized raises this event again, but the condition is then false, so it does
      // not loop.
      if (CountersGrid.PropertySort == PropertySort.CategorizedAlphabetical)
        CountersGrid.PropertySort = PropertySort.Categorized;
    }

    void CountersFormClosing(object sender, FormClosingEventArgs e)
    {
      UpdateTimer.Stop();
    }

    void CountersLoad(object sender, EventArgs e)
    {
      UpdateTimer.Start();
    }

    void UpdateTimerTick(object sender, EventArgs e)
    {
      // Skips the tick while a fetch is still running, so slow fetches never overlap.
      if (BackgroundWorker.IsBusy)
        return;

      BackgroundWorker.RunWorkerAsync();
    }


    void BackgroundWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      m_trafficDetails = AlarmDispatcher.Instance.GetTrafficDetails();
    }

    void BackgroundWorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
      MyCounters.Update(m_trafficDetails);
      CountersGrid.Refresh();
    }

    #region Buttons

    void CancelBtnClick(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// btnOK is wired here with DialogResult None, so resetting leaves the dialog open; the grid
    /// shows the reset values on the next tick.
    /// </summary>
    void ResetBtnClick(object sender, EventArgs e)
    {
      AlarmDispatcher.Instance.ResetStatistics();
    }
    #endregion

    /// <summary>
    /// Dispose the whole UI.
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
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Counters));
      this.CountersGrid = new System.Windows.Forms.PropertyGrid();
      this.UpdateTimer = new System.Windows.Forms.Timer(this.components);
      this.BackgroundWorker = new System.ComponentModel.BackgroundWorker();
      this.ButtonsPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Click += new System.EventHandler(this.CancelBtnClick);
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Click += new System.EventHandler(this.ResetBtnClick);
      // 
      // bottomLine
      // 
      resources.ApplyResources(this.bottomLine, "bottomLine");
      // 
      // ButtonsPanel
      // 
      resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");
      // 
      // CountersGrid
      // 
      resources.ApplyResources(this.CountersGrid, "CountersGrid");
      this.CountersGrid.Name = "CountersGrid";
      this.CountersGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
      this.CountersGrid.PropertySortChanged += new System.EventHandler(this.MyPropertyGridPropertySortChanged);
      // 
      // UpdateTimer
      // 
      this.UpdateTimer.Interval = 1000;
      this.UpdateTimer.Tick += new System.EventHandler(this.UpdateTimerTick);
      // 
      // BackgroundWorker
      // 
      this.BackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorkerDoWork);
      this.BackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorkerRunWorkerCompleted);
      // 
      // Counters
      // 
      this.AcceptButton = this.btnCancel;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.CountersGrid);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.Name = "Counters";
      this.TopMost = true;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CountersFormClosing);
      this.Load += new System.EventHandler(this.CountersLoad);
      this.Controls.SetChildIndex(this.ButtonsPanel, 0);
      this.Controls.SetChildIndex(this.CountersGrid, 0);
      this.ButtonsPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion

    private System.Windows.Forms.Timer UpdateTimer;
    private System.ComponentModel.BackgroundWorker BackgroundWorker;
  }
}
