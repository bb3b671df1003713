/*
 * Copies five settings from the registry wrapper into the dialog's fields at construction and
 * writes all five back only when OK is clicked. Avbryt or Escape closes the dialog with Cancel and
 * writes nothing.
 */
using System;
using System.Windows.Forms;
using SDDLib;

namespace User_Interface
{
    /// <summary>
    /// Preferanser: edits the widget's settings; OK stores them, Avbryt stores nothing.
    /// </summary>
    public class Options : Form
    {
        private Label urlLabel;
        private TextBox urlBox;
        private Label portLabel;
        private NumericUpDown portBox;
        private Label userLabel;
        private TextBox userBox;
        private Label passLabel;
        private TextBox passBox;
        private CheckBox autoCompleteBox;
        private Button okButton;
        private Button avbrytButton;

        private RegistryWrapper reg = new RegistryWrapper("Client Tools");

        private void InitializeComponent()
        {
            this.urlLabel = new System.Windows.Forms.Label();
            this.urlBox = new System.Windows.Forms.TextBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.portBox = new System.Windows.Forms.NumericUpDown();
            this.userLabel = new System.Windows.Forms.Label();
            this.userBox = new System.Windows.Forms.TextBox();
            this.passLabel = new System.Windows.Forms.Label();
            this.passBox = new System.Windows.Forms.TextBox();
            this.autoCompleteBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.avbrytButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.portBox)).BeginInit();
            this.SuspendLayout();
            // 
            // urlLabel
            // 
            this.urlLabel.Location = new System.Drawing.Point(12, 15);
            this.urlLabel.Size = new System.Drawing.Size(80, 20);
            this.urlLabel.Text = "Server:";
            // 
            // urlBox
            // 
            this.urlBox.Location = new System.Drawing.Point(100, 12);
            this.urlBox.Size = new System.Drawing.Size(208, 20);
            this.urlBox.TabIndex = 0;
            // 
            // portLabel
            // 
            this.portLabel.Location = new System.Drawing.Point(12, 41);
            this.portLabel.Size = new System.Drawing.Size(80, 20);
            this.portLabel.Text = "Port:";
            // 
            // portBox
            // 
            this.portBox.Location = new System.Drawing.Point(100, 38);
            this.portBox.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.portBox.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.portBox.Size = new System.Drawing.Size(80, 20);
            this.portBox.TabIndex = 1;
            // 
            // userLabel
            // 
            this.userLabel.Location = new System.Drawing.Point(12, 67);
            this.userLabel.Size = new System.Drawing.Size(80, 20);
            this.userLabel.Text = "Bruker:";
            // 
            // userBox
            // 
            this.userBox.Location = new System.Drawing.Point(100, 64);
            this.userBox.Size = new System.Drawing.Size(208, 20);
            this.userBox.TabIndex = 2;
            // 
            // passLabel
            // 
            this.passLabel.Location = new System.Drawing.Point(12, 93);
            this.passLabel.Size = new System.Drawing.Size(80, 20);
            this.passLabel.Text = "Passord:";
            // 
            // passBox
            // 
            this.passBox.Location = new System.Drawing.Point(100, 90);
            this.passBox.Size = new System.Drawing.Size(208, 20);
            this.passBox.TabIndex = 3;
            this.passBox.UseSystemPasswordChar = true;
            // 
            // autoCompleteBox
            // 
            this.autoCompleteBox.Location = new System.Drawing.Point(100, 116);
            this.autoCompleteBox.Size = new System.Drawing.Size(208, 20);
            this.autoCompleteBox.TabIndex = 4;
            this.autoCompleteBox.Text = "Foreslå tidligere søk";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(152, 148);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // avbrytButton
            // 
            this.avbrytButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.avbrytButton.Location = new System.Drawing.Point(233, 148);
            this.avbrytButton.Size = new System.Drawing.Size(75, 23);
            this.avbrytButton.TabIndex = 6;
            this.avbrytButton.Text = "Avbryt";
            // 
            // Options
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.avbrytButton;
            this.ClientSize = new System.Drawing.Size(320, 183);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.urlLabel, this.urlBox, this.portLabel, this.portBox, this.userLabel, this.userBox,
            this.passLabel, this.passBox, this.autoCompleteBox, this.okButton, this.avbrytButton});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Preferanser";
            ((System.ComponentModel.ISupportInitialize)(this.portBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public Options()
        {
            InitializeComponent();

            urlBox.Text = reg.URL;
            // The stored port must lie in the box's range of 1 to 65535, or setting Value throws
            // and construction fails.
            portBox.Value = reg.RemotePort;
            userBox.Text = reg.User;
            passBox.Text = reg.Pass;
            autoCompleteBox.Checked = reg.AutoComplete;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            reg.URL = urlBox.Text;
            reg.RemotePort = (int)portBox.Value;
            reg.User = userBox.Text;
            reg.Pass = passBox.Text;
            reg.AutoComplete = autoCompleteBox.Checked;
            // Setting DialogResult closes the modal dialog and makes ShowDialog return OK, which
            // notConfigured checks.
            DialogResult = DialogResult.OK;
        }
    }
}
