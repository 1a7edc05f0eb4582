using System;
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Localization
{
	/// <summary>
	/// All texts of the game: per id, one value per language. Language names are SystemLanguage
	/// names ("English", "German" ...).
	/// </summary>
	public class LocalizationAsset : ScriptableObject
	{
		[Serializable]
		public class LocalizationSettings
		{
			/// <summary>
			/// When set, the current language starts as the system language.
			/// </summary>
			public bool automatic;
			/// <summary>
			/// Languages that are replaced by the default language.
			/// </summary>
			public List<string> ignoredLanguages = new List<string>();
			public string defaultLanguage = "English";

			public bool Automatic
			{
				get { return automatic; }
			}

			public List<string> IgnoredLanguages
			{
				get { return ignoredLanguages; }
			}

			public string DefaultLanguage
			{
				get { return defaultLanguage; }
			}
		}

		[Serializable]
		public class LocalizationData
		{
			[Serializable]
			public class LanguageValue
			{
				public string language;
				public string value;
			}

			public string id;
			public LanguageValue[] values = new LanguageValue[0];
		}

		#region fields
		[SerializeField]
		private LocalizationSettings settings = new LocalizationSettings();

		[SerializeField]
		private LocalizationData[] data = new LocalizationData[0];
		#endregion

		#region properties
		public LocalizationSettings Settings
		{
			get { return settings; }
		}

		public LocalizationData[] Data
		{
			get { return data; }
		}
		#endregion
	}
}
