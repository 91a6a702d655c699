/*
 * Combines a method's declaration editor and an optional implementation editor into one view: the
 * declaration pane sits in the top half of a horizontal split and the implementation pane in the
 * bottom half, all inside an info bar whose header can show an online instance path. Most editor,
 * view, online and localization operations are passed on to one or both panes. Which pane gets
 * them depends on `_bInterfaceActive`, which is set when a pane gains focus or when
 * `ActivePaneIndex` is assigned. `Initialize` must follow construction, and `SetObject` gives both
 * panes the same project handle and object guid. A cached meta object is shared by the read,
 * modify and save paths, and a selection freeze holds a snapshot of the active pane's selection
 * until focus moves, the editor reloads, or the user makes a new selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Core.Objects;
using System.Drawing;
using PELTELOR.ElreVia.TabularDeclarationEditor;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.MethodObject;
using PELTELOR.ElreVia.ProjectLocalization;
using PELTELOR.ElreVia.Breakpoints;
using PELTELOR.ElreVia.Utilities;
using System.Xml;

namespace PELTELOR.ElreVia.MethodEditor
{
	/// <summary>
	/// The `TypeGuid` attribute is read back through reflection by the static `TypeGuid` property,
	/// and the two help attributes tie online help topics to this editor.
	/// </summary>
	[TypeGuid("{004DCB39-E930-417e-A3A3-560DDF29907C}")]
	[AssociatedOnlineHelpTopic("elrevia.chm::/_cds_obj_method.htm")]
	[AssociatedOnlineHelpTopic("core.frame.overview.chm::/pou_method.htm")]
	public class MethodEditor : UserControl, IMethodEditor, IEditorView, IView, IEditor,
		IHasOnlineMode3, IHasOnlineMode2, IHasOnlineMode, IPrintableEx, IGenericInterfaceExtensionProvider,
		IEditorBasedFindReplace, INotifyOnVisibilityChanged, IHasModifiableBreakpoints, ISupportsMultiSelection,
		IViewHasMovableSplitter2, IViewHasMovableSplitter, ILocalizableEditor,
		ISupportOnlineInstancePreselection2, ISupportOnlineInstancePreselection, IView3, IView2,
		IFreezableSelection, IContextBasedSelection
	{
		/// <summary>
		/// Shared by every instance and handed to the declaration editor in both modes of
		/// `Initialize`.
		/// </summary>
		private static readonly ITextDocumentProvider TEXT_DOCUMENT_PROVIDER = new MethodTextDocumentProvider();

		/// <summary>
		/// Fills this control and holds the split container as its content; its header stays hidden
		/// until an online application is set.
		/// </summary>
		private InfoBarControl _infoBarControl;
		private SplitContainerEx _splitContainer;
		/// <summary>
		/// Top pane (`Panel1`), created in the constructor and asserted non-null wherever it is
		/// used.
		/// </summary>
		private ISwitchableDeclarationEditor _interfaceEditorView;
		/// <summary>
		/// Bottom pane (`Panel2`); it stays null when `Initialize` received null, which is why
		/// almost every member checks it first.
		/// </summary>
		private IEditorView _implementationEditorView;
		private int _nProjectHandle;
		private Guid _objectGuid;
		/// <summary>
		/// Lazily filled cache; null means the next read fetches it again. It can hold either the
		/// read object or a copy obtained by `GetObjectToModify`.
		/// </summary>
		private IMetaObject _metaObject;
		/// <summary>
		/// True when the declaration pane is the active one. It starts false, so until a pane is
		/// entered, routed calls go to the implementation pane if there is one.
		/// </summary>
		private bool _bInterfaceActive;
		private OnlineState _onlineState;
		private IGenericInterfaceExtensionProvider _baseGenericInterfaceExtensionProvider;
		private bool _bLocalizationActive;
		private bool _selectionFreeze;
		/// <summary>
		/// Frozen (position, length) for each pane, where (-1, -1) means no snapshot; only the slot
		/// of the pane active at freeze time is filled.
		/// </summary>
		private Tuple<long, int> _freezeSelectionItf = new Tuple<long, int>(-1, -1);
		private Tuple<long, int> _freezeSelectionImpl = new Tuple<long, int>(-1, -1);
		/// <summary>
		/// Last positive-length selection made through `Select` for each pane, so
		/// `SelectionTriggeredByUser` can tell a selection set by code apart from one made by the
		/// user.
		/// </summary>
		private Tuple<long, int> _lastSelectionItf = new Tuple<long, int>(-1, -1);
		private Tuple<long, int> _lastSelectionImpl = new Tuple<long, int>(-1, -1);

		/// <summary>
		/// Multi-range snapshot returned by `GetSelection()` while frozen; it is an empty array
		/// whenever the selection is not frozen.
		/// </summary>
		private IEnumerable<SourceRange> _freezeSelectionRange = new SourceRange[0];

		/// <summary>
		/// Builds the fixed part of the control tree: info bar, split container and declaration
		/// editor in `Panel1`. The implementation pane is added to `Panel2` later, by `Initialize`.
		/// </summary>
		public MethodEditor()
		{	
			this.InitializeComponent();

			this._infoBarControl = new InfoBarControl();
			this._infoBarControl.Dock = DockStyle.Fill;
			this._infoBarControl.HeaderClick += OnInfoBarHeaderClick;
			this._infoBarControl.HeaderVisible = false;
			this.Controls.Add(this._infoBarControl);

			this._splitContainer = new SplitContainerEx();
			this._splitContainer.Orientation = Orientation.Horizontal;
			this._splitContainer.SplitterWidth = 6;
			this._splitContainer.Dock = DockStyle.Fill;
			this._infoBarControl.ContentControl = this._splitContainer;

			this._interfaceEditorView = APEnvironment.CreateSwitchableDeclarationEditor();
			Debug.Assert(this._interfaceEditorView != null);
			// Focus entering the declaration pane marks it active; see `OnInterfaceControlEnter`.
			this._interfaceEditorView.Control.Enter += OnInterfaceControlEnter;
			this._interfaceEditorView.Control.Dock = DockStyle.Fill;
			this._splitContainer.Panel1.Controls.Add(this._interfaceEditorView.Control);

			// May be null. In that case `RaiseEvent`, `AttachToEvent` and `DetachFromEvent` throw
			// `NotImplementedException`.
			this._baseGenericInterfaceExtensionProvider = APEnvironment.TryCreateGenericInterfaceExtensionProviderImpl();
		}

		/// <summary>
		/// With a null argument, the editor shows only the declaration pane, initialized with the
		/// `MethodInput` context, and collapses `Panel2`. Otherwise the declaration pane uses the
		/// `LocalMethodVariables` context, and the given view is docked into `Panel2` with focus
		/// and caret handlers attached.
		/// </summary>
		public void Initialize(IEditorView implementationEditorView)
	    {
			Debug.Assert(this._interfaceEditorView != null);
			Debug.Assert(this._interfaceEditorView.Control != null);

			if (implementationEditorView == null)
			{
				this._interfaceEditorView.Initialize(this, this.SmallIcon, this.LargeIcon, TEXT_DOCUMENT_PROVIDER, UnresolvedDeclarationContext.MethodInput);
				this._splitContainer.Panel2Collapsed = true;
				
				// In this mode the theme flag is set on the view object itself, and only when it
				// implements `ISwitchableDeclarationEditor3`.
				ISwitchableDeclarationEditor3 switchableEditor = this._interfaceEditorView as ISwitchableDeclarationEditor3 ;
				if(switchableEditor != null)
				{
					switchableEditor.EnableThemes = true;
				}
				return;
			}

			// Both checks run before the declaration editor is initialized, so an
			// `ArgumentException` here leaves this control unchanged.
			if(implementationEditorView.Control == null)
			{
				throw new ArgumentException("The control of the sub-editor view is null.");
			}
			if(implementationEditorView.Editor == null)
			{
				throw new ArgumentException("The editor of the sub-editor view is null.");
			}

			this._interfaceEditorView.Initialize(this, this.SmallIcon, this.LargeIcon, TEXT_DOCUMENT_PROVIDER,
				UnresolvedDeclarationContext.LocalMethodVariables);

			this._implementationEditorView = implementationEditorView;
			this._implementationEditorView.Control.Dock = DockStyle.Fill;
			this._implementationEditorView.Control.Enter += OnImplementationControlEnter;
			
			// Themes are switched on for both panes only when the implementation control supports
			// them (`IIECTextEditor8` or `ISupportThemes`) and the declaration control is an
			// `ISwitchableDeclarationEditor3`. Otherwise themes are turned off on the declaration
			// control alone.
			if (this._implementationEditorView.Control is IIECTextEditor8 && this._interfaceEditorView.Control is ISwitchableDeclarationEditor3)
			{
				((IIECTextEditor8)this._implementationEditorView.Control).EnableThemes = true;
				((ISwitchableDeclarationEditor3)this._interfaceEditorView.Control).EnableThemes = true;
			}
			else if (this._implementationEditorView.Control is ISupportThemes && this._interfaceEditorView.Control is ISwitchableDeclarationEditor3)
			{
				((ISupportThemes)this._implementationEditorView.Control).EnableThemes = true;
				((ISwitchableDeclarationEditor3)this._interfaceEditorView.Control).EnableThemes = true;
			}
			else if (this._interfaceEditorView.Control is ISwitchableDeclarationEditor3)
			{
				((ISwitchableDeclarationEditor3)this._interfaceEditorView.Control).EnableThemes = false;
			}

			// Caret updates from either pane reach `OnCaretUpdated`, which can end a selection
			// freeze. A pane whose control lacks `ISwitchableDeclarationEditor5` never ends a
			// freeze this way.
			var itfIECEditor = this._interfaceEditorView.Control as TabularDeclarationEditor.ISwitchableDeclarationEditor5;
			if (itfIECEditor != null)
			{
				itfIECEditor.CaretUpdated += OnCaretUpdated;
			}

			var implIECEditor = this._implementationEditorView.Control as TabularDeclarationEditor.ISwitchableDeclarationEditor5;
			if (implIECEditor != null)
			{
				implIECEditor.CaretUpdated += OnCaretUpdated;
			}
		    
			this._splitContainer.Panel2.Controls.Add(this._implementationEditorView.Control);
		}

		/// <summary>
		/// Two editors are equal when they show the same object of the same project in the same
		/// online state. Two views of one method in different online contexts are therefore
		/// different.
		/// </summary>
		public override bool Equals(object obj)
		{
			MethodEditor other = obj as MethodEditor;
			if (other == null)
			{
				return false;
			}
			return (this._nProjectHandle == other._nProjectHandle && 
				this._objectGuid == other._objectGuid &&
				this._onlineState.Equals(other._onlineState));
		}

		/// <summary>
		/// XOR of the same three fields that `Equals` compares, so equal editors produce equal
		/// hashes.
		/// </summary>
		public override int GetHashCode()
		{
			return this._nProjectHandle.GetHashCode() ^ 
				this._objectGuid.GetHashCode() ^
				this._onlineState.GetHashCode();
		}

		/// <summary>
		/// The stored splitter layout for this object is restored before `SplitterMoved` is
		/// subscribed, so any move raised by the restore is not written straight back.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			LocalOptionsHelper.RestoreSplitContainerExState(this._objectGuid, this, this._splitContainer);
			this._splitContainer.SplitterMoved += OnSplitterMoved;
		}

		void OnSplitterMoved(object sender, SplitterEventArgs e)
		{
			LocalOptionsHelper.StoreSplitContainerExState(this._objectGuid, this, this._splitContainer);
		}

		/// <summary>
		/// Reflection runs on every access. Index 0 exists because the class carries exactly one
		/// `TypeGuid` attribute.
		/// </summary>
		public static Guid TypeGuid
		{
			get
			{
				return ((TypeGuidAttribute)typeof(MethodEditor).GetCustomAttributes(typeof(TypeGuidAttribute), false)[0]).Guid;
			}
		}

#region IMethodEditor Members

		public IEditorView InterfaceEditorView
		{
			get
			{
				return this._interfaceEditorView;
			}
		}

		public IEditorView ImplementationEditorView
		{
			get
			{
				return this._implementationEditorView;
			}
		}
#endregion
		#region IEditorView /ITextMarker Members

		/// <summary>
		/// The same tag is removed from both panes; the implementation pane is skipped when absent.
		/// </summary>
		public void UnmarkAll(object tag)
		{
			Debug.Assert(_interfaceEditorView != null);
			Debug.Assert(_interfaceEditorView.Control != null);
			_interfaceEditorView.UnmarkAll(tag);
			if(this._implementationEditorView != null)
			{
				this._implementationEditorView.UnmarkAll(tag);
			}
		}

		public IEditor Editor
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Position and length go unchanged to both panes; this method does not decide which pane a
		/// position belongs to.
		/// </summary>
		public void Mark(long nPosition, int nLength, object tag)
		{
			Debug.Assert(this._interfaceEditorView != null);
			Debug.Assert(this._interfaceEditorView.Control != null);
			this._interfaceEditorView.Mark(nPosition, nLength, tag);
			if(this._implementationEditorView != null)
			{
				this._implementationEditorView.Mark(nPosition, nLength, tag);
			}
		}

		/// <summary>
		/// Uses the context-aware overload when the declaration pane supports it; otherwise the
		/// context is ignored.
		/// </summary>
		private void GetSelectionInterface(SelectionContext sc, out long nPosition, out int nLength)
		{
			IContextBasedSelection itfCbsel = this._interfaceEditorView as IContextBasedSelection;
			if (itfCbsel != null)
			{
				itfCbsel.GetSelection(sc, out nPosition, out nLength);
			}
			else
			{
				this._interfaceEditorView.GetSelection(out nPosition, out nLength);
			}
		}

		/// <summary>
		/// Same as `GetSelectionInterface`, but for the implementation pane, which must be non-null
		/// here.
		/// </summary>
		private void GetSelectionImplementation(SelectionContext sc, out long nPosition, out int nLength)
		{
			IContextBasedSelection implCbsel = this._implementationEditorView as IContextBasedSelection;
			if (implCbsel != null)
			{
				implCbsel.GetSelection(sc, out nPosition, out nLength);
			}
			else
			{
				this._implementationEditorView.GetSelection(out nPosition, out nLength);
			}
		}

		/// <summary>
		/// Reads the live selection of the active pane. When the implementation pane is active but
		/// reports position -1, the declaration pane's selection is used instead. For example, with
		/// the implementation focused and nothing selected there, the declaration selection is
		/// returned.
		/// </summary>
		private void GetSelectionReal(SelectionContext sc, out long nPosition, out int nLength)
		{
			Debug.Assert(this._interfaceEditorView != null);
			Debug.Assert(this._interfaceEditorView.Control != null);

			if(this._bInterfaceActive)
			{
				GetSelectionInterface(sc, out nPosition, out nLength);
			}
			else
			{
				if(this._implementationEditorView != null)
				{
					GetSelectionImplementation(sc, out nPosition, out nLength);
					if(nPosition == -1)
					{
						GetSelectionInterface(sc, out nPosition, out nLength);
					}
				}
				else
				{
					GetSelectionInterface(sc, out nPosition, out nLength);
				}
			}
		}

		/// <summary>
		/// Positive-length selections are recorded as the active pane's last programmatic
		/// selection. The position is then sent to both panes. If a minimized pane afterwards
		/// reports that same position, the target lies in the hidden pane and the split is
		/// restored. Example: `Panel1` minimized, `Select(120, 5)`, and the declaration pane now
		/// reports 120, so `RestorePanels` is called.
		/// </summary>
		public void Select(long nPosition, int nLength)
		{
			Debug.Assert(this._interfaceEditorView != null);
			Debug.Assert(this._interfaceEditorView.Control != null);

			if (nLength > 0)
			{
				if (this._bInterfaceActive)
				{
					this._lastSelectionItf = new Tuple<long, int>(nPosition, nLength);
				}
				else
				{
					this._lastSelectionImpl = new Tuple<long, int>(nPosition, nLength);
				}
			}
			this._interfaceEditorView.Select(nPosition, nLength);
			if (this._implementationEditorView != null)
			{
				this._implementationEditorView.Select(nPosition, nLength);
			}

			if (this._splitContainer.Panel1Minimized)
			{
				long nIPosition;
				int nILength;
				this._interfaceEditorView.GetSelection(out nIPosition, out nILength);
				if (nPosition == nIPosition)
				{
					this._splitContainer.RestorePanels();
				}
			}
			if (this._splitContainer.Panel2Minimized && this._implementationEditorView != null)
			{
				long nIPosition;
				int nILength;
				this._implementationEditorView.GetSelection(out nIPosition, out nILength);
				if (nPosition == nIPosition)
				{
					this._splitContainer.RestorePanels();
				}
			}
		}

		/// <summary>
		/// Every range is given to both panes unchanged, including the implementation slot when it
		/// is null.
		/// </summary>
		public void Select(IEnumerable<SourceRange> selection)
		{
			MultiSelectionHelper.Select(this._interfaceEditorView, selection);
			MultiSelectionHelper.Select(this._implementationEditorView, selection);
		}

		/// <summary>
		/// The selection context is ignored; this behaves exactly like `Select(nPosition,
		/// nLength)`.
		/// </summary>
		public void Select(SelectionContext sc, long nPosition, int nLength)
		{
			Select(nPosition, nLength);
		}

		/// <summary>
		/// While frozen, this returns the snapshot stored for the currently active pane instead of
		/// the live selection. If focus had moved without unfreezing, the other slot would read
		/// (-1, -1).
		/// </summary>
		public void GetSelection(SelectionContext sc, out long nPosition, out int nLength)
		{
			if (_selectionFreeze)
			{
				if (_bInterfaceActive)
				{
					nPosition = _freezeSelectionItf.Item1;
					nLength = _freezeSelectionItf.Item2;
				}
				else
				{
					nPosition = _freezeSelectionImpl.Item1;
					nLength = _freezeSelectionImpl.Item2;
				}
			}
			else
			{
				GetSelectionReal(sc, out nPosition, out nLength);
			}
		}

		public void GetSelection(out long nPosition, out int nLength)
		{
			// The literal 0 converts implicitly to `SelectionContext`.
			GetSelection(0, out nPosition, out nLength);
		}

		/// <summary>
		/// Multi-range form of the same rules: the frozen snapshot first, then the active pane.
		/// When the implementation pane is active but its selection is empty, the declaration
		/// pane's selection is returned.
		/// </summary>
		public IEnumerable<SourceRange> GetSelection()
		{
			if (_selectionFreeze)
			{
				return _freezeSelectionRange;
			}

			if (this._bInterfaceActive)
			{
				return MultiSelectionHelper.GetSelection(this._interfaceEditorView);
			}

			if (this._implementationEditorView != null)
			{
				var selection = MultiSelectionHelper.GetSelection(this._implementationEditorView);
				return MultiSelectionHelper.IsSelectionEmpty(selection) ? MultiSelectionHelper.GetSelection(this._interfaceEditorView) : selection;
			}

			return MultiSelectionHelper.GetSelection(this._interfaceEditorView);
		}

		/// <summary>
		/// A position counts as an implementation position when `Implementation.GetPositionText`
		/// returns non-null for it. Implementation positions always sort after declaration
		/// positions. Example: `nPosition1` in the implementation and `nPosition2` in the
		/// declaration gives 1. Two positions in the same pane are compared by that pane.
		/// </summary>
		public int ComparePositions(long nPosition1, long nPosition2)
		{
			Debug.Assert(this._interfaceEditorView != null);
			if (this._implementationEditorView != null)
			{
				IMetaObject metaObject = this.GetObjectToRead();
				Debug.Assert(metaObject != null);
				IPOUMethodObject pouMethodObject = metaObject.Object as IPOUMethodObject;
				Debug.Assert(pouMethodObject != null);
				bool bPosition1InImplementation = pouMethodObject.Implementation.GetPositionText(nPosition1) != null;
				bool bPosition2InImplementation = pouMethodObject.Implementation.GetPositionText(nPosition2) != null;
				if (bPosition1InImplementation)
				{
					if (bPosition2InImplementation)
					{
						return this._implementationEditorView.ComparePositions(nPosition1, nPosition2);
					}
					return 1;
				}
				if(bPosition2InImplementation)
				{
					return -1;
				}
				return this._interfaceEditorView.ComparePositions(nPosition1, nPosition2);
			}

			return this._interfaceEditorView.ComparePositions(nPosition1, nPosition2);
		}

		/// <summary>
		/// Returns false when the implementation pane is active but absent.
		/// </summary>
		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			Debug.Assert(this._interfaceEditorView != null);
			Debug.Assert(this._interfaceEditorView.Control != null);

			if(this._bInterfaceActive)
			{
				return this._interfaceEditorView.CanExecuteStandardCommand(commandGuid);
			}
			return this._implementationEditorView != null && this._implementationEditorView.CanExecuteStandardCommand(commandGuid);
		}
		#endregion

		#region IView Members

		public Control Control
		{
			get 
			{
				return this;
			}
		}

		/// <summary>
		/// Ordered declaration first, then implementation, which matches the indices 0 and 1 of
		/// `ActivePaneIndex`.
		/// </summary>
		public Control[] Panes
		{
			get
			{
				if (this._implementationEditorView != null)
				{
					return new[]{this._interfaceEditorView.Control, this._implementationEditorView.Control};
				}
				return new[]{this._interfaceEditorView.Control};
			}
		}

		/// <summary>
		/// Without an implementation pane this falls back to `SmallIcon`, which then loads the
		/// method icon resource.
		/// </summary>
		public Icon LargeIcon 
		{
			get 
			{				
				if(this._implementationEditorView != null)
				{
					return this._implementationEditorView.LargeIcon;
				}
				return this.SmallIcon;
			}
		}

		/// <summary>
		/// Objects with a parent are shown as "Parent.Method" and localized as an expression;
		/// objects without one are localized by their own name. Localization applies only when a
		/// manager exists and `SetLocalizedObject` turned it on.
		/// </summary>
		public string Caption 
		{ 
			get
			{
				IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(this._nProjectHandle, this._objectGuid);
				Debug.Assert(stub != null);
				if(stub.ParentObjectGuid != Guid.Empty)
				{
					IMetaObjectStub parentStub = APEnvironment.ObjectMgr.GetMetaObjectStub(this._nProjectHandle, stub.ParentObjectGuid);
					Debug.Assert(parentStub != null);
					string st = String.Format("{0}.{1}", parentStub.Name, stub.Name);

					if(APEnvironment.LocalizationManagerOrNull != null && this._bLocalizationActive)
					{
						return APEnvironment.LocalizationManagerOrNull.GetLocalizedExpression(st, LocalizationContent.Pou);
					}
					else
					{
						return st;
					}
				}
				else
				{
					if(APEnvironment.LocalizationManagerOrNull != null && this._bLocalizationActive)
					{
						return APEnvironment.LocalizationManagerOrNull.GetLocalization(stub.Name, LocalizationContent.Pou);
					}
					else
					{
						return stub.Name;
					}
				}
			}
		}

		/// <summary>
		/// Two lines joined by CRLF: the object's full name, then the text describing the online
		/// application and instance path.
		/// </summary>
		public string Description 
		{
			get
			{
				return String.Format("{0}\r\n{1}",
					APEnvironment.ObjectMgr.GetFullName(this._nProjectHandle, this._objectGuid),
					StringHelper.GetOnlineStateString(this._onlineState.OnlineApplication, this._onlineState.InstancePath));
			}
		}

		public DockingPosition DefaultDockingPosition 
		{ 
			get
			{
				return DockingPosition.Fill;
			}
		}

		/// <summary>
		/// When the implementation pane is active but absent, the command is silently dropped.
		/// </summary>
		public void ExecuteStandardCommand(Guid commandGuid)
		{
			Debug.Assert(this._interfaceEditorView != null);
			Debug.Assert(this._interfaceEditorView.Control != null);

			if(this._bInterfaceActive)
			{
				this._interfaceEditorView.ExecuteStandardCommand(commandGuid);
			}
			else if(this._implementationEditorView != null)
			{
				this._implementationEditorView.ExecuteStandardCommand(commandGuid);
			}
		}

		public Icon SmallIcon 
		{ 
			get
			{
				if(this._implementationEditorView != null)
				{
					return this._implementationEditorView.SmallIcon;
				}
				return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.MethodEditor.Resources.MethodSmall.ico");
			}
		}

		public DockingPosition PossibleDockingPositions 
		{ 
			get
			{
				return DockingPosition.Fill;
			}
		}
		#endregion

		#region IEditor Members

		/// <summary>
		/// Fetches only when the cache is empty. Later calls return whatever is cached, which can
		/// be a modifiable copy.
		/// </summary>
		public IMetaObject GetObjectToRead() 
		{
			if(this._metaObject == null)
			{
				this._metaObject = APEnvironment.ObjectMgr.GetObjectToRead(this._nProjectHandle, this._objectGuid);
			}
			return this._metaObject;
		}

		/// <summary>
		/// The cache is cleared first so the next read fetches fresh data. The implementation
		/// editor is reloaded only when it is a separate editor; if its `Editor` were this
		/// composite, the call would recurse. Any freeze is then dropped.
		/// </summary>
		public void Reload() 
		{
			this._metaObject = null;

			Debug.Assert(this._interfaceEditorView != null);
			this._interfaceEditorView.Reload();
			if(this._implementationEditorView != null && this._implementationEditorView.Editor != this )
			{
				this._implementationEditorView.Editor.Reload();
			}

			this.UpdateInfoBar();
			SetSelectionFreeze(false, 0);
		}
		
		public Guid ObjectGuid
		{
			get 
			{
				return this._objectGuid;
			}
		}

		/// <summary>
		/// The cache is reset because it belonged to the previous object. Both panes get the same
		/// handle and guid, with the same `Editor != this` guard as `Reload` to avoid recursion.
		/// </summary>
		public void SetObject( int nProjectHandle, Guid objectGuid )
		{
			this._nProjectHandle = nProjectHandle;
			this._objectGuid = objectGuid;
			this._metaObject = null;

			Debug.Assert(this._interfaceEditorView != null);
			this._interfaceEditorView.SetObject(nProjectHandle, this._objectGuid);
			if(this._implementationEditorView != null && this._implementationEditorView.Editor != this )
			{
				this._implementationEditorView.Editor.SetObject(nProjectHandle, this._objectGuid);
			}
		}

		public int ProjectHandle
		{
			get 
			{
				return this._nProjectHandle;
			}
		}
	
		/// <summary>
		/// The panes save first. Afterwards, a cached modifiable copy is written back and the cache
		/// dropped, so the next read fetches the stored state.
		/// </summary>
		public void Save( bool bCommit )
		{
			Debug.Assert(this._interfaceEditorView != null);
			this._interfaceEditorView.Save(bCommit);
			if(this._implementationEditorView != null && this._implementationEditorView.Editor != this)
			{
				this._implementationEditorView.Editor.Save(bCommit);
			}
			if (this._metaObject != null && APEnvironment.ObjectMgr.IsObjectToModify(this._metaObject))
			{
				APEnvironment.ObjectMgr.SetObject(this._metaObject, bCommit, this.Editor);
				this._metaObject = null;
			}
		}

		/// <summary>
		/// Reuses a cached modifiable copy, otherwise fetches one and caches it in place of any
		/// read copy. Any exception becomes a null result.
		/// </summary>
		public IMetaObject GetObjectToModify()
		{
			try
			{
				if (this._metaObject != null && APEnvironment.ObjectMgr.IsObjectToModify(this._metaObject))
				{
					return this._metaObject;
				}
				this._metaObject = APEnvironment.ObjectMgr.GetObjectToModify(this._nProjectHandle, this._objectGuid);
				return this._metaObject;
			}
			catch
			{
				return null;
			}
		}
#endregion

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MethodEditor));
			this.SuspendLayout();
			// 
			// MethodEditor
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "MethodEditor";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Opens the frame's editor view for this object's stub.
		/// </summary>
		private void OnInfoBarHeaderClick(object sender, EventArgs e)
		{
			IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(this._nProjectHandle, this._objectGuid);
			Debug.Assert(stub != null);
			APEnvironment.Engine.Frame.OpenEditorView(stub, Guid.Empty, null);
		}

		/// <summary>
		/// Entering the declaration pane makes it active and ends any freeze, since the snapshot
		/// belonged to the previous focus state.
		/// </summary>
		void OnInterfaceControlEnter(object sender, EventArgs e)
		{
			this._bInterfaceActive = true;
			SetSelectionFreeze(false, 0);
		}

		/// <summary>
		/// Moving from the declaration pane to the implementation pane first saves this editor
		/// through the editor manager. A failed save is swallowed so the focus change still
		/// completes.
		/// </summary>
		void OnImplementationControlEnter(object sender, EventArgs e)
		{
			if (this._bInterfaceActive)
			{
				try
				{
					APEnvironment.Engine.EditorManager.SaveEditor(this.Editor, true);
				}
				catch
				{
				}
			}
			this._bInterfaceActive = false;
			SetSelectionFreeze(false, 0);
		}

		#region IHasOnlineMode Members

		/// <summary>
		/// Throws when `uiServices` is null; otherwise the choice is made for this editor's own
		/// project handle and object guid.
		/// </summary>
		public bool SelectOnlineState(IOnlineUIServices uiServices, out OnlineState onlineState) 
		{
			if(uiServices == null)
			{
				throw new System.ArgumentNullException("uiServices");
			}
			return uiServices.SelectOnlineState(this.Editor.ProjectHandle, this.Editor.ObjectGuid, out onlineState);
		}

		/// <summary>
		/// The header is hidden when no online application is set (`Guid.Empty`). Otherwise it
		/// shows the instance path, localized when localization is active.
		/// </summary>
		private void UpdateInfoBar()
		{
			if (this.OnlineState.OnlineApplication == Guid.Empty)
			{
				this._infoBarControl.HeaderVisible = false;
			}
			else
			{
				this._infoBarControl.HeaderText = APEnvironment.LocalizationManagerOrNull != null && this._bLocalizationActive ?
					APEnvironment.LocalizationManagerOrNull.GetLocalizedExpression(this.OnlineState.InstancePath) :
					this.OnlineState.InstancePath;
				this._infoBarControl.HeaderVisible = true;
			}
		}

		/// <summary>
		/// The new state goes to every pane that supports online mode. Themes on an
		/// `IIECTextEditor8` implementation are enabled only while offline. The field is stored
		/// before the caption and info bar update, because both read it back.
		/// </summary>
		public OnlineState OnlineState 
		{
			get
			{
				return this._onlineState;
			}
			set
			{
				Debug.Assert(this._interfaceEditorView != null);
				if (this._interfaceEditorView is IHasOnlineMode)
				{
					((IHasOnlineMode)this._interfaceEditorView).OnlineState = value;
				}
				if (this._implementationEditorView != null && this._implementationEditorView is IHasOnlineMode)
				{
					((IHasOnlineMode)this._implementationEditorView).OnlineState = value;
				}

				if (this._implementationEditorView != null && this._implementationEditorView.Control is IIECTextEditor8)
				{
					((IIECTextEditor8)this._implementationEditorView.Control).EnableThemes = value.OnlineApplication == Guid.Empty;
				}

				this._onlineState = value;
				APEnvironment.Engine.Frame.UpdateCaption(this);
				this.UpdateInfoBar();
			}
		}

		#endregion

		#region IPrintableEx Members

		/// <summary>
		/// The boolean tells the painter whether an implementation pane exists to print.
		/// </summary>
		public IPrintPainterEx CreatePrintPainter(long nPosition, int nLength)
		{
			return new MethodPrintPainter(this._interfaceEditorView, this._implementationEditorView, this._implementationEditorView != null, nPosition, nLength);
		}

		#endregion

		#region IGenericInterfaceExtensionProvider Members

		/// <summary>
		/// Delegates to the base provider created in the constructor; without one, the call throws.
		/// </summary>
		public void RaiseEvent(string stEvent, XmlDocument eventData)
		{
			if(this._baseGenericInterfaceExtensionProvider != null)
			{
				this._baseGenericInterfaceExtensionProvider.RaiseEvent(stEvent, eventData);
				return;
			}
			throw new NotImplementedException();
		}

		public void AttachToEvent(string stEvent, GenericEventDelegate callback)
		{
			if(this._baseGenericInterfaceExtensionProvider != null)
			{
				this._baseGenericInterfaceExtensionProvider.AttachToEvent(stEvent, callback);
				return;
			}
			throw new NotImplementedException();
		}

		public void DetachFromEvent(string stEvent, GenericEventDelegate callback)
		{
			if(this._baseGenericInterfaceExtensionProvider != null)
			{
				this._baseGenericInterfaceExtensionProvider.DetachFromEvent(stEvent, callback);
				return;
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// "UndoableReplace" is the only advertised function; any other non-null name returns
		/// false.
		/// </summary>
		public bool IsFunctionAvailable(string stFunction)
		{
			if (stFunction == null)
			{
				throw new ArgumentNullException("stFunction");
			}

			if (stFunction == "UndoableReplace")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The input root must have `nPosition`, `nLength` and `stReplacement` children; a missing
		/// element or non-numeric text makes the call throw. The result is an "Output" element
		/// whose text is "true" or "false". An unknown function name returns an empty "Output"
		/// element.
		/// </summary>
		public XmlDocument CallFunction(string stFunction, XmlDocument functionData)
		{
			if (stFunction == null)
			{
				throw new ArgumentNullException("stFunction");
			}
			if (functionData == null)
			{
				throw new ArgumentNullException("functionData");
			}

			XmlDocument outDoc = new XmlDocument();
			outDoc.AppendChild(outDoc.CreateElement("Output"));

			if (stFunction == "UndoableReplace")
			{
				long nPos = long.Parse(functionData.DocumentElement["nPosition"].InnerText);
				int nLength = int.Parse(functionData.DocumentElement["nLength"].InnerText);
				string stRepl = functionData.DocumentElement["stReplacement"].InnerText;
				outDoc.DocumentElement.InnerText = XmlConvert.ToString(this.UndoableReplace(nPos, nLength, stRepl));
			}

			return outDoc;
		}

		/// <summary>
		/// Tries the declaration pane, then the implementation pane. Each pane is first tried
		/// through direct `IEditorBasedFindReplace`, then through the generic "UndoableReplace"
		/// function. The first success returns true, and false means no route accepted the edit.
		/// </summary>
		public bool UndoableReplace(long nPosition, int nLength, string stReplacement)
		{
			// Attempt to edit the declaration part of the pou method
			if (this._interfaceEditorView != null)
			{
				if (this._interfaceEditorView is IEditorBasedFindReplace && ((IEditorBasedFindReplace)this._interfaceEditorView).UndoableReplace(nPosition, nLength, stReplacement))
				{
					return true;
				}
				if (this._interfaceEditorView is IGenericInterfaceExtensionProvider && 
					((IGenericInterfaceExtensionProvider)this._interfaceEditorView).IsFunctionAvailable("UndoableReplace"))
				{
					// Builds the same Input/nPosition/nLength/stReplacement shape that
					// `CallFunction` parses.
					XmlDocument inDoc = new XmlDocument();
					inDoc.AppendChild(inDoc.CreateElement("Input"));
					inDoc.DocumentElement.AppendChild(inDoc.CreateElement("nPosition"));
					inDoc.DocumentElement["nPosition"].InnerText = nPosition.ToString();
					inDoc.DocumentElement.AppendChild(inDoc.CreateElement("nLength"));
					inDoc.DocumentElement["nLength"].InnerText = nLength.ToString();
					inDoc.DocumentElement.AppendChild(inDoc.CreateElement("stReplacement"));
					inDoc.DocumentElement["stReplacement"].InnerText = stReplacement;
					XmlDocument outDoc = ((IGenericInterfaceExtensionProvider)this._interfaceEditorView).CallFunction("UndoableReplace", inDoc);
					// `Boolean.Parse` accepts the "true"/"false" text that `XmlConvert.ToString`
					// produces in `CallFunction`.
					if (outDoc != null && Boolean.Parse(outDoc.DocumentElement.InnerText))
					{
						return true;
					}
				}
			}

			// Attempt to edit the implementation part of the pou method
			if (this._implementationEditorView != null)
			{
				if (this._implementationEditorView is IEditorBasedFindReplace && 
					((IEditorBasedFindReplace)this._implementationEditorView).UndoableReplace(nPosition, nLength, stReplacement))
				{
					return true;
				}
				// For the implementation pane, the generic call goes to its Editor rather than to
				// the view. That Editor may be this composite, which is skipped so that the call
				// does not come back here.
				if (this._implementationEditorView.Editor != this && this._implementationEditorView.Editor is IGenericInterfaceExtensionProvider && 
					((IGenericInterfaceExtensionProvider)this._implementationEditorView.Editor).IsFunctionAvailable("UndoableReplace"))
				{
					XmlDocument inDoc = new XmlDocument();
					inDoc.AppendChild(inDoc.CreateElement("Input"));
					inDoc.DocumentElement.AppendChild(inDoc.CreateElement("nPosition"));
					inDoc.DocumentElement["nPosition"].InnerText = nPosition.ToString();
					inDoc.DocumentElement.AppendChild(inDoc.CreateElement("nLength"));
					inDoc.DocumentElement["nLength"].InnerText = nLength.ToString();
					inDoc.DocumentElement.AppendChild(inDoc.CreateElement("stReplacement"));
					inDoc.DocumentElement["stReplacement"].InnerText = stReplacement;
					XmlDocument outDoc = ((IGenericInterfaceExtensionProvider)this._implementationEditorView.Editor).CallFunction("UndoableReplace", inDoc);
					if (outDoc != null && Boolean.Parse(outDoc.DocumentElement.InnerText))
					{
						return true;
					}
				}
			}

			return false;
		}

#endregion

		#region IFreezableSelection Members

		/// <summary>
		/// Freezing reads the current selection (the old snapshot if already frozen), stores it in
		/// the active pane's slot, and stores the multi-range selection. Unfreezing, or a
		/// zero-length selection, clears every snapshot and leaves the selection unfrozen. Example:
		/// freezing with only a caret (length 0) does not freeze.
		/// </summary>
		public void SetSelectionFreeze(bool freeze, SelectionContext sc)
		{
			int nSel = -1;
			if (freeze)
			{
				long nPos;
				this.GetSelection(sc, out nPos, out nSel);
				if (this._bInterfaceActive)
				{
					this._freezeSelectionItf = new Tuple<long, int>(nPos, nSel);
				}
				else
				{
					this._freezeSelectionImpl = new Tuple<long, int>(nPos, nSel);
				}
				this._freezeSelectionRange = this.GetSelection();
			}
			if (!freeze || nSel == 0)
			{
				this._freezeSelectionImpl = new Tuple<long, int>(-1, -1);
				this._freezeSelectionItf = new Tuple<long, int>(-1, -1);
				this._freezeSelectionRange = new SourceRange[0];
				freeze = false;
			}
			this._selectionFreeze = freeze;
		}

		/// <summary>
		/// The context is ignored; there is one freeze flag for both panes.
		/// </summary>
		public bool IsSelectionFrozen(SelectionContext sc)
		{
			return this._selectionFreeze;
		}

		#endregion
		
		/// <summary>
		/// Compares the active pane's live selection with the last `Select` call and with the
		/// frozen snapshot. It returns true only when the selection differs from the last `Select`,
		/// both position and length differ from the snapshot, and the length is positive. Example:
		/// snapshot (100, 4), user selects (200, 6), so true; user selects (200, 4), so false,
		/// because the length matches.
		/// </summary>
		private bool SelectionTriggeredByUser()
		{
			long nLastPos = _bInterfaceActive ? _lastSelectionItf.Item1 : _lastSelectionImpl.Item1;
			int nLastLength = _bInterfaceActive ? _lastSelectionItf.Item2 : _lastSelectionImpl.Item2;
			long nFreezePos = _bInterfaceActive ? _freezeSelectionItf.Item1 : _freezeSelectionImpl.Item1;
			int nFreezeLength = _bInterfaceActive ? _freezeSelectionItf.Item2 : _freezeSelectionImpl.Item2;

			long nPos;
			int nLength;
			GetSelectionReal(SelectionContext.Local, out nPos, out nLength);

			if ((nLastPos != nPos || nLastLength != nLength) &&
				(nPos != nFreezePos && nLength != nFreezeLength))
			{
				return nLength > 0;
			}

			return false;
		}

		/// <summary>
		/// Acts only while frozen. A new non-empty user selection in either pane ends the freeze.
		/// </summary>
		public void OnCaretUpdated(object sender, int iCaretPosition)
		{
			if (this._selectionFreeze &&
				SelectionTriggeredByUser())
			{
				SetSelectionFreeze(false, 0);
			}
		}

		#region INotifyOnVisibilityChanged Members

		/// <summary>
		/// Forwarded to each pane that implements the interface; other panes are skipped.
		/// </summary>
		public void OnVisibilityChanged(bool bVisible)
		{
			if(this._interfaceEditorView is INotifyOnVisibilityChanged)
			{
				((INotifyOnVisibilityChanged)this._interfaceEditorView).OnVisibilityChanged(bVisible);
			}
			if(this._implementationEditorView is INotifyOnVisibilityChanged)
			{
				((INotifyOnVisibilityChanged)this._implementationEditorView).OnVisibilityChanged(bVisible);
			}
		}

		public void EnableVisibilityChangeNotification()
		{
			if(this._interfaceEditorView is INotifyOnVisibilityChanged)
			{
				((INotifyOnVisibilityChanged)this._interfaceEditorView).EnableVisibilityChangeNotification();
			}
			if(this._implementationEditorView is INotifyOnVisibilityChanged)
			{
				((INotifyOnVisibilityChanged)this._implementationEditorView).EnableVisibilityChangeNotification();
			}
		}

		#endregion

		#region IHasModifiableBreakpoints Members

		/// <summary>
		/// Only the active implementation pane may adjust the position. In the declaration pane, or
		/// without support, the position is returned unchanged.
		/// </summary>
		public long ModifyPositionForBreakpoint(long nPosition)
		{
			long nModPos = nPosition;
			if (this._implementationEditorView is IHasModifiableBreakpoints && !this._bInterfaceActive)
			{
				nModPos = ((IHasModifiableBreakpoints)this._implementationEditorView).ModifyPositionForBreakpoint(nPosition);
			}
			return nModPos;
		}

		/// <summary>
		/// Without implementation support, this falls back to `Select`, which sends the range to
		/// both panes.
		/// </summary>
		public void SelectPositionForBreakpoint(long nPosition, int nLength)
		{
			if (this._implementationEditorView is IHasModifiableBreakpoints)
			{
				((IHasModifiableBreakpoints)this._implementationEditorView).SelectPositionForBreakpoint(nPosition, nLength);
			}
			else
			{
				this.Select(nPosition, nLength);
			}
		}
		#endregion
		#region IHasOnlineMode3 Members

		/// <summary>
		/// Reads false, and ignores writes, when the implementation pane is absent or lacks
		/// `IHasOnlineMode3`.
		/// </summary>
		public bool FlowControlEnabled
		{
			get
			{
				return this._implementationEditorView is IHasOnlineMode3 && ((IHasOnlineMode3)this._implementationEditorView).FlowControlEnabled;
			}
			set
			{
				if (this._implementationEditorView is IHasOnlineMode3)
				{
					((IHasOnlineMode3)this._implementationEditorView).FlowControlEnabled = value;
				}
			}
		}

		#endregion

		#region IFreezableSelection Members

		/// <summary>
		/// Always false.
		/// </summary>
		public bool NotifyOnly()
		{
			return false;
		}

		#endregion

		#region ILocalizableEditor Members

		/// <summary>
		/// The flag is stored for `Caption` and `UpdateInfoBar`, but neither is refreshed here; it
		/// takes effect on their next use.
		/// </summary>
		public void SetLocalizedObject(IMetaObject obj, bool bLocalizationActive)
		{
			ILocalizableEditor itfLocalizableEditor = this._interfaceEditorView as ILocalizableEditor;
			ILocalizableEditor implLocalizableEditor = this._implementationEditorView as ILocalizableEditor;

			this._bLocalizationActive = bLocalizationActive;

			if (itfLocalizableEditor != null)
			{
				itfLocalizableEditor.SetLocalizedObject(obj, bLocalizationActive);
			}
			if (implLocalizableEditor != null)
			{
				implLocalizableEditor.SetLocalizedObject(obj, bLocalizationActive);
			}
		}

		/// <summary>
		/// Both panes are asked, and the text counts as a comment if either pane says so.
		/// </summary>
		public bool IsComment(long nPositionCombined, string stText)
		{
			ILocalizableEditor itfLocalizableEditor = this._interfaceEditorView as ILocalizableEditor;
			ILocalizableEditor implLocalizableEditor = this._implementationEditorView as ILocalizableEditor;

			bool bIsComment = false;

			if (itfLocalizableEditor != null)
			{
				bIsComment |= itfLocalizableEditor.IsComment(nPositionCombined, stText);
			}
			if (implLocalizableEditor != null)
			{
				bIsComment |= implLocalizableEditor.IsComment(nPositionCombined, stText);
			}

			return bIsComment;
		}

		#endregion

		#region ISupportOnlineInstancePreselection Members

		/// <summary>
		/// The declaration pane answers first; the implementation pane is asked only when that
		/// answer is null or empty. The result is `String.Empty` when neither pane supports
		/// preselection.
		/// </summary>
		public string GetPreselectedType(long nPosition)
		{
			ISupportOnlineInstancePreselection itfEditor = this._interfaceEditorView as ISupportOnlineInstancePreselection;
			ISupportOnlineInstancePreselection implEditor = this._implementationEditorView as ISupportOnlineInstancePreselection;

			string stType = String.Empty;

			if (itfEditor != null)
			{
				stType = itfEditor.GetPreselectedType(nPosition);
			}
			if (String.IsNullOrEmpty(stType) && implEditor != null)
			{
				stType = implEditor.GetPreselectedType(nPosition);
			}

			return stType;
		}

		/// <summary>
		/// Same fallback order as `GetPreselectedType`.
		/// </summary>
		public string GetInstancePath(long nPosition)
		{
			ISupportOnlineInstancePreselection itfEditor = this._interfaceEditorView as ISupportOnlineInstancePreselection;
			ISupportOnlineInstancePreselection implEditor = this._implementationEditorView as ISupportOnlineInstancePreselection;

			string stPath = String.Empty;

			if (itfEditor != null)
			{
				stPath = itfEditor.GetInstancePath(nPosition);
			}
			if (String.IsNullOrEmpty(stPath) && implEditor != null)
			{
				stPath = implEditor.GetInstancePath(nPosition);
			}

			return stPath;
		}
		#endregion
		#region IViewHasMovableSplitter2 Members

		/// <summary>
		/// `Panel1` is the declaration pane and `Panel2` the implementation pane; `Normal` means
		/// neither is minimized.
		/// </summary>
		public MovableSplitterPosition MovableSplitterPosition
		{
			get
			{
				if (this._splitContainer.Panel1Minimized)
				{
					return MovableSplitterPosition.Panel1;
				}
				if (this._splitContainer.Panel2Minimized)
				{
					return MovableSplitterPosition.Panel2;
				}
				return MovableSplitterPosition.Normal;
			}
			set
			{
				switch (value)
				{
					case MovableSplitterPosition.Normal:
						this._splitContainer.RestorePanels();
						break;
					case MovableSplitterPosition.Panel1:
						this._splitContainer.MinimizePanel1();
						break;
					case MovableSplitterPosition.Panel2:
						this._splitContainer.MinimizePanel2();
						break;
				}
			}
		}

		public double RestoredSplitterRatio
		{
			get
			{
				return this._splitContainer.RestoredSplitterRatio;
			}
			set
			{
				this._splitContainer.RestoredSplitterRatio = value;
			}
		}

		/// <summary>
		/// Index 0 is the declaration pane and 1 the implementation pane. Setting 1 without an
		/// implementation pane changes nothing. Because the flag is cleared before `Focus`,
		/// `OnImplementationControlEnter`, if it runs, sees the implementation as already active
		/// and does not save.
		/// </summary>
		public int ActivePaneIndex
		{
			get
			{
				return this._bInterfaceActive ? 0 : 1;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException("The value has to within a range between 0 and 1");
				}
				if (value == 0)
				{
					this._bInterfaceActive = true;
					this._interfaceEditorView.Control.Focus();
				}
				else if (this._implementationEditorView != null)
				{
					this._bInterfaceActive = false;
					this._implementationEditorView.Control.Focus();
				}
			}
		}

		public bool CollapseByDefault
		{
			get { return false; }
		}

		/// <summary>
		/// Sets the header text and clickability directly without changing `HeaderVisible`. The
		/// next `UpdateInfoBar` call, from an online state change or `Reload`, overwrites the text.
		/// </summary>
		public void SetInstancePath(string stInstancePath, bool bClickable)
		{
			if (this._infoBarControl != null)
			{
				this._infoBarControl.HeaderText = stInstancePath;
				this._infoBarControl.HeaderClickable = bClickable;
			}
		}

		#endregion
	} // MethodEditor
} // PELTELOR.ElreVia.MethodEditor
