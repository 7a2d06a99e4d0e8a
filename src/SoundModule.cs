/*
 * Plays background music through a single AudioSource that most BGM methods add to this object if
 * it is missing, and plays one-shot effects at the world origin. SetBGM picks the clip and raises
 * isBgmChange; PlayBGM only starts playback while that flag is raised, and PauseBGM and StopBGM
 * raise it again so the next PlayBGM restarts. PlayBGM and StopBGM begin fades, which Update then
 * advances each frame, scaled by the stored BGM volume.
 */
using UnityEngine;

#pragma warning disable 0109
public class SoundModule : MonoBehaviour
{
		private AudioSource m_bgmSrc = null;
		
		private bool m_isFadein = false;
		/// <summary>
		/// Length of the running fade-in in seconds; m_curFadeTime is shared by both fades and
		/// counts up from zero.
		/// </summary>
		private float m_fadeinTime = 0f;
		
		private bool m_isFadeout = false;
		private float m_fadeoutTime = 0f;
		
		private float m_curFadeTime = 0f;
		
		/// <summary>
		/// Gate for PlayBGM: raised when a clip is chosen or playback is paused or stopped, cleared
		/// once PlayBGM plays.
		/// </summary>
		private bool isBgmChange = false;
		
		private float bgmVol = 1f;
		private float effectVol = 1f;
		
		private string curBgmPath = string.Empty;
		
		/// <summary>
		/// Saves the value through LeEnvironment and applies it at once unless a fade-in is
		/// running, in which case Update scales by the new value on its next frame.
		/// </summary>
		public float BGMVolume {
				get { return bgmVol; }
				set {
						LeEnvironment.Instance.MusicVolume = value;
						bgmVol = value;
						if (!m_isFadein) {
								if (null == m_bgmSrc) {
										m_bgmSrc = gameObject.AddComponent<AudioSource> ();
										m_bgmSrc.loop = true;
								}
								m_bgmSrc.volume = value;
						}
				}
		}
		public float EffectVolume {
				get { return effectVol; }
				set {
						LeEnvironment.Instance.EffectVolume = value; // 불륨 저장용

						effectVol = value;
				}
		}
		
		#region Singleton
		private static SoundModule instance = null;
		
		public static SoundModule Instance {
				get {
						if (null == instance) {
								instance = FindObjectOfType (typeof(SoundModule)) as SoundModule;
								if (null == instance) {
										Debug.Log ("Fail to get Instance");
								}
						}
						return instance;
				}
		}
		
		void OnApplicationQuit ()
		{
				instance = null;
		}
		#endregion
		
		#region Debugging
		int _count;

		public void Foo ()
		{
				Debug.Log ("Foo " + _count + " times");
				_count++;
		}
		#endregion
		
		void Awake ()
		{
				DontDestroyOnLoad (this);
		}

		void Start ()
		{
		}

		void Update ()
		{
				// Example: a 2 s fade-in with bgmVol 0.8 gives progress 0.25 and volume 0.2 after
				// 0.5 s.
				if (m_isFadein) {			// 페이드 인
						m_curFadeTime += Time.deltaTime;
						float value = m_curFadeTime / m_fadeinTime;
						// The progress stops at 1, so the fade ends at bgmVol.
						if (value >= 1f) {
								value = 1f;
								m_isFadein = false;
						}
						m_bgmSrc.volume = value * bgmVol;
						
						if (m_fadeinTime < m_curFadeTime) {
								m_curFadeTime = 0f;
								m_fadeinTime = 0f;
								m_isFadein = false;
						}
				} else if (m_isFadeout) {	// 페이드 아웃
						m_curFadeTime += Time.deltaTime;
						// Linear ramp from bgmVol down to 0: with a 2 s fade-out and bgmVol 0.8,
						// the volume is 0.4 after 1 s.
						m_bgmSrc.volume = bgmVol - (bgmVol * m_curFadeTime / m_fadeoutTime);
						Debug.Log ("VOL : " + m_bgmSrc.volume);
						// Once elapsed time passes the fade length, the source is silenced and
						// stopped and the fade state is reset.
						if (m_fadeoutTime < m_curFadeTime) {
								m_curFadeTime = 0f;
								m_fadeoutTime = 0f;
								m_isFadeout = false;
								m_bgmSrc.volume = 0f;
								m_bgmSrc.Stop ();
						}
				}
		}

		public void SetBGM (string bgmPath)
		{
				if (null == m_bgmSrc) {
						m_bgmSrc = gameObject.AddComponent<AudioSource> ();
						m_bgmSrc.loop = true;
				}
				
				// Choosing the current path again neither reloads the clip nor raises the flag, so
				// a following PlayBGM does nothing unless a pause or stop raised it.
				if (!curBgmPath.Equals (bgmPath)) {
						if (m_bgmSrc.clip != null) {
								Resources.UnloadAsset (m_bgmSrc.clip);
								m_bgmSrc.clip = null;
						}
						
						curBgmPath = bgmPath;
						m_bgmSrc.clip = Resources.Load ("Sound/bgm/" + bgmPath) as AudioClip;
						
						isBgmChange = true;
				}
		}
		
        /// <summary>
        /// Takes the clip as given with no path comparison; any previous clip is stopped and
        /// unloaded first, and the flag is always raised.
        /// </summary>
        public void SetBGM(AudioClip bgm)
        {
                if (null == m_bgmSrc) {
                        m_bgmSrc = gameObject.AddComponent<AudioSource>();
                        m_bgmSrc.loop = true;
                }
			
                else if (m_bgmSrc.clip != null)
                {
                        m_bgmSrc.Stop();
                        Resources.UnloadAsset(m_bgmSrc.clip);
                        m_bgmSrc.clip = null;
                }
				
                m_bgmSrc.clip = bgm;
				
                isBgmChange = true;
        }
		
        /// <summary>
        /// The loop argument overrides the looping set when the source was created. With a fade-in
        /// the volume starts at 0 and Update raises it to bgmVol.
        /// </summary>
        public void PlayBGM (float fadein = 0f, bool loop = true)
		{
				if(!isBgmChange){
						return;
				}
	
				if (null == m_bgmSrc) {
						m_bgmSrc = gameObject.AddComponent<AudioSource> ();
						m_bgmSrc.loop = true;
				}
				
				m_bgmSrc.Play ();
				// A fade-out still running would otherwise silence and stop the new play.
				m_isFadeout = false;
				
				if (fadein > 0f) {
						m_fadeinTime = fadein;
						m_isFadein = true;
						m_curFadeTime = 0f;
						
						m_bgmSrc.volume = 0f;
				} else {
						m_bgmSrc.volume = bgmVol;
				}
				
				m_bgmSrc.loop = loop;
				isBgmChange = false;
		}

		/// <summary>
		/// Raising the flag lets the next PlayBGM resume this clip.
		/// </summary>
		public void PauseBGM ()
		{
				if (null == m_bgmSrc) {
						m_bgmSrc = gameObject.AddComponent<AudioSource> ();
						m_bgmSrc.loop = true;
				}
				
				m_bgmSrc.Pause ();
				
				isBgmChange = true;
		}
	
		/// <summary>
		/// With fadeout above 0 the track keeps playing while Update lowers it; otherwise it stops
		/// at once.
		/// </summary>
		public void StopBGM (float fadeout = 0f)
		{
				if (null == m_bgmSrc) {
						m_bgmSrc = gameObject.AddComponent<AudioSource> ();
						m_bgmSrc.loop = true;
				}
				
				if (fadeout > 0f) {
						m_fadeoutTime = fadeout;
						m_isFadeout = true;
						m_curFadeTime = 0f;
						
						m_bgmSrc.volume = 1f;
				} else {
						// With a fade-out, Update stops the source when the fade ends.
						m_bgmSrc.Stop ();
				}
				
				isBgmChange = true;
		}

		/// <summary>
		/// Loads the clip from Sound/effect/ on every call and plays it at effectVol; a path that
		/// loads no AudioClip is ignored.
		/// </summary>
		public void PlayEffect (string effectPath)
		{
				AudioClip ac = Resources.Load ("Sound/effect/" + effectPath) as AudioClip;
				if (ac != null) {
						AudioSource.PlayClipAtPoint (ac, new Vector3 (0f, 0f, 0f), effectVol);
				}
		}
	
		/// <summary>
		/// Returns the clip's full length in seconds, not the playback position. It doesn't create
		/// the source, so another BGM method must have run first.
		/// </summary>
		public float GetBGMPlayTime ()
		{
				if (m_bgmSrc.clip != null) {
						return m_bgmSrc.clip.length;
				}
	
				return 0f;
		}
	
		// 노래 재생 배속 조절
		public void SetBGMPitch (float pitch = 1f)
		{
				if (null == m_bgmSrc) {
						m_bgmSrc = gameObject.AddComponent<AudioSource> ();
						m_bgmSrc.loop = true;
				}
				
				m_bgmSrc.pitch = pitch;
		}
}
