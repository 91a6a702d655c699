/*
 * Persists and restores the splitter layout of method editor views in the editor options, under a
 * fixed sub key and then one sub key per persistence GUID. When the engine frame implements
 * IFrame14, both operations delegate entirely to its MovableSplitterStorage and the
 * SplitContainerEx argument is ignored. Otherwise the helper itself writes and reads the
 * panel-minimized flags, the restored splitter ratio and the splitter distance. Restore prefers
 * the ratio form, falls back to the absolute position, and otherwise uses 30% of the container
 * height.
 */
namespace PELTELOR.ElreVia.MethodEditor
{
	using System;

	using PELTELOR.ElreVia.Controls.Controls;
	using PELTELOR.ElreVia.Core.Views;
	using PELTELOR.ElreVia.Core.Options;

	/// <summary>
	/// The different method editor views can store their local options with this helper.
	/// </summary>
	internal abstract class LocalOptionsHelper
	{
		/// <summary>
		/// Evaluated on every access through CreateSubKey under the editor options root; nothing is
		/// cached between calls.
		/// </summary>
		private static IOptionKey OptionKey
		{	get { return APEnvironment.OptionStorage.GetRootKey(OptionRoot.EditorOptions).CreateSubKey(SUB_KEY); }		}

		private static readonly string SPLIT_POSITION = "SplitPosition";
		private static readonly string PANEL1_MINIMIZED = "Panel1Minimized";
		private static readonly string PANEL2_MINIMIZED = "Panel2Minimized";
		private static readonly string RESTORED_SPLITTER_RATIO = "RestoredSplitterRatio";

		#region sub key for the views local options - changing leads to loss of the views local options
		private static readonly string SUB_KEY = "{FF8AB4CF-E581-4b58-B2C4-828B6EF5AC8C}";
		#endregion

		#region SplitContainerEx methods
		public static void StoreSplitContainerExState(Guid persistenceGuid, IViewHasMovableSplitter view, SplitContainerEx splitContainer)
		{
			if(APEnvironment.Engine.Frame is IFrame14)
			{
				((IFrame14)APEnvironment.Engine.Frame).MovableSplitterStorage.StoreSplitterParameters(view, OptionKey, persistenceGuid);
				return;
			}
			
			// One sub key per persistence GUID, so different views keep separate layouts.
			IOptionKey methodEditorKey = OptionKey.CreateSubKey(persistenceGuid.ToString());

			methodEditorKey[PANEL1_MINIMIZED] = splitContainer.Panel1Minimized;
			methodEditorKey[PANEL2_MINIMIZED] = splitContainer.Panel2Minimized;
			methodEditorKey[RESTORED_SPLITTER_RATIO] = splitContainer.RestoredSplitterRatio;
			methodEditorKey[SPLIT_POSITION] = splitContainer.SplitterDistance;
		}

		public static void RestoreSplitContainerExState(Guid persistenceGuid, IViewHasMovableSplitter view, SplitContainerEx splitContainer)
		{
			if(APEnvironment.Engine.Frame is IFrame14)
			{
				((IFrame14)APEnvironment.Engine.Frame).MovableSplitterStorage.RestoreSplitterParameters(view, OptionKey, persistenceGuid, MovableSplitterPosition.Minimized, 0.3f);
				return;
			}
			if(OptionKey.HasSubKey(persistenceGuid.ToString()))
			{
				IOptionKey methodEditorKey = OptionKey.OpenSubKey(persistenceGuid.ToString());

				// The ratio form is used only when all three values exist with the expected types;
				// the distance is then scaled to the current height, e.g. ratio 0.25 at height 400
				// gives distance 100.
				if(methodEditorKey.HasValue(PANEL1_MINIMIZED, typeof(bool)) && methodEditorKey.HasValue(PANEL2_MINIMIZED, typeof(bool)) && 
					methodEditorKey.HasValue(RESTORED_SPLITTER_RATIO, typeof(double)))
				{
					bool bPanel1Minimized = (bool)methodEditorKey[PANEL1_MINIMIZED];
					bool bPanel2Minimized = (bool)methodEditorKey[PANEL2_MINIMIZED];
					double fRestoredSplitterRatio = (double)methodEditorKey[RESTORED_SPLITTER_RATIO];
					splitContainer.SplitterDistance = (int)(fRestoredSplitterRatio * splitContainer.Height);
					if (bPanel1Minimized)
						splitContainer.MinimizePanel1();
					if (bPanel2Minimized)
						splitContainer.MinimizePanel2();
					return;
				}
				// Entries that hold only an absolute splitter distance are applied unscaled.
				if(methodEditorKey.HasValue(SPLIT_POSITION, typeof(int)))
				{
					splitContainer.SplitterDistance = (int)methodEditorKey[SPLIT_POSITION];
					return;
				}
			}
			// default values
			splitContainer.SplitterDistance = (int)(0.3 * splitContainer.Height);
		}
		#endregion
	}
}
