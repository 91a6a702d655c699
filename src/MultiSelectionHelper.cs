namespace PELTELOR.ElreVia.MethodEditor
{
	using System.Collections.Generic;
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Core.Views;

	/// <summary>
	/// Provides methods to get and set multi selection ranges, compatible with old (single selection) views.
	/// </summary>
	internal static class MultiSelectionHelper
	{
		/// <summary>
		/// One shared empty array, returned for every empty result.
		/// </summary>
		private static readonly SourceRange[] EMPTY_SOURCERANGE_ARRAY = new SourceRange[0];
		
		/// <summary>
		/// Get the (multi-)selection ranges of an <see cref="T:IEditorView"/>. If the <paramref name="editorView"/> implements <see cref="T:ISupportsMultiSelection"/>
		/// the <see cref="M:ISupportsMultiSelection.GetSelection">GetSelection()</see> method is called. Otherwise (for compatibility reasons) the result
		/// of the <see cref="M:IEditorView.GetSelection">GetSelection()</see> method is converted to an array of selection ranges.
		/// </summary>
		/// <param name="editorView">The editor view to ask for the current selections.</param>
		/// <returns>The array of selection ranges.</returns>
		internal static System.Collections.Generic.IEnumerable<SourceRange> GetSelection(IEditorView editorView)
		{
			// A view without multi-selection support gives one range, or none when its position is
			// -1; a null view gives an empty result.
			if(editorView is ISupportsMultiSelection)
				return ((ISupportsMultiSelection)editorView).GetSelection();
			else if(editorView != null)
			{
				long nPosition;
				int nLength;
				editorView.GetSelection(out nPosition, out nLength);
				if(nPosition != -1)
					return new SourceRange[] {new SourceRange(nPosition, nLength)};
				else
					return EMPTY_SOURCERANGE_ARRAY;
			}
			else
				return EMPTY_SOURCERANGE_ARRAY;
		}

		/// <summary>
		/// Checks if the (multi-)selection is empty (no selection at all). 
		/// </summary>
		/// <param name="selection">The (multi-)selection to check.</param>
		/// <returns><see langword="true"/> if the selection is empty; <see langword="false"/> otherwise.</returns>
		internal static bool IsSelectionEmpty(System.Collections.Generic.IEnumerable<SourceRange> selection)
		{
			// True for null or for a sequence without items; the loop stops at the first item.
			if(selection != null)
			{
				foreach(SourceRange r in selection)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Sets the (multi-) selection for an <see cref="T:IEditorView"/>. If the <paramref name="editorView"/> implements <see cref="T:ISupportsMultiSelection"/>
		/// the <see cref="M:ISupportsMultiSelection.Select">Select()</see> method is called. Otherwise (for compatibility reasons) the simple <see cref="M:IEditorView.Select">Select()</see>
		/// method is used with the information of the last item of the <paramref name="selection"/>.
		/// </summary>
		/// <param name="editorView">The editor view on which the selection is set.</param>
		/// <param name="selection">The selection ranges to set the selection.</param>
		internal static void Select(IEditorView editorView, System.Collections.Generic.IEnumerable<SourceRange> selection)
		{
			// A view without multi-selection support gets only the last range; with a null or
			// empty selection it gets position -1 and length 0.
			if(editorView is ISupportsMultiSelection)
				((ISupportsMultiSelection)editorView).Select(selection);
			else if(editorView != null)
			{
				long nPosition = -1;
				int nLength = 0;
				if(selection != null)
				{
					// Iterates the whole sequence so the values of the last item remain.
					foreach(SourceRange r in selection)
					{
						nPosition = r.Position;
						nLength = r.Length;
					}
				}

				editorView.Select(nPosition, nLength);
			}
		}
	}
}
