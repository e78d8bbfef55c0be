using System;
using System.Windows.Forms;
using DrasaRel.About;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrasaRel.ResizeLib.Tests
{
	/// <summary>
	/// What a user does with the modal about dialog that XSizer shows: waits for it to open and
	/// clicks its OK button.
	/// </summary>
	internal static class User
	{
		public static T ClosesAbout<T>(Func<T> open, Action<XsizerAboutForm> look = null)
		{
			using (Timer timer = new Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms)
					{
						XsizerAboutForm about = form as XsizerAboutForm;
						if (about != null && about.Visible)
						{
							timer.Stop();
							if (look != null)
								look(about);
							((Button) about.Controls.Find("okButton", false)[0]).PerformClick();
							return;
						}
					}
				};
				timer.Start();
				return open();
			}
		}
	}
}
