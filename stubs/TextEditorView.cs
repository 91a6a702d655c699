// Stand-in for the host's text editors: one plain text pane over a RichTextBox, registered as
// the declaration editor and created by the host for the implementation pane. The real host is
// not part of this project.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PELTELOR.ElreVia.Breakpoints;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.MethodObject;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.ProjectLocalization;
using PELTELOR.ElreVia.TabularDeclarationEditor;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.StandIn
{
	/// <summary>
	/// A text pane. Its positions are character offsets plus the base of the pane; a position
	/// outside its text leaves it without selection (-1).
	/// </summary>
	public class TextEditorView : UserControl, ISwitchableDeclarationEditor, ISwitchableDeclarationEditor3, ISwitchableDeclarationEditor5,
		IIECTextEditor8, IPrintable, IEditorBasedFindReplace, IHasOnlineMode, IHasOnlineMode3, ILocalizableEditor,
		ISupportOnlineInstancePreselection, IHasModifiableBreakpoints
	{
		public static readonly Guid CopyCommand = new Guid("{8A1D0C21-6C0B-4B36-9E3A-0F6A2C8D1E01}");
		public static readonly Guid CutCommand = new Guid("{8A1D0C21-6C0B-4B36-9E3A-0F6A2C8D1E02}");
		public static readonly Guid PasteCommand = new Guid("{8A1D0C21-6C0B-4B36-9E3A-0F6A2C8D1E03}");
		public static readonly Guid SelectAllCommand = new Guid("{8A1D0C21-6C0B-4B36-9E3A-0F6A2C8D1E04}");
		public static readonly Guid UndoCommand = new Guid("{8A1D0C21-6C0B-4B36-9E3A-0F6A2C8D1E05}");

		private readonly RichTextBox _textBox = new RichTextBox();
		private readonly long _nBase;
		private readonly List<Tuple<object, SourceRange>> _marks = new List<Tuple<object, SourceRange>>();
		private IEditorView _owner;
		private ITextDocumentProvider _textDocumentProvider;
		private Icon _smallIcon;
		private Icon _largeIcon;
		private int _nProjectHandle;
		private Guid _objectGuid;
		private bool _bHasSelection;
		private bool _bInternalChange;
		private string _stOwnText;
		private OnlineState _onlineState;

		public event CaretUpdatedEventHandler CaretUpdated;

		public TextEditorView(long nBase)
		{
			this._nBase = nBase;
			this._textBox.Dock = DockStyle.Fill;
			this._textBox.HideSelection = false;
			this._textBox.SelectionChanged += this.OnSelectionChanged;
			this.Controls.Add(this._textBox);
		}

		/// <summary>
		/// The host's implementation pane of a method editor: it shows the method's implementation.
		/// </summary>
		public static TextEditorView CreateImplementationPane(IEditorView owner)
		{
			TextEditorView pane = new TextEditorView(TextImplementation.POSITION_BASE);
			pane.Initialize(owner, null, null, new ImplementationProvider(), UnresolvedDeclarationContext.LocalMethodVariables);
			return pane;
		}

		private class ImplementationProvider : ITextDocumentProvider
		{
			public ITextDocument GetTextDocument(IObject obj) { return ((IPOUMethodObject)obj).Implementation.TextDocument; }
		}

		public void Initialize(IEditorView owner, Icon smallIcon, Icon largeIcon, ITextDocumentProvider textDocumentProvider, UnresolvedDeclarationContext context)
		{
			this._owner = owner;
			this._smallIcon = smallIcon;
			this._largeIcon = largeIcon;
			this._textDocumentProvider = textDocumentProvider;
		}

		public override string Text
		{
			get { return this._textBox.Text; }
			set { this._textBox.Text = value; }
		}

		public bool EnableThemes { get; set; }
		public bool FlowControlEnabled { get; set; }

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			if (this._bInternalChange)
			{
				return;
			}
			this._bHasSelection = true;
			// The text box tells of a new selection before its length is set, so the caret update
			// follows once the selection is complete.
			if (this.CaretUpdated != null && this.IsHandleCreated)
			{
				this.BeginInvoke((Action)(() => this.CaretUpdated(this, this._textBox.SelectionStart)));
			}
		}

		/// <summary>
		/// The offset of the position in this pane's text, or -1 when the range is not in it.
		/// </summary>
		private int OffsetOf(long nPosition, int nLength)
		{
			long nOffset = nPosition - this._nBase;
			return nOffset < 0 || nLength < 0 || nOffset + nLength > this._textBox.TextLength ? -1 : (int)nOffset;
		}

		private int LineStart(int nOffset)
		{
			return nOffset == 0 ? 0 : this._textBox.Text.LastIndexOf('\n', nOffset - 1) + 1;
		}

		private string LineAt(long nPosition)
		{
			int nOffset = this.OffsetOf(nPosition, 0);
			if (nOffset < 0)
			{
				return null;
			}
			string stText = this._textBox.Text;
			int nStart = this.LineStart(nOffset);
			int nEnd = stText.IndexOf('\n', nOffset);
			return stText.Substring(nStart, (nEnd < 0 ? stText.Length : nEnd) - nStart);
		}

		#region IView, IEditorView

		public Control Control { get { return this; } }
		public IEditor Editor { get { return this; } }
		public Icon LargeIcon { get { return this._largeIcon; } }
		public Icon SmallIcon { get { return this._smallIcon; } }
		public string Caption { get { return this._owner.Caption; } }
		public string Description { get { return this._owner.Description; } }
		public DockingPosition DefaultDockingPosition { get { return DockingPosition.Fill; } }
		public DockingPosition PossibleDockingPositions { get { return DockingPosition.Fill; } }

		public void Select(long nPosition, int nLength)
		{
			int nOffset = this.OffsetOf(nPosition, nLength);
			this._bHasSelection = nOffset >= 0;
			if (this._bHasSelection)
			{
				this._bInternalChange = true;
				this._textBox.Select(nOffset, nLength);
				this._bInternalChange = false;
			}
		}

		public void GetSelection(out long nPosition, out int nLength)
		{
			nPosition = this._bHasSelection ? this._nBase + this._textBox.SelectionStart : -1;
			nLength = this._bHasSelection ? this._textBox.SelectedText.Length : 0;
		}

		public int ComparePositions(long nPosition1, long nPosition2)
		{
			return nPosition1.CompareTo(nPosition2);
		}

		public void Mark(long nPosition, int nLength, object tag)
		{
			if (this.OffsetOf(nPosition, nLength) >= 0)
			{
				this._marks.Add(Tuple.Create(tag, new SourceRange(nPosition, nLength)));
				this.PaintMarks();
			}
		}

		public void UnmarkAll(object tag)
		{
			this._marks.RemoveAll(mark => Equals(mark.Item1, tag));
			this.PaintMarks();
		}

		/// <summary>
		/// The marked ranges, shown in another colour (the text box under Mono draws no back colour).
		/// </summary>
		public IEnumerable<SourceRange> Marks { get { return this._marks.Select(mark => mark.Item2); } }

		private void PaintMarks()
		{
			this._bInternalChange = true;
			int nStart = this._textBox.SelectionStart;
			int nLength = this._textBox.SelectedText.Length;
			this._textBox.SelectAll();
			this._textBox.SelectionColor = this._textBox.ForeColor;
			foreach (SourceRange range in this.Marks)
			{
				this._textBox.Select((int)(range.Position - this._nBase), range.Length);
				this._textBox.SelectionColor = Color.OrangeRed;
			}
			this._textBox.Select(nStart, nLength);
			this._bInternalChange = false;
		}

		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			bool bWritable = !this._textBox.ReadOnly;
			if (commandGuid == CopyCommand)
			{
				return this._textBox.SelectionLength > 0;
			}
			if (commandGuid == CutCommand)
			{
				return bWritable && this._textBox.SelectionLength > 0;
			}
			if (commandGuid == PasteCommand)
			{
				return bWritable;
			}
			if (commandGuid == UndoCommand)
			{
				return bWritable && this._textBox.CanUndo;
			}
			return commandGuid == SelectAllCommand;
		}

		public void ExecuteStandardCommand(Guid commandGuid)
		{
			if (!this.CanExecuteStandardCommand(commandGuid))
			{
				return;
			}
			if (commandGuid == CopyCommand)
			{
				this._textBox.Copy();
			}
			else if (commandGuid == CutCommand)
			{
				this._textBox.Cut();
			}
			else if (commandGuid == PasteCommand)
			{
				this._textBox.Paste();
			}
			else if (commandGuid == UndoCommand)
			{
				this._textBox.Undo();
			}
			else
			{
				this._textBox.SelectAll();
				this._bHasSelection = true;
			}
		}

		#endregion

		#region IEditor

		public Guid ObjectGuid { get { return this._objectGuid; } }
		public int ProjectHandle { get { return this._nProjectHandle; } }

		public IMetaObject GetObjectToRead()
		{
			return ComponentManager.Create<IObjectManager>().GetObjectToRead(this._nProjectHandle, this._objectGuid);
		}

		public IMetaObject GetObjectToModify()
		{
			return ComponentManager.Create<IObjectManager>().GetObjectToModify(this._nProjectHandle, this._objectGuid);
		}

		public void SetObject(int nProjectHandle, Guid objectGuid)
		{
			this._nProjectHandle = nProjectHandle;
			this._objectGuid = objectGuid;
			this.Reload();
		}

		/// <summary>
		/// Shows the text of the owner's object.
		/// </summary>
		public void Reload()
		{
			this._bInternalChange = true;
			this._textBox.Text = this._textDocumentProvider.GetTextDocument(this._owner.Editor.GetObjectToRead().Object).Text;
			this._bInternalChange = false;
			this._bHasSelection = false;
			this._marks.Clear();
		}

		/// <summary>
		/// Writes the text into the owner's object to modify; a pane that is its own owner stores it.
		/// </summary>
		public void Save(bool bCommit)
		{
			IMetaObject metaObject = this._owner.Editor.GetObjectToModify();
			if (metaObject == null || this._stOwnText != null)
			{
				return;
			}
			this._textDocumentProvider.GetTextDocument(metaObject.Object).Text = this._textBox.Text;
			if (this._owner.Editor == this)
			{
				ComponentManager.Create<IObjectManager>().SetObject(metaObject, bCommit, this);
			}
		}

		#endregion

		#region Printing

		public IPrintPainter CreatePrintPainter(long nPosition, int nLength)
		{
			return new LinePrintPainter(this._textBox.Lines);
		}

		/// <summary>
		/// Prints the lines, as many as fit on each page.
		/// </summary>
		private class LinePrintPainter : IPrintPainter
		{
			private static readonly Font PRINT_FONT = new Font(FontFamily.GenericMonospace, 10);
			private readonly string[] _lines;
			private int _nNextLine;

			public LinePrintPainter(string[] lines) { this._lines = lines; }

			public bool PrintPage(Graphics graphics, Rectangle pageRect, out int nConsumedHeight)
			{
				int nLineHeight = (int)Math.Ceiling(PRINT_FONT.GetHeight(graphics));
				nConsumedHeight = 0;
				while (this._nNextLine < this._lines.Length && nConsumedHeight + nLineHeight <= pageRect.Height)
				{
					graphics.DrawString(this._lines[this._nNextLine++], PRINT_FONT, Brushes.Black, pageRect.Left, pageRect.Top + nConsumedHeight);
					nConsumedHeight += nLineHeight;
				}
				return this._nNextLine < this._lines.Length;
			}
		}

		#endregion

		public bool UndoableReplace(long nPosition, int nLength, string stReplacement)
		{
			int nOffset = this.OffsetOf(nPosition, nLength);
			if (nOffset < 0 || this._textBox.ReadOnly)
			{
				return false;
			}
			this._textBox.Select(nOffset, nLength);
			this._textBox.SelectedText = stReplacement;
			return true;
		}

		#region Online mode

		/// <summary>
		/// The pane is read-only while online.
		/// </summary>
		public OnlineState OnlineState
		{
			get { return this._onlineState; }
			set
			{
				this._onlineState = value;
				this._textBox.ReadOnly = value.OnlineApplication != Guid.Empty || this._stOwnText != null;
			}
		}

		public bool SelectOnlineState(IOnlineUIServices uiServices, out OnlineState onlineState)
		{
			return uiServices.SelectOnlineState(this._owner.Editor.ProjectHandle, this._owner.Editor.ObjectGuid, out onlineState);
		}

		/// <summary>
		/// The type of the variable declared on the line at the position, or null.
		/// </summary>
		public string GetPreselectedType(long nPosition)
		{
			Match match = DECLARATION.Match(this.LineAt(nPosition) ?? String.Empty);
			return match.Success ? match.Groups[2].Value : null;
		}

		/// <summary>
		/// The instance path of the variable declared on the line at the position, or null.
		/// </summary>
		public string GetInstancePath(long nPosition)
		{
			Match match = DECLARATION.Match(this.LineAt(nPosition) ?? String.Empty);
			if (!match.Success)
			{
				return null;
			}
			return this._onlineState.InstancePath == null ? match.Groups[1].Value : this._onlineState.InstancePath + "." + match.Groups[1].Value;
		}

		private static readonly Regex DECLARATION = new Regex(@"^\s*(\w+)\s*:\s*(\w+)");

		#endregion

		#region Localization

		/// <summary>
		/// While active, the pane shows the localized object's text, read-only; its own text comes back after.
		/// </summary>
		public void SetLocalizedObject(IMetaObject obj, bool bLocalizationActive)
		{
			this._bInternalChange = true;
			if (bLocalizationActive)
			{
				this._stOwnText = this._stOwnText ?? this._textBox.Text;
				this._textBox.Text = this._textDocumentProvider.GetTextDocument(obj.Object).Text;
			}
			else if (this._stOwnText != null)
			{
				this._textBox.Text = this._stOwnText;
				this._stOwnText = null;
			}
			this._bInternalChange = false;
			this.OnlineState = this._onlineState;
		}

		/// <summary>
		/// True inside a comment "(* ... *)" or after "//".
		/// </summary>
		public bool IsComment(long nPosition, string stText)
		{
			int nOffset = this.OffsetOf(nPosition, 0);
			return nOffset >= 0 && Regex.Matches(this._textBox.Text, @"\(\*[\s\S]*?\*\)|//.*").Cast<Match>()
				.Any(match => nOffset > match.Index && nOffset < match.Index + match.Length);
		}

		#endregion

		/// <summary>
		/// A position moves to the first non-blank character of its line.
		/// </summary>
		public long ModifyPositionForBreakpoint(long nPosition)
		{
			int nOffset = this.OffsetOf(nPosition, 0);
			if (nOffset < 0)
			{
				return nPosition;
			}
			string stLine = this.LineAt(nPosition);
			return this._nBase + this.LineStart(nOffset) + stLine.Length - stLine.TrimStart(' ', '\t').Length;
		}

		public void SelectPositionForBreakpoint(long nPosition, int nLength)
		{
			this.Select(nPosition, nLength);
		}
	}
}
