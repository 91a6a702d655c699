/*
 * Returns the text document behind the declaration part of a method object, taken from the
 * Interface of an interface method or a POU method. It throws ArgumentException for any other
 * object type, and also when that declaration is not text-based.
 */
namespace PELTELOR.ElreVia.MethodEditor
{
	using System;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.MethodObject;
	using PELTELOR.ElreVia.VarDeclObject;
	using PELTELOR.ElreVia.IECTextEditor;
	using PELTELOR.ElreVia.TextDocument;

	/// <summary>
	/// Implementation of <see cref="PELTELOR.ElreVia.IECTextEditor.ITextDocumentProvider"/> for method objects (interface and implementation)
	/// </summary>
	internal class MethodTextDocumentProvider : ITextDocumentProvider
	{
		#region ITextDocumentProvider Members

		public ITextDocument GetTextDocument(IObject obj)
		{
			IVarDeclObject intf;
			if(obj is IInterfaceMethodObject)
				intf = ((IInterfaceMethodObject)obj).Interface;
			else if(obj is IPOUMethodObject)
				intf = ((IPOUMethodObject)obj).Interface;
			else
				throw new ArgumentException("Wrong type.");
			// A declaration that is not an ITextVarDeclObject, including a null Interface, falls
			// through to the exception.
			ITextVarDeclObject itf = intf as ITextVarDeclObject;
			if(itf != null)
				return itf.TextDocument;
			throw new ArgumentException("Wrong type.");
		}

		#endregion
	}
}
