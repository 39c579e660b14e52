/*
 * Builds a fixed-size, screen-centred dialog whose version line is filled at run time; the OK
 * button and the Enter key both close it.
 */
using System;
using System.Windows.Forms;

namespace NGG_konwerter
{
    /// <summary>
    /// "O programie" window: the program's name, version and author; OK closes it.
    /// </summary>
    public class AboutBox1 : Form
    {
        public AboutBox1()
        {
            InitializeComponent();
            this.lb_Wersja.Text = "Wersja " + typeof(AboutBox1).Assembly.GetName().Version;
        }
        private void InitializeComponent()
        {
            this.lb_Nazwa = new System.Windows.Forms.Label();
            this.lb_Wersja = new System.Windows.Forms.Label();
            this.lb_Autor = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lb_Nazwa
            // 
            this.lb_Nazwa.AutoSize = true;
            this.lb_Nazwa.Location = new System.Drawing.Point(12, 12);
            this.lb_Nazwa.Name = "lb_Nazwa";
            this.lb_Nazwa.TabIndex = 0;
            this.lb_Nazwa.Text = "NGG Konwerter";
            // 
            // lb_Wersja
            // 
            this.lb_Wersja.AutoSize = true;
            this.lb_Wersja.Location = new System.Drawing.Point(12, 35);
            this.lb_Wersja.Name = "lb_Wersja";
            this.lb_Wersja.TabIndex = 1;
            // 
            // lb_Autor
            // 
            this.lb_Autor.AutoSize = true;
            this.lb_Autor.Location = new System.Drawing.Point(12, 58);
            this.lb_Autor.Name = "lb_Autor";
            this.lb_Autor.TabIndex = 2;
            this.lb_Autor.Text = "Autor: Jan \"Jasiek\" Kowalski\r\nStrona programu : www.przyklad.example";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(197, 95);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // AboutBox1
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 130);
            this.Controls.Add(this.lb_Nazwa);
            this.Controls.Add(this.lb_Wersja);
            this.Controls.Add(this.lb_Autor);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "O programie";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.Label lb_Nazwa;
        private System.Windows.Forms.Label lb_Wersja;
        private System.Windows.Forms.Label lb_Autor;
        private System.Windows.Forms.Button okButton;
        private void okButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
