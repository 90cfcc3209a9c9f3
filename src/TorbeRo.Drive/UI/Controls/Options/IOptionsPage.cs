using System;
using System.Windows.Forms;

namespace TorbeRo.Drive.UI.Controls.Options
{
    /// <summary>
    /// One page of the options window: loaded by Init, checked by IsValid, saved by Apply.
    /// </summary>
    public interface IOptionsPage
    {
        TabPage TabPage { get; set; }

        event EventHandler Changed;

        bool IsChanged { get; }

        bool IsValid { get; }

        bool IsRestartService { get; }

        string ErrorMessage { get; }

        void Init();

        bool Apply();

        void Cancel();

        void SetFocusToInvalidControl();
    }
}
