// Stand-in for the host environment: its component manager, engine, frame, object store,
// option storage, online services, localization manager, event hub and print context. Plain
// in-memory versions that let the plug-in run; the real host is not part of this project.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.Core.Resource;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.ProjectLocalization;
using PELTELOR.ElreVia.StandIn;
using PELTELOR.ElreVia.TabularDeclarationEditor;

namespace PELTELOR.ElreVia.Core
{
	/// <summary>
	/// The host's registry: one implementation per interface type.
	/// </summary>
	public static class ComponentManager
	{
		private static readonly Dictionary<Type, Func<object>> s_factories = new Dictionary<Type, Func<object>>();

		public static void Register<T>(Func<T> create) where T : class
		{
			s_factories[typeof(T)] = create;
		}

		public static void Clear()
		{
			s_factories.Clear();
		}

		public static T Create<T>() where T : class
		{
			T t = TryCreate<T>();
			if (t == null)
			{
				throw new InvalidOperationException("The host has no implementation of " + typeof(T).FullName + ".");
			}
			return t;
		}

		public static T TryCreate<T>() where T : class
		{
			Func<object> create;
			return s_factories.TryGetValue(typeof(T), out create) ? (T)create() : null;
		}
	}
}

namespace PELTELOR.ElreVia.Utilities
{
	public static class StringHelper
	{
		public static string GetOnlineStateString(Guid onlineApplication, string stInstancePath)
		{
			return onlineApplication == Guid.Empty ? "offline" : stInstancePath;
		}
	}
}

namespace PELTELOR.ElreVia.StandIn
{
	/// <summary>
	/// Registers the stand-in host anew: engine, object store, option storage and declaration
	/// editor. A localization manager or an event hub is registered by the caller when wanted.
	/// </summary>
	public static class StandInHost
	{
		public static Engine Engine { get; private set; }
		public static ObjectManager Objects { get; private set; }

		public static void Register()
		{
			ComponentManager.Clear();
			Engine engine = Engine = new Engine();
			ObjectManager objects = Objects = new ObjectManager();
			OptionStorage options = new OptionStorage();
			ComponentManager.Register<IEngine>(() => engine);
			ComponentManager.Register<IObjectManager>(() => objects);
			ComponentManager.Register<IOptionStorage>(() => options);
			ComponentManager.Register<ISwitchableDeclarationEditor>(() => new TextEditorView(0));
		}
	}

	public class Engine : IEngine, IResourceManager, IEditorManager
	{
		private readonly Frame _frame = new Frame();

		public IResourceManager ResourceManager { get { return this; } }
		public IFrame Frame { get { return this._frame; } }
		public IEditorManager EditorManager { get { return this; } }

		/// <summary>
		/// Reads the string from the resources named after the type's full name.
		/// </summary>
		public string GetString(Type type, string stName)
		{
			return new System.Resources.ResourceManager(type.FullName, type.Assembly).GetString(stName);
		}

		public Icon GetIcon(Type type, string stName)
		{
			using (Stream stream = type.Assembly.GetManifestResourceStream(stName))
			{
				return stream == null ? null : new Icon(stream);
			}
		}

		public void SaveEditor(IEditor editor, bool bCommit)
		{
			editor.Save(bCommit);
		}
	}

	public class Frame : IFrame
	{
		/// <summary>
		/// Each request to open an editor view: the object, the online application and the instance path.
		/// </summary>
		public readonly List<Tuple<IMetaObjectStub, Guid, string>> OpenRequests = new List<Tuple<IMetaObjectStub, Guid, string>>();

		public void UpdateCaption(IView view)
		{
			Form form = view.Control.FindForm();
			if (form != null)
			{
				form.Text = view.Caption;
			}
		}

		public void OpenEditorView(IMetaObjectStub stub, Guid onlineApplication, string stInstancePath)
		{
			this.OpenRequests.Add(Tuple.Create(stub, onlineApplication, stInstancePath));
		}
	}

	public class MetaObject : IMetaObject, IMetaObjectStub
	{
		public int ProjectHandle { get; set; }
		public Guid ObjectGuid { get; set; }
		public Guid ParentObjectGuid { get; set; }
		public string Name { get; set; }
		public HostObject HostObject { get; set; }
		public IObject Object { get { return this.HostObject; } }

		public MetaObject Copy()
		{
			MetaObject copy = (MetaObject)this.MemberwiseClone();
			copy.HostObject = this.HostObject == null ? null : this.HostObject.Copy();
			return copy;
		}
	}

	/// <summary>
	/// In-memory projects. Readers get the stored object; a writer gets a copy, the same one
	/// until it is stored with commit.
	/// </summary>
	public class ObjectManager : IObjectManager
	{
		private readonly Dictionary<Tuple<int, Guid>, MetaObject> _objects = new Dictionary<Tuple<int, Guid>, MetaObject>();
		private readonly Dictionary<Tuple<int, Guid>, MetaObject> _objectsToModify = new Dictionary<Tuple<int, Guid>, MetaObject>();

		public Guid Add(int nProjectHandle, Guid parentGuid, string stName, HostObject obj)
		{
			MetaObject mo = new MetaObject { ProjectHandle = nProjectHandle, ObjectGuid = Guid.NewGuid(), ParentObjectGuid = parentGuid, Name = stName, HostObject = obj };
			this._objects.Add(Tuple.Create(nProjectHandle, mo.ObjectGuid), mo);
			return mo.ObjectGuid;
		}

		public IMetaObjectStub GetMetaObjectStub(int nProjectHandle, Guid objectGuid)
		{
			return this._objects[Tuple.Create(nProjectHandle, objectGuid)];
		}

		public IMetaObject GetObjectToRead(int nProjectHandle, Guid objectGuid)
		{
			return this._objects[Tuple.Create(nProjectHandle, objectGuid)];
		}

		public IMetaObject GetObjectToModify(int nProjectHandle, Guid objectGuid)
		{
			Tuple<int, Guid> key = Tuple.Create(nProjectHandle, objectGuid);
			MetaObject mo;
			if (!this._objectsToModify.TryGetValue(key, out mo))
			{
				this._objectsToModify[key] = mo = this._objects[key].Copy();
			}
			return mo;
		}

		public bool IsObjectToModify(IMetaObject metaObject)
		{
			MetaObject mo = (MetaObject)metaObject;
			return this._objectsToModify.ContainsValue(mo);
		}

		public void SetObject(IMetaObject metaObject, bool bCommit, object editor)
		{
			MetaObject mo = (MetaObject)metaObject;
			Tuple<int, Guid> key = Tuple.Create(mo.ProjectHandle, mo.ObjectGuid);
			this._objects[key] = mo.Copy();
			if (bCommit)
			{
				this._objectsToModify.Remove(key);
			}
		}

		public string GetFullName(int nProjectHandle, Guid objectGuid)
		{
			MetaObject mo = this._objects[Tuple.Create(nProjectHandle, objectGuid)];
			return mo.ParentObjectGuid == Guid.Empty ? mo.Name : this.GetFullName(nProjectHandle, mo.ParentObjectGuid) + "." + mo.Name;
		}
	}

	public class OptionStorage : IOptionStorage
	{
		private readonly Dictionary<OptionRoot, OptionKey> _roots = new Dictionary<OptionRoot, OptionKey>();

		public IOptionKey GetRootKey(OptionRoot root)
		{
			OptionKey key;
			if (!this._roots.TryGetValue(root, out key))
			{
				this._roots[root] = key = new OptionKey();
			}
			return key;
		}
	}

	public class OptionKey : IOptionKey
	{
		private readonly Dictionary<string, OptionKey> _subKeys = new Dictionary<string, OptionKey>();
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public IOptionKey CreateSubKey(string stName)
		{
			OptionKey key;
			if (!this._subKeys.TryGetValue(stName, out key))
			{
				this._subKeys[stName] = key = new OptionKey();
			}
			return key;
		}

		public bool HasSubKey(string stName) { return this._subKeys.ContainsKey(stName); }
		public IOptionKey OpenSubKey(string stName) { return this._subKeys[stName]; }

		public bool HasValue(string stName, Type type)
		{
			object value;
			return this._values.TryGetValue(stName, out value) && type.IsInstanceOfType(value);
		}

		public object this[string stName]
		{
			get { return this._values[stName]; }
			set { this._values[stName] = value; }
		}
	}

	/// <summary>
	/// Connects to the one stand-in controller application; the instance path is the object's full name.
	/// </summary>
	public class OnlineUIServices : IOnlineUIServices
	{
		public static readonly Guid StandInApplication = new Guid("{6A0E2B52-3C1D-4F7A-9D0B-1E5C7A2F4B10}");

		public bool SelectOnlineState(int nProjectHandle, Guid objectGuid, out OnlineState onlineState)
		{
			onlineState = new OnlineState(StandInApplication, ComponentManager.Create<IObjectManager>().GetFullName(nProjectHandle, objectGuid));
			return true;
		}
	}

	/// <summary>
	/// Translates names from the table the host gives; unknown names stay as they are.
	/// </summary>
	public class LocalizationManager : ILocalizationManager
	{
		private readonly IDictionary<string, string> _translations;

		public LocalizationManager(IDictionary<string, string> translations) { this._translations = translations; }

		public string GetLocalization(string stName, LocalizationContent content)
		{
			string stTranslation;
			return this._translations.TryGetValue(stName, out stTranslation) ? stTranslation : stName;
		}

		public string GetLocalizedExpression(string stExpression, LocalizationContent content)
		{
			return String.Join(".", stExpression.Split('.').Select(stPart => this.GetLocalization(stPart, content)));
		}

		public string GetLocalizedExpression(string stExpression)
		{
			return this.GetLocalizedExpression(stExpression, LocalizationContent.Pou);
		}
	}

	/// <summary>
	/// The host's event hub: calls the callbacks attached to an event; it offers no functions.
	/// </summary>
	public class EventHub : IGenericInterfaceExtensionProvider
	{
		private readonly Dictionary<string, GenericEventDelegate> _events = new Dictionary<string, GenericEventDelegate>();

		public void AttachToEvent(string stEvent, GenericEventDelegate callback)
		{
			GenericEventDelegate callbacks;
			this._events.TryGetValue(stEvent, out callbacks);
			this._events[stEvent] = callbacks + callback;
		}

		public void DetachFromEvent(string stEvent, GenericEventDelegate callback)
		{
			GenericEventDelegate callbacks;
			if (this._events.TryGetValue(stEvent, out callbacks))
			{
				this._events[stEvent] = callbacks - callback;
			}
		}

		public void RaiseEvent(string stEvent, XmlDocument eventData)
		{
			GenericEventDelegate callbacks;
			if (this._events.TryGetValue(stEvent, out callbacks) && callbacks != null)
			{
				callbacks(eventData);
			}
		}

		public bool IsFunctionAvailable(string stFunction) { return false; }

		public XmlDocument CallFunction(string stFunction, XmlDocument functionData)
		{
			throw new NotSupportedException("The host offers no function " + stFunction + ".");
		}
	}

	public class PrintContext : IPrintContext
	{
		public PrintContext(Graphics graphics, Rectangle pageRect)
		{
			this.Graphics = graphics;
			this.ThisPageRect = pageRect;
		}

		public Graphics Graphics { get; private set; }
		public Rectangle ThisPageRect { get; set; }
	}
}
