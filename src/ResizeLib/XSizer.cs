using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using DrasaRel.About;
using DrasaRel.Licensing;

namespace DrasaRel.ResizeLib
{
	/// <summary>
	/// Summary description for XSizer.
	/// </summary>
	[ToolboxBitmap(typeof(XSizer)), ProvideProperty("Resize", typeof(Control)), DesignerAttribute(typeof(AboutDesigner)),
	LicenseProvider(typeof(DrasaRelLicenseProvider))]
	public class XSizer : Component, IExtenderProvider, ISupportInitialize
	{
		/// <summary>
		/// Per-container settings kept in containerProperties; derived classes can supply a subtype
		/// through CreateContainerProperties.
		/// </summary>
		protected class ContainerProperties {
			internal bool enabled=true;

			public ContainerProperties()
			{
			}
		}
		/// <summary>
		/// Per-control settings kept in itemProperties; the resize flag becomes ResizeInfo.active
		/// when the control is first measured.
		/// </summary>
		protected class ResizeItemProperties {
			internal bool resize=true;
			
			public ResizeItemProperties()
			{
			}		
		}		

		/// <summary>
		/// Records where a control sat as fractions of its container's client area, so later sizes
		/// can be rebuilt from the new client size.
		/// </summary>
		public class ResizeInfo {			
			public float percentX;  //these are percentages for ctrl's relative to the parent location
			public float percentY; 
			public float percentWidth;  
			public float percentHeight; 
			public float percentFontWidth; //font width (ifts avg char width) as percent of Control Width	
			public float percentFontSize; //decimal font size as percentage of control height
			public Font initialFont;
			public Point location;
			public Size size;
			public Font newFont;
			public bool hasChildren;
			public bool active;
			public bool adjustFonts;
			public float width=0;


			/// <summary>
			/// Throws if the child or the container client area has no positive width or height, so
			/// the divisions below never divide by zero. Callers in XSizer catch this and skip the
			/// control.
			/// </summary>
			public ResizeInfo(Control child, Control container, bool active, bool adjustFonts)
			{
				if (child.Width <= 0 ||
					child.Height <= 0 ||
					container.ClientSize.Width <= 0 ||
					container.ClientSize.Height <= 0)
					throw new ArgumentNullException();

				//determine percentages of container control that child control occupies;
				percentX = (float)child.Location.X/container.ClientSize.Width;
				// Example: child at Y=30 in a client area 120 high gives percentY 0.25; at a
				// height of 240 it moves to Y=60.
				percentY = (float)child.Location.Y/container.ClientSize.Height;
				percentWidth = (float)child.Width/container.ClientSize.Width;
				percentHeight = (float)child.Height/container.ClientSize.Height;

				if (child.Width > 0)  //check for 0 width control to avoid div by 0 exception
				{
					// Font size per pixel of width. Example: a 9pt font on a 90px wide control
					// gives 0.1, so a 180px width suggests 18pt.
					percentFontWidth = child.Font.Size / child.Width;
				}
				else
				{
					percentFontWidth = 0;
				}
				if (child.Height > 0) 
				{
					// Font size per pixel of height. Example: 9pt on an 18px high control gives
					// 0.5, so 36px suggests 18pt.
					percentFontSize = child.Font.Size / child.Height;
				}				
				else
				{
					percentFontSize = 0;
				}

				// initialFont is the fallback whenever scaling is cancelled, turned off or yields
				// no usable size.
				initialFont = child.Font;
				location = child.Location;
				size = child.Size;
				// newFont starts as the current font so the first change check compares against
				// what is showing.
				newFont = child.Font;
				hasChildren = child.HasChildren;
				this.active = active;
				this.adjustFonts = adjustFonts;
			}

			/// <summary>
			/// Recomputes location, size and font from the container's current client size. Returns
			/// true, and updates the stored values, only when any of them differs from what was
			/// last applied.
			/// </summary>
			public bool SetBoundsInfo(Control child, Control container, XSizer caller)
			{
				bool changed=false;
				if( active)
				{
					if (container.ClientSize.Width > 0 & container.ClientSize.Height > 0)
					{
						float width = 0;
						float height = 0;
		
						float newHeight = 0;
						float newWidth = 0;

						width = container.ClientSize.Width;
						height = container.ClientSize.Height;

						// calculate scaling
						newWidth = width * percentWidth;
						// A scaled width or height below one pixel leaves the control and the
						// stored values untouched.
						if ( newWidth < 1 )
							return(false);

						newHeight = height * percentHeight;
						if ( newHeight < 1 )
							return(false);

						/* Next calculate a font size for this control *
						 *  We need to determine whether to resize by the font height (percentFontSize) *
						 *  or by the font width (percentFontWidth).   *
						 *  First calc both font calcs, use whichever that is smaller number*/
						Font newFont = null;
						if ( adjustFonts)
						{
							// The handler is read straight from the owning XSizer, so its
							// AdjustingFont subscribers decide for every control.
							AdjustingFontEventHandler handler = caller.GetAdjustingFontHandler;
							if (handler != null) 
							{
								AdjustingFontEventArgs args = new AdjustingFontEventArgs(child, false);
								handler(caller, args);

								// A cancelled adjustment keeps the font the control had when it
								// was first measured, not its latest scaled font.
								if (args.Cancel)
								{
									newFont = initialFont;
								}
								else
								{
									newFont = CreateNewFont(child, newWidth, newHeight);
								}
							}
							else
							{
								newFont = CreateNewFont(child, newWidth, newHeight);
							}
						}
						else
						{
							newFont = initialFont;
						}
				
						/*first, safety check that we have a new font */
						if( newFont == null )
							newFont = initialFont;
				
						/* fall back to the designer font when the new size is not positive */
						if( newFont.Size <= 0 )
							newFont = initialFont;

						// Position and size are rounded to whole pixels; rounding is also what
						// keeps small client changes from counting as a change.
						Point newLocation = Point.Round( new PointF( width * percentX, height * percentY ));
						Size newSize = new Size( Point.Round( new PointF(newWidth, newHeight) ));

						//finally, return whether change is significant or not
						if( newLocation != location || newSize != size || newFont.Size != this.newFont.Size )
						{
							location = newLocation;
							size = newSize;
							this.newFont = newFont;
							changed = true;
						}
					}
				}			
				return(changed);
			}

			/// <summary>
			/// Applies the bounds from SetBoundsInfo to the control. BeforeResize handlers are
			/// raised first and can veto this control for this pass only.
			/// </summary>
			public bool SetBounds(Control child, Control container, XSizer caller)
			{
				bool changed=false;
				if (active)
				{
					// this provides a means to handle all controls
					BeforeResizeEventHandler handler = caller.GetBeforeResizeHandler;
					if (handler != null) 
					{						
						BeforeResizeEventArgs args = new BeforeResizeEventArgs(child, false);
						handler(caller, args);

						// The font is captured before SetBoundsInfo runs so it can be put back
						// when nothing is applied.
						Font oldFont = child.Font;
						if (!args.Cancel)
						{
							if (SetBoundsInfo(child, container, caller))
							{
								// The font is set before SetBounds, so the control is laid out
								// once at its final font and size.
								child.Font = newFont;
								child.SetBounds(location.X, location.Y, size.Width, size.Height, BoundsSpecified.All);
								changed = true;
							}
							else
							{
								child.Font = oldFont;
							}
						}
						else
						{
							child.Font = oldFont;
						}
					}
					else
					{
						if (SetBoundsInfo(child, container, caller))
						{
							child.Font = newFont;
							child.SetBounds(location.X, location.Y, size.Width, size.Height, BoundsSpecified.All);
							changed = true;
						}
					}
				}
				return changed;
			}

			/// <summary>
			/// Calculates the font size for a given control that is proportional to its current size and its 
			/// proportional parent's wideth.
			/// </summary>
			/// <param name="ctrl"></param>
			/// <param name="ctrlWidth">The new control width</param>
			/// <param name="ctrlHeight">The new control height</param>
			/// <returns></returns>
			private Font CreateNewFont(System.Windows.Forms.Control ctrl, float ctrlWidth, float ctrlHeight)
			{
				float widthSize=0;
				float heightSize=0;

				//calc the  font size using percentage of control width
				//and percentage using height - we will use the smaller 
				widthSize = percentFontWidth * ctrlWidth; 
				heightSize = percentFontSize * ctrlHeight; 

				//safety check that neither font is == 0;
				if (widthSize <= 0)
				{
					// Font sizes must be positive, so a zero or negative result is clamped to one
					// unit.
					widthSize = 1;
				}

				if (heightSize <=0 )
				{
					heightSize = 1;
				}

				//return the smaller sized font
				if (widthSize < heightSize)
				{		
					return new Font(ctrl.Font.Name, widthSize, ctrl.Font.Style, ctrl.Font.Unit, ctrl.Font.GdiCharSet, ctrl.Font.GdiVerticalFont);
				}
				else
				{
					return new Font(ctrl.Font.Name, heightSize, ctrl.Font.Style, ctrl.Font.Unit, ctrl.Font.GdiCharSet, ctrl.Font.GdiVerticalFont);
				}
			}


			///for debugging purposes
			public override string ToString()
			{
				return string.Format("{{{0}, {1}, {2}, {3}, {4}, {5}, {6}}}",
					width, percentX, percentY, percentWidth, percentHeight,
					location, size);
			}
		}


		#region Private Fields
		private const string version = "1.3.0";
	
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Main (MDI)parent form, if exists.
		/// </summary>
		private Form mainForm;

		/// <summary>
		/// Determines whether the user wants the control fonts resized, defaults to true
		/// </summary>
		private bool adjustFonts = true;

		private bool enabled = true; 

		// license management
		private License _license;



		//Event used to notify when the Control Font is being resized.
		private AdjustingFontEventHandler onAdjustingFont;

		private BeforeResizeEventHandler onBeforeResize;
		#endregion
		/// <summary>
		/// Is the XSizer in an initialize phase
		/// </summary>
		private bool initializing = false;

		// set while resizing so that the resulting layout events don't trigger further updates
		private bool inLayout=false;

		/// <summary>
		/// Keyed by control. itemProperties and containerProperties hold the extender settings;
		/// listeningTo holds containers whose Layout event is subscribed; containerSizes maps each
		/// container to its own table of control to ResizeInfo.
		/// </summary>
		private IDictionary itemProperties = new Hashtable();
		private IDictionary containerProperties = new Hashtable();
		private IDictionary listeningTo = new Hashtable();
		private IDictionary containerSizes = new Hashtable();

		/// <summary>
		/// Both constructors show the about dialog modally before returning.
		/// </summary>
		public XSizer()
		{
			InitializeComponent();
			mainForm = null;

			DrasaRel.About.XsizerAboutForm aboutForm = new DrasaRel.About.XsizerAboutForm();
			aboutForm.ShowDialog();
		}

		public XSizer(IContainer container) 
		{
			InitializeComponent();
			mainForm = null;

			if( container != null )
				container.Add( this );

			DrasaRel.About.XsizerAboutForm aboutForm = new DrasaRel.About.XsizerAboutForm();
			aboutForm.ShowDialog();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
					
				if (_license != null)
				{
					_license.Dispose();
					_license = null;
				}

				// Detaches from every container still subscribed, so the containers do not keep
				// this component reachable through event handlers.
				foreach (Control container in listeningTo.Keys)
				{
					OnUnbindContainer(container);
					container.Layout -= new LayoutEventHandler(OnContainerLayout);
				}
				listeningTo.Clear();
			}
			base.Dispose( disposing );
		}

		protected IEnumerable ContainerControls {
			get {return containerProperties.Keys;}
		}

		protected IEnumerable ItemControls {
			get {return itemProperties.Keys;}
		}

		protected virtual ContainerProperties CreateContainerProperties(Control container)
		{
			return new ContainerProperties();
		}

		protected virtual ResizeItemProperties CreateItemProperties(Control control)
		{
			return new ResizeItemProperties();
		}

		protected object GetContainerProperties(Control container)
		{
			object containerProps = containerProperties[container];
			if (containerProps == null) {
				containerProps = CreateContainerProperties(container);
				containerProperties[container] = containerProps;
			}
			return containerProps;
		}

		protected object GetItemProperties(Control control)
		{
			object controlProps = itemProperties[control];
			if (controlProps == null) {
				controlProps = CreateItemProperties(control);
				itemProperties[control] = controlProps;
			}
			return controlProps;
		}

		/// <summary>
		/// The XSizer version.
		/// </summary>
		[Description("Determines the XSizer Version.")]
		public  string Version
		{

			get
			{
				return version;
			}
		}

		/// <summary>
		/// Determines whether XSizer should resize the controls contained on the form when the form is resized.
		/// </summary>
		[Description("Determines whether XSizer should resize the controls contained on the form when the form is resized.")]
		public bool Enabled
		{			
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		[Description("Determines whether the XSizer should resize control fonts in addition to the controls themselves.")]
		public bool AdjustFonts
		{
			get
			{
				return adjustFonts;
			}
			set
			{
				adjustFonts = value;
			}
		}

		/// <summary>
		/// Provider getter for the Resize extender property: the per-container flag that SetResize
		/// stored, true where none was set.
		/// </summary>
		public bool GetResize(Control container)
		{
			ContainerProperties props = (ContainerProperties) containerProperties[container];
			return props == null || props.enabled;
		}

		/// <summary>
		/// Setting Resize on a Form makes it the form that every control's percentages are measured
		/// against. Enabling binds the Layout event and forces a layout so the sizes are captured
		/// at once.
		/// </summary>
		public void SetResize(Control container, bool value)
		{
			if (container is Form)
			{				
				this.mainForm = (Form)container;
				this.mainForm.MdiChildActivate += new System.EventHandler(OnFormMdiActivate);
			}
			((ContainerProperties) GetContainerProperties(container)).enabled = value;
			if (value) 
			{
				BindContainerLayout(container);
				container.PerformLayout();
			}
		}

		private void BindContainerLayout(Control container)
		{
			// MDI client areas are skipped; MDI children are bound separately when they activate.
			if (container is MdiClient)
			{				
				return;
			}
			if (container != null && !listeningTo.Contains(container)) 
			{
				// Only the keys are used, as a set of subscribed containers.
				listeningTo[container] = null;
				container.Layout += new LayoutEventHandler(OnContainerLayout);
				OnBindContainer(container);
			}
		}

		protected virtual void OnBindContainer(Control container)
		{
			container.ControlAdded += new ControlEventHandler(ControlsAddedToContainer);
			container.ControlRemoved += new ControlEventHandler(ControlsRemovedFromContainer);
			foreach (Control control in container.Controls) {
				BindControl(control);
			}
		}

		private void BindControl(Control control)
		{
			OnBindControl(control);			
		}

		private void ControlsAddedToContainer(object sender, ControlEventArgs e)
		{
			BindControl(e.Control);
		}

		protected virtual void OnBindControl(Control control)
		{
			// Mdi clients get thier own Forms which will be attached to the XSizer as necessary.
			if (control is MdiClient) { return; }

			// While initializing, measuring is deferred to EndInit, when every control has its
			// designed bounds.
			if (!this.initializing) {
				UpdateLayout(control.Parent);
			}
		}

		private void ControlsRemovedFromContainer(object sender, ControlEventArgs e)
		{
			UnbindControl((Control) sender, e.Control);
		}

		private void UnbindControl(Control container, Control control)
		{
			// Removals caused by resizing are ignored so the stored measurements survive the pass.
			if (this.inLayout)
				return;

			if ( !initializing )
			{
				// The removed control's ResizeInfo is dropped; re-adding it measures it afresh
				// from its bounds at that time.
				IDictionary controlSizes = GetControlSizes(container);
				if (controlSizes == null)
				{
					return;
				}
				if (controlSizes.Contains(control))
				{
					controlSizes.Remove(control);
				}
			}

		}

		private void UnbindContainerLayout(Control container)
		{
			if (container != null && listeningTo.Contains(container))
			{
				OnUnbindContainer(container);
				listeningTo.Remove(container);
				container.Layout -= new LayoutEventHandler(OnContainerLayout);
			}
		}

		protected virtual void OnUnbindContainer(Control container)
		{
			container.ControlAdded -= new ControlEventHandler(ControlsAddedToContainer);
			container.ControlRemoved -= new ControlEventHandler(ControlsRemovedFromContainer);
		}

		private void OnContainerLayout(object sender, LayoutEventArgs e)
		{
			if (this.enabled && ((ContainerProperties) GetContainerProperties((Control) sender)).enabled) 
			{
				OnLayout(sender, e);
			}
		}

		protected void OnLayout(object sender, LayoutEventArgs e)
		{
			if (this.initializing)
				return;

			Control container = (Control) sender;
			if (container == null)
				return;

			IDictionary controlSizes = GetControlSizes(container);
			if (controlSizes == null)
				return;

			// When one child's Bounds changed, that child is what gets passed on. A different
			// number of stored and actual children means controls were added, so the container is
			// re-measured.
			if (e.AffectedControl != null && !object.ReferenceEquals( e.AffectedControl,  container ) && e.AffectedProperty != null)
			{
				if (e.AffectedProperty.Equals( "Bounds" ))
				{
					UpdateLayout(e.AffectedControl);
				}
			}
			else if (controlSizes.Count != container.Controls.Count)
			{
				UpdateLayout(container);
			}
			

			// inLayout makes UpdateLayout and UnbindControl return early while the resize pass
			// raises its own layout events.
			this.inLayout = true;
			ResizeControls(container);
			this.inLayout = false;
		}

		private IDictionary GetControlSizes(Control container)
		{
			if (container == null)
			{
				return null;
			}
			// Tables are created on first request, so a non-null container always returns a table,
			// even an empty one.
			IDictionary controlSizes = (IDictionary) containerSizes[container];
			if (controlSizes == null)
			{	
				controlSizes = new Hashtable();
				containerSizes[container] = controlSizes;
			}	
			return controlSizes;
		}
		
		/// <summary>
		/// Re-measures every container with extender settings. This does nothing inside a resize
		/// pass or during initialization.
		/// </summary>
		public void UpdateLayout()
		{
			if (this.inLayout)
				return;

			if ( this.initializing )
				return;

			foreach (Control container in this.ContainerControls) 
			{
				UpdateLayout(container);
			}
		}

		private void UpdateLayout(Control container)
		{			
			if (this.inLayout)
				return;

			if (this.DesignMode)
				return;

			if (this.mainForm == null)
				return;
				
			// A container with no children stops being tracked.
			if (!container.HasChildren) 
			{
				UnbindContainerLayout(container);
				return;				
			}

			IDictionary controlSizes = GetControlSizes(container);
			if (controlSizes == null)
			{
				return;
			}

			foreach (Control control in container.Controls) 
			{			
				if (!(control is MdiClient))
				{
					try 
					{    
						// Only unmeasured controls are recorded, so existing entries keep their
						// original proportions. Percentages are taken against mainForm's client
						// area.
						if (!controlSizes.Contains(control))
						{
							controlSizes[control] = new ResizeInfo( control, mainForm, 
								((ResizeItemProperties) GetItemProperties(control)).resize, adjustFonts);
						}

					}
					catch 
					{						
					}

				}				
			}
		}

		protected void OnFormMdiActivate(object sender, EventArgs e)
		{
			// Each MDI child is bound when any child activates. The forced layout measures and
			// resizes its controls.
			if (this.mainForm != null && !this.DesignMode && this.mainForm.IsMdiContainer)
			{
				foreach( Form child in mainForm.MdiChildren )
				{
					BindContainerLayout(child);
					child.PerformLayout();
				}
			}
		}
		
		/// <summary>
		/// Resizes nested children before their parent. SuspendLayout and the finally block keep
		/// the container's own layout paused until every child has moved, even when a step throws.
		/// </summary>
		protected void ResizeControls(Control container)
		{
			if(this.DesignMode)
				return;

			IDictionary controlSizes = GetControlSizes(container);
			if (controlSizes == null)
			{
				return;
			}

			try 
			{
				//suspend the layout of the container
				//while we are resizing the children controls
				container.SuspendLayout();

				//enumerate the strored control positions/sizes
				foreach (DictionaryEntry de in controlSizes) 
				{
					//if child control has at least one child when we resize it too
					if (((Control) de.Key).HasChildren)
					{
						ResizeControls((Control) de.Key);
					}

					//this is the real workhorse
					((ResizeInfo) de.Value).SetBounds((Control) de.Key, this.mainForm, this);
				}
			}	
			finally 
			{
				// ResumeLayout can raise Layout again; inLayout, set by OnLayout, keeps that from
				// re-measuring.
				container.ResumeLayout();
			}		
		}

		#region OnAdjustingFont EventHandler
		[Description("Fired when a control's font is about to be resized.")]       
		public event AdjustingFontEventHandler AdjustingFont
		{
			add {onAdjustingFont += value;}
			remove {onAdjustingFont -= value;}
		}

		protected virtual void OnAdjustingFont(AdjustingFontEventArgs e) 
		{
			if (onAdjustingFont != null) onAdjustingFont(this, e);
		}

		private AdjustingFontEventHandler GetAdjustingFontHandler 
		{
			get 
			{
				return this.onAdjustingFont;
			}
		}
		#endregion

		#region OnBeforeResize EventHandler
		[Description("Fired before a control is about to be resized.")]       
		public event BeforeResizeEventHandler BeforeResize
		{
			add {onBeforeResize += value;}
			remove {onBeforeResize -= value;}
		}

		protected virtual void OnBeforeResize(BeforeResizeEventArgs e) 
		{
			if (onBeforeResize != null) onBeforeResize(this, e);
		}

		private BeforeResizeEventHandler GetBeforeResizeHandler 
		{
			get 
			{
				return this.onBeforeResize;
			}
		}
		#endregion

		#region Component Designer generated code
	
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

#region IExtenderProvider Interface

		public bool CanExtend(Object extendee)
		{
			//Extender the control if extendee is a control.
			return (extendee is Control);
		}
#endregion

#region ISupportInitialize Interface

		/// <summary>
		/// Signals the object that initialization is starting.
		/// </summary>
		public void BeginInit()
		{
			// Layout and measuring calls return early until EndInit.
			this.initializing = true;
		}

		/// <summary>
		/// Signals the object that initialization is complete.
		/// </summary>
		public void EndInit()
		{
			this.initializing = false;
			// All controls are measured here, once their designed bounds are final.
			UpdateLayout();
		}
#endregion
	}
}
