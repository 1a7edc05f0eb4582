/*
 * Resolves localization ids to strings for a chosen language, using a LocalizationAsset held by
 * one ScriptableObject that is loaded from Resources. The first access to Instance runs
 * ParseLocalizationAsset to build a table keyed by id, then InitializeData to pick the current
 * language, then PerformLocalization. PerformLocalization broadcasts OnLocalize to the menu
 * hierarchy while the game is playing. The static lookups all go through Instance, so whichever
 * one is called first triggers the load. Setting CurrentLanguage stores the value, broadcasts
 * OnLocalize again and then raises OnLanguageChangedEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using elbeRo.Extensions;
using elbeRo.Singleton;
using elbeRo.UI.Window;


namespace elbeRo.Localization
{
	[ExecuteInEditMode]
	public class Localizer : ScriptableObject, ISingleton
	{
        /// <summary>
        /// Holds one entry per id. content maps a language name to its text. defaultContent keeps
        /// the first non-empty text found for the asset's default language, and lookups fall back
        /// to it when the requested language has no text.
        /// </summary>
        public class LocalizationContent
        {
            public string locaId;
            public Dictionary<string, string> content;
            public string defaultContent = string.Empty;
        }

        #region fields
        /// <summary>
        /// Name passed to Resources.Load, so the asset must sit under this name inside a Resources
        /// folder.
        /// </summary>
        private static string fileName = "Localizer";
        private static Localizer instance = null;
        /// <summary>
        /// ParseLocalizationAsset fills this table. It adds entries and overwrites their text but
        /// never clears the table.
        /// </summary>
        private Dictionary<string, LocalizationContent> locaStrings = new Dictionary<string, LocalizationContent>();

        [SerializeField]
        private LocalizationAsset localizationAsset = null;
        /// <summary>
        /// Distinct language names seen in the asset, in HashSet enumeration order. It is reset to
        /// empty at the start of every parse.
        /// </summary>
        private string[] languages = new string[0];
        /// <summary>
        /// Stays null until InitializeData runs. It is then set from the system language or from
        /// the asset's default language.
        /// </summary>
        private string currentLanguage = null;
        /// <summary>
        /// Backing delegate for OnLanguageChangedEvent. It is invoked after every assignment to
        /// CurrentLanguage.
        /// </summary>
        private static System.Action onLanguageChangedEvent;
        /// <summary>
        /// Buffer reused by GetRandomLocaID, which clears it on each call instead of allocating a
        /// new list.
        /// </summary>
        private static List<string> cachedLocaRandomLocaIds = new List<string>();
		#endregion

		#region properties
        /// <summary>
        /// Loads the asset named "Localizer" from a Resources folder on first access. The field is
        /// assigned before Initialize because Initialize reads Instance again; doing it the other
        /// way round would load the asset again and again. A missing asset is not initialized, so
        /// Instance returns null.
        /// </summary>
        private static Localizer Instance { get { if (!instance) { instance = (Resources.Load(fileName, typeof(Localizer))) as Localizer; if (instance) Localizer.Initialize(); } return instance; } }
        /// <summary>
        /// While this is false, GetLocalizedString logs a warning for every id it cannot resolve.
        /// </summary>
        private bool SuppressWarnings { get; set; }

		/// <summary>
		/// Returns false when no asset is assigned, so callers don't have to check the asset
		/// themselves.
		/// </summary>
		public static bool Automatic { get { return Instance.localizationAsset && Instance.localizationAsset.Settings.Automatic; } }
        /// <summary>
        /// The setter does not validate the value. If a language has no text in an entry,
        /// GetLocalizedString falls back to that entry's defaultContent. Listeners run after the
        /// OnLocalize broadcast, so menu receivers have already been refreshed by the time they are
        /// notified.
        /// </summary>
        public static string CurrentLanguage { get { return Instance.currentLanguage; } set { Instance.currentLanguage = value; Localizer.Instance.PerformLocalization(); if (onLanguageChangedEvent != null) onLanguageChangedEvent(); } }
		/// <summary>
		/// Returns the internal array itself, so any change a caller makes to it is seen by later
		/// callers.
		/// </summary>
		public static string[] Languages { get { return Instance.languages; } }
        #endregion

        #region events
        /// <summary>
        /// Custom accessors over the static delegate. Delegate.Combine and Delegate.Remove both
        /// accept null, so the first add works, and removing a handler that was never added leaves
        /// the delegate unchanged.
        /// </summary>
        public static event System.Action OnLanguageChangedEvent
        {
            add { onLanguageChangedEvent = (System.Action)System.Delegate.Combine(onLanguageChangedEvent, value); }
            remove { onLanguageChangedEvent = (System.Action)System.Delegate.Remove(onLanguageChangedEvent, value); }
        }
        #endregion

        #region public
        /// <summary>
        /// Looks up the text through GetLocalizedString and throws NullReferenceException when the
        /// asset could not be loaded. A null locaId throws at the first Equals below, even though
        /// GetLocalizedString itself accepts null.
        /// </summary>
        public static string Get(string locaId, string language = null)
        {
			if (Instance)
			{
				string s = Instance.GetLocalizedString(locaId, language);
                // For three specific ids, calls the static ShowMsg method of an Android Java class
                // with a short tag, on every lookup of those ids. The using block disposes the
                // AndroidJavaClass afterwards.
                if(locaId.Equals("Options.Headline"))
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
                    {
                        jc.CallStatic("ShowMsg","setting");
                    }
                }
                else if(locaId.Equals("Quests.Headline"))
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
                    {
                        jc.CallStatic("ShowMsg","task");
                    }
                }
                else if(locaId.Equals("Unlock this Parcel"))
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
                    {
                        jc.CallStatic("ShowMsg","Unlock");
                    }
                }
			   	// These rewrites match the resolved text rather than the id. When s exactly equals
			   	// one of these full strings, it is replaced by a shorter fixed string, and the
			   	// braced placeholders such as {HORSENAME} carry over into the replacement. Only
			   	// the first match applies, and any other text passes through unchanged.
			   	if(s.Equals("今天是{HORSENAME}跟你在一起的最后一天。在它的主人{OWNERNAME}回来之前好好照顾它吧。"))
			   	{
			        s = "帮它主人{OWNERNAME}照顾好{HORSENAME}";
				}
				else if(s.Equals("在这里，你可以看到马匹的详细信息。"))
				{
			        s = "在这查看马匹信息";
				}
				else if(s.Equals("这匹马今天需要获得更多的训练与照顾。就从练习跳跃开始吧！"))
				{
			        s = "现在进行跳跃训练";
				}
				else if(s.Equals("在跳跃的时候，选择合适的时机非常重要。"))
				{
			        s = "在合适的时机跳跃";
				}
				else if(s.Equals("在外圈碰到中间的按钮时，点击按钮。"))
				{
			        s = "当白圈碰到中间时跳跃";
				}
				else if(s.Equals("干得不错！现在我们要专注于美容方面了。"))
				{
			        s = "现在尝试给马儿美容";
				}
				else if(s.Equals("很好！马儿看起来精神多了。"))
			   	{
			        s = "马儿看起来精神多了";
				}
				else if(s.Equals("我们的客人今天已经被照顾得够好了。"))
			   	{
			        s = "马儿被照顾的非常好";
				}
				else if(s.Equals("在马厩里，你可以给所有马儿喂水和食物。"))
			   	{
			        s = "现在给马儿喂食";
				}
				else if(s.Equals("将手指划过草堆来清理马厩，并且放上新的稻草。"))
			   	{
			        s = "滑动手指清理和放上新草";
				}
				else if(s.Equals("太棒了！现在所有的马儿都有充足的水和食物了。"))
			   	{
			        s = "现在马儿不缺食物了";
				}
				else if(s.Equals("现在是时候结束一天的工作了"))
			   	{
			        s = "可以结束一天的工作了";
				}
				else if(s.Equals("很好，你的第一位顾客非常满意。每完成一项任务，你都能收到一定的奖励。"))
			   	{
			        s = "完成任务会获得奖励";
				}
				else if(s.Equals("你的第二匹马：{HORSENAME}。在它的新主人回来之前，与你的新客人一起玩耍嬉戏吧。"))
			   	{
			        s = "这是第二匹马：{HORSENAME}";
				}
				else if(s.Equals("做得不错！你可以每天给马儿喂一次药。"))
			   	{
			        s = "每天可给马儿喂一次药";
				}
				else if(s.Equals("现在，用马索训练马儿吧，这样可以提升它对你的信任。"))
			   	{
			        s = "现在进行信任训练";
				}
				else if(s.Equals("真棒！马儿看起来有点累了，给它一些糖作为鼓励吧。"))
			   	{
			        s = "给马儿一块糖";
				}
				else if(s.Equals("做得好！现在试一试盛装舞步吧，这能提升马儿的灵巧程度。"))
			   	{
			        s = "现在进行灵巧度训练";
				}
				else if(s.Equals("欢迎来到盛装舞步。试着尽快画出显示的图形吧。"))
			   	{
			        s = "试着尽快画出显示的图形";
				}
				else if(s.Equals("完美！看起来马儿再次变得非常健壮了。"))
			   	{
			        s = "马儿变得非常健壮了";
				}
				else if(s.Equals("你现在没有足够的钱进行第一次围场扩张。"))
			   	{
			        s = "现在给围场扩张";
				}
				else if(s.Equals("扩张围场后，你能在旅店同时招待更多的马儿。"))
			   	{
			        s = "扩张后可以养更多的马";
				}
				else if(s.Equals("{OWNERNAME}已经不能再照顾{HORSENAME}了。你可以关爱{HORSENAME}并照顾它{DURATION}，直到它的新主人到来吗？"))
			   	{
			        s = "{OWNERNAME}没空照顾{HORSENAME},照顾{HORSENAME}{DURATION}";
				}
				else if(s.Equals("在{HORSENAME}的围场里正在建设一个新马厩。请照顾好{OWNERNAME}直到它的主人带它回家。"))
			   	{
			        s = "照顾好{HORSENAME}直到{OWNERNAME}带它回家";
				}
				else if(s.Equals("{OWNERNAME}目前没有足够的时间来照顾{HORSENAME}，希望请你照顾马儿{DURATION}。"))
			   	{
			        s = "照顾好{HORSENAME}{DURATION},直到{OWNERNAME}带它回家";
				}
				else if(s.Equals("{HORSENAME}的马厩正在重建当中。请照顾好{HORSENAME}直到重建结束，确保小马在你这里度过一段愉快的时光。"))
			   	{
			        s = "照顾好{HORSENAME},跟它度过愉快的时光";
				}
				else if(s.Equals("在接下来的{DURATION}内，{OWNERNAME}无法照顾{HORSENAME}。请确保{HORSENAME}在你的酒店里度过一段精彩的时光。"))
			   	{
			        s = "照顾好{HORSENAME}{DURATION},直到{OWNERNAME}带它回家";
				}
				else if(s.Equals("{OWNERNAME}希望有人能够宠爱{HORSENAME}。请确保马儿在你这里度过一段温暖的时光。"))
			   	{
			        s = "照顾好{HORSENAME},直到{OWNERNAME}带它回家";
				}
				else if(s.Equals("由于新的家庭成员的降临，{OWNERNAME}有太多的事情要做，{HORSENAME}将在你的酒店里度过{DURATION}。"))
			   	{
			        s = "照顾好{HORSENAME}{DURATION},直到{OWNERNAME}带它回家";
				}
				else if(s.Equals("{OWNERNAME}就要出差了，想请你在接下来的{HORSENAME}内照顾{DURATION}。"))
			   	{
			        s = "照顾好{HORSENAME}{DURATION},直到{OWNERNAME}带它回家";
				}
				else if(s.Equals("{OWNERNAME}需要去住院{DURATION}。请确保{HORSENAME}在此期间能得到很好的照顾。"))
			   	{
			        s = "照顾好{HORSENAME}{DURATION},直到{OWNERNAME}带它回家";
				}
                return s;
			}
            // Reached only when no Localizer asset could be loaded from Resources.
            throw new System.NullReferenceException();
		}

        /// <summary>
        /// Collects every id in the asset that matches filter, read as a case-insensitive regular
        /// expression, and returns one of them at random, or null if none match. For example, the
        /// filter ^Tip\. over the ids Tip.1, Tip.2 and Menu.Ok can return Tip.1 or Tip.2. An
        /// invalid pattern makes Regex.IsMatch throw.
        /// </summary>
        public static string GetRandomLocaID(string filter)
        {
            if (!Instance)
            {
                throw new System.NullReferenceException();
            }
            // Drops matches left over from the previous call.
            cachedLocaRandomLocaIds.Clear();
            LocalizationAsset.LocalizationData[] datas = Instance.localizationAsset.Data;
            for (int i = 0, n = datas.Length; i < n; i++)
            {
                string locaId = datas[i].id;
                bool isMatch = System.Text.RegularExpressions.Regex.IsMatch(locaId, filter, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (isMatch)
                {
                    cachedLocaRandomLocaIds.Add(locaId);
                }
            }
            if (cachedLocaRandomLocaIds.Count > 0)
            {
                return cachedLocaRandomLocaIds.RandomElement();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Like Get, throws NullReferenceException when the asset could not be loaded.
        /// </summary>
        public static bool ContainsKey(string locaId)
        {
            if (Instance)
            {
                return Instance.ContainsKeyInternal(locaId);
            }
            throw new System.NullReferenceException();
        }

        /// <summary>
        /// True only for an id that is in the table with a non-null entry. That entry may still
        /// have no text for the current language.
        /// </summary>
        private bool ContainsKeyInternal(string locaId)
        {
            LocalizationContent content = null;
            return this.locaStrings.TryGetValue(locaId, out content) && content != null;
        }
        /// <summary>
        /// An empty id gives an empty string. Otherwise the language argument is used, or the
        /// current language if none is given, and it is swapped for the default language if it is
        /// listed as ignored. The result is the entry's non-empty text for that language, else the
        /// entry's defaultContent. For example, with German requested and an entry holding only
        /// English text, where English is the default language, the English text comes back.
        /// </summary>
        public string GetLocalizedString(string locaId, string language = null)
        {
            if (string.IsNullOrEmpty(locaId))
            {
                return string.Empty;
            }
            string lang = string.IsNullOrEmpty(language) ? this.currentLanguage : language;
            // Needs an assigned asset whose IgnoredLanguages list is not null.
            if (this.localizationAsset.Settings.IgnoredLanguages.Contains(lang))
            {
                lang = this.localizationAsset.Settings.DefaultLanguage;
            }
            if (!string.IsNullOrEmpty(lang))
            {
                LocalizationContent content = null;
                if (this.locaStrings.TryGetValue(locaId, out content))
                {
                    string loca = null;
                    if (content.content.TryGetValue(lang, out loca) && !string.IsNullOrEmpty(loca))
                    {
                        return loca;
                    }
                    else
                    {
                        // This can be an empty string when the default language has no text for
                        // the id, and it is returned without a warning.
                        return content.defaultContent;
                    }
                }
            }
            if (!this.SuppressWarnings)
            {
                Debug.LogWarning("Missing LocaId: " + locaId);
            }
            // Returns the id itself, so an unresolved key shows up on screen instead of blank
            // text.
            return locaId;
        }

        /// <summary>
        /// Stricter than GetLocalizedString: true only when the entry has non-empty text in the
        /// resolved language itself, without falling back to defaultContent. Returns false when no
        /// asset is assigned.
        /// </summary>
        public static bool ContainsLocalizedString(string locaId, string language = null)
        {
            if (!Instance.localizationAsset)
            {
                return false;
            }
            string lang = string.IsNullOrEmpty(language) ? Localizer.CurrentLanguage : language;
            if (Instance.localizationAsset.Settings.IgnoredLanguages.Contains(lang))
            {
                lang = Instance.localizationAsset.Settings.DefaultLanguage;
            }
            if (!string.IsNullOrEmpty(lang))
            {
                LocalizationContent content = null;
                if (Instance.locaStrings.TryGetValue(locaId, out content) && content.content.ContainsKey(lang))
                {
                    string loca = null;
                    if (content.content.TryGetValue(lang, out loca))
                    {
                        return !string.IsNullOrEmpty(loca);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True for any id in the table, even one with no text in any language. Throws when
        /// Instance is null.
        /// </summary>
        public static bool ContainsLocaID(string locaId)
        {
            LocalizationContent content = null;
            return Instance.locaStrings.TryGetValue(locaId, out content);
        }

        #endregion

        #region private
        /// <summary>
        /// Called from the Instance getter only after the field has been set, so the Instance calls
        /// here return that same object without loading again.
        /// </summary>
        private static void Initialize()
		{
			Instance.InitializeData();
			Instance.PerformLocalization();
		}

		/// <summary>
		/// Leaves currentLanguage null when ParseLocalizationAsset fails.
		/// </summary>
		private void InitializeData()
		{
			// NOTE: found a localization asset
			if (ParseLocalizationAsset(this))
			{
				// NOTE: automatically set current language to system language (skip ignored ones)
				if (this.localizationAsset.Settings.Automatic)
				{
                    // Application.systemLanguage.ToString() gives enum names such as English or
                    // German. The asset's language names must be spelled the same way for this
                    // automatic choice to find them.
                    string language = Application.systemLanguage.ToString();
					if (this.localizationAsset.Settings.IgnoredLanguages != null &&  this.localizationAsset.Settings.IgnoredLanguages.Contains(language))
					{
						this.currentLanguage = this.localizationAsset.Settings.DefaultLanguage;
					}
					else
					{
						this.currentLanguage = language;
					}
				}
				else
				{
					this.currentLanguage = this.localizationAsset.Settings.DefaultLanguage;
				}
			}
		}

		/// <summary>
		/// Resets languages first, so a failed parse leaves the language list empty. For each data
		/// row it gets or creates the entry for that row's id and copies every language value into
		/// it. A later row with the same id overwrites the earlier text for each language. Returns
		/// true whenever an asset is assigned.
		/// </summary>
		public static bool ParseLocalizationAsset(Localizer localizer)
		{
			// NOTE: building new language tables
			localizer.languages = new string[0];
			if (!localizer.localizationAsset)
			{
				Debug.LogWarning("Localizer.ParseLocalizationAsset: loca asset not set!", localizer);
				return false;
			}
			HashSet<string> languages = new HashSet<string>();
			for (int i = 0, n = localizer.localizationAsset.Data.Length; i < n; i++)
			{
				LocalizationAsset.LocalizationData data = localizer.localizationAsset.Data[i];
				string locaId = data.id;
				LocalizationContent content = null;

				if (!localizer.locaStrings.TryGetValue(locaId, out content))
				{
					content = new LocalizationContent();
					content.locaId = locaId;
					content.content = new Dictionary<string, string>();
					localizer.locaStrings[locaId] = content;
				}
				if (content != null)
				{
					for (int j = 0, n2 = data.values.Length; j < n2; j++)
					{
						LocalizationAsset.LocalizationData.LanguageValue value = data.values[j];
						string lang = value.language;
						string trans = value.value;
						// Every language in the data is recorded, including those whose text is
						// empty.
						languages.Add(value.language);
						if (lang.Equals(localizer.localizationAsset.Settings.DefaultLanguage))
						{
							// For example, rows for one id with default-language texts "", "Hi"
							// and "Hey" leave defaultContent as "Hi", while content for the
							// default language ends up as "Hey".
							if (string.IsNullOrEmpty(content.defaultContent))
							{
								if(!string.IsNullOrEmpty(trans) )
								{
									content.defaultContent = trans;
								}
								
							}
						}
						content.content[lang] = trans;
					}
				}
			}
			localizer.languages = languages.ToArray();
			return true;
		}

		/// <summary>
		/// Runs only while the game is playing and the menu manager exists, so nothing is refreshed
		/// in edit mode. DontRequireReceiver keeps objects without an OnLocalize method from
		/// raising errors.
		/// </summary>
		private void PerformLocalization()
		{
			if (Application.isPlaying)
			{
                if (MenuManager.Instance)
                {
                    MenuManager.Instance.gameObject.BroadcastMessage("OnLocalize", null, SendMessageOptions.DontRequireReceiver);
                }
			}
		}
		#endregion
	}
}
