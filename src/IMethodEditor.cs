namespace PELTELOR.ElreVia.MethodEditor
{
	using PELTELOR.ElreVia.Core.Views;

	/// <summary>
	/// An editor of a method, joined from a declaration pane and an implementation pane.
	/// </summary>
	public interface IMethodEditor
	{
		IEditorView InterfaceEditorView { get; }

		/// <summary>
		/// Null for a declaration-only editor.
		/// </summary>
		IEditorView ImplementationEditorView { get; }
	}
}
