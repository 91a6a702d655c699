using System;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.MethodEditor;
using PELTELOR.ElreVia.MethodObject;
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
		Assert.False(factory.AcceptsObjectType(typeof(IPOUMethodObject), declaration));
		Assert.False(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), null));
		Assert.False(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), new Type[0]));
		Assert.False(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), new[] { typeof(IVarDeclObject), typeof(IVarDeclObject) }));
		Assert.False(factory.AcceptsObjectType(typeof(IInterfaceMethodObject), new[] { typeof(IObject) }));

		Assert.Equal("Method Editor", factory.Name);
		Assert.Equal("Edits the declaration of interface methods and abstract methods.", factory.Description);
		Assert.Equal(16, factory.SmallIcon.Width);
		Assert.Equal(16, factory.LargeIcon.Height);

		MethodEditor editor = (MethodEditor)factory.Create();
		Assert.IsType<TextEditorView>(editor.InterfaceEditorView);
		Assert.Null(editor.ImplementationEditorView);
		Assert.Equal(new Control[] { editor.InterfaceEditorView.Control }, editor.Panes);
		SplitContainerEx splitContainer = (SplitContainerEx)((InfoBarControl)editor.Controls[0]).ContentControl;
		Assert.True(splitContainer.Panel2Collapsed);
		Assert.Same(editor.InterfaceEditorView.Control, splitContainer.Panel1.Controls[0]);
	}
}
