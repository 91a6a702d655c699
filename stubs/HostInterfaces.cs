// Stand-in for the host environment: the host's types that the plug-in uses, with only the
// members that the plug-in calls. The real host is not part of this project.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PELTELOR.ElreVia.Core.Components
{
	[AttributeUsage(AttributeTargets.Class)]
	public class TypeGuidAttribute : Attribute
	{
		public TypeGuidAttribute(string stGuid) { this.Guid = new Guid(stGuid); }
		public Guid Guid { get; private set; }
	}

	public struct SourceRange
	{
		public SourceRange(long nPosition, int nLength) : this() { this.Position = nPosition; this.Length = nLength; }
		public long Position { get; private set; }
		public int Length { get; private set; }
	}
}

namespace PELTELOR.ElreVia.Core.OnlineHelp
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class AssociatedOnlineHelpTopicAttribute : Attribute
	{
		public AssociatedOnlineHelpTopicAttribute(string stTopic) { }
	}
}

namespace PELTELOR.ElreVia.Core.Resource
{
	public interface IResourceManager
	{
		string GetString(Type type, string stName);
		Icon GetIcon(Type type, string stName);
	}
}

namespace PELTELOR.ElreVia.Core
{
	using PELTELOR.ElreVia.Core.Resource;
	using PELTELOR.ElreVia.Core.Views;

	public interface IEngine
	{
		IResourceManager ResourceManager { get; }
		IFrame Frame { get; }
		IEditorManager EditorManager { get; }
	}

	public delegate void GenericEventDelegate(XmlDocument eventData);

	public interface IGenericInterfaceExtensionProvider
	{
		void RaiseEvent(string stEvent, XmlDocument eventData);
		void AttachToEvent(string stEvent, GenericEventDelegate callback);
		void DetachFromEvent(string stEvent, GenericEventDelegate callback);
		bool IsFunctionAvailable(string stFunction);
		XmlDocument CallFunction(string stFunction, XmlDocument functionData);
	}
}

namespace PELTELOR.ElreVia.Core.Options
{
	public enum OptionRoot { EditorOptions }

	public interface IOptionStorage
	{
		IOptionKey GetRootKey(OptionRoot root);
	}

	public interface IOptionKey
	{
		IOptionKey CreateSubKey(string stName);
		bool HasSubKey(string stName);
		IOptionKey OpenSubKey(string stName);
		bool HasValue(string stName, Type type);
		object this[string stName] { get; set; }
	}
}

namespace PELTELOR.ElreVia.Core.Objects
{
	public interface IObject { }

	public interface IMetaObject
	{
		IObject Object { get; }
	}

	public interface IMetaObjectStub
	{
		Guid ParentObjectGuid { get; }
		string Name { get; }
	}

	public interface IObjectManager
	{
		IMetaObjectStub GetMetaObjectStub(int nProjectHandle, Guid objectGuid);
		IMetaObject GetObjectToRead(int nProjectHandle, Guid objectGuid);
		IMetaObject GetObjectToModify(int nProjectHandle, Guid objectGuid);
		bool IsObjectToModify(IMetaObject metaObject);
		void SetObject(IMetaObject metaObject, bool bCommit, object editor);
		string GetFullName(int nProjectHandle, Guid objectGuid);
	}
}

namespace PELTELOR.ElreVia.Core.Printing
{
	public interface IPrintContext
	{
		Graphics Graphics { get; }
		Rectangle ThisPageRect { get; set; }
	}

	public interface IPrintPainter
	{
		bool PrintPage(Graphics graphics, Rectangle pageRect, out int nConsumedHeight);
	}

	public interface IPrintPainterEx
	{
		bool PrintPage(IPrintContext ctx, out int nConsumedHeight);
	}

	public interface IPrintable
	{
		IPrintPainter CreatePrintPainter(long nPosition, int nLength);
	}

	public interface IPrintableEx
	{
		IPrintPainterEx CreatePrintPainter(long nPosition, int nLength);
	}
}

namespace PELTELOR.ElreVia.Core.Views
{
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.Core.Options;

	public enum DockingPosition { Fill }
	public enum SelectionContext { Local }
	public enum MovableSplitterPosition { Normal, Panel1, Panel2, Minimized }

	public interface IView
	{
		Control Control { get; }
		Icon LargeIcon { get; }
		Icon SmallIcon { get; }
		string Caption { get; }
		string Description { get; }
		DockingPosition DefaultDockingPosition { get; }
		DockingPosition PossibleDockingPositions { get; }
		void ExecuteStandardCommand(Guid commandGuid);
	}

	public interface IView2 : IView { }

	public interface IView3 : IView2
	{
		Control[] Panes { get; }
	}

	public interface IEditor
	{
		IMetaObject GetObjectToRead();
		IMetaObject GetObjectToModify();
		void Reload();
		Guid ObjectGuid { get; }
		void SetObject(int nProjectHandle, Guid objectGuid);
		int ProjectHandle { get; }
		void Save(bool bCommit);
	}

	public interface IEditorView : IView
	{
		IEditor Editor { get; }
		void Mark(long nPosition, int nLength, object tag);
		void UnmarkAll(object tag);
		void Select(long nPosition, int nLength);
		void GetSelection(out long nPosition, out int nLength);
		int ComparePositions(long nPosition1, long nPosition2);
		bool CanExecuteStandardCommand(Guid commandGuid);
	}

	public interface IEditorViewFactory
	{
		IEditorView Create();
		bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes);
		Icon LargeIcon { get; }
		Icon SmallIcon { get; }
		string Description { get; }
		string Name { get; }
	}

	public interface IModelessEditorViewFactory : IEditorViewFactory { }

	public interface IEditorBasedFindReplace
	{
		bool UndoableReplace(long nPosition, int nLength, string stReplacement);
	}

	public interface INotifyOnVisibilityChanged
	{
		void OnVisibilityChanged(bool bVisible);
		void EnableVisibilityChangeNotification();
	}

	public interface ISupportsMultiSelection
	{
		IEnumerable<SourceRange> GetSelection();
		void Select(IEnumerable<SourceRange> selection);
	}

	public interface IContextBasedSelection
	{
		void GetSelection(SelectionContext sc, out long nPosition, out int nLength);
		void Select(SelectionContext sc, long nPosition, int nLength);
	}

	public interface IFreezableSelection
	{
		void SetSelectionFreeze(bool bFreeze, SelectionContext sc);
		bool IsSelectionFrozen(SelectionContext sc);
		bool NotifyOnly();
	}

	public interface IViewHasMovableSplitter
	{
		MovableSplitterPosition MovableSplitterPosition { get; set; }
		double RestoredSplitterRatio { get; set; }
		int ActivePaneIndex { get; set; }
		bool CollapseByDefault { get; }
	}

	public interface IViewHasMovableSplitter2 : IViewHasMovableSplitter { }

	public interface ISupportThemes
	{
		bool EnableThemes { set; }
	}

	public interface IFrame
	{
		void UpdateCaption(IView view);
		void OpenEditorView(IMetaObjectStub stub, Guid onlineApplication, string stInstancePath);
	}

	public interface IFrame14 : IFrame
	{
		IMovableSplitterStorage MovableSplitterStorage { get; }
	}

	public interface IMovableSplitterStorage
	{
		void StoreSplitterParameters(IViewHasMovableSplitter view, IOptionKey key, Guid persistenceGuid);
		void RestoreSplitterParameters(IViewHasMovableSplitter view, IOptionKey key, Guid persistenceGuid, MovableSplitterPosition defaultPosition, float fDefaultRatio);
	}

	public interface IEditorManager
	{
		void SaveEditor(IEditor editor, bool bCommit);
	}
}

namespace PELTELOR.ElreVia.TextDocument
{
	public interface ITextDocument
	{
		string Text { get; set; }
	}
}

namespace PELTELOR.ElreVia.VarDeclObject
{
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.TextDocument;

	public interface IVarDeclObject : IObject { }

	public interface ITextVarDeclObject : IVarDeclObject
	{
		ITextDocument TextDocument { get; }
	}
}

namespace PELTELOR.ElreVia.MethodObject
{
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.VarDeclObject;

	public interface IInterfaceMethodObject : IObject
	{
		IVarDeclObject Interface { get; }
	}

	public interface IPOUMethodObject : IObject
	{
		IVarDeclObject Interface { get; }
		StandIn.TextImplementation Implementation { get; }
	}

	public interface IAbstractPOUMethodObject : IPOUMethodObject { }
}

namespace PELTELOR.ElreVia.IECTextEditor
{
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.TextDocument;

	public interface ITextDocumentProvider
	{
		ITextDocument GetTextDocument(IObject obj);
	}

	public interface IIECTextEditor8
	{
		bool EnableThemes { set; }
	}
}

namespace PELTELOR.ElreVia.TabularDeclarationEditor
{
	using PELTELOR.ElreVia.Core.Views;
	using PELTELOR.ElreVia.IECTextEditor;

	public enum UnresolvedDeclarationContext { MethodInput, LocalMethodVariables }

	public delegate void CaretUpdatedEventHandler(object sender, int iCaretPosition);

	public interface ISwitchableDeclarationEditor : IEditorView, IEditor
	{
		void Initialize(IEditorView owner, Icon smallIcon, Icon largeIcon, ITextDocumentProvider textDocumentProvider, UnresolvedDeclarationContext context);
	}

	public interface ISwitchableDeclarationEditor3
	{
		bool EnableThemes { set; }
	}

	public interface ISwitchableDeclarationEditor5
	{
		event CaretUpdatedEventHandler CaretUpdated;
	}
}

namespace PELTELOR.ElreVia.OnlineUI
{
	public struct OnlineState
	{
		public OnlineState(Guid onlineApplication, string stInstancePath) : this()
		{
			this.OnlineApplication = onlineApplication;
			this.InstancePath = stInstancePath;
		}
		public Guid OnlineApplication { get; private set; }
		public string InstancePath { get; private set; }
	}

	public interface IOnlineUIServices
	{
		bool SelectOnlineState(int nProjectHandle, Guid objectGuid, out OnlineState onlineState);
	}

	public interface IHasOnlineMode
	{
		OnlineState OnlineState { get; set; }
		bool SelectOnlineState(IOnlineUIServices uiServices, out OnlineState onlineState);
	}

	public interface IHasOnlineMode2 { }

	public interface IHasOnlineMode3
	{
		bool FlowControlEnabled { get; set; }
	}

	public interface ISupportOnlineInstancePreselection
	{
		string GetPreselectedType(long nPosition);
		string GetInstancePath(long nPosition);
	}

	public interface ISupportOnlineInstancePreselection2 : ISupportOnlineInstancePreselection
	{
		void SetInstancePath(string stInstancePath, bool bClickable);
	}
}

namespace PELTELOR.ElreVia.ProjectLocalization
{
	using PELTELOR.ElreVia.Core.Objects;

	public enum LocalizationContent { Pou }

	public interface ILocalizationManager
	{
		string GetLocalizedExpression(string stExpression, LocalizationContent content);
		string GetLocalizedExpression(string stExpression);
		string GetLocalization(string stName, LocalizationContent content);
	}

	public interface ILocalizableEditor
	{
		void SetLocalizedObject(IMetaObject obj, bool bLocalizationActive);
		bool IsComment(long nPosition, string stText);
	}
}

namespace PELTELOR.ElreVia.Breakpoints
{
	public interface IHasModifiableBreakpoints
	{
		long ModifyPositionForBreakpoint(long nPosition);
		void SelectPositionForBreakpoint(long nPosition, int nLength);
	}
}

namespace PELTELOR.ElreVia.ProjectCompare
{
	public interface IEmbeddedDiffViewer
	{
		Control Control { get; }
	}

	public interface IEmbeddedDiffViewerFactory
	{
		bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes);
		IEmbeddedDiffViewer Create(int nLeftProjectHandle, Guid leftObjectGuid, int nRightProjectHandle, Guid rightObjectGuid,
			bool bIgnoreWhitespace, bool bIgnoreComments, bool bIgnoreProperties, string stLeftLabel, string stRightLabel);
	}
}
