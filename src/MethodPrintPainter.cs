/*
 * Prints a method as its declaration part followed by its implementation part, page by page,
 * through the IPrintPainterEx protocol, where PrintPage returns true while more pages remain. The
 * constructor obtains a painter from each editor view, wrapping old-style IPrintable painters in
 * PrintPainterWrapper. A view supporting neither interface leaves its painter null, and a
 * placeholder message is printed in its place. On the page where the declaration ends, the
 * remaining page area is handed to the implementation in the same call, after a gray separator
 * line when an implementation exists.
 */
namespace PELTELOR.ElreVia.MethodEditor
{
	using System.Drawing;
	using System.Diagnostics;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.Core.Views;
	using PELTELOR.ElreVia.Core.Printing;
	using PELTELOR.ElreVia.MethodObject;
	using PELTELOR.ElreVia.VarDeclObject;
	using PELTELOR.ElreVia.Core;

	/// <summary>
	/// Performs the actual (sequential) print of the declaration and the implementation part.
	/// </summary>
	internal class MethodPrintPainter : IPrintPainterEx
	{
		public MethodPrintPainter(IEditorView interfaceEditorView, IEditorView implementationEditorView,
			bool bHasImplementation, long nPosition, int nLength)
		{
			// IPrintable is checked first, so a view implementing both interfaces is printed
			// through the wrapped old painter.
			if(interfaceEditorView is IPrintable)
				_interfacePrintPainter = new PrintPainterWrapper(((IPrintable)interfaceEditorView).CreatePrintPainter(nPosition, nLength));
			else if(interfaceEditorView is IPrintableEx)
				_interfacePrintPainter = ((IPrintableEx)interfaceEditorView).CreatePrintPainter(nPosition, nLength);

			if(implementationEditorView is IPrintable)
				_implementationPrintPainter = new PrintPainterWrapper(((IPrintable)implementationEditorView).CreatePrintPainter(nPosition, nLength));
			else if(implementationEditorView is IPrintableEx)
				_implementationPrintPainter = ((IPrintableEx)implementationEditorView).CreatePrintPainter(nPosition, nLength);

			_bHasImplementation = bHasImplementation;
		}
		
		private IPrintPainterEx _interfacePrintPainter;
		private IPrintPainterEx _implementationPrintPainter;
		/// <summary>
		/// Decides, when no implementation painter exists, between printing a placeholder message
		/// and printing nothing.
		/// </summary>
		private bool _bHasImplementation;
		/// <summary>
		/// Set once the declaration part is exhausted; from then on every call takes the
		/// implementation branch.
		/// </summary>
		private bool _bInterfacePrinted;
		private static readonly Font _font = new Font(FontFamily.GenericSansSerif, 12);

		#region IPrintPainterEx Members

		public bool PrintPage(IPrintContext ctx, out int nConsumedHeight)
		{
			if(_bInterfacePrinted)
			{
				// Returning false ends printing after this page.
				if(_implementationPrintPainter == null)
				{
					if(_bHasImplementation)
					{
						ctx.Graphics.DrawString("Cannot print the implementation part.", _font, Brushes.Black, ctx.ThisPageRect.Left, ctx.ThisPageRect.Top);
						// Consumed height is one font line height plus one pixel.
						nConsumedHeight = (int)_font.GetHeight(ctx.Graphics) + 1;
					}
					else
						nConsumedHeight = 0;
					return false;
				}
				else
					return _implementationPrintPainter.PrintPage(ctx, out nConsumedHeight);
			}

			if(_interfacePrintPainter == null)
			{
				ctx.Graphics.DrawString("Cannot print the declaration part.", _font, Brushes.Black, ctx.ThisPageRect.Left, ctx.ThisPageRect.Top);
				nConsumedHeight = (int)_font.GetHeight(ctx.Graphics) + 1;
				_bInterfacePrinted = true;
			}
			else
			{
				// True means the declaration needs more pages, so this page ends here.
				if(_interfacePrintPainter.PrintPage(ctx, out nConsumedHeight))
					return true;
				else
					// interface fully printed, print next page from implementation
					_bInterfacePrinted = true;
			}
			
			if(_bInterfacePrinted)
			{
				// The separator is drawn one line height below the printed declaration, and
				// content resumes one further line below it, so two line heights plus one are
				// added.
				if(_bHasImplementation)
				{
					// now print separator line
					ctx.Graphics.DrawLine(Pens.Gray, ctx.ThisPageRect.Left, ctx.ThisPageRect.Top + nConsumedHeight + _font.GetHeight(ctx.Graphics),
						ctx.ThisPageRect.Right, ctx.ThisPageRect.Top + nConsumedHeight + _font.GetHeight(ctx.Graphics));
					// continue after separator line
					nConsumedHeight += 2 * (int)_font.GetHeight(ctx.Graphics) + 1;
				}
				// Shrinks the page rectangle to the space left, so the recursive call prints below
				// the declaration; e.g. a 1000-high page with 300 consumed leaves 700, starting
				// 300 lower.
				Rectangle pageRect = ctx.ThisPageRect;
				pageRect.Y += nConsumedHeight;
				pageRect.Height -= nConsumedHeight;
				ctx.ThisPageRect = pageRect;
				
				int nConsumedHeightImplementation;
				// With _bInterfacePrinted now true, this call takes the first branch and does not
				// recurse again; its height is added so the total covers both parts.
				bool bResult = PrintPage(ctx, out nConsumedHeightImplementation);
				nConsumedHeight += nConsumedHeightImplementation;
				return bResult;
			}
			
			// Every path above either returns or sets _bInterfacePrinted, so execution does not
			// reach this point.
			Debug.Fail("Should never come here.");
			nConsumedHeight = 0;
			return false;
		}

		#endregion
	}
}
