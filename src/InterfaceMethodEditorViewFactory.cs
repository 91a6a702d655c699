/*
 * Registers, under a fixed type GUID, a modeless editor factory for interface methods and abstract
 * POU methods whose single embedded object is a variable declaration. Each Create call returns a
 * new MethodEditor initialized with null. The factory's name and description are localized
 * resource strings, and one icon resource serves for both sizes.
 */
namespace PELTELOR.ElreVia.MethodEditor
{
	using System;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.Core.Views;
	using PELTELOR.ElreVia.MethodObject;
	using PELTELOR.ElreVia.VarDeclObject;
	using PELTELOR.ElreVia.Core.Components;

	[TypeGuid("{02AFE9C2-151C-40d6-B01A-BAA0E15225BF}")]
	public class InterfaceMethodEditorViewFactory : IModelessEditorViewFactory
	{
		#region IEditorViewFactory Members

		public IEditorView Create()
		{
			MethodEditor ed = new MethodEditor();
			ed.Initialize(null);
			return ed;
		}

		public bool AcceptsObjectType(Type objectItfType, Type[] embeddedObjectItfTypes)
		{
			// Accepts only when the object type derives from either method interface and exactly
			// one embedded type is given, and that type derives from IVarDeclObject; a null or
			// multi-element array yields false.
			if(typeof(IInterfaceMethodObject).IsAssignableFrom(objectItfType) || typeof(IAbstractPOUMethodObject).IsAssignableFrom(objectItfType))
				if(embeddedObjectItfTypes != null && embeddedObjectItfTypes.Length == 1)
					return typeof(IVarDeclObject).IsAssignableFrom(embeddedObjectItfTypes[0]);
			return false;
		}

		public System.Drawing.Icon LargeIcon
		{
			// The large icon reuses the small one, so both sizes come from the same .ico resource.
			get { return SmallIcon; }
		}

		public string Description
		{
			get { return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings),  Strings.INTERFACE_METHOD_EDITOR_FACTORY_DESCRIPTION); }
		}

		public string Name
		{
			get { return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings),  Strings.INTERFACE_METHOD_EDITOR_FACTORY_NAME); }
		}

		public static Guid TypeGuid
		{
			// Reads the GUID from this class's own TypeGuid attribute; indexing [0] relies on the
			// attribute declared above the class.
			get { return ((TypeGuidAttribute)typeof(InterfaceMethodEditorViewFactory).GetCustomAttributes(typeof(TypeGuidAttribute), false)[0]).Guid;}
		}

		public System.Drawing.Icon SmallIcon
		{
			get
			{
				return APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.MethodEditor.Resources.MethodSmall.ico");
			}
		}

		#endregion
	}
}
