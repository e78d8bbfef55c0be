using System;

namespace DrasaRel.ResizeLib
{
	
	/// <summary>
	/// Summary description for BeforeResizeEventArgs.
	/// </summary>
	public class BeforeResizeEventArgs : EventArgs 
	{
		/// <summary>
		/// The control about to be moved and resized.
		/// </summary>
		private System.Windows.Forms.Control control; 

		/// <summary>
		/// Determines whether to cancel the pending action.
		/// </summary>
		private bool cancel;

		/// <summary>
		/// Subscribers set Cancel to true to leave that control's bounds and font unchanged for
		/// this pass.
		/// </summary>
		public BeforeResizeEventArgs(System.Windows.Forms.Control control, bool cancel) 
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
