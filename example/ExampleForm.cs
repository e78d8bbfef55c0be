/*
 * Builds a form holding a button, a multiline text box and a panel with a label in it, and marks
 * each of these controls and the form itself for resizing by one XSizer. Main runs that form.
 */
using System;
using System.Windows.Forms;
using DrasaRel.ResizeLib;

namespace XSizerExample
{
	/// <summary>
	/// A form as the Windows Forms designer writes one that holds an XSizer: its controls grow and
	/// shrink with the window.
	/// </summary>
	public class ExampleForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The controls and the sizer are public so that the tests can read each control's bounds
		/// and font and can hook the sizer's events.
		/// </summary>
		public System.Windows.Forms.Button button1;
		public System.Windows.Forms.TextBox textBox1;
		public System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.Label label1;
		public DrasaRel.ResizeLib.XSizer xSizer1;
		private System.ComponentModel.IContainer components;

		public ExampleForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.button1 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.xSizer1 = new DrasaRel.ResizeLib.XSizer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.xSizer1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(16, 16);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(96, 32);
			this.button1.TabIndex = 0;
			this.button1.Text = "Button";
			this.xSizer1.SetResize(this.button1, true);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(128, 16);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(144, 20);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "Resize the window";
			this.xSizer1.SetResize(this.textBox1, true);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.label1);
			this.panel1.Location = new System.Drawing.Point(16, 64);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(256, 112);
			this.panel1.TabIndex = 2;
			this.xSizer1.SetResize(this.panel1, true);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "A label in a panel";
			this.xSizer1.SetResize(this.label1, true);
			// 
			// ExampleForm
			// 
			this.ClientSize = new System.Drawing.Size(288, 192);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.button1);
			this.Name = "ExampleForm";
			this.Text = "XSizer example";
			this.xSizer1.SetResize(this, true);
			((System.ComponentModel.ISupportInitialize)(this.xSizer1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		[STAThread]
		static void Main()
		{
			Application.Run(new ExampleForm());
		}
	}
}
