using System;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.MethodEditor;
using PELTELOR.ElreVia.MethodObject;
using PELTELOR.ElreVia.ProjectCompare;
using PELTELOR.ElreVia.StandIn;
using PELTELOR.ElreVia.VarDeclObject;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FactoryTests
{
	[Fact]
	public void EditorFactoryAcceptsMethodsWithOneDeclarationAndCreatesDeclarationOnlyEditor()
	{
		StandInHost.Register();
		InterfaceMethodEditorViewFactory factory = new InterfaceMethodEditorViewFactory();
		Type[] declaration = { typeof(ITextVarDeclObject) };
		Assert.True(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), declaration));
		Assert.True(factory.AcceptsObjectType(typeof(IAbstractPOUMethodObject), declaration));
		// A method with an implementation is refused even with a single text declaration, and so
		// are a null or empty type list, two declarations, and a declaration type that is only
		// IObject.
		Assert.False(factory.AcceptsObjectType(typeof(IPOUMethodObject), declaration));
		Assert.False(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), null));
		Assert.False(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), new Type[0]));
		Assert.False(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), new[] { typeof(IVarDeclObject), typeof(IVarDeclObject) }));
		Assert.False(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), new[] { typeof(IObject) }));

		Assert.Equal("Method Editor", factory.Name);
		Assert.Equal("Edits the declaration of interface methods and abstract methods.", factory.Description);
		Assert.Equal(16, factory.SmallIcon.Width);
		Assert.Equal(16, factory.LargeIcon.Height);

		// The editor created here has the declaration pane only: there is no implementation pane,
		// Panes holds just its control, and the split container inside the info bar keeps Panel2
		// collapsed.
		MethodEditor editor = (MethodEditor)factory.Create();
		Assert.IsType<TextEditorView>(editor.InterfaceEditorView);
		Assert.Null(editor.ImplementationEditorView);
		Assert.Equal(new Control[] { editor.InterfaceEditorView.Control }, editor.Panes);
		SplitContainerEx splitContainer = (SplitContainerEx)((InfoBarControl)editor.Controls[0]).ContentControl;
		Assert.True(splitContainer.Panel2Collapsed);
		Assert.Same(editor.InterfaceEditorView.Control, splitContainer.Panel1.Controls[0]);
	}

	[Fact]
	public void DiffViewerFactoryShowsTwoDeclarationsWithTheirDifferingLinesMarked()
	{
		StandInHost.Register();
		InterfaceMethodEmbeddedDiffViewerFactory factory = new InterfaceMethodEmbeddedDiffViewerFactory();
		Type[] declaration = { typeof(ITextVarDeclObject) };
		Assert.True(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), declaration));
		// Unlike the editor factory, the diff viewer refuses abstract methods and accepts only
		// interface methods.
		Assert.False(factory.AcceptsObjectType(typeof(IAbstractPOUMethodObject), declaration));
		Assert.False(factory.AcceptsObjectType(typeof(IPOUMethodObject), declaration));
		Assert.False(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), new[] { typeof(IObject) }));
		Assert.False(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), null));

		// The two objects share one name but sit in projects 1 and 2. The right declaration adds
		// spaces around the colon after nSpeed, a block comment that runs from the bFast line onto
		// a line of its own, and a line comment after END_VAR.
		Guid left = StandInHost.Objects.Add(1, Guid.Empty, "Start", new InterfaceMethod(new TextDeclaration("METHOD Start\nVAR_INPUT\n\tnSpeed : INT;\n\tbFast : BOOL;\nEND_VAR")));
		Guid right = StandInHost.Objects.Add(2, Guid.Empty, "Start", new InterfaceMethod(new TextDeclaration(
			"METHOD Start\nVAR_INPUT\n\tnSpeed  :  INT;\n\tbFast : BOOL;(* rpm\n new *)\nEND_VAR// end")));
		// After checking that the two labels carry the given file names, returns the trimmed text
		// of every item whose back colour differs from its list's, with the left side and the
		// right side joined by " | ".
		Func<bool, bool, string> differingLines = (bIgnoreWhitespace, bIgnoreComments) =>
		{
			IEmbeddedDiffViewer viewer = factory.Create(1, left, 2, right, bIgnoreWhitespace, bIgnoreComments, false, "left.txt", "right.txt");
			using (TestHost.Show(viewer.Control))
			{
				Control table = viewer.Control.Controls[0];
				Assert.Equal(new[] { "left.txt", "right.txt" }, table.Controls.OfType<Label>().Select(label => label.Text));
				return String.Join(" | ", table.Controls.OfType<ListView>().Select(side =>
					String.Join(",", side.Items.Cast<ListViewItem>().Where(item => item.BackColor != side.BackColor).Select(item => item.Text.Trim()))));
			}
		};
		Assert.Equal("nSpeed : INT;,bFast : BOOL;,END_VAR | nSpeed  :  INT;,bFast : BOOL;(* rpm,new *),END_VAR// end", differingLines(false, false));
		Assert.Equal("bFast : BOOL;,END_VAR | bFast : BOOL;(* rpm,new *),END_VAR// end", differingLines(true, false));
		// With comments ignored, the bFast and END_VAR lines match again, but the right line " new
		// *)", which holds only the end of the block comment, is still marked. With both kinds
		// ignored, that line is the only difference left.
		Assert.Equal("nSpeed : INT; | nSpeed  :  INT;,new *)", differingLines(false, true));
		Assert.Equal(" | new *)", differingLines(true, true));
	}
}
