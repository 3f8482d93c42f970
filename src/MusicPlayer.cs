/*
 * Lazily created, scene-persistent music streamer. It downloads a play list, then repeatedly
 * preloads a random track and switches to it when the current one stops or its listed length runs
 * out. Update drives this through m_playList, m_nextClip and m_isPreloading, and does nothing
 * while in error or while the volume is zero. Play must be called before any track is preloaded;
 * it also clears an error so fetching resumes. OnGUI shows the track description or the error text
 * for a few seconds after each start or error.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicPlayer : MonoBehaviour
{
	/// <summary>
	/// Seconds the info label stays visible after m_lastClipStartTime; the -999 start value keeps
	/// it hidden until the first track or error.
	/// </summary>
	private const float SHOW_INFO_TIME	=	5.52f;
	
	private string[] m_playList;
	private WWW m_nextClip;
	private WWW m_currentClip;
	private string m_nextClipDescr;
	private string m_currentClipDescr;
	/// <summary>
	/// Tracks not yet picked in the current pass; each pick removes its entry, so every track plays
	/// once before the list is refilled.
	/// </summary>
	private List<string> m_shuffleList;
	
	private AudioSource m_source;
	private float m_lastClipStartTime	=	-999.0f;
	private float m_thisClipLength		=	-1.0f;
	private float m_nextClipLength		=	-1.0f;
	private bool m_isPlaying			=	false;
	private bool m_isPreloading			=	false;
	private bool m_isError				=	false;
	private string m_errorMessage		=	string.Empty;
	
	
	private static MusicPlayer	s_instance	=	null;
	public static MusicPlayer Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject	go	=	new GameObject("MusicPlayer");
				DontDestroyOnLoad(go);
				s_instance		=	go.AddComponent<MusicPlayer>();
			}
			return s_instance;
		}
	}
	
	public float Volume
	{
		get
		{
			return m_source.volume;
		}
		set
		{
			m_source.volume = value;
		}
	}
	
	public void Play()
	{
		m_isPlaying	=	true;
		m_isError	=	false;
	}

	private void Awake()
	{
		m_source				=	gameObject.AddComponent<AudioSource>();
		m_source.playOnAwake	=	false;
		this.Volume				=	GUIMySettings.VolumeMusic;
	}
	
	private void Update()
	{
		if (!this.m_isError && this.Volume != 0)
		{
			if (m_playList == null)
			{
				// fetch play list
				if (m_nextClip == null)
				{
					// The play list download reuses the m_nextClip slot; the slot is cleared once
					// the list is parsed, so it is free for track preloads.
					m_nextClip = new WWW(Urls.MUSIC_PLAYLIST_URL);
				}
				if (m_nextClip.isDone)
				{
					if (string.IsNullOrEmpty(m_nextClip.error))
					{
						// Entries are separated by "<br>". Each one holds fields split by '|':
						// file name, a description with literal \n sequences, and an optional
						// length in seconds, which defaults to 180 when absent.
						m_playList		=	m_nextClip.text.Split(new string[] {"<br>"}, System.StringSplitOptions.RemoveEmptyEntries);
						m_shuffleList	=	new List<string>(m_playList);
						m_nextClip		=	null;
					}
					else 
					{
						// handle error
						Debug.LogError(m_nextClip.error);
						this.m_isError							=	true;
						this.m_errorMessage						=	"Music Player Error\nPlay list is unavailable!";
						this.m_lastClipStartTime				=	Time.realtimeSinceStartup;
						m_nextClip								=	null;
						m_source.Stop();
					}
				}
			}
			else if (m_isPlaying)
			{
				if (m_nextClip == null)
				{
					// preload next clip
					int index				=	Random.Range(0, m_shuffleList.Count);

					// fix for the same music playing 2 times in a row
					if (m_shuffleList.Count == 0)
					{
						m_shuffleList.AddRange(m_playList);
						
						index				=	m_shuffleList.FindIndex(delegate(string p_item) { return p_item.Split('|')[1].Replace("\\n", "\n") == this.m_nextClipDescr; });

						// After a refill, the track that was just preloaded is removed so it does
						// not play twice in a row, unless it is the only one.
						if (index != -1 && m_shuffleList.Count > 1)
						{
							// remove that one we dont want to play
							m_shuffleList.RemoveAt(index);
						}
						
						index				=	Random.Range(0, m_shuffleList.Count);
					}
					// end fix
					
					string[] parts			=	m_shuffleList[index].Split('|');
					m_nextClip				=	new WWW(Urls.MUSIC_URL + parts[0] + Urls.MUSIC_EXTENSION);
					m_nextClipDescr			=	parts[1].Replace("\\n", "\n");
					if (parts.Length > 2)
					{
						m_nextClipLength	=	float.Parse(parts[2]);
					}
					else
					{
						m_nextClipLength	=	180;
						Debug.LogError("Track length is not specified: " + parts[0]);
					}
					
					m_shuffleList.RemoveAt(index);
					
					m_isPreloading		=	true;
				}
				else 
				{
					// Switches when playback has stopped or the listed length has elapsed. For
					// example, a 200-second track started at 1000 s is replaced from 1200 s on,
					// even if the audio is still playing.
					if (!m_source.isPlaying || (m_thisClipLength != -1 && m_thisClipLength <= Time.realtimeSinceStartup - m_lastClipStartTime))
					{
						// set clip
						if (string.IsNullOrEmpty(m_nextClip.error))
						{
						AudioClip newClip		=	m_nextClip.GetAudioClip(false, true);
						
							// A streamed clip that isn't ready leaves every field unchanged, so
							// the check repeats on the next frame.
							if (newClip.isReadyToPlay)
							{
								if (m_source.clip != newClip)
								{
									Destroy(m_source.clip);
									m_currentClipDescr	=	m_nextClipDescr;
									m_source.clip		=	newClip;
									m_currentClip	=	m_nextClip;
								}
								m_source.Play();
								m_thisClipLength		=	m_nextClipLength;
								m_lastClipStartTime		=	Time.realtimeSinceStartup;
								m_isPreloading			=	false;
							}
						}
						else
						{
							// handle error
							Debug.LogError(m_nextClip.error);
							this.m_isError							=	true;
							this.m_errorMessage						=	"Music Player Error\nClip is unavailable!";
							this.m_lastClipStartTime				=	Time.realtimeSinceStartup;
							m_nextClip								=	null;
							m_currentClip					=	null;
							m_source.Stop();
						}
					}
					else if (!m_isPreloading && m_nextClip.isDone)
					{
						m_nextClip			=	null;
					}
				}
			}
		}
	}
	
	private void OnGUI()
	{
		if (m_lastClipStartTime + SHOW_INFO_TIME > Time.realtimeSinceStartup)
		{
			GUI.depth	=	-999;
			GUI.skin	=	(GUISkin)Resources.Load("FBGUISkin");
			GUI.matrix	=	GUIConst.GUI_MATRIX;
			if (m_isError)
			{
				GUI.Label(	GUIConst.MF_MUSIC_INFO_RECT,
						m_errorMessage,
						"MusicInfoError");
			}
			else
			{
				GUI.Label(	GUIConst.MF_MUSIC_INFO_RECT,
							"Music:\n" + m_currentClipDescr,
							"MusicInfo");
			}
		}
	}
}
