/*
 * Adds a design-time verb that shows the about dialog modally and disposes the dialog once it
 * closes.
 */
using System;
using System.ComponentModel.Design;
using System.Resources;
using System.Windows.Forms;
using DrasaRel.About;

namespace DrasaRel.ResizeLib
{
	internal class AboutDesigner: ComponentDesigner
	{
		public AboutDesigner(): base() 
		{
			DesignerVerb verb = new DesignerVerb("About XSizer...", new EventHandler(OnVerbAbout));
			Verbs.Add(verb);
		}
		private void OnVerbAbout(object sender, EventArgs e) 
		{
			DrasaRel.About.XsizerAboutForm frm=new XsizerAboutForm();
			frm.ShowDialog();
			// A form shown with ShowDialog is not disposed when it closes, so it is released here.
			frm.Dispose();
		}
	}
}
