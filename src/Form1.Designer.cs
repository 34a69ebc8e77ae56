using System.Drawing;
using System.Windows.Forms;

namespace CalteRex
{
    partial class Form1
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            button1 = new Button();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            button2 = new Button();
            lblMessageApp = new Label();
            RTB_LOG = new RichTextBox();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Segoe UI", 48F, FontStyle.Regular, GraphicsUnit.Point);
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(405, 86);
            label1.TabIndex = 0;
            label1.Text = "BAC A SABLE";
            // 
            // button1
            // 
            button1.Location = new Point(938, 100);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 1;
            button1.Text = "displayinfo";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(938, 208);
            label2.Name = "label2";
            label2.Size = new Size(38, 15);
            label2.TabIndex = 2;
            label2.Text = "label2";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(938, 302);
            label3.Name = "label3";
            label3.Size = new Size(38, 15);
            label3.TabIndex = 3;
            label3.Text = "label3";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(938, 475);
            label4.Name = "label4";
            label4.Size = new Size(38, 15);
            label4.TabIndex = 4;
            label4.Text = "label4";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(938, 380);
            label5.Name = "label5";
            label5.Size = new Size(38, 15);
            label5.TabIndex = 5;
            label5.Text = "label5";
            // 
            // button2
            // 
            button2.Location = new Point(922, 40);
            button2.Name = "button2";
            button2.Size = new Size(106, 23);
            button2.TabIndex = 6;
            button2.Text = "ApplyUpdate";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // lblMessageApp
            // 
            lblMessageApp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblMessageApp.AutoSize = true;
            lblMessageApp.Location = new Point(422, 535);
            lblMessageApp.Name = "lblMessageApp";
            lblMessageApp.Size = new Size(48, 15);
            lblMessageApp.TabIndex = 7;
            lblMessageApp.Text = "ztetzyzy";
            lblMessageApp.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // RTB_LOG
            // 
            RTB_LOG.Location = new Point(28, 117);
            RTB_LOG.Name = "RTB_LOG";
            RTB_LOG.Size = new Size(717, 373);
            RTB_LOG.TabIndex = 8;
            RTB_LOG.Text = "";
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1145, 559);
            Controls.Add(RTB_LOG);
            Controls.Add(lblMessageApp);
            Controls.Add(button2);
            Controls.Add(label5);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(button1);
            Controls.Add(label1);
            Name = "Form1";
            Text = "BAC A SABLE";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label label1;
        private Button button1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Button button2;
        private Label lblMessageApp;
        private RichTextBox RTB_LOG;
    }
}
