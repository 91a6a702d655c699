using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.MethodEditor;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.ProjectLocalization;
using PELTELOR.ElreVia.StandIn;
using Xunit;

/// <summary>
/// The method editor on a project of the stand-in host.
/// </summary>
public class ProjectTests
{
	/// <summary>
	/// Reads the declaration straight from the host store, so saved and unsaved text can be told
	/// apart; yields null when the method's interface is not a TextDeclaration.
	/// </summary>
	private static string StoredDeclaration(Guid objectGuid)
	{
		return ((PouMethod)StandInHost.Objects.GetObjectToRead(TestHost.PROJECT, objectGuid).Object).Interface is TextDeclaration declaration
			? declaration.TextDocument.Text : null;
	}

	/// <summary>
	/// Captions join the parent and method names with a dot; a method with no parent shows only its
	/// own name.
	/// </summary>
	[Fact]
	public void SetObjectShowsTheDeclarationAndNamesTheCaption()
	{
		Guid start = TestHost.NewHostWithMethod();
		Guid reset = TestHost.AddMethod(null, "Reset", new InterfaceMethod(new TextDeclaration("METHOD Reset")));
		Guid stop = TestHost.AddMethod("FB_Base", "Stop", new AbstractMethod(new TextDeclaration("METHOD ABSTRACT Stop")));

		MethodEditor editor = TestHost.Open(start, false);
		Assert.Equal(TestHost.DECLARATION, editor.InterfaceEditorView.Control.Text);
		Assert.Equal("FB_Motor.Start", editor.Caption);
		// With no online state, the second line of the description is "offline".
		Assert.Equal("FB_Motor.Start\r\noffline", editor.Description);
		MethodEditor resetEditor = TestHost.Open(reset, false);
		Assert.Equal("Reset", resetEditor.Caption);
		Assert.Equal("METHOD Reset", resetEditor.InterfaceEditorView.Control.Text);
		Assert.Equal("METHOD ABSTRACT Stop", TestHost.Open(stop, false).InterfaceEditorView.Control.Text);
	}

	/// <summary>
	/// Typed text stays in the controls until SaveEditor writes it to the host object.
	/// </summary>
	[Fact]
	public void SaveStoresTheTypedTextAndReloadShowsTheStoredText()
	{
		Guid start = TestHost.NewHostWithMethod();
		MethodEditor editor = TestHost.Open(start, true);
		editor.InterfaceEditorView.Control.Text = "METHOD Start2";
		editor.ImplementationEditorView.Control.Text = "nSpeed := 0;";
		// Nothing is stored yet, so the store still holds the original declaration.
		Assert.Equal(TestHost.DECLARATION, StoredDeclaration(start));

		StandInHost.Engine.EditorManager.SaveEditor(editor, true);
		Assert.Equal("METHOD Start2", StoredDeclaration(start));
		Assert.Equal("nSpeed := 0;", ((PouMethod)StandInHost.Objects.GetObjectToRead(TestHost.PROJECT, start).Object).Implementation.TextDocument.Text);

		editor.InterfaceEditorView.Control.Text = "METHOD Unsaved";
		// Reload replaces the unsaved control text with the stored text.
		editor.Reload();
		Assert.Equal("METHOD Start2", editor.InterfaceEditorView.Control.Text);
	}

	/// <summary>
	/// In online mode the instance path replaces "offline" in the description, and the info bar
	/// shows it as a clickable header.
	/// </summary>
	[Fact]
	public void OnlineModeShowsTheInstancePathAndItsHeaderOpensTheOfflineEditor()
	{
		Guid start = TestHost.NewHostWithMethod();
		MethodEditor editor = TestHost.Open(start, true);
		using (Form form = TestHost.Show(editor))
		{
			OnlineState state;
			Assert.True(editor.SelectOnlineState(new OnlineUIServices(), out state));
			Assert.Equal(OnlineUIServices.StandInApplication, state.OnlineApplication);
			Assert.Equal("FB_Motor.Start", state.InstancePath);
			// A null services argument is rejected rather than giving an empty state.
			Assert.Throws<ArgumentNullException>(() => editor.SelectOnlineState(null, out state));

			editor.OnlineState = state;
			Assert.Equal(state, ((IHasOnlineMode)editor.InterfaceEditorView).OnlineState);
			Assert.Equal(state, ((IHasOnlineMode)editor.ImplementationEditorView).OnlineState);
			Assert.Equal("FB_Motor.Start", form.Text);
			Assert.Equal("FB_Motor.Start\r\nFB_Motor.Start", editor.Description);
			Assert.True(TestHost.InfoBar(editor).HeaderVisible);
			Assert.Equal("FB_Motor.Start", TestHost.InfoBar(editor).HeaderText);
			Assert.NotEqual(TestHost.Open(start, true), editor);

			Button header = TestHost.InfoBar(editor).Controls.OfType<Button>().Single();
			header.PerformClick();
			// A header click queues one open request for the method's stub, with an empty guid and
			// a null third item.
			Tuple<IMetaObjectStub, Guid, string> request = ((Frame)StandInHost.Engine.Frame).OpenRequests.Single();
			Assert.Equal("Start", request.Item1.Name);
			Assert.Equal(Guid.Empty, request.Item2);
			Assert.Null(request.Item3);

			editor.SetInstancePath("FB_Motor.Start (2)", false);
			Assert.Equal("FB_Motor.Start (2)", TestHost.InfoBar(editor).HeaderText);
			header.PerformClick();
			// After the instance path changes, another click still leaves exactly one request on
			// the frame.
			Assert.Single(((Frame)StandInHost.Engine.Frame).OpenRequests);

			editor.OnlineState = new OnlineState();
			Assert.False(TestHost.InfoBar(editor).HeaderVisible);
			Assert.Equal(TestHost.Open(start, true), editor);
		}
	}

	[Fact]
	public void SplitterIsRestoredFromTheOptionsAndStoredWhenMoved()
	{
		Guid start = TestHost.NewHostWithMethod();
		Guid ratioFormat = TestHost.AddMethod(null, "Ratio", new PouMethod(new TextDeclaration("METHOD Ratio"), new TextImplementation(String.Empty)));
		Guid absoluteFormat = TestHost.AddMethod(null, "Absolute", new PouMethod(new TextDeclaration("METHOD Absolute"), new TextImplementation(String.Empty)));
		// Splitter settings live under this editor-options subkey, in one subkey per object guid.
		IOptionKey options = ComponentManager.Create<IOptionStorage>().GetRootKey(OptionRoot.EditorOptions).CreateSubKey("{FF8AB4CF-E581-4b58-B2C4-828B6EF5AC8C}");
		IOptionKey ratioKey = options.CreateSubKey(ratioFormat.ToString());
		ratioKey["Panel1Minimized"] = false;
		ratioKey["Panel2Minimized"] = true;
		ratioKey["RestoredSplitterRatio"] = 0.5;
		ratioKey["SplitPosition"] = 300;
		options.CreateSubKey(absoluteFormat.ToString())["SplitPosition"] = 100;

		MethodEditor ratioEditor = TestHost.Open(ratioFormat, true);
		using (TestHost.Show(ratioEditor))
		{
			Assert.Equal(MovableSplitterPosition.Panel2, ratioEditor.MovableSplitterPosition);
			Assert.Equal(0.5, ratioEditor.RestoredSplitterRatio);
			ratioEditor.MovableSplitterPosition = MovableSplitterPosition.Normal;
			Assert.Equal(250, TestHost.Splitter(ratioEditor).SplitterDistance);
		}
		MethodEditor absoluteEditor = TestHost.Open(absoluteFormat, true);
		using (TestHost.Show(absoluteEditor))
		{
			Assert.Equal(100, TestHost.Splitter(absoluteEditor).SplitterDistance);
		}

		MethodEditor editor = TestHost.Open(start, true);
		using (TestHost.Show(editor))
		{
			// A method with no stored key opens with a distance of 150.
			Assert.Equal(150, TestHost.Splitter(editor).SplitterDistance);
			TestHost.Splitter(editor).SplitterDistance = 200;
			IOptionKey key = options.OpenSubKey(start.ToString());
			Assert.Equal(200, key["SplitPosition"]);
			// Moving the splitter stores both the position and the ratio: 200 / 500 = 0.4.
			Assert.Equal(0.4, key["RestoredSplitterRatio"]);

			editor.MovableSplitterPosition = MovableSplitterPosition.Panel1;
			Assert.Equal(MovableSplitterPosition.Panel1, editor.MovableSplitterPosition);
			Assert.Equal(true, key["Panel1Minimized"]);
			// Minimizing a panel stores its flag but keeps the last restored ratio.
			Assert.Equal(0.4, editor.RestoredSplitterRatio);

			editor.ActivePaneIndex = 1;
			Assert.Equal(1, editor.ActivePaneIndex);
			editor.ActivePaneIndex = 0;
			Assert.Equal(0, editor.ActivePaneIndex);
			// Only panes 0 and 1 exist, so 2 throws.
			Assert.Throws<ArgumentOutOfRangeException>(() => editor.ActivePaneIndex = 2);
		}
		MethodEditor reopened = TestHost.Open(start, true);
		using (TestHost.Show(reopened))
		{
			// The minimized state is restored from the option key written above.
			Assert.Equal(MovableSplitterPosition.Panel1, reopened.MovableSplitterPosition);
		}
		MethodEditor declarationOnly = TestHost.Open(start, false);
		using (TestHost.Show(declarationOnly))
		{
			declarationOnly.ActivePaneIndex = 0;
			declarationOnly.ActivePaneIndex = 1;
			// Without an implementation pane, setting index 1 is ignored and the index stays 0.
			Assert.Equal(0, declarationOnly.ActivePaneIndex);
		}
	}

	[Fact]
	public void LocalizationTranslatesCaptionAndInstancePathOnlyWhileActiveWithAManager()
	{
		Guid start = TestHost.NewHostWithMethod();
		Guid reset = TestHost.AddMethod(null, "Reset", new InterfaceMethod(new TextDeclaration("METHOD Reset")));
		MethodEditor editor = TestHost.Open(start, false);
		// Localization is switched on, but no manager is registered yet, so names stay
		// untranslated.
		editor.SetLocalizedObject(editor.GetObjectToRead(), true);
		Assert.Equal("FB_Motor.Start", editor.Caption);

		Dictionary<string, string> translations = new Dictionary<string, string> { { "FB_Motor", "FB_Moteur" }, { "Start", "Demarrer" }, { "Reset", "Remise" } };
		// Once a manager is registered, each dotted segment is translated separately, and the
		// header follows after OnlineState is set.
		ComponentManager.Register<ILocalizationManager>(() => new LocalizationManager(translations));
		Assert.Equal("FB_Moteur.Demarrer", editor.Caption);
		OnlineState state;
		editor.SelectOnlineState(new OnlineUIServices(), out state);
		editor.OnlineState = state;
		Assert.Equal("FB_Moteur.Demarrer", TestHost.InfoBar(editor).HeaderText);

		MethodEditor resetEditor = TestHost.Open(reset, false);
		// A newly opened editor stays untranslated until SetLocalizedObject turns localization on.
		Assert.Equal("Reset", resetEditor.Caption);
		resetEditor.SetLocalizedObject(resetEditor.GetObjectToRead(), true);
		Assert.Equal("Remise", resetEditor.Caption);

		editor.SetLocalizedObject(editor.GetObjectToRead(), false);
		// The online state is assigned again so the header text is rebuilt with localization off.
		editor.OnlineState = state;
		Assert.Equal("FB_Motor.Start", editor.Caption);
		Assert.Equal("FB_Motor.Start", TestHost.InfoBar(editor).HeaderText);
	}
}
