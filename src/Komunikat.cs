/*
 * Asks for up to ten digits in a masked box that callers read directly, since it is public; OK or
 * Enter closes the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace NGG_konwerter
{
    /// <summary>
    /// Dialog that asks the user for the number whose profile folder holds the contact list.
    /// </summary>
    public class Komunikat : Form
    {
        public Komunikat()
        {
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            this.lb_Numer = new System.Windows.Forms.Label();
            this.mtb_Numer_GG = new System.Windows.Forms.MaskedTextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lb_Numer
            // 
            this.lb_Numer.AutoSize = true;
            this.lb_Numer.Location = new System.Drawing.Point(12, 15);
            this.lb_Numer.Name = "lb_Numer";
            this.lb_Numer.TabIndex = 0;
            this.lb_Numer.Text = "Podaj swój numer GG:";
            // 
            // mtb_Numer_GG
            // 
            this.mtb_Numer_GG.Location = new System.Drawing.Point(135, 12);
            this.mtb_Numer_GG.Mask = "9999999999";
            this.mtb_Numer_GG.Name = "mtb_Numer_GG";
            this.mtb_Numer_GG.Size = new System.Drawing.Size(100, 20);
            this.mtb_Numer_GG.TabIndex = 1;
            // 
            // btn_OK
            // 
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.Location = new System.Drawing.Point(160, 45);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            // 
            // Komunikat
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(250, 80);
            this.Controls.Add(this.lb_Numer);
            this.Controls.Add(this.mtb_Numer_GG);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Komunikat";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Komunikat";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.Label lb_Numer;
        public System.Windows.Forms.MaskedTextBox mtb_Numer_GG;
        private System.Windows.Forms.Button btn_OK;
    }
}
