using System.Windows.Forms;
namespace SerialCom
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO.Ports;
    using System.Windows.Forms;

    partial class Converter_Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Converter_Form));
            this.ComSel = new System.Windows.Forms.ComboBox();
            this.ComPortTimer = new System.Windows.Forms.Timer(this.components);
            this.MySerialPort = new System.IO.Ports.SerialPort(this.components);
            this.timer_audio = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.label_main = new System.Windows.Forms.Label();
            this.label_EJ511 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.button_read = new System.Windows.Forms.Button();
            this.BN_CAP = new System.Windows.Forms.Button();
            this.button_FWMain = new System.Windows.Forms.Button();
            this.open_button = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.open_button)).BeginInit();
            this.SuspendLayout();
            // 
            // ComSel
            // 
            this.ComSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComSel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ComSel.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComSel.FormattingEnabled = true;
            this.ComSel.Location = new System.Drawing.Point(145, 7);
            this.ComSel.Name = "ComSel";
            this.ComSel.Size = new System.Drawing.Size(59, 22);
            this.ComSel.TabIndex = 21;
            this.ComSel.SelectedIndexChanged += new System.EventHandler(this.ComSel_SelectedIndexChanged);
            // 
            // ComPortTimer
            // 
            this.ComPortTimer.Enabled = true;
            this.ComPortTimer.Interval = 1000;
            this.ComPortTimer.Tick += new System.EventHandler(this.ComPortTimer_Tick);
            // 
            // label_main
            // 
            this.label_main.AutoSize = true;
            this.label_main.Location = new System.Drawing.Point(12, 36);
            this.label_main.Name = "label_main";
            this.label_main.Size = new System.Drawing.Size(141, 14);
            this.label_main.TabIndex = 23;
            this.label_main.Text = "Firmware Version(Main):";
            // 
            // label_EJ511
            // 
            this.label_EJ511.AutoSize = true;
            this.label_EJ511.Location = new System.Drawing.Point(12, 60);
            this.label_EJ511.Name = "label_EJ511";
            this.label_EJ511.Size = new System.Drawing.Size(155, 14);
            this.label_EJ511.TabIndex = 25;
            this.label_EJ511.Text = "Firmware Version(Capture):";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::SerialCom.Properties.Resources.dv_back;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Location = new System.Drawing.Point(15, 117);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(239, 74);
            this.pictureBox1.TabIndex = 80;
            this.pictureBox1.TabStop = false;
            // 
            // button_read
            // 
            this.button_read.BackColor = System.Drawing.Color.Transparent;
            this.button_read.BackgroundImage = global::SerialCom.Properties.Resources.btn_back;
            this.button_read.ForeColor = System.Drawing.Color.White;
            this.button_read.Location = new System.Drawing.Point(210, 7);
            this.button_read.Name = "button_read";
            this.button_read.Size = new System.Drawing.Size(52, 23);
            this.button_read.TabIndex = 79;
            this.button_read.Text = "Read";
            this.button_read.UseVisualStyleBackColor = false;
            this.button_read.Click += new System.EventHandler(this.button_read_Click);
            // 
            // BN_CAP
            // 
            this.BN_CAP.BackColor = System.Drawing.Color.Transparent;
            this.BN_CAP.BackgroundImage = global::SerialCom.Properties.Resources.btn_back;
            this.BN_CAP.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BN_CAP.ForeColor = System.Drawing.Color.White;
            this.BN_CAP.Location = new System.Drawing.Point(145, 79);
            this.BN_CAP.Name = "BN_CAP";
            this.BN_CAP.Size = new System.Drawing.Size(109, 32);
            this.BN_CAP.TabIndex = 78;
            this.BN_CAP.Text = "Capture Updated";
            this.BN_CAP.UseVisualStyleBackColor = false;
            this.BN_CAP.Click += new System.EventHandler(this.BN_CAP_Click);
            // 
            // button_FWMain
            // 
            this.button_FWMain.BackColor = System.Drawing.Color.Transparent;
            this.button_FWMain.BackgroundImage = global::SerialCom.Properties.Resources.btn_back;
            this.button_FWMain.ForeColor = System.Drawing.Color.White;
            this.button_FWMain.Location = new System.Drawing.Point(12, 79);
            this.button_FWMain.Name = "button_FWMain";
            this.button_FWMain.Size = new System.Drawing.Size(109, 32);
            this.button_FWMain.TabIndex = 24;
            this.button_FWMain.Text = "Main Updated";
            this.button_FWMain.UseVisualStyleBackColor = false;
            this.button_FWMain.Click += new System.EventHandler(this.button_FWMain_Click);
            // 
            // open_button
            // 
            this.open_button.BackColor = System.Drawing.Color.White;
            this.open_button.Cursor = System.Windows.Forms.Cursors.Hand;
            this.open_button.Image = global::SerialCom.Properties.Resources.Open;
            this.open_button.Location = new System.Drawing.Point(74, 7);
            this.open_button.Name = "open_button";
            this.open_button.Size = new System.Drawing.Size(56, 24);
            this.open_button.TabIndex = 22;
            this.open_button.TabStop = false;
            this.open_button.Visible = false;
            this.open_button.Click += new System.EventHandler(this.open_button_Click);
            // 
            // Converter_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(270, 197);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.button_read);
            this.Controls.Add(this.BN_CAP);
            this.Controls.Add(this.label_EJ511);
            this.Controls.Add(this.button_FWMain);
            this.Controls.Add(this.label_main);
            this.Controls.Add(this.open_button);
            this.Controls.Add(this.ComSel);
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "Converter_Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "UVC V1.3";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Converter_Form_Closed);
            this.Load += new System.EventHandler(this.Converter_Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.open_button)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label label_main;
        private System.IO.Ports.SerialPort MySerialPort;        

        #region Control Item Definition
       
        private PictureBox open_button;
        private Label label_EJ511;
        private Button button_FWMain;
        private ComboBox ComSel;
        private Timer ComPortTimer;
        private Button BN_CAP;
        private Timer timer_audio;
        private BackgroundWorker backgroundWorker1;
        private Button button_read;
        private PictureBox pictureBox1;
        #endregion


    }
}
