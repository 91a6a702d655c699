namespace PELTELOR.ElreVia.MethodEditor
{
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.Core.Options;
	using PELTELOR.ElreVia.ProjectLocalization;
	using PELTELOR.ElreVia.TabularDeclarationEditor;

	/// <summary>
	/// The plug-in's way to the host; each member asks the host's component manager for the
	/// registered implementation.
	/// </summary>
	internal static class APEnvironment
	{
		public static IEngine Engine
		{
			get { return ComponentManager.Create<IEngine>(); }
		}

		public static IObjectManager ObjectMgr
		{
			get { return ComponentManager.Create<IObjectManager>(); }
		}

		public static IOptionStorage OptionStorage
		{
			get { return ComponentManager.Create<IOptionStorage>(); }
		}

		/// <summary>
		/// Null when the host has no localization manager.
		/// </summary>
		public static ILocalizationManager LocalizationManagerOrNull
		{
			get { return ComponentManager.TryCreate<ILocalizationManager>(); }
		}

		/// <summary>
		/// Gives a new declaration editor on each call.
		/// </summary>
		public static ISwitchableDeclarationEditor CreateSwitchableDeclarationEditor()
		{
			return ComponentManager.Create<ISwitchableDeclarationEditor>();
		}

		/// <summary>
		/// Null when the host has no generic interface extension provider.
		/// </summary>
		public static IGenericInterfaceExtensionProvider TryCreateGenericInterfaceExtensionProviderImpl()
		{
			return ComponentManager.TryCreate<IGenericInterfaceExtensionProvider>();
		}
	}
}
