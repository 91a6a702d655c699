// Stand-in for the host's control library: a split container whose panels can be minimized and
// an info bar with a header line. The real host is not part of this project.
using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// A split container that minimizes either panel and goes back to the ratio it had before.
	/// </summary>
	public class SplitContainerEx : SplitContainer
	{
		private double _fRestoredRatio = 0.3;

		public bool Panel1Minimized { get; private set; }
		public bool Panel2Minimized { get; private set; }

		private int Extent
		{
			get { return this.Orientation == Orientation.Horizontal ? this.Height : this.Width; }
		}

		/// <summary>
		/// The splitter distance over the extent while neither panel is minimized, else the ratio to restore.
		/// </summary>
		public double RestoredSplitterRatio
		{
			get { return this.Panel1Minimized || this.Panel2Minimized ? this._fRestoredRatio : (double)this.SplitterDistance / this.Extent; }
			set
			{
				this._fRestoredRatio = value;
				if (!this.Panel1Minimized && !this.Panel2Minimized)
				{
					this.SplitterDistance = (int)(value * this.Extent);
				}
			}
		}

		public void MinimizePanel1()
		{
			this._fRestoredRatio = this.RestoredSplitterRatio;
			this.Panel1Minimized = true;
			this.Panel2Minimized = false;
			this.SplitterDistance = this.Panel1MinSize;
		}

		public void MinimizePanel2()
		{
			this._fRestoredRatio = this.RestoredSplitterRatio;
			this.Panel1Minimized = false;
			this.Panel2Minimized = true;
			this.SplitterDistance = this.Extent - this.SplitterWidth - this.Panel2MinSize;
		}

		public void RestorePanels()
		{
			this.Panel1Minimized = false;
			this.Panel2Minimized = false;
			this.SplitterDistance = (int)(this._fRestoredRatio * this.Extent);
		}
	}

	/// <summary>
	/// A header line above a content area; a click on the header raises HeaderClick while it is clickable.
	/// </summary>
	public class InfoBarControl : UserControl
	{
		private readonly Button _header = new Button();
		private readonly Panel _content = new Panel();
		private Control _contentControl;
		private bool _bHeaderVisible = true;

		public event EventHandler HeaderClick;

		public InfoBarControl()
		{
			this._header.Dock = DockStyle.Top;
			this._header.FlatStyle = FlatStyle.Flat;
			this._header.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._header.Click += (sender, e) =>
			{
				if (this.HeaderClickable && this.HeaderClick != null)
				{
					this.HeaderClick(this, e);
				}
			};
			this._content.Dock = DockStyle.Fill;
			this.Controls.Add(this._content);
			this.Controls.Add(this._header);
			this.HeaderClickable = true;
		}

		public Control ContentControl
		{
			get { return this._contentControl; }
			set
			{
				this._content.Controls.Clear();
				this._contentControl = value;
				if (value != null)
				{
					value.Dock = DockStyle.Fill;
					this._content.Controls.Add(value);
				}
			}
		}

		public string HeaderText
		{
			get { return this._header.Text; }
			set { this._header.Text = value; }
		}

		public bool HeaderVisible
		{
			get { return this._bHeaderVisible; }
			set { this._header.Visible = this._bHeaderVisible = value; }
		}

		public bool HeaderClickable { get; set; }
	}
}
