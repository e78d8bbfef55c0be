/*
 * Drives the example form, and one MDI setup, by setting client sizes, then checks the bounds and
 * fonts that XSizer gives the controls. Each form comes from ShownExample, which lets
 * User.ClosesAbout dismiss the about dialog that creating the sizer opens. Sizes are whole
 * multiples of the first size so that every expected rectangle is exact. For example, button1 at
 * (16,16,96,32) must become (32,32,192,64) after doubling.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using XSizerExample;
using Xunit;

namespace DrasaRel.ResizeLib.Tests
{
	public class XSizerTests
	{
		/// <summary>
		/// The form is shown only after ClosesAbout has clicked OK on the dialog raised while the
		/// form was being built.
		/// </summary>
		static ExampleForm ShownExample()
		{
			ExampleForm form = User.ClosesAbout(() => new ExampleForm());
			form.Show();
			return form;
		}

		static Control[] ControlsOf(ExampleForm form)
		{
			// The tests index this array by position: 0 is the button, 1 the text box, 2 the panel
			// and 3 the label.
			return new Control[] { form.button1, form.textBox1, form.panel1, form.label1 };
		}

		static void Scale(Form form, Size size, int times)
		{
			// Scales from the base size it is given rather than from the current size, so
			// Scale(form, size, 3) after a doubling means three times the original.
			form.ClientSize = new Size(size.Width * times, size.Height * times);
		}

		static Rectangle Times(Rectangle r, int times)
		{
			return new Rectangle(r.X * times, r.Y * times, r.Width * times, r.Height * times);
		}

		[Fact]
		public void DoublingTheFormDoublesEveryControlAndGoingBackRestoresThem()
		{
			using (ExampleForm form = ShownExample())
			{
				Size size = form.ClientSize;
				Rectangle[] before = ControlsOf(form).Select(c => c.Bounds).ToArray();

				Scale(form, size, 2);
				Assert.Equal(before.Select(r => Times(r, 2)), ControlsOf(form).Select(c => c.Bounds));

				// Going back must reproduce the original rectangles exactly, not approximately.
				form.ClientSize = size;
				Assert.Equal(before, ControlsOf(form).Select(c => c.Bounds));
			}
		}

		[Fact]
		public void FontsGrowWithTheControlsUnlessAdjustingFontCancels()
		{
			using (ExampleForm form = ShownExample())
			{
				float[] before = ControlsOf(form).Select(c => c.Font.Size).ToArray();
				form.xSizer1.AdjustingFont += delegate(object sender, AdjustingFontEventArgs e)
				{
					// Cancel is set for button1 only, so every other control's font still scales.
					e.Cancel = e.Control == form.button1;
				};

				Scale(form, form.ClientSize, 2);
				Assert.Equal(before[0], form.button1.Font.Size);
				// The other fonts need only exceed 1.5 times their old size; they are not required
				// to match exactly twice it.
				for (int i = 1; i < before.Length; i++)
					Assert.True(ControlsOf(form)[i].Font.Size > before[i] * 1.5, ControlsOf(form)[i].Name);
			}
		}

		[Fact]
		public void BeforeResizeCancelLeavesThatControlWhereItWas()
		{
			using (ExampleForm form = ShownExample())
			{
				Rectangle[] before = ControlsOf(form).Select(c => c.Bounds).ToArray();
				form.xSizer1.BeforeResize += delegate(object sender, BeforeResizeEventArgs e)
				{
					// Only the text box is cancelled, and the panel at index 2 isn't checked.
					e.Cancel = e.Control == form.textBox1;
				};

				Scale(form, form.ClientSize, 2);
				Assert.Equal(before[1], form.textBox1.Bounds);
				Assert.Equal(Times(before[0], 2), form.button1.Bounds);
				Assert.Equal(Times(before[3], 2), form.label1.Bounds);
			}
		}

		[Fact]
		public void AMaximizedMdiChildsControlsScaleWithTheParent()
		{
			using (Form parent = new Form())
			{
				parent.IsMdiContainer = true;
				parent.ClientSize = new Size(400, 300);
				XSizer sizer = User.ClosesAbout(() => new XSizer());
				sizer.SetResize(parent, true);
				parent.Show();

				Form child = new Form();
				Button button = new Button();
				button.Bounds = new Rectangle(20, 30, 80, 24);
				child.Controls.Add(button);
				child.MdiParent = parent;
				// Maximized, the child follows the parent's client area, so its button at
				// (20,30,80,24) must double to (40,60,160,48).
				child.WindowState = FormWindowState.Maximized;
				child.Show();

				Scale(parent, parent.ClientSize, 2);
				Assert.Equal(new Rectangle(40, 60, 160, 48), button.Bounds);

				// Activating children again binds each of them once, and Dispose lets them go.
				Form other = new Form();
				other.MdiParent = parent;
				other.Show();
				// Activating the child again after another child must not bind it twice: a single
				// layout pass must raise BeforeResize for the button exactly once.
				child.Activate();
				int resizes = 0;
				sizer.BeforeResize += delegate(object sender, BeforeResizeEventArgs e)
				{
					resizes += e.Control == button ? 1 : 0;
				};
				child.PerformLayout();
				Assert.Equal(1, resizes);

				// After Dispose the sizer must no longer react, so halving the parent leaves the
				// button at its doubled bounds.
				sizer.Dispose();
				parent.ClientSize = new Size(200, 150);
				Assert.Equal(new Rectangle(40, 60, 160, 48), button.Bounds);
			}
		}

		[Fact]
		public void NothingMovesWhileDisabledAndTheNextResizeScalesAgain()
		{
			using (ExampleForm form = ShownExample())
			{
				Size size = form.ClientSize;
				Rectangle[] before = ControlsOf(form).Select(c => c.Bounds).ToArray();

				// While the sizer is disabled, the doubling is ignored. After it is enabled again,
				// scaling to three times the original gives every control three times its original
				// bounds, so the ignored resize leaves no trace.
				form.xSizer1.Enabled = false;
				Scale(form, size, 2);
				Assert.Equal(before, ControlsOf(form).Select(c => c.Bounds));

				form.xSizer1.Enabled = true;
				Scale(form, size, 3);
				Assert.Equal(before.Select(r => Times(r, 3)), ControlsOf(form).Select(c => c.Bounds));
			}
		}

		[Fact]
		public void ARemovedControlStaysPutAndIsMeasuredAfreshWhenAddedBack()
		{
			using (ExampleForm form = ShownExample())
			{
				Size size = form.ClientSize;
				Rectangle before = form.button1.Bounds;

				// A control that has been removed from the form is no longer scaled.
				form.Controls.Remove(form.button1);
				Scale(form, size, 2);
				Assert.Equal(before, form.button1.Bounds);

				// The button is added back at (40,200,100,60) while the form is twice its first
				// size. It is measured against that size, so halving the form gives
				// (20,100,50,30).
				form.button1.Bounds = new Rectangle(40, 200, 100, 60);
				form.Controls.Add(form.button1);
				form.ClientSize = size;
				Assert.Equal(new Rectangle(20, 100, 50, 30), form.button1.Bounds);
				form.button1.Dispose();
			}
		}

		[Fact]
		public void ResizeReadsBackWhatWasSet()
		{
			using (ExampleForm form = ShownExample())
			{
				form.xSizer1.SetResize(form.panel1, false);
				Assert.False(form.xSizer1.GetResize(form.panel1));
				// A control the sizer has never been given reads as true.
				Assert.True(form.xSizer1.GetResize(new Button()));
			}
		}
	}
}
