/*
 * Adapts an old IPrintPainter to IPrintPainterEx by passing it the context's graphics and current
 * page rectangle. A null painter is rejected in the constructor, so PrintPage calls through
 * without checks.
 */
namespace PELTELOR.ElreVia.MethodEditor
{
	using System;
	using PELTELOR.ElreVia.Core.Printing;

	/// <summary>
	/// Wraps <see cref="PELTELOR.ElreVia.Core.Printing.IPrintPainter"/> as <see cref="PELTELOR.ElreVia.Core.Printing.IPrintPainterEx"/>
	/// </summary>
	internal class PrintPainterWrapper : IPrintPainterEx
	{
		public PrintPainterWrapper(IPrintPainter pp)
		{
			if(pp == null)
				throw new ArgumentNullException("pp");
			_pp = pp;
		}

		private IPrintPainter _pp;

		#region IPrintPainterEx Members

		public bool PrintPage(IPrintContext ctx, out int nConsumedHeight)
		{
			// The painter's return value and consumed height pass through unchanged.
			return _pp.PrintPage(ctx.Graphics, ctx.ThisPageRect, out nConsumedHeight);
		}

		#endregion
	}
}
