/*
 * Rule-list item that shows an HTTP-headers rule with a link for editing its headers. The
 * constructor moves the designer's label and link into the inherited flow panel, and the link
 * handler edits the rule's headers and keep mode in HttpHeadersDialog, writing them back and
 * raising OnRuleChanged only when the user confirms.
 */
using System.Windows.Forms;
using TorbeRo.Client.Options.UploadRules;
using TorbeRo.Drive.UI.Controls.RuleItem;

namespace TorbeRo.Drive.UI.UploadRules.RuleItem {
    [System.Reflection.Obfuscation]
    public partial class SetHttpHeader : BaseRuleItem {

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SetHttpHeader() {
            InitializeComponent();
            flowLayoutPanel.Controls.Add(label2);
            flowLayoutPanel.Controls.Add(lnkSpecifyHttpHeaders);
            // Places the link at index 1 and the label at index 2 of the flow panel, after
            // whatever occupies index 0.
            flowLayoutPanel.Controls.SetChildIndex(lnkSpecifyHttpHeaders, 1);
            flowLayoutPanel.Controls.SetChildIndex(label2, 2);
            flowLayoutPanel.Refresh();
        }
        #endregion

        #region -- Event Handlers --

        private void lnkSpecifyHttpHeaders_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            using (var dlg = new HttpHeadersDialog()) {
                // m_rule must be an HttpHeadersRules, as these casts assume; cancelling the dialog
                // leaves it unchanged.
                dlg.Headers = ((HttpHeadersRules)m_rule).Headers;
                dlg.KeepHeadersType = ((HttpHeadersRules)m_rule).KeepHeadersType;
                if (dlg.ShowDialog(this) == DialogResult.OK) {
                    ((HttpHeadersRules)m_rule).Headers = dlg.Headers;
                    ((HttpHeadersRules)m_rule).KeepHeadersType = dlg.KeepHeadersType;
                    OnRuleChanged();
                }
            }
        }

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
    }
}
