namespace PELTELOR.ElreVia.MethodEditor
{
	using System;
	using System.Drawing;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using PELTELOR.ElreVia.IECTextEditor;
	using PELTELOR.ElreVia.ProjectCompare;

	/// <summary>
	/// Comparison view of two method declarations: both sides next to each other under their
	/// labels, read-only, with the lines that differ marked. A comparison of the implementation
	/// part, when one is given, is shown below.
	/// </summary>
	public class MethodEmbeddedDiffViewer : UserControl, IEmbeddedDiffViewer
	{
		private static readonly ITextDocumentProvider TEXT_DOCUMENT_PROVIDER = new MethodTextDocumentProvider();
		private static readonly Color DIFFERENCE_COLOR = Color.FromArgb(255, 210, 210);
		private static readonly Regex COMMENT = new Regex(@"\(\*[\s\S]*?\*\)|//[^\n]*");
		private static readonly Regex WHITESPACE = new Regex(@"\s+");

		public Control Control
		{
			get { return this; }
		}

		/// <summary>
		/// Reads both declarations and shows their comparison. Object properties are not part of
		/// the declaration text, so bIgnoreProperties has nothing to act on here.
		/// </summary>
		public void Initialize(int nLeftProjectHandle, Guid leftObjectGuid, int nRightProjectHandle, Guid rightObjectGuid,
			bool bIgnoreWhitespace, bool bIgnoreComments, bool bIgnoreProperties, string stLeftLabel, string stRightLabel,
			IEmbeddedDiffViewer implementationDiffViewer)
		{
			string stLeftText = ReadDeclaration(nLeftProjectHandle, leftObjectGuid);
			string stRightText = ReadDeclaration(nRightProjectHandle, rightObjectGuid);
			string[] leftKeys = GetComparisonKeys(stLeftText, bIgnoreWhitespace, bIgnoreComments);
			string[] rightKeys = GetComparisonKeys(stRightText, bIgnoreWhitespace, bIgnoreComments);
			bool[] leftDiffers = Enumerable.Repeat(true, leftKeys.Length).ToArray();
			bool[] rightDiffers = Enumerable.Repeat(true, rightKeys.Length).ToArray();
			MarkCommonLines(leftKeys, rightKeys, leftDiffers, rightDiffers);

			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 2;
			table.RowCount = implementationDiffViewer == null ? 2 : 3;
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
			table.Controls.Add(new Label { Text = stLeftLabel, AutoSize = true }, 0, 0);
			table.Controls.Add(new Label { Text = stRightLabel, AutoSize = true }, 1, 0);
			table.Controls.Add(CreateSide(SplitLines(stLeftText), leftDiffers), 0, 1);
			table.Controls.Add(CreateSide(SplitLines(stRightText), rightDiffers), 1, 1);
			if (implementationDiffViewer != null)
			{
				table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
				implementationDiffViewer.Control.Dock = DockStyle.Fill;
				table.Controls.Add(implementationDiffViewer.Control, 0, 2);
				table.SetColumnSpan(implementationDiffViewer.Control, 2);
			}
			this.Controls.Add(table);
		}

		private static string ReadDeclaration(int nProjectHandle, Guid objectGuid)
		{
			return TEXT_DOCUMENT_PROVIDER.GetTextDocument(APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, objectGuid).Object).Text ?? String.Empty;
		}

		private static string[] SplitLines(string stText)
		{
			return stText.Replace("\r\n", "\n").Split('\n');
		}

		/// <summary>
		/// One key a line. A comment is dropped but for its line breaks, so the keys stay in step
		/// with the lines.
		/// </summary>
		private static string[] GetComparisonKeys(string stText, bool bIgnoreWhitespace, bool bIgnoreComments)
		{
			stText = stText.Replace("\r\n", "\n");
			if (bIgnoreComments)
			{
				stText = COMMENT.Replace(stText, match => new string('\n', match.Value.Count(c => c == '\n')));
			}
			string[] keys = stText.Split('\n');
			return bIgnoreWhitespace ? keys.Select(stKey => WHITESPACE.Replace(stKey, String.Empty)).ToArray() : keys;
		}

		/// <summary>
		/// Clears the flags of the lines that belong to the longest common subsequence of both sides.
		/// </summary>
		private static void MarkCommonLines(string[] leftKeys, string[] rightKeys, bool[] leftDiffers, bool[] rightDiffers)
		{
			int[,] lengths = new int[leftKeys.Length + 1, rightKeys.Length + 1];
			for (int i = leftKeys.Length - 1; i >= 0; i--)
			{
				for (int j = rightKeys.Length - 1; j >= 0; j--)
				{
					lengths[i, j] = leftKeys[i] == rightKeys[j] ? lengths[i + 1, j + 1] + 1 : Math.Max(lengths[i + 1, j], lengths[i, j + 1]);
				}
			}
			int nLeft = 0;
			int nRight = 0;
			while (nLeft < leftKeys.Length && nRight < rightKeys.Length)
			{
				if (leftKeys[nLeft] == rightKeys[nRight])
				{
					leftDiffers[nLeft++] = false;
					rightDiffers[nRight++] = false;
				}
				else if (lengths[nLeft + 1, nRight] >= lengths[nLeft, nRight + 1])
				{
					nLeft++;
				}
				else
				{
					nRight++;
				}
			}
		}

		private static ListView CreateSide(string[] lines, bool[] differs)
		{
			ListView listView = new ListView();
			listView.Dock = DockStyle.Fill;
			listView.View = View.Details;
			listView.HeaderStyle = ColumnHeaderStyle.None;
			listView.FullRowSelect = true;
			listView.Font = new Font(FontFamily.GenericMonospace, 9);
			listView.Columns.Add(String.Empty, 1000);
			for (int i = 0; i < lines.Length; i++)
			{
				ListViewItem item = listView.Items.Add(lines[i]);
				if (differs[i])
				{
					item.BackColor = DIFFERENCE_COLOR;
				}
			}
			return listView;
		}
	}
}
