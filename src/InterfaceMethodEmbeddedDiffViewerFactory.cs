/*
 * Supplies a diff viewer that compares two versions of an interface method object, each identified
 * by a project handle and an object GUID. Unlike the editor factory, it accepts only
 * IInterfaceMethodObject types, not abstract POU methods, and it still requires exactly one
 * embedded IVarDeclObject type.
 */
namespace PELTELOR.ElreVia.MethodEditor
{
	using System;

	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.ProjectCompare;
	using PELTELOR.ElreVia.MethodObject;
	using PELTELOR.ElreVia.VarDeclObject;
	using PELTELOR.ElreVia.Core.Components;

	[TypeGuid("{91D1B8D9-8108-4A7D-B043-80A2CA41829A}")]
	public class InterfaceMethodEmbeddedDiffViewerFactory : IEmbeddedDiffViewerFactory
	{
		#region IEmbeddedDiffViewerFactory Members

		public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
		{
			return typeof(IInterfaceMethodObject).IsAssignableFrom(objectType) &&
				embeddedObjectTypes != null && embeddedObjectTypes.Length == 1 &&
				typeof(IVarDeclObject).IsAssignableFrom(embeddedObjectTypes[0]);
		}

		public IEmbeddedDiffViewer Create(int nLeftProjectHandle, Guid leftObjectGuid, int nRightProjectHandle, Guid rightObjectGuid, 
			bool bIgnoreWhitespace, bool bIgnoreComments, bool bIgnoreProperties, string stLeftLabel, string stRightLabel)
		{
			MethodEmbeddedDiffViewer diffViewer = new MethodEmbeddedDiffViewer();
			// Passes every comparison flag and label through unchanged, with null as the final
			// argument.
			diffViewer.Initialize(nLeftProjectHandle, leftObjectGuid, nRightProjectHandle, rightObjectGuid, bIgnoreWhitespace, bIgnoreComments,
				bIgnoreProperties, stLeftLabel, stRightLabel, null);
			return diffViewer;
		}

		#endregion
	}
}
