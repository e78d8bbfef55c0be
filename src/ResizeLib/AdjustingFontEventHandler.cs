namespace DrasaRel.ResizeLib
{
	/// <summary>
	/// A delegate for the AdjustingFontEventHandler
	/// </summary>
	public delegate void  AdjustingFontEventHandler(object sender, AdjustingFontEventArgs e);
}
