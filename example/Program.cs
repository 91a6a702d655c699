// The start: does the host's part on the stand-in host (registers it, builds the project from the
// given files) and opens the method editor, the comparison view or a print.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.MethodEditor;
using PELTELOR.ElreVia.ProjectCompare;
using PELTELOR.ElreVia.StandIn;
using PELTELOR.ElreVia.VarDeclObject;

internal static class Program
{
	private const string USAGE = "usage: Example.exe edit DECL [IMPL]\n" +
		"       Example.exe diff [--ignore-whitespace] [--ignore-comments] LEFT RIGHT\n" +
		"       Example.exe print DECL [IMPL] OUT.png\n" +
		"A file named Parent.Method.txt holds the declaration (or implementation) of Method under Parent.";

	[STAThread]
	private static int Main(string[] args)
	{
		List<string> arguments = args.Skip(1).ToList();
		string stCommand = args.FirstOrDefault();
		// Remove takes out one occurrence and returns true only if the flag was there. Because of
		// the short circuit, the flags are taken out only for diff; after edit or print they stay
		// among the inputs and fail the file check below.
		bool bIgnoreWhitespace = stCommand == "diff" && arguments.Remove("--ignore-whitespace");
		bool bIgnoreComments = stCommand == "diff" && arguments.Remove("--ignore-comments");
		// For print, the last argument is the output path, not an input. For example, "print
		// Unit.Run.txt out.png" gives inputs ["Unit.Run.txt"]. With no arguments at all, Take(-1)
		// yields nothing, so the count check rejects it.
		List<string> inputs = stCommand == "print" ? arguments.Take(arguments.Count - 1).ToList() : arguments;
		bool bValid = (stCommand == "edit" && inputs.Count >= 1 && inputs.Count <= 2) ||
			(stCommand == "print" && inputs.Count >= 1 && inputs.Count <= 2) ||
			(stCommand == "diff" && inputs.Count == 2);
		// Each command's input count is checked first, and only then whether every input exists.
		if (!bValid || !inputs.All(File.Exists))
		{
			// When bValid is true, the failure must be a missing file, so First always finds one
			// to name.
			Console.Error.WriteLine(bValid ? "No such file: " + inputs.First(stPath => !File.Exists(stPath)) : USAGE);
			return 1;
		}

		// The registration comes before any object is added or editor opened, since all of them
		// reach the object store through StandInHost.
		StandInHost.Register();
		if (stCommand == "diff")
		{
			return Diff(inputs[0], inputs[1], bIgnoreWhitespace, bIgnoreComments);
		}
		MethodEditor editor = Open(inputs[0], inputs.Count > 1 ? inputs[1] : null);
		if (editor == null)
		{
			return 1;
		}
		// For print, arguments.Last() is the output path that was kept out of inputs above.
		return stCommand == "edit" ? Edit(editor, inputs[0], inputs.Count > 1 ? inputs[1] : null) : Print(editor, arguments.Last());
	}

	/// <summary>
	/// Adds the method named by the file to the project, under its parent when the name has a dot.
	/// </summary>
	private static Guid AddMethod(int nProjectHandle, string stPath, HostObject method)
	{
		// The name is split at its last dot: "A.B.Run.txt" gives the parent "A.B" and the method
		// "Run". With no dot, nDot is -1, so Substring(0) keeps the whole name and the method goes
		// under Guid.Empty.
		string stName = Path.GetFileNameWithoutExtension(stPath);
		int nDot = stName.LastIndexOf('.');
		// The parent is added as a node with a null object.
		Guid parentGuid = nDot < 0 ? Guid.Empty : StandInHost.Objects.Add(nProjectHandle, Guid.Empty, stName.Substring(0, nDot), null);
		return StandInHost.Objects.Add(nProjectHandle, parentGuid, stName.Substring(nDot + 1), method);
	}

	/// <summary>
	/// An interface method in the editor that the factory creates, or a method of a unit in an
	/// editor that gets the implementation pane, as the host's caller does.
	/// </summary>
	private static MethodEditor Open(string stDeclarationPath, string stImplementationPath)
	{
		TextDeclaration declaration = new TextDeclaration(File.ReadAllText(stDeclarationPath));
		MethodEditor editor;
		Guid objectGuid;
		// Without an implementation file, the method is declaration-only; with one, it is a unit
		// method with both panes.
		if (stImplementationPath == null)
		{
			InterfaceMethodEditorViewFactory factory = new InterfaceMethodEditorViewFactory();
			if (!factory.AcceptsObjectType(typeof(InterfaceMethod), new[] { typeof(TextDeclaration) }))
			{
				Console.Error.WriteLine("The editor factory does not take an interface method with a text declaration.");
				return null;
			}
			// Edit and print always use project handle 1; SetObject below reads from the same
			// handle.
			objectGuid = AddMethod(1, stDeclarationPath, new InterfaceMethod(declaration));
			editor = (MethodEditor)factory.Create();
		}
		else
		{
			objectGuid = AddMethod(1, stDeclarationPath, new PouMethod(declaration, new TextImplementation(File.ReadAllText(stImplementationPath))));
			editor = new MethodEditor();
			editor.Initialize(TextEditorView.CreateImplementationPane(editor));
		}
		// The object must already be in the store when SetObject names its Guid, which is why
		// AddMethod runs first.
		editor.SetObject(1, objectGuid);
		return editor;
	}

	private static Form CreateWindow(Control control, string stText)
	{
		Form form = new Form();
		form.Text = stText;
		form.ClientSize = new Size(800, 600);
		control.Dock = DockStyle.Fill;
		form.Controls.Add(control);
		return form;
	}

	/// <summary>
	/// Shows the editor; when its window closes, the host saves it and writes the stored texts back.
	/// </summary>
	private static int Edit(MethodEditor editor, string stDeclarationPath, string stImplementationPath)
	{
		Form form = CreateWindow(editor, editor.Caption);
		form.Icon = editor.SmallIcon;
		// Closing commits the editor through the host and then reads the committed object back. A
		// PouMethod gives both its texts; anything else is cast to InterfaceMethod, and only the
		// declaration file is overwritten.
		form.FormClosed += (sender, e) =>
		{
			StandInHost.Engine.EditorManager.SaveEditor(editor, true);
			IObject stored = StandInHost.Objects.GetObjectToRead(1, editor.ObjectGuid).Object;
			PouMethod method = stored as PouMethod;
			IVarDeclObject declaration = method != null ? method.Interface : ((InterfaceMethod)stored).Interface;
			File.WriteAllText(stDeclarationPath, ((ITextVarDeclObject)declaration).TextDocument.Text);
			if (method != null)
			{
				File.WriteAllText(stImplementationPath, method.Implementation.TextDocument.Text);
			}
		};
		// Application.Run blocks until the window closes, so the write-back has finished by the
		// time 0 is returned.
		Application.Run(form);
		return 0;
	}

	private static int Diff(string stLeftPath, string stRightPath, bool bIgnoreWhitespace, bool bIgnoreComments)
	{
		InterfaceMethodEmbeddedDiffViewerFactory factory = new InterfaceMethodEmbeddedDiffViewerFactory();
		if (!factory.AcceptsObjectType(typeof(InterfaceMethod), new[] { typeof(TextDeclaration) }))
		{
			Console.Error.WriteLine("The comparison factory does not take an interface method with a text declaration.");
			return 1;
		}
		// Each side goes into its own project handle, 1 and 2, and Create receives the same
		// handles with the Guids.
		Guid leftGuid = AddMethod(1, stLeftPath, new InterfaceMethod(new TextDeclaration(File.ReadAllText(stLeftPath))));
		Guid rightGuid = AddMethod(2, stRightPath, new InterfaceMethod(new TextDeclaration(File.ReadAllText(stRightPath))));
		// Properties are never ignored here; the command line offers only the whitespace and
		// comment switches.
		IEmbeddedDiffViewer viewer = factory.Create(1, leftGuid, 2, rightGuid, bIgnoreWhitespace, bIgnoreComments, false,
			Path.GetFileName(stLeftPath), Path.GetFileName(stRightPath));
		Application.Run(CreateWindow(viewer.Control, Path.GetFileName(stLeftPath) + " / " + Path.GetFileName(stRightPath)));
		return 0;
	}

	/// <summary>
	/// Prints the editor onto pages of 827 x 1169 pixels with a margin, until the painter is done:
	/// OUT-1.png, OUT-2.png, ...
	/// </summary>
	private static int Print(MethodEditor editor, string stOutPath)
	{
		IPrintPainterEx painter = editor.CreatePrintPainter(0, 0);
		bool bMorePages = true;
		// The loop runs while PrintPage returns true, so at least one page is always written.
		for (int nPage = 1; bMorePages; nPage++)
		{
			using (Bitmap bitmap = new Bitmap(827, 1169))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				int nConsumedHeight;
				// The print area is the page less 60 pixels on each side: 827 - 2 * 60 = 707 wide
				// and 1169 - 2 * 60 = 1049 high.
				bMorePages = painter.PrintPage(new PrintContext(graphics, new Rectangle(60, 60, 707, 1049)), out nConsumedHeight);
				// The page number goes before the extension in the full directory of the output
				// path. For example, "out.png" with page 2 gives "<dir>\out-2.png".
				string stPagePath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(stOutPath)),
					Path.GetFileNameWithoutExtension(stOutPath) + "-" + nPage + Path.GetExtension(stOutPath));
				bitmap.Save(stPagePath, ImageFormat.Png);
				Console.WriteLine(stPagePath);
			}
		}
		return 0;
	}
}
