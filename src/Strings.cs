/*
 * Holds resource keys that the factories pass to the resource manager to look up localized display
 * strings.
 */
namespace PELTELOR.ElreVia.MethodEditor
{
	using PELTELOR.ElreVia.Core.Resource;

	internal class Strings
	{
		#region EditorFactoryStrings
		public const string INTERFACE_METHOD_EDITOR_FACTORY_NAME = "InterfaceMethodEditorFactory_Name";
		public const string INTERFACE_METHOD_EDITOR_FACTORY_DESCRIPTION = "InterfaceMethodEditorFactory_Description";
		#endregion
	}
}
