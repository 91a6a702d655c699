// Stand-in for the host's object model: text documents, text declarations, implementations and
// the method objects that hold them. The real host is not part of this project.
using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.MethodObject;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.StandIn
{
	/// <summary>
	/// An object of the project; the object store copies it for a writer.
	/// </summary>
	public abstract class HostObject : IObject
	{
		public abstract HostObject Copy();
	}

	public class TextDocument : ITextDocument
	{
		public string Text { get; set; }
	}

	public class TextDeclaration : HostObject, ITextVarDeclObject
	{
		public TextDeclaration(string stText) { this.TextDocument = new TextDocument { Text = stText }; }
		public ITextDocument TextDocument { get; private set; }
		public override HostObject Copy() { return new TextDeclaration(this.TextDocument.Text); }
	}

	/// <summary>
	/// The body of a method. Its positions are character offsets plus POSITION_BASE.
	/// </summary>
	public class TextImplementation : HostObject
	{
		public const long POSITION_BASE = 1000000;

		public TextImplementation(string stText) { this.TextDocument = new TextDocument { Text = stText }; }
		public ITextDocument TextDocument { get; private set; }
		public override HostObject Copy() { return new TextImplementation(this.TextDocument.Text); }

		/// <summary>
		/// The line that holds the position, or null when the position is not in the implementation.
		/// </summary>
		public string GetPositionText(long nPosition)
		{
			string stText = this.TextDocument.Text;
			long nOffset = nPosition - POSITION_BASE;
			if (nOffset < 0 || nOffset > stText.Length)
			{
				return null;
			}
			int nStart = nOffset == 0 ? 0 : stText.LastIndexOf('\n', (int)nOffset - 1) + 1;
			int nEnd = stText.IndexOf('\n', (int)nOffset);
			return stText.Substring(nStart, (nEnd < 0 ? stText.Length : nEnd) - nStart);
		}
	}

	public class InterfaceMethod : HostObject, IInterfaceMethodObject
	{
		public InterfaceMethod(TextDeclaration declaration) { this.Interface = declaration; }
		public IVarDeclObject Interface { get; private set; }
		public override HostObject Copy() { return new InterfaceMethod((TextDeclaration)((TextDeclaration)this.Interface).Copy()); }
	}

	/// <summary>
	/// A method of a unit, with its declaration and its implementation.
	/// </summary>
	public class PouMethod : HostObject, IPOUMethodObject
	{
		public PouMethod(TextDeclaration declaration, TextImplementation implementation)
		{
			this.Interface = declaration;
			this.Implementation = implementation;
		}

		public IVarDeclObject Interface { get; private set; }
		public TextImplementation Implementation { get; private set; }

		public override HostObject Copy()
		{
			return new PouMethod((TextDeclaration)((TextDeclaration)this.Interface).Copy(), (TextImplementation)this.Implementation.Copy());
		}
	}

	/// <summary>
	/// A method of an abstract unit: a declaration without a body.
	/// </summary>
	public class AbstractMethod : PouMethod, IAbstractPOUMethodObject
	{
		public AbstractMethod(TextDeclaration declaration) : base(declaration, new TextImplementation(String.Empty)) { }
		public override HostObject Copy() { return new AbstractMethod((TextDeclaration)((TextDeclaration)this.Interface).Copy()); }
	}
}
