/*
 * Drives a MethodEditor opened by TestHost over a host holding one method and checks which pane
 * each call reaches. Most tests are theories that run once with the declaration pane only and once
 * with the implementation pane as well. The position decides the pane: a TextEditorView accepts
 * only positions from its base up to its base plus its text length, and the declaration pane has
 * base 0 while the implementation pane has base TextImplementation.POSITION_BASE. A position
 * outside the pane it reaches gives no selection (-1, 0), no mark, false, or the position
 * unchanged. Tests that need window handles or caret events first show the editor through
 * TestHost.Show.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.MethodEditor;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.StandIn;
using Xunit;

/// <summary>
/// The calls that the method editor passes on to its panes: declaration pane only (false), or
/// with the implementation pane (true).
/// </summary>
public class PaneTests
{
	/// <summary>
	/// CreateImplementationPane builds its pane with this base, so IMPL + n is offset n of the
	/// implementation text, and smaller positions are declaration offsets.
	/// </summary>
	private const long IMPL = TextImplementation.POSITION_BASE;

	/// <summary>
	/// Returns a view's selection as one tuple so that a single assertion can compare it; (-1, 0)
	/// is how TextEditorView reports having no selection.
	/// </summary>
	private static Tuple<long, int> Selection(IEditorView view)
	{
		long nPosition;
		int nLength;
		view.GetSelection(out nPosition, out nLength);
		return Tuple.Create(nPosition, nLength);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void SelectionReachesThePaneThatOwnsThePosition(bool bWithImplementation)
	{
		MethodEditor editor = TestHost.Open(TestHost.NewHostWithMethod(), bWithImplementation);
		using (TestHost.Show(editor))
		{
			editor.ActivePaneIndex = 1;
			editor.Select(5, 3);
			Assert.Equal(Tuple.Create(5L, 3), Selection(editor.InterfaceEditorView));
			Assert.Equal(Tuple.Create(5L, 3), Selection(editor));
			editor.Select(IMPL + 2, 4);
			// Without an implementation pane, IMPL + 2 lies past the end of the declaration text.
			// The declaration pane's Select then finds no offset and clears its selection, which
			// is why the declaration pane also reads (-1, 0) in both cases.
			Assert.Equal(bWithImplementation ? Tuple.Create(IMPL + 2, 4) : Tuple.Create(-1L, 0), Selection(editor));
			Assert.Equal(Tuple.Create(-1L, 0), Selection(editor.InterfaceEditorView));

			// Of several ranges only the last one, (7, 2), is kept; an empty array leaves no
			// selection.
			editor.Select(new[] { new SourceRange(1, 2), new SourceRange(7, 2) });
			Assert.Equal(new[] { new SourceRange(7, 2) }, editor.GetSelection());
			editor.Select(new SourceRange[0]);
			Assert.Empty(editor.GetSelection());

			// Selecting in the implementation range leaves the Panel1 position as it is, while
			// selecting in the declaration resets it to Normal. With two panes, Panel2 is reset by
			// a selection in the implementation range.
			editor.MovableSplitterPosition = MovableSplitterPosition.Panel1;
			editor.Select(IMPL + 2, 4);
			Assert.Equal(MovableSplitterPosition.Panel1, editor.MovableSplitterPosition);
			editor.Select(5, 3);
			Assert.Equal(MovableSplitterPosition.Normal, editor.MovableSplitterPosition);
			if (bWithImplementation)
			{
				editor.MovableSplitterPosition = MovableSplitterPosition.Panel2;
				editor.Select(IMPL + 2, 4);
				Assert.Equal(MovableSplitterPosition.Normal, editor.MovableSplitterPosition);
				editor.ActivePaneIndex = 0;
				// The declaration pane lost its selection when IMPL + 2 was selected, so making it
				// active again shows none.
				Assert.Equal(Tuple.Create(-1L, 0), Selection(editor));
			}

			// Any implementation position compares greater than any declaration position; within
			// one pane the plain offsets decide.
			Assert.True(editor.ComparePositions(IMPL + 1, 5) > 0);
			Assert.True(editor.ComparePositions(5, IMPL + 1) < 0);
			Assert.True(editor.ComparePositions(IMPL + 1, IMPL + 2) < 0);
			Assert.True(editor.ComparePositions(3, 2) > 0);
		}
	}

	[Theory, InlineData(false), InlineData(true)]
	public void FrozenSelectionStaysUntilAPaneIsEnteredOrTheEditorReloads(bool bWithImplementation)
	{
		MethodEditor editor = TestHost.Open(TestHost.NewHostWithMethod(), bWithImplementation);
		using (Form form = TestHost.Show(editor))
		{
			Button other = new Button();
			form.Controls.Add(other);
			editor.ActivePaneIndex = 0;
			// An empty selection such as (5, 0) is not frozen. A frozen (5, 3) then outlasts
			// Select(9, 2) and is only released by Reload, or by focusing another control and
			// entering a pane, which keeps the selection itself.
			editor.Select(5, 0);
			editor.SetSelectionFreeze(true, SelectionContext.Local);
			Assert.False(editor.IsSelectionFrozen(SelectionContext.Local));

			editor.Select(5, 3);
			editor.SetSelectionFreeze(true, SelectionContext.Local);
			editor.Select(9, 2);
			Assert.True(editor.IsSelectionFrozen(SelectionContext.Local));
			Assert.Equal(Tuple.Create(5L, 3), Selection(editor));
			Assert.Equal(new[] { new SourceRange(5, 3) }, editor.GetSelection());
			editor.Reload();
			Assert.False(editor.IsSelectionFrozen(SelectionContext.Local));

			editor.Select(5, 3);
			editor.SetSelectionFreeze(true, SelectionContext.Local);
			other.Focus();
			editor.ActivePaneIndex = 0;
			Assert.False(editor.IsSelectionFrozen(SelectionContext.Local));
			Assert.Equal(Tuple.Create(5L, 3), Selection(editor));
			if (bWithImplementation)
			{
				editor.SetSelectionFreeze(true, SelectionContext.Local);
				// The RichTextBox is the only child that TextEditorView adds to itself. Selecting
				// in it directly is not an internal change, so it raises CaretUpdated through
				// BeginInvoke; Application.DoEvents runs that posted call before the assertion.
				RichTextBox declarationText = (RichTextBox)editor.InterfaceEditorView.Control.Controls[0];
				declarationText.Select(5, 0);
				Application.DoEvents();
				// A caret at offset 5, the start of the frozen range, keeps the freeze, while the
				// caret at offset 1 ends it.
				Assert.True(editor.IsSelectionFrozen(SelectionContext.Local));
				declarationText.Select(1, 4);
				Application.DoEvents();
				Assert.False(editor.IsSelectionFrozen(SelectionContext.Local));
			}
		}
	}

	[Theory, InlineData(false), InlineData(true)]
	public void MarksReachBothPanesAndCommandsTheActivePane(bool bWithImplementation)
	{
		MethodEditor editor = TestHost.Open(TestHost.NewHostWithMethod(), bWithImplementation);
		using (TestHost.Show(editor))
		{
			TextEditorView declaration = (TextEditorView)editor.InterfaceEditorView;
			// Both marks reach the declaration pane, but its Mark keeps only (5, 3) because IMPL +
			// 1 lies outside its text.
			editor.Mark(5, 3, "found");
			editor.Mark(IMPL + 1, 2, "found");
			Assert.Equal(new[] { new SourceRange(5, 3) }, declaration.Marks);
			editor.UnmarkAll("found");
			Assert.Empty(declaration.Marks);

			editor.ActivePaneIndex = 0;
			Assert.True(editor.CanExecuteStandardCommand(TextEditorView.SelectAllCommand));
			// Nothing is selected yet, so Copy is refused, while SelectAll is always allowed. Once
			// SelectAll runs, the selection covers the whole text, as in (0, DECLARATION.Length).
			Assert.False(editor.CanExecuteStandardCommand(TextEditorView.CopyCommand));
			editor.ExecuteStandardCommand(TextEditorView.SelectAllCommand);
			Assert.Equal(Tuple.Create(0L, TestHost.DECLARATION.Length), Selection(declaration));
			if (bWithImplementation)
			{
				TextEditorView implementation = (TextEditorView)editor.ImplementationEditorView;
				editor.Mark(IMPL + 1, 2, "found");
				Assert.Equal(new[] { new SourceRange(IMPL + 1, 2) }, implementation.Marks);
				editor.UnmarkAll("found");
				Assert.Empty(implementation.Marks);

				editor.ActivePaneIndex = 1;
				Assert.False(editor.CanExecuteStandardCommand(TextEditorView.CopyCommand));
				editor.ExecuteStandardCommand(TextEditorView.SelectAllCommand);
				Assert.Equal(Tuple.Create(IMPL, TestHost.IMPLEMENTATION.Length), Selection(implementation));
				Assert.True(editor.CanExecuteStandardCommand(TextEditorView.CopyCommand));
			}
		}
	}

	[Theory, InlineData(false), InlineData(true)]
	public void ReplaceGoesToThePaneThatOwnsTheRange(bool bWithImplementation)
	{
		MethodEditor editor = TestHost.Open(TestHost.NewHostWithMethod(), bWithImplementation);
		// Offsets 7 to 11 hold the method name, so replacing those 5 characters gives "METHOD
		// Begin".
		Assert.True(editor.UndoableReplace(7, 5, "Begin"));
		Assert.StartsWith("METHOD Begin\n", editor.InterfaceEditorView.Control.Text);
		Assert.Equal(bWithImplementation, editor.UndoableReplace(IMPL, 6, "nRpm"));

		XmlDocument input = new XmlDocument();
		// The first replace turned the 6 characters at IMPL into "nRpm". This call through
		// CallFunction replaces those 4 characters with "nTurns", which is why the implementation
		// then starts with "nTurns := nSpeed".
		input.LoadXml("<Input><nPosition>" + IMPL + "</nPosition><nLength>4</nLength><stReplacement>nTurns</stReplacement></Input>");
		Assert.Equal(bWithImplementation ? "true" : "false", editor.CallFunction("UndoableReplace", input).DocumentElement.InnerText);
		if (bWithImplementation)
		{
			Assert.StartsWith("nTurns := nSpeed", editor.ImplementationEditorView.Control.Text);
			// The implementation pane of this editor is an UnprintablePane, so the replace at IMPL
			// finds no pane that can take it and returns false.
			MethodEditor unreplaceable = new MethodEditor();
			unreplaceable.Initialize(new UnprintablePane(unreplaceable));
			Assert.False(unreplaceable.UndoableReplace(IMPL, 4, "nTurns"));
		}
		// An unknown function name still gives a document whose root is Output, while
		// IsFunctionAvailable reports it as unavailable and throws on null.
		Assert.Equal("Output", editor.CallFunction("Other", input).DocumentElement.Name);
		Assert.True(editor.IsFunctionAvailable("UndoableReplace"));
		Assert.False(editor.IsFunctionAvailable("Other"));
		Assert.Throws<ArgumentNullException>(() => editor.IsFunctionAvailable(null));
	}

	[Fact]
	public void GenericEventsNeedTheHostsEventHub()
	{
		Guid start = TestHost.NewHostWithMethod();
		MethodEditor editor = TestHost.Open(start, false);
		GenericEventDelegate callback = data => { };
		// StandInHost.Register adds no IGenericInterfaceExtensionProvider, so with no event hub
		// each of the three event calls throws.
		Assert.Throws<NotImplementedException>(() => editor.AttachToEvent("Changed", callback));
		Assert.Throws<NotImplementedException>(() => editor.RaiseEvent("Changed", null));
		Assert.Throws<NotImplementedException>(() => editor.DetachFromEvent("Changed", callback));

		ComponentManager.Register<IGenericInterfaceExtensionProvider>(() => new EventHub());
		// The editor is opened anew after the EventHub is registered. After detaching, the hub's
		// delegate for "Changed" becomes null, and RaiseEvent then calls nothing, so received
		// stays null.
		editor = TestHost.Open(start, false);
		XmlDocument received = null;
		callback = data => received = data;
		XmlDocument sent = new XmlDocument();
		editor.AttachToEvent("Changed", callback);
		editor.RaiseEvent("Changed", sent);
		Assert.Same(sent, received);
		received = null;
		editor.DetachFromEvent("Changed", callback);
		editor.RaiseEvent("Changed", sent);
		Assert.Null(received);
	}
	[Theory, InlineData(false), InlineData(true)]
	public void CallsArePassedOnToThePanes(bool bWithImplementation)
	{
		Guid start = TestHost.NewHostWithMethod();
		Guid localized = TestHost.AddMethod(null, "Start_fr", new PouMethod(new TextDeclaration("METHODE Start"), new TextImplementation("nVitesse := 1;")));
		MethodEditor editor = TestHost.Open(start, bWithImplementation);
		TextEditorView declaration = (TextEditorView)editor.InterfaceEditorView;
		// Without an implementation pane, the calls meant for the lower pane land in the
		// declaration pane, which has base 0; nImplementation follows the same choice.
		IEditorView lowerPane = editor.ImplementationEditorView ?? declaration;
		long nSpeed = TestHost.DECLARATION.IndexOf("nSpeed");
		long nImplementation = bWithImplementation ? IMPL : 0;

		Assert.True(declaration.EnableThemes);
		editor.FlowControlEnabled = true;
		// The editor reports FlowControlEnabled as true only when it has an implementation pane.
		Assert.Equal(bWithImplementation, editor.FlowControlEnabled);
		// At nSpeed the line of the declaration matches the regex of
		// TextEditorView.GetPreselectedType, giving the type INT. The name nSpeed has no prefix
		// because the online state has no instance path yet.
		Assert.Equal("INT", editor.GetPreselectedType(nSpeed + 2));
		Assert.Equal("nSpeed", editor.GetInstancePath(nSpeed));
		// IsComment is true only strictly inside a comment match, so it holds at this position
		// inside the declaration's comment but not at nSpeed.
		Assert.True(editor.IsComment(TestHost.DECLARATION.IndexOf("speed *"), null));
		Assert.False(editor.IsComment(nSpeed, null));
		Assert.Equal(bWithImplementation, editor.IsComment(IMPL + TestHost.IMPLEMENTATION.IndexOf("next"), null));
		editor.SelectPositionForBreakpoint(nImplementation + 1, 2);
		Assert.Equal(Tuple.Create(nImplementation + 1, 2), Selection(lowerPane));
		using (TestHost.Show(editor))
		{
			editor.ActivePaneIndex = 0;
			// With the declaration pane active, IMPL + 3 lies outside its text and comes back
			// unchanged. The implementation pane moves it to the first non-blank character of its
			// line, and its first line has no leading blank, so the result is IMPL + 0.
			Assert.Equal(IMPL + 3, editor.ModifyPositionForBreakpoint(IMPL + 3));
			editor.ActivePaneIndex = 1;
			Assert.Equal(bWithImplementation ? IMPL : IMPL + 3, editor.ModifyPositionForBreakpoint(IMPL + 3));
		}

		editor.SetLocalizedObject(StandInHost.Objects.GetObjectToRead(TestHost.PROJECT, localized), true);
		// While localization is active, each pane shows the matching text of the localized object.
		// Turning it off brings back the declaration text that the pane kept.
		Assert.Equal("METHODE Start", declaration.Text);
		Assert.Equal(bWithImplementation ? "nVitesse := 1;" : "METHODE Start", lowerPane.Control.Text);
		editor.SetLocalizedObject(StandInHost.Objects.GetObjectToRead(TestHost.PROJECT, localized), false);
		Assert.Equal(TestHost.DECLARATION, declaration.Text);

		if (bWithImplementation)
		{
			TextEditorView implementation = (TextEditorView)editor.ImplementationEditorView;
			Assert.True(implementation.EnableThemes);
			// An online state with a non-empty application turns the implementation pane's themes
			// off, and the instance path "FB_Motor.Start" becomes the prefix of the variable's
			// path. The offline state turns the themes back on.
			editor.OnlineState = new OnlineState(OnlineUIServices.StandInApplication, "FB_Motor.Start");
			Assert.False(implementation.EnableThemes);
			Assert.Equal("FB_Motor.Start.nSpeed", editor.GetInstancePath(nSpeed));
			editor.OnlineState = new OnlineState();
			Assert.True(implementation.EnableThemes);
		}
	}

	[Fact]
	public void PrintingPrintsTheDeclarationASeparatorAndTheImplementationPageAfterPage()
	{
		Guid start = TestHost.NewHostWithMethod();
		MethodEditor unprintable = new MethodEditor();
		unprintable.Initialize(new UnprintablePane(unprintable));
		unprintable.SetObject(TestHost.PROJECT, start);
		MethodEditor editor = TestHost.Open(start, true);
		using (Bitmap bitmap = new Bitmap(400, 1000))
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			int nFontHeight = (int)new Font(FontFamily.GenericSansSerif, 12).GetHeight(graphics);
			// The three prints, declaration only, with the implementation, and with the
			// UnprintablePane, each fit on one 1000-pixel page. The test takes the
			// declaration-only height as four text lines to get nLineHeight.
			int[] heights = new[] { TestHost.Open(start, false), editor, unprintable }.Select(printed =>
			{
				int nHeight;
				Assert.False(printed.CreatePrintPainter(0, 0).PrintPage(new PrintContext(graphics, new Rectangle(0, 0, 400, 1000)), out nHeight));
				return nHeight;
			}).ToArray();
			int nLineHeight = heights[0] / 4;
			// The implementation adds two 12-point font heights plus 1 for the separator and two
			// text lines, while the unprintable pane adds three font heights plus 2.
			Assert.Equal(heights[0] + 2 * nFontHeight + 1 + 2 * nLineHeight, heights[1]);
			Assert.Equal(heights[0] + 3 * nFontHeight + 2, heights[2]);

			IPrintPainterEx painter = editor.CreatePrintPainter(0, 0);
			List<bool> morePages = new List<bool>();
			int nPageHeight;
			do
			{
				// A page three lines high holds the whole print in three pages. The limit of ten
				// pages makes a painter that never finishes fail the assertion instead of looping
				// for ever.
				morePages.Add(painter.PrintPage(new PrintContext(graphics, new Rectangle(0, 0, 400, 3 * nLineHeight)), out nPageHeight));
			}
			while (morePages.Last() && morePages.Count < 10);
			Assert.Equal(new[] { true, true, false }, morePages);
		}
	}

	/// <summary>
	/// An implementation pane that can neither print nor replace, and whose editor is the method editor.
	/// </summary>
	private class UnprintablePane : IEditorView
	{
		private readonly MethodEditor _owner;
		private readonly TextEditorView _pane;
		/// <summary>
		/// The view implements only IEditorView, none of the printing or replacing interfaces that
		/// TextEditorView adds. Its Control is still a real implementation pane created with the
		/// method editor as its owner.
		/// </summary>
		public UnprintablePane(MethodEditor owner) { this._owner = owner; this._pane = TextEditorView.CreateImplementationPane(owner); }
		public IEditor Editor => this._owner;
		public Control Control => this._pane;
		public Icon LargeIcon => null;
		public Icon SmallIcon => null;
		public string Caption => null;
		public string Description => null;
		public DockingPosition DefaultDockingPosition => DockingPosition.Fill;
		public DockingPosition PossibleDockingPositions => DockingPosition.Fill;
		public void ExecuteStandardCommand(Guid commandGuid) { }
		public bool CanExecuteStandardCommand(Guid commandGuid) => false;
		public void Mark(long nPosition, int nLength, object tag) { }
		public void UnmarkAll(object tag) { }
		public void Select(long nPosition, int nLength) { }
		/// <summary>
		/// Always reports no selection, in the same (-1, 0) form that TextEditorView uses.
		/// </summary>
		public void GetSelection(out long nPosition, out int nLength) { nPosition = -1; nLength = 0; }
		/// <summary>
		/// Treats every pair of positions as equal.
		/// </summary>
		public int ComparePositions(long nPosition1, long nPosition2) => 0;
	}
}
