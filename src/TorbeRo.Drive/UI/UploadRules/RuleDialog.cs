/*
 * Lets the user create or edit an upload rule that applies either an HTTP-headers action or a
 * compression action to a chosen target and file filter. The caller sets SelectedAccount first,
 * which fills the action list and shows the matching option panel, and then optionally Rule to
 * load an existing rule for editing; Rule reads the combo box's bound list, so this order is
 * required. Headers are edited in a separate HttpHeadersDialog and held in m_http until OK, when
 * btnOK_Click creates or updates m_rule from the action, headers, account and filters. IsValid
 * keeps the OK button enabled only while the chosen action and both filter controls are complete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Base;
using TorbeRo.Client.Options.UploadRules;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Shared.Dialogs;

namespace TorbeRo.Drive.UI.UploadRules {

    [System.Reflection.Obfuscation]
    public partial class RuleDialog : BaseDialog {
        #region -- Private Fields --

        private BaseRules m_rule;
        private CloudAccount m_selectedAccount;
        /// <summary>
        /// Headers and keep mode edited through OpenHeadersDialog; they are written into the rule's
        /// properties only in btnOK_Click, and a new rule starts in Mixed mode.
        /// </summary>
        private readonly HttpHeadersRules m_http = new HttpHeadersRules(TorbeRo.Base.HttpUtil.KeepHeadersType.Mixed);
        /// <summary>
        /// True while Rule selects the action, so the selection-change handler does not pop up the
        /// headers dialog during loading.
        /// </summary>
        private bool m_onInit;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RuleDialog() {
            InitializeComponent();
            // No action is selected yet, so this disables OK until SelectedAccount fills the list.
            IsValid();
        }

        #endregion

        #region -- Public Members --

        public CloudAccount SelectedAccount {
            set {
                m_selectedAccount = value;
                targetControl.SelectedAccount = value;
                // Distribution targets are offered only for Amazon storage.
                if (m_selectedAccount.GetStorage().CloudType != CloudType.Amazon) {
                    targetControl.HideDistribution();
                }

                var actions = new List<ActionItem>();
                actions.Add(new ActionItem(RuleType.HttpHeaders));
                cmbAction.DataSource = actions;
                cmbAction.SelectedIndexChanged += cmbAction_SelectedIndexChanged;
                // Called directly so the option panel matches the initial HttpHeaders selection;
                // the form is not yet visible then, so no headers dialog opens.
                cmbAction_SelectedIndexChanged(null, EventArgs.Empty);
            }
        }

        public BaseRules Rule {
            set {
                m_rule = value;
                m_onInit = true;
                // SelectedAccount lists only HttpHeaders, so a Compression item is added here when
                // an existing CompressionRules rule is edited.
                if (m_rule is CompressionRules) {
                    var actions = (List<ActionItem>)cmbAction.DataSource;
                    if (actions.Find(new ActionItem(RuleType.Compression).Match) == null) {
                        actions = new List<ActionItem>(actions);
                        actions.Add(new ActionItem(RuleType.Compression));
                        cmbAction.DataSource = actions;
                    }
                    cmbAction.SelectedItem = actions.Find(new ActionItem(RuleType.Compression).Match);
                } else if (m_rule is HttpHeadersRules) {
                    cmbAction.SelectedItem = ((List<ActionItem>) cmbAction.DataSource).Find(new ActionItem(RuleType.HttpHeaders).Match);
                    m_http.Headers = ((HttpHeadersRules) m_rule).Headers;
                    m_http.KeepHeadersType = ((HttpHeadersRules) m_rule).KeepHeadersType;
                }

                m_onInit = false;
                // Once a rule is loaded its action type is fixed; only headers, target and file
                // filter can change.
                cmbAction.Enabled = false;
                BucketFilter = m_rule.BucketFilter;
                fileFilter.Filter = m_rule.FileFilter;
                Text = Resources.strEditRule;
            }
            get { return m_rule; }
        }

        [DefaultValue(null), Localizable(false), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BucketFilter BucketFilter {
            get { return targetControl.BucketFilter; }
            set {
                targetControl.BucketFilter = value;
                IsValid();
            }
        }

        #endregion

        #region -- Event Handlers --

        #region -- Controls --

        private void cmbAction_SelectedIndexChanged(object sender, EventArgs e) {
            // Both option panels are hidden first, then only the one for the selected action is
            // shown.
            lblCompression.Visible = false;
            pnlHeaders.Visible = false;
            switch (((ActionItem)cmbAction.SelectedItem).Action) {
                case RuleType.Compression:
                    lblCompression.Visible = true;
                    break;
                case RuleType.HttpHeaders:
                    pnlHeaders.Visible = true;
                    // For HttpHeaders with no headers yet, the headers dialog opens at once, but
                    // only when the form is showing and not while Rule is loading.
                    if (Visible && !m_onInit && m_http.Headers.Count == 0) {
                        OpenHeadersDialog();
                    }
                    break;
            }
        }

        private void btnOK_Click(object sender, EventArgs e) {
            switch (((ActionItem)cmbAction.SelectedItem).Action) {
                case RuleType.Compression:
                    // An edited rule keeps its instance; only a new rule is created here.
                    if (m_rule == null) {
                        m_rule = new CompressionRules();
                    }
                    break;
                case RuleType.HttpHeaders:
                    if (m_http.Headers.Count == 0) {
                        MessageBoxHelper.ShowWarning(this, Resources.strSpecifyAtListOneHeader, AppContext.GetProductName());
                        // Resetting DialogResult keeps the form open so the user can add headers
                        // through the focused link.
                        DialogResult = DialogResult.None;
                        lnkSpecifyHeaders.Select();
                        return;
                    }
                    if (m_rule == null) {
                        m_rule = new HttpHeadersRules();
                    }
                    ((HttpHeadersRules)m_rule).Headers = m_http.Headers;
                    ((HttpHeadersRules)m_rule).KeepHeadersType = m_http.KeepHeadersType;
                    break;
            }

            // Applied to both new and edited rules, so SelectedAccount must have been set before
            // OK is clicked.
            m_rule.AccountID = m_selectedAccount.GetStorage().ID;
            m_rule.BucketFilter = BucketFilter;
            m_rule.FileFilter = fileFilter.Filter;
        }

        private void targetControl_Changed(object sender, EventArgs e) {
            IsValid();
        }

        private void lnkSpecifyHeaders_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            OpenHeadersDialog();
        }

        #endregion
        #endregion

        #region -- Protected Methods --

        /// <summary>
        /// Free the instance variables of this object.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region -- Private Methods --

        /// <summary>
        /// Example: with HttpHeaders selected and zero headers OK is disabled whatever the filters
        /// say; with Compression it depends only on targetControl.IsValid and fileFilter.IsValid.
        /// </summary>
        private void IsValid() {
            if (cmbAction.SelectedItem == null) {
                btnOK.Enabled = false;
            } else if (((ActionItem)cmbAction.SelectedItem).Action == RuleType.HttpHeaders) {
                btnOK.Enabled = m_http.Headers.Count > 0;
            } else {
                btnOK.Enabled = true;
            }
            btnOK.Enabled = btnOK.Enabled && targetControl.IsValid && fileFilter.IsValid;
        }

        private void OpenHeadersDialog() {
            // On cancel m_http keeps its previous values; IsValid runs either way to refresh the
            // OK button.
            using (var dlg = new HttpHeadersDialog()) {
                dlg.Headers = m_http.Headers;
                dlg.KeepHeadersType = m_http.KeepHeadersType;
                if (dlg.ShowDialog(this) == DialogResult.OK) {
                    m_http.Headers = dlg.Headers;
                    m_http.KeepHeadersType = dlg.KeepHeadersType;
                }
            }
            IsValid();
        }

        #endregion

        #region -- Internal Classes --

        /// <summary>
        /// Combo box entry for one rule type: ToString supplies the display text, and Match, used
        /// as a List.Find predicate, compares only the rule type.
        /// </summary>
        [System.Reflection.Obfuscation]
        private class ActionItem {
            #region membes
            private readonly string m_name;

            public readonly RuleType Action;
            #endregion

            public ActionItem(RuleType action) {
                Action = action;
                m_name = AppHelpers.GetRuleTypeText(action);
            }

            public bool Match(ActionItem accountLocationItem) {
                return Action == accountLocationItem.Action;
            }

            public override string ToString() {
                return m_name;
            }
        }
        #endregion
    }
}
