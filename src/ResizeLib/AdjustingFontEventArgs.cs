using System;

namespace DrasaRel.ResizeLib
{
	
	/// <summary>
	/// Summary description for AdjustingFontEventArgs.
	/// </summary>
	public class AdjustingFontEventArgs : EventArgs 
	{
		/// <summary>
		/// The control whose font is about to be scaled.
		/// </summary>
		private System.Windows.Forms.Control control; 

		/// <summary>
		/// Determines whether to cancel the pending action.
		/// </summary>
		private bool cancel;

		/// <summary>
		/// Subscribers set Cancel to true to keep that control's initial font.
		/// </summary>
		public AdjustingFontEventArgs(System.Windows.Forms.Control control, bool cancel) 
		{
			this.control = control;
			this.cancel = cancel;
		}

		public System.Windows.Forms.Control Control 
		{
			get {return control;}
			set {this.control = value;}
		}

		public bool Cancel 
		{
			get {return cancel;}
			set {this.cancel = value;}
		}
	}
}
