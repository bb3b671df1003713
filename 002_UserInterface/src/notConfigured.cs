/*
 * Tells the user the search server is unset or not answering and opens Options from its button;
 * the form ends with OK only after Options has stored its settings.
 */
using System;
using System.Windows.Forms;

namespace User_Interface
{
    /// <summary>
    /// Shown when no server is set or it can't be reached: closes with OK once Options was stored.
    /// </summary>
    public class notConfigured : Form
    {
        private Label infoLabel;
        private Button optionsButton;
        private Button avbrytButton;

        private void InitializeComponent()
        {
            this.infoLabel = new System.Windows.Forms.Label();
            this.optionsButton = new System.Windows.Forms.Button();
            this.avbrytButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // infoLabel
            // 
            this.infoLabel.Location = new System.Drawing.Point(12, 9);
            this.infoLabel.Size = new System.Drawing.Size(296, 45);
            this.infoLabel.Text = "Søkeserveren er ikke satt opp, eller den svarer ikke. Sjekk serveren under Preferanser.";
            // 
            // optionsButton
            // 
            this.optionsButton.Location = new System.Drawing.Point(122, 60);
            this.optionsButton.Size = new System.Drawing.Size(105, 23);
            this.optionsButton.TabIndex = 0;
            this.optionsButton.Text = "Preferanser...";
            this.optionsButton.Click += new System.EventHandler(this.optionsButton_Click);
            // 
            // avbrytButton
            // 
            this.avbrytButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.avbrytButton.Location = new System.Drawing.Point(233, 60);
            this.avbrytButton.Size = new System.Drawing.Size(75, 23);
            this.avbrytButton.TabIndex = 1;
            this.avbrytButton.Text = "Avbryt";
            // 
            // notConfigured
            // 
            this.AcceptButton = this.optionsButton;
            this.CancelButton = this.avbrytButton;
            this.ClientSize = new System.Drawing.Size(320, 95);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.infoLabel, this.optionsButton, this.avbrytButton});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ingen server";
            this.ResumeLayout(false);
        }

        public notConfigured()
        {
            InitializeComponent();
        }

        private void optionsButton_Click(object sender, EventArgs e)
        {
            Options p = new Options();
            // If Options is cancelled, this form stays open for another try or Avbryt.
            if (p.ShowDialog() == DialogResult.OK)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
