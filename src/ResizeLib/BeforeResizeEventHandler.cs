namespace DrasaRel.ResizeLib
{
	/// <summary>
	/// A delegate for the BeforeResizeEventHandler
	/// </summary>
	public delegate void  BeforeResizeEventHandler(object sender, BeforeResizeEventArgs e);
}
