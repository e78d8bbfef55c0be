/*
 * Tests the about dialog both directly and through the verb that XSizer's designer offers. The
 * second test opens the dialog through User.ClosesAbout, which clicks OK as soon as the dialog
 * shows.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using DrasaRel.About;
using Xunit;

namespace DrasaRel.ResizeLib.Tests
{
	public class AboutTests
	{
		[Fact]
		public void TheDialogShowsItsImageAndARegistration()
		{
			using (XsizerAboutForm about = new XsizerAboutForm())
			{
				about.Show();
				PictureBox image = (PictureBox) about.Controls.Find("fileCryptoImage", true)[0];
				Button purchase = (Button) about.Controls.Find("purchaseButton", true)[0];
				Assert.Equal(32, image.Image.Width);
				Assert.True(purchase.Visible);

				// Registering with the value 4 must change the label to the licence text and hide
				// the purchase button.
				about.SetRegisteredValues(4);
				Assert.Equal("(4) Developer License", about.Controls.Find("registeredLabel", true)[0].Text);
				Assert.False(purchase.Visible);
			}
		}

		[Fact]
		public void TheDesignerVerbOpensTheDialog()
		{
			// Creating an XSizer shows the modal about dialog, so the constructor call is wrapped
			// in ClosesAbout.
			XSizer sizer = User.ClosesAbout(() => new XSizer());
			IDesigner designer = TypeDescriptor.CreateDesigner(sizer, typeof(IDesigner));
			Assert.Equal("AboutDesigner", designer.GetType().Name);
			DesignerVerb verb = designer.Verbs[0];
			Assert.Equal("About XSizer...", verb.Text);

			XsizerAboutForm opened = null;
			// The verb's dialog is modal, so ClosesAbout hands the form to the callback before it
			// clicks OK. The lambda returns 0 only so that it fits Func<T>.
			User.ClosesAbout(() => { verb.Invoke(); return 0; }, about => opened = about);
			Assert.NotNull(opened);
		}
	}
}
