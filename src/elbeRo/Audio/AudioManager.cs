using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Core.Events;
using System.Linq;
using System;
using System.Collections.Generic;
using elbeRo.Singleton;
using elbeRo.Utilities;
using UnityEngine;


namespace elbeRo.Audio
{
	/// <summary>
	/// Audio manager.
	/// </summary>
	[AddComponentMenu("elbeRo/Audio/Audio: AudioManager")]
	public class AudioManager : AutoCreatedMonoBehaviourSingleton<AudioManager>
	{
		public static readonly string sfxCategoryId = "Sfx";
		public static readonly string musicCategoryId = "Music";
		
		
		public static event Action<AudioObjectCategory> OnVolumeChanged;
		public static event Action<AudioObjectCategory> OnMuted;
		
		
		[SerializeField]
		bool debug = false;
		
		[SerializeField]
		AudioObjectCategory[] categories;
		GameObject defaultPrefab;
		
		[SerializeField, Range(0, 1)]
		float volume = 1;
		AudioSource soundSource;
		
		
		/* Play/stop music */
		Dictionary<AudioClip, int> audioClipPlayback = new Dictionary<AudioClip, int>();
		List<AudioSource> musicSources = new List<AudioSource>();
		/// <summary>
		/// Sources released after a cross-fade wait here for reuse instead of adding new
		/// components.
		/// </summary>
		Queue<AudioSource> freeMusicSources = new Queue<AudioSource>();
		
		/// <summary>
		/// Live copies per audio object, used to enforce MaxSimultaneousPlaybacks.
		/// </summary>
		Dictionary<AudioObject, int> audioObjectPlaybackCounter = new Dictionary<AudioObject, int>();
		
		/// <summary>
		/// Live components per category name, used by StopCategory and ducking.
		/// </summary>
		Dictionary<string, List<AudioObjectComponent>> audioObjectsPerCategory = new Dictionary<string, List<AudioObjectComponent>>();
		
		
		/// <summary>
		/// Without an instance the volume falls back to 1.
		/// </summary>
		public static float Volume { get { return Instance ? Instance.volume : 1; } }

		public AudioObjectCategory[] Categories { get { return categories; } }

		/// <summary>
		/// This reads the first music source, the slot that cross-fades move the new track into.
		/// </summary>
		public static AudioClip CurrentMusic { get { return Instance ? Instance.musicSources.FirstOrDefault().clip : null; } }


		/// <summary>
		/// Start this instance.
		/// </summary>
		protected override void OnAwake()
		{
			// The base setup runs before Initialize uses cachedGameObject and cachedTransform.
			base.OnAwake();
			
			// The default categories must exist before the sources below read their volume and
			// mute state.
			Initialize();
			
			/* Simple sound playback handling */
			soundSource = cachedGameObject.AddComponent<AudioSource>();
			soundSource.volume = GetVolume(AudioManager.sfxCategoryId);
			soundSource.mute = GetIsMuted(AudioManager.sfxCategoryId);
			soundSource.loop = false;
			soundSource.playOnAwake = false;
			
			/* Music playback handling */
			this.musicSources.Insert(0, cachedGameObject.AddComponent<AudioSource>());
			musicSources[0].volume = GetVolume(AudioManager.musicCategoryId);
			musicSources[0].mute = GetIsMuted(AudioManager.musicCategoryId);
			musicSources[0].playOnAwake = false;
			musicSources[0].loop = true;
			
			SceneUtility.OnStartLoadLevel += HandleLoadSceneEvent;
		}
		
		
		/// <summary>
		/// Initialize the audio manager.
		/// </summary>
		void Initialize()
		{
			/* Default categories */
			if(GetCategory(musicCategoryId) == null)
				AddCategory(musicCategoryId);
			
			if(GetCategory(sfxCategoryId) == null)
				AddCategory(sfxCategoryId);
			
				
			/* Default object pooling prefab */
			if(!defaultPrefab)
			{
				defaultPrefab = new GameObject("AudioObject");
				defaultPrefab.transform.parent = cachedTransform;
				
				// The pool template is hidden from the hierarchy unless debug is on.
				if(!debug)
					defaultPrefab.hideFlags = HideFlags.HideInHierarchy | HideFlags.NotEditable;
				
				defaultPrefab.AddComponent<AudioObjectComponent>();
				
				// 32 pooled copies are registered up front, so Play can take objects from the
				// pool.
				GameObjectPool.RegisterObject(defaultPrefab, 32);
			}
		}
		
		
		/// <summary>
		/// Gets the category with the specified name.
		/// </summary>
		/// <returns>Category with the specified name. Null if category can't be found</returns>
		/// <param name="name">Names</param>
		public AudioObjectCategory GetCategory(string name)
		{
			if(categories == null)
				return null;
			
			int length = categories.Length;
			for(int i = 0; i < length; i++)
			{
				AudioObjectCategory cat = categories[i];
				// Names match by exact, case-sensitive equality.
				if(cat != null && cat.Name.Equals(name))
					return cat;
			}
			
			return null;
		}
		
		
		#region Adding methods
		/// <summary>
		/// Adds a audio object category to the manager.
		/// </summary>
		/// <returns><c>true</c> if successfully added, <c>false</c> otherwise</returns>
		/// <param name="name">Category Name</param>
		public bool AddCategory(string name)
		{
			// Category names stay unique, so adding an existing name is refused.
			if(GetCategory(name) != null)
				return false;
			
			// Add entry
			List<AudioObjectCategory> catList = categories != null ? categories.ToList() : new List<AudioObjectCategory>();
			catList.Add(new AudioObjectCategory(name));
			// The array is rebuilt on every add, which keeps the serialized field an array.
			categories = catList.ToArray();

			return true;
		}
		#endregion
		
		
		#region Getting Methods
		/// <summary>
		/// Gets an existing audio object in the manager
		/// </summary>
		/// <returns>AudioObject</returns>
		/// <param name="audioObjectId">Audio object identifier</param>
		public AudioObject GetAudioObject(string audioObjectId)
		{
			int length, objectCount, i, j;

			length = categories.Length;
			for(i = 0; i < length; i++)
			{
				AudioObjectCategory category = categories[i];
				
				if(category == null || category.AudioObjects == null)
					continue;
				
				objectCount = category.AudioObjects.Length;
				for(j = 0; j < objectCount; j++)
				{
					AudioObject obj = category.AudioObjects[j];
					
					// The first match across all categories wins, so duplicate ids in different
					// categories resolve to the earliest one.
					if(obj && obj.Name.Equals(audioObjectId))
					{
						return obj;
					}
				}
			}
			
			return null;
		}
		#endregion
		
		#region Mute methods
		/// <summary>
		/// Mute/Unmute the specified category.
		/// </summary>
		/// <param name="categoryName">Category name</param>
		/// <param name="mute">If set to <c>true</c> mute.</param>
		public static void Mute(String categoryName, bool mute)
		{
			AudioObjectCategory category = Instance.GetCategory(categoryName);
			
			if(category != null)
			{
				category.IsMuted = mute;
				
				if(OnMuted != null)
					OnMuted(category);
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the specified category is muted or not.
		/// </summary>
		/// <returns><c>true</c> if this instance is muted the specified categoryName; otherwise, <c>false</c>.</returns>
		/// <param name="categoryName">Category name</param>
		public static bool GetIsMuted(string categoryName)
		{
			AudioObjectCategory category = Instance.GetCategory(categoryName);
			
			if(category != null)
				return category.IsMuted;
			
			return false;
		}
		
		#endregion
		
		#region Volume methods
		/// <summary>
		/// Sets the base volume for the specified category.
		/// </summary>
		/// <param name="categoryName">Category name</param>
		/// <param name="volume">Base volume</param>
		public static void SetVolume(String categoryName, float volume)
		{
			AudioObjectCategory category = Instance.GetCategory(categoryName);
			
			if(category != null)
			{
				category.Volume = volume;
				
				if(OnVolumeChanged != null)
					OnVolumeChanged(category);
			}
		}
		
		
		/// <summary>
		/// Gets the volume of the specified category.
		/// </summary>
		/// <returns>The volume.</returns>
		/// <param name="categoryName">Category name</param>
		/// <param name="final">If set to <c>true</c> takes the ducking volume into account</param>
		public static float GetVolume(string categoryName, bool final = true)
		{
			AudioObjectCategory category = Instance.GetCategory(categoryName);
			
			if(category != null)
				return !final ? category.Volume : category.FinalVolume;
			
			// An unknown category reports volume 0. GetIsMuted reports false for the same case.
			return 0;
		}
		#endregion
		
		#region Playback methods
		/// <summary>
		/// Plays a one shot clip, but only the specified instances of this clip are played at the same time.
		/// </summary>
		/// <param name="clip">The clip that should be played</param>
		/// <param name="volume">The volume at which the clip should be played</param>
		/// <param name="pitch">The pitch at which the clip should be played</param>
		/// <param name="maxSimultaneousPlaybacks">Max simultaneous playbacks</param>
		/// <param name="nextPlayback">Next playback</param>
		[Obsolete("Use AudioManager.Play(AudioSource) instead")]
		public static void PlayOneShot(AudioClip clip, float volume = 1.0f, float pitch = 1.0f, int maxSimultaneousPlaybacks = -1, float nextPlayback = -1f)
		{
			// Playback is looked up by the clip's name as an audio object id.
			if(clip)
				Play(clip.name);
			else
				Debug.LogError("Trying to play a 'null' audio clip!");
		}
		
		static System.Collections.IEnumerator PlayOneShotInternal(AudioClip clip, float volume = 1.0f, float pitch = 1.0f, int maxSimultaneousPlaybacks = -1, float nextPlayback = -1f)
		{
			if(Instance)
			{
				if(clip)
				{
					int playbackCounter = 0;
					// A clip seen for the first time starts at zero. playbackCounter keeps the
					// zero from the failed lookup.
					if(!Instance.audioClipPlayback.TryGetValue(clip, out playbackCounter))
						Instance.audioClipPlayback[clip] = 0;
					
					if(maxSimultaneousPlaybacks <= 0 || playbackCounter <= maxSimultaneousPlaybacks)
					{
						// The slot is claimed before the clip plays and is released only after the
						// wait below, so overlapping calls see it as taken.
						Instance.audioClipPlayback[clip] = playbackCounter + 1;
						
						try
						{
							// The final level is the product of three factors. A manager volume of
							// 0.8, a call volume of 0.5 and an Sfx volume of 1 give 0.4.
							Instance.soundSource.PlayOneShot(clip, Instance.volume * volume * AudioManager.GetVolume(AudioManager.sfxCategoryId));
						}
						catch(MissingReferenceException exception)
						{
							print(exception.Message);
						}
						
						// The slot stays held for nextPlayback seconds when that is positive, and
						// otherwise for the clip's full length.
						yield return new WaitForSeconds(nextPlayback > 0 ? nextPlayback : clip.length);
						
						Instance.audioClipPlayback[clip] = Instance.audioClipPlayback[clip] - 1;
					}
				}
				else
					Debug.LogWarning("Trying to play a 'null' audio clip!");
				
			}
			else
				Debug.LogError("AudioManager missing!");
		}
		
		
		/// <summary>
		/// Plays the specifix audio object with the specified ID.
		/// </summary>
		/// <returns>The Audio object component if playback succeed.</returns>
		/// <param name="audioObjectId">The id of the audio object that should be played</param>
		/// <param name="parent">The optional parent transform</param>
		public static AudioObjectComponent Play(string audioObjectId, Transform parent = null)
		{
			AudioObject audioObject = Instance.GetAudioObject(audioObjectId);

			if(audioObject)
			{
				return Play(audioObject, parent);
			}

			return null;
		}


		/// <returns>The Audio object component if playback succeed.</returns>
		/// <param name="audioObject">The audio object that should be played</param>
		/// <param name="parent">The optional parent transform</param>
		public static AudioObjectComponent Play(AudioObject audioObject, Transform parent = null)
		{
			if(audioObject)
			{
				Dictionary<AudioObject, int> playbackCounter = Instance.audioObjectPlaybackCounter;
				
				if(!playbackCounter.ContainsKey(audioObject))
					playbackCounter.Add(audioObject, 0);
				
				Dictionary<string, List<AudioObjectComponent>> audioObjectsPerCategory = Instance.audioObjectsPerCategory;
				
				if(!audioObjectsPerCategory.ContainsKey(audioObject.Category))
					audioObjectsPerCategory.Add(audioObject.Category, new List<AudioObjectComponent>());
				
				// A MaxSimultaneousPlaybacks of zero or less means no cap. Otherwise a cap of 3
				// with 3 copies alive refuses the request and returns null.
				if(playbackCounter[audioObject] < audioObject.MaxSimultaneousPlaybacks || audioObject.MaxSimultaneousPlaybacks <= 0)
				{
					var instance = Instance;
					var parentTransform = instance.transform;
					var defaultPrefab = instance.defaultPrefab;
					
					var newAudioObject = GameObjectPool.Instantiate(defaultPrefab, parentTransform);
					newAudioObject.transform.localPosition = Vector3.zero;
					newAudioObject.transform.localRotation = Quaternion.identity;
					
					AudioObjectComponent audioObjectComponent = newAudioObject.GetComponent<AudioObjectComponent>();
					audioObjectComponent.Parent = parent;

					// The count goes up only once a pooled object has been taken. The handlers
					// below bring it back down, so the cap tracks live components rather than
					// requests.
					playbackCounter[audioObject]++;
					Instance.audioObjectsPerCategory[audioObject.Category].Add(audioObjectComponent);
					
					
					
					audioObjectComponent.OnRecycled += (obj) =>
					{
						// All three handlers decrement the counter only when Remove succeeds, so
						// one playback lowers the count once, however many of recycle, stop and
						// destroy fire for it.
						if(Instance.audioObjectsPerCategory[obj.CurrentAudioObject.Category].Remove(obj))
						{
							if(playbackCounter.ContainsKey(obj.CurrentAudioObject))
								playbackCounter[obj.CurrentAudioObject]--;
						}
					};
					
					audioObjectComponent.OnStopped += (obj) =>
					{
						if(Instance.audioObjectsPerCategory[obj.CurrentAudioObject.Category].Remove(obj))
						{
							if(playbackCounter.ContainsKey(obj.CurrentAudioObject))
								playbackCounter[obj.CurrentAudioObject]--;
						}
					};
					
					audioObjectComponent.OnDestroyed += (obj) =>
					{
						// During application shutdown the singleton may already be torn down, so
						// the bookkeeping is skipped.
						if(!CachedMonoBehaviour.IsApplicationShuttingDown && Instance.audioObjectsPerCategory[obj.CurrentAudioObject.Category].Remove(obj))
						{
							if(playbackCounter.ContainsKey(obj.CurrentAudioObject))
								playbackCounter[obj.CurrentAudioObject]--;
						}
					};
					

					// When playback finishes, the object goes back to the pool instead of being
					// destroyed. Reuse is the reason the pool was registered in Initialize.
					audioObjectComponent.Play(audioObject, (obj) =>
					                          {
						GameObjectPool.ReturnToPool(obj.gameObject);
					});
					
					return audioObjectComponent;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Stops the audio objects in the given category. 
		/// </summary>
		/// <param name="categoryId">Category identifier</param>
		/// <param name="immediately">If set to <c>true</c>, stops playback immediately</param>
		public static void StopCategory(string categoryId, bool immediately = false)
		{
			if(Instance.audioObjectsPerCategory.ContainsKey(categoryId))
			{
				List<AudioObjectComponent> audioObjectsInCategory = Instance.audioObjectsPerCategory[categoryId];

				// Copy the list first, because stopping a component can raise OnStopped, which
				// removes it from the live list while the loop is running.
				var list = audioObjectsInCategory.ToList();

				int length = list.Count;
				for(int i = 0; i < length; i++)
				{
					AudioObjectComponent aud = list[i];  
					aud.Stop(immediately);
				}
			}
		}
		
		#endregion
		
		#region Event handlers
		void HandleLoadSceneEvent(string sceneName)
		{
		}
		#endregion
		
		#region Music related
		/// <summary>
		/// Cross-fade background music to a new track.
		/// </summary>
		/// <param name="audioObject">Audio clip to fade to</param>
		public static AudioObjectComponent CrossFadeMusic(AudioObject audioObject)
		{
			// Everything in the music category is stopped first, so only the new track remains.
			StopCategory(musicCategoryId);

			if (audioObject)
				return Play(audioObject);
			
			return null;
		}
		
		#endregion
		
		#region Ducking
		public void DuckCategory(String categoryId, AnimationCurve duckingCurve, AnimationCurve unduckingCurve, float time)
		{
			// With a time of zero or less only the ducking curve runs, and the category stays
			// ducked.
			if(time > 0)
			{
				elbeRo.General.Coroutine.Create(DuckInternal(categoryId, duckingCurve, unduckingCurve, time));
			}
			else
			{
				elbeRo.General.Coroutine.Create(SetDucking(categoryId, duckingCurve));
			}
		}
		
		public void DuckCategory(String categoryId, AnimationCurve duckingCurve)
		{
			elbeRo.General.Coroutine.Create(SetDucking(categoryId, duckingCurve));
		}
		
		public void DuckCategory(String categoryId, float volume)
		{
			// This applies the volume at once, with no fade.
			SetDucking(categoryId, volume);
		}
		
		System.Collections.IEnumerator DuckInternal(String categoryId, AnimationCurve duckingCurve, AnimationCurve unduckingCurve, float time)
		{
			// Yielding StartCoroutine waits until the whole ducking curve has played before the
			// hold time begins.
			yield return StartCoroutine(SetDucking(categoryId, duckingCurve));
			
			yield return new WaitForSeconds(time);
			
			yield return StartCoroutine(SetDucking(categoryId, unduckingCurve));
		}
		
		System.Collections.IEnumerator SetDucking(String categoryId, AnimationCurve duckingCurve)
		{
			float time = 0;
			float volume;
			
			// The curve needs at least one key. The fade runs until the time of its last key,
			// applying one value per frame.
			while(time < duckingCurve.keys[duckingCurve.length-1].time)
			{
				time += Time.deltaTime;
				volume = duckingCurve.Evaluate(time);
				
				SetDucking(categoryId, volume);
				
				yield return null;
			}
		}
		
		void SetDucking(string categoryId, float volume)
		{
			AudioObjectCategory category = GetCategory(categoryId);
			
			// Only the ducking level changes; the base Volume set by SetVolume is kept. GetVolume
			// with final set reports the combined FinalVolume.
			category.DuckingVolume = volume;
			
			// Only components that are currently tracked for the category are told to refresh
			// their volume.
			if(Instance.audioObjectsPerCategory.ContainsKey(categoryId))
			{
				List<AudioObjectComponent> audibleObjects = Instance.audioObjectsPerCategory[categoryId];

				int length = audibleObjects.Count;
				for(int i = 0; i < length; i++)
				{
					AudioObjectComponent audio = audibleObjects[i];
					audio.UpdateVolume();
				}
			}
		}
		#endregion
		
		#region Obsolete
		/// <summary>
		/// Plays the specified music clip.
		/// </summary>
		/// <param name="clip">Music clip to play</param>
		[Obsolete("Don't use it anymore")]
		public static void PlayMusic(AudioClip clip)
		{
			Instance.musicSources[0].clip = clip;
		}
		
		/// <summary>
		/// Stops music playback
		/// </summary>
		[Obsolete("Don't use it anymore")]
		public static void StopMusic()
		{
			int length = Instance.musicSources.Count;
			for(int i = 0; i < length; i++)
			{
				Instance.musicSources[i].Stop();
			}
		}
		
		/// <summary>
		/// Pauses music playback
		/// </summary>
		[Obsolete("Don't use it anymore")]
		public static void PauseMusic()
		{
			int length = Instance.musicSources.Count;
			for(int i = 0; i < length; i++)
			{
				Instance.musicSources[i].Pause();
			}
		}
		
		/// <summary>
		/// Continues music playback after it has been paused
		/// </summary>
		[Obsolete("Don't use it anymore")]
		public static void ContinueMusic()
		{
			int length = Instance.musicSources.Count;
			for(int i = 0; i < length; i++)
			{
				Instance.musicSources[i].Play();
			}
		}
		
		/// <summary>
		/// Cross-fade background music to a new track.
		/// </summary>
		/// <param name="clip">Audio clip to fade to</param>
		/// <param name="time">Cross-fade time</param>
		/// <param name="onCompleted">On completed cross-fading</param>
		[Obsolete("Don't use it anymore")]
		public static void CrossFadeMusic(AudioClip clip, float time, Action onCompleted = null)
		{
			var instance = Instance;
			AudioSource sourceA = instance.musicSources[0];
			AudioSource sourceB = instance.GetFreeMusicSource();
			
			// Index 0 is treated as the current track by CurrentMusic and by later cross-fades, so
			// the incoming source takes that place.
			instance.musicSources.Insert(0, sourceB);
			
			sourceB.clip = clip;
			sourceB.enabled = true;
			sourceB.volume = 0f;
			sourceB.Play();
			
			// Tweens still running from an earlier cross-fade are killed, so they do not fight the
			// new ones on the same sources.
			Go.killAllTweensWithTarget(sourceA);
			Go.killAllTweensWithTarget(sourceB);
			
			Go.to(sourceA, time, new GoTweenConfig()
			      .floatProp("volume", 0));
			
			// sourceA.volume is read now, before its own tween starts lowering it. The new track
			// therefore rises to the old track's level.
			Go.to(sourceB, time, new GoTweenConfig()
			      .floatProp("volume", sourceA.volume)
			      .onComplete((t) =>
			                  {
				// The old source is only recycled after the fade has finished. Freeing it earlier
				// would cut the fade-out short.
				instance.FreeMusicSource(sourceA);
				
				if(onCompleted != null)
					onCompleted.Invoke();
			}));
		}

		[Obsolete("Don't use it anymore")]
		AudioSource GetFreeMusicSource()
		{
			AudioSource result = null;
			
			if(freeMusicSources.Count > 0)
			{
				result = freeMusicSources.Dequeue();
			}
			else
			{
				result = cachedGameObject.AddComponent<AudioSource>();
			}

			// Volume here includes the manager volume, unlike the music source created in OnAwake.
			result.volume = Instance.volume * GetVolume(musicCategoryId);
			result.mute = GetIsMuted(musicCategoryId);
			
			// Customize
			result.playOnAwake = false;
			result.loop = true;
			// The source stays disabled with no clip until a caller sets a clip and enables it.
			result.enabled = false;
			result.clip = null;
			
			return result;
		}

		[Obsolete("Don't use it anymore")]
		void FreeMusicSource(AudioSource source)
		{
			source.enabled = false;
			source.clip = null;
			// A source can already be out of musicSources, so it is removed only if it is still
			// there.
			if(musicSources.Contains(source))
				musicSources.Remove(source);
			freeMusicSources.Enqueue(source);
		}
		
		#endregion
	}
}
