/*
 * Shows a fixed-size about dialog whose label gets the assembly version after construction; OK, or
 * Enter through AcceptButton, closes it.
 */
using System;
using System.Windows.Forms;

namespace User_Interface
{
    /// <summary>
    /// Om: the program's name and version.
    /// </summary>
    public class Om : Form
    {
        private Label infoLabel;
        private Button okButton;

        private void InitializeComponent()
        {
            this.infoLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // infoLabel
            // 
            this.infoLabel.Location = new System.Drawing.Point(12, 9);
            this.infoLabel.Size = new System.Drawing.Size(216, 40);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(153, 55);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // Om
            // 
            this.AcceptButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(240, 90);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.infoLabel, this.okButton });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Om";
            this.ResumeLayout(false);
        }

        public Om()
        {
            InitializeComponent();

            // The label can only be filled after InitializeComponent has created it.
            infoLabel.Text = "SD Client Tools\nVersjon " + typeof(Om).Assembly.GetName().Version;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
