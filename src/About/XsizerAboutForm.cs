/*
 * Builds a fixed-size About dialog whose controls are all created and laid out in
 * InitializeComponent. It opens showing a not-registered notice with a visible Purchase button,
 * until a caller reports a license through SetRegisteredValues. The link labels and the Purchase
 * button pass their target strings to Process.Start, so the shell's registered handlers open the
 * browser or mail client. OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace DrasaRel.About
{
	public class XsizerAboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox fileCryptoImage;
		private System.Windows.Forms.Panel licensePanel;
		private System.Windows.Forms.LinkLabel webLinkLabel;
		private System.Windows.Forms.LinkLabel supportLinkLabel;
		private System.Windows.Forms.Panel registrationPanel;
		private System.Windows.Forms.Label registeredLabel;
		private System.Windows.Forms.Button purchaseButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Every control field is null until InitializeComponent runs here, so SetRegisteredValues
		/// works only on a constructed form.
		/// </summary>
		public XsizerAboutForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XsizerAboutForm));
			this.okButton = new System.Windows.Forms.Button();
			this.licensePanel = new System.Windows.Forms.Panel();
			this.supportLinkLabel = new System.Windows.Forms.LinkLabel();
			this.webLinkLabel = new System.Windows.Forms.LinkLabel();
			this.registrationPanel = new System.Windows.Forms.Panel();
			this.registeredLabel = new System.Windows.Forms.Label();
			this.fileCryptoImage = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.purchaseButton = new System.Windows.Forms.Button();
			this.licensePanel.SuspendLayout();
			this.registrationPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.okButton.Location = new System.Drawing.Point(264, 224);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			// 
			// licensePanel
			// 
			this.licensePanel.BackColor = System.Drawing.SystemColors.Info;
			this.licensePanel.Controls.Add(this.supportLinkLabel);
			this.licensePanel.Controls.Add(this.webLinkLabel);
			this.licensePanel.Controls.Add(this.registrationPanel);
			this.licensePanel.Controls.Add(this.fileCryptoImage);
			this.licensePanel.Controls.Add(this.label1);
			this.licensePanel.Location = new System.Drawing.Point(8, 8);
			this.licensePanel.Name = "licensePanel";
			this.licensePanel.Size = new System.Drawing.Size(336, 200);
			this.licensePanel.TabIndex = 1;
			// 
			// supportLinkLabel
			// 
			this.supportLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.supportLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(16, 22);
			this.supportLinkLabel.Location = new System.Drawing.Point(16, 160);
			this.supportLinkLabel.Name = "supportLinkLabel";
			this.supportLinkLabel.Size = new System.Drawing.Size(232, 16);
			this.supportLinkLabel.TabIndex = 5;
			this.supportLinkLabel.TabStop = true;
			this.supportLinkLabel.Text = "Support e-mail: support@product-site.example";
			this.supportLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.supportLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.supportLinkLabel_LinkClicked);
			// 
			// webLinkLabel
			// 
			this.webLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.webLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(10, 15);
			this.webLinkLabel.Location = new System.Drawing.Point(16, 136);
			this.webLinkLabel.Name = "webLinkLabel";
			this.webLinkLabel.Size = new System.Drawing.Size(232, 16);
			this.webLinkLabel.TabIndex = 3;
			this.webLinkLabel.TabStop = true;
			this.webLinkLabel.Text = "DrasaRel Inc.  product-site.example";
			this.webLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.webLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.webLinkLabel_LinkClicked);
			// 
			// registrationPanel
			// 
			this.registrationPanel.BackColor = System.Drawing.SystemColors.Desktop;
			this.registrationPanel.Controls.Add(this.registeredLabel);
			this.registrationPanel.Location = new System.Drawing.Point(16, 64);
			this.registrationPanel.Name = "registrationPanel";
			this.registrationPanel.Size = new System.Drawing.Size(304, 48);
			this.registrationPanel.TabIndex = 2;
			// 
			// registeredLabel
			// 
			this.registeredLabel.BackColor = System.Drawing.SystemColors.Window;
			this.registeredLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.registeredLabel.ForeColor = System.Drawing.Color.Red;
			this.registeredLabel.Location = new System.Drawing.Point(8, 8);
			this.registeredLabel.Name = "registeredLabel";
			this.registeredLabel.Size = new System.Drawing.Size(288, 32);
			this.registeredLabel.TabIndex = 0;
			this.registeredLabel.Text = "** NOT REGISTERED **";
			this.registeredLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// fileCryptoImage
			// 
			this.fileCryptoImage.Image = ((System.Drawing.Image)(resources.GetObject("fileCryptoImage.Image")));
			this.fileCryptoImage.Location = new System.Drawing.Point(16, 16);
			this.fileCryptoImage.Name = "fileCryptoImage";
			this.fileCryptoImage.Size = new System.Drawing.Size(32, 32);
			this.fileCryptoImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.fileCryptoImage.TabIndex = 1;
			this.fileCryptoImage.TabStop = false;
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(56, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(264, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "XSizer version 1.3.0";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// purchaseButton
			// 
			this.purchaseButton.BackColor = System.Drawing.SystemColors.Info;
			this.purchaseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.purchaseButton.Location = new System.Drawing.Point(16, 224);
			this.purchaseButton.Name = "purchaseButton";
			this.purchaseButton.TabIndex = 2;
			this.purchaseButton.Text = "&Purchase";
			this.purchaseButton.Click += new System.EventHandler(this.purchaseButton_Click);
			// 
			// XsizerAboutForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(352, 263);
			this.Controls.Add(this.purchaseButton);
			this.Controls.Add(this.licensePanel);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "XsizerAboutForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About DrasaRel XSizer";
			this.licensePanel.ResumeLayout(false);
			this.registrationPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void webLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string targetURL = "http://www.product-site.example";
			// Starting a URL string relies on the shell association for its scheme to pick the
			// program that opens it.
			Process.Start(targetURL);
		}

		private void supportLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string targetURL = "mailto:support@product-site.example";
			Process.Start(targetURL);		
		}

		private void purchaseButton_Click(object sender, System.EventArgs e)
		{
			string targetURL = "http://www.product-site.example/order.aspx";
			Process.Start(targetURL);
		}

		/// <summary>
		/// Purchase is hidden on every call, but the label text changes only for 1, 4 or 8; a count
		/// such as 2 hides the button and leaves "** NOT REGISTERED **" showing.
		/// </summary>
		public void SetRegisteredValues(int registeredUsers)
		{
			this.purchaseButton.Visible = false;

			switch(registeredUsers)
			{
				case 1:
					this.registeredLabel.Text = "Single Developer License";
					break;
				case 4:
					this.registeredLabel.Text = "(4) Developer License";
					break;
				case 8:
					this.registeredLabel.Text = "(8) Developer License";
					break;
			}
		}
	}
}
