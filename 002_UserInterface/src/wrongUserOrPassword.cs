/*
 * Asks again for the user name and password after a rejection and fills in only the stored user
 * name. OK writes both back under the same registry key Options uses, and Avbryt writes nothing.
 */
using System;
using System.Windows.Forms;
using SDDLib;

namespace User_Interface
{
    /// <summary>
    /// Shown when the server rejects the stored user or password: OK stores the ones typed again.
    /// </summary>
    public class wrongUserOrPassword : Form
    {
        private Label infoLabel;
        private Label userLabel;
        private TextBox userBox;
        private Label passLabel;
        private TextBox passBox;
        private Button okButton;
        private Button avbrytButton;

        private RegistryWrapper reg = new RegistryWrapper("Client Tools");

        private void InitializeComponent()
        {
            this.infoLabel = new System.Windows.Forms.Label();
            this.userLabel = new System.Windows.Forms.Label();
            this.userBox = new System.Windows.Forms.TextBox();
            this.passLabel = new System.Windows.Forms.Label();
            this.passBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.avbrytButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // infoLabel
            // 
            this.infoLabel.Location = new System.Drawing.Point(12, 9);
            this.infoLabel.Size = new System.Drawing.Size(296, 30);
            this.infoLabel.Text = "Brukernavnet eller passordet stemmer ikke. Skriv dem inn på nytt.";
            // 
            // userLabel
            // 
            this.userLabel.Location = new System.Drawing.Point(12, 45);
            this.userLabel.Size = new System.Drawing.Size(80, 20);
            this.userLabel.Text = "Bruker:";
            // 
            // userBox
            // 
            this.userBox.Location = new System.Drawing.Point(100, 42);
            this.userBox.Size = new System.Drawing.Size(208, 20);
            this.userBox.TabIndex = 0;
            // 
            // passLabel
            // 
            this.passLabel.Location = new System.Drawing.Point(12, 71);
            this.passLabel.Size = new System.Drawing.Size(80, 20);
            this.passLabel.Text = "Passord:";
            // 
            // passBox
            // 
            this.passBox.Location = new System.Drawing.Point(100, 68);
            this.passBox.Size = new System.Drawing.Size(208, 20);
            this.passBox.TabIndex = 1;
            this.passBox.UseSystemPasswordChar = true;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(152, 100);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // avbrytButton
            // 
            this.avbrytButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.avbrytButton.Location = new System.Drawing.Point(233, 100);
            this.avbrytButton.Size = new System.Drawing.Size(75, 23);
            this.avbrytButton.TabIndex = 3;
            this.avbrytButton.Text = "Avbryt";
            // 
            // wrongUserOrPassword
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.avbrytButton;
            this.ClientSize = new System.Drawing.Size(320, 135);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.infoLabel, this.userLabel, this.userBox, this.passLabel, this.passBox, this.okButton, this.avbrytButton});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Feil brukernavn eller passord";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public wrongUserOrPassword()
        {
            InitializeComponent();

            userBox.Text = reg.User;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            reg.User = userBox.Text;
            // Both values are written even when unchanged, and an empty box stores an empty
            // string.
            reg.Pass = passBox.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
