using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.MethodEditor;
using PELTELOR.ElreVia.StandIn;

/// <summary>
/// Does the host's part for the tests: a project on the stand-in host and the editor joined as the host joins it.
/// </summary>
internal static class TestHost
{
	public const int PROJECT = 1;
	public const string DECLARATION = "METHOD Start\nVAR_INPUT\n\tnSpeed : INT; (* speed *)\nEND_VAR";
	public const string IMPLEMENTATION = "nSpeed := nSpeed + 1;\n// next";

	public static Guid AddMethod(string stParent, string stName, HostObject method)
	{
		Guid parentGuid = stParent == null ? Guid.Empty : StandInHost.Objects.Add(PROJECT, Guid.Empty, stParent, null);
		return StandInHost.Objects.Add(PROJECT, parentGuid, stName, method);
	}

	/// <summary>
	/// A method of a unit, "FB_Motor.Start", on a newly registered host.
	/// </summary>
	public static Guid NewHostWithMethod()
	{
		StandInHost.Register();
		return AddMethod("FB_Motor", "Start", new PouMethod(new TextDeclaration(DECLARATION), new TextImplementation(IMPLEMENTATION)));
	}

	/// <summary>
	/// The editor as the factory creates it, or with the implementation pane that the host hands to Initialize.
	/// </summary>
	public static MethodEditor Open(Guid objectGuid, bool bWithImplementation)
	{
		MethodEditor editor;
		if (bWithImplementation)
		{
			editor = new MethodEditor();
			editor.Initialize(TextEditorView.CreateImplementationPane(editor));
		}
		else
		{
			editor = (MethodEditor)new InterfaceMethodEditorViewFactory().Create();
		}
		editor.SetObject(PROJECT, objectGuid);
		return editor;
	}

	public static Form Show(Control control)
	{
		Form form = new Form();
		form.ClientSize = new Size(400, 500);
		control.Dock = DockStyle.Fill;
		form.Controls.Add(control);
		form.Show();
		return form;
	}

	public static InfoBarControl InfoBar(MethodEditor editor)
	{
		return (InfoBarControl)editor.Controls[0];
	}

	public static SplitContainerEx Splitter(MethodEditor editor)
	{
		return (SplitContainerEx)InfoBar(editor).ContentControl;
	}
}
