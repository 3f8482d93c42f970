/*
 * Lazily created, scene-persistent player that shows numbered still pictures as a video at 25
 * frames per second. One intro clip is built from Resources and is ready at once; four more clips
 * download their frames, one image file per frame, in the background. Update advances the loading
 * of a single clip at a time, more often in the Menu scene than elsewhere. GetCurrentPicture steps
 * through frames by elapsed real time and skips clips that aren't ready yet.
 */
using UnityEngine;

public class PictureVideoPlayer : MonoBehaviour
{
	private const string	LOADING_IMAGE		=	"Textures/Adds/alrotia_cube";
	private const float		REFRESH_TIME_MENU	=	0.001f;
	private const float		REFRESH_TIME_GAME	=	0.25f;
	private const float		FRAME_RATE			=	25f;
	/// <summary>
	/// 0.04 seconds per frame.
	/// </summary>
	private const float		FRAME_TIME			=	1/FRAME_RATE;

	private float			m_lastRefreshTime	=	0.0f;
	private int				m_currClipIndex		=	0;
	private int				m_currFrameIndex	=	0;
	private float			m_frameTime			=	0.0f;
	private bool			m_allClipsLoaded	=	false;

	/// <summary>
	/// A clip is played only once m_isReady is true; m_isFailed stops any further loading attempts
	/// for it.
	/// </summary>
	private	abstract	class	Clip
	{
		public	Texture[]	m_textures			=	null;
		public	bool	m_isReady			=	false;
		public	bool	m_isFailed			=	false;
		
		public	abstract	void	UpdateLoadingState();
	}
	
	private	class	IntroClip : Clip
	{
		public	IntroClip()
		{
			// 120 frames in three runs of 40, each run repeating one image, so each image stays up
			// for 1.6 seconds at 25 frames per second.
			int	liveLogoFrames				=	40;
			int	ggOnLogoFrames				=	40;
			int	hbFaceLogoFrames			=	40;
			
			m_textures						=	new Texture[liveLogoFrames + ggOnLogoFrames + hbFaceLogoFrames];
	
			for (int i = 0; i < liveLogoFrames; i++)
			{
				m_textures[i]				=	(Texture)Resources.Load(LOADING_IMAGE);
			}
			for (int i = liveLogoFrames; i < (liveLogoFrames + ggOnLogoFrames); i++)
			{
				m_textures[i]				=	(Texture)Resources.Load("Textures/Adds/gglogo");
			}
			for (int i = (liveLogoFrames + ggOnLogoFrames); i < (liveLogoFrames + ggOnLogoFrames + hbFaceLogoFrames); i++)
			{
				m_textures[i]				=	(Texture)Resources.Load("Textures/hbfacelogo");
			}
			
			this.m_isReady					=	true;
		}

		public override void UpdateLoadingState()
		{
		}
	}
	private	class	WWWClip	: Clip
	{
		private		const	int					MAX_STREAMS_MENU		=	3;
		private		const	int					MAX_STREAMS_GAME		=	1;
		
		private		const	int					TEX_IDLE_FRAMES_MENU	=	1;
		private		const	int					TEX_IDLE_FRAMES_GAME	=	3;
		
		private			WWW[]				m_streams				=	null;
		private			string				m_folderURL				=	null;
		
		private			int					m_lastTexLoadFrame		=	0;
		
		/// <summary>
		/// Concurrent downloads allowed: 3 in the Menu scene, 1 elsewhere.
		/// </summary>
		private	int							MAX_STREAMS
		{
			get
			{
				if (Application.loadedLevelName	==	"Menu")
				{
					return	MAX_STREAMS_MENU;
				}
				else
				{
					return	MAX_STREAMS_GAME;
				}
			}
		}

		/// <summary>
		/// Minimum gap in frames between two texture conversions, which spreads the conversion work
		/// over several frames.
		/// </summary>
		private	int							TEX_IDLE_FRAMES
		{
			get
			{
				if (Application.loadedLevelName	==	"Menu")
				{
					return	TEX_IDLE_FRAMES_MENU;
				}
				else
				{
					return	TEX_IDLE_FRAMES_GAME;
				}
			}
		}

		public	WWWClip(string pFolderURL, int pPictureCount)
		{
			this.m_folderURL		=	pFolderURL;
			this.m_textures			=	new Texture[pPictureCount];
			this.m_streams			=	new WWW[pPictureCount];
		}

		/// <summary>
		/// Scans frames in index order, counting in-flight downloads and finished ones still
		/// waiting for conversion, and stops at the first frame with no download started. From
		/// there it starts as many downloads as the stream limit leaves free. If no frame lacked a
		/// download, it marks the clip ready once nothing is pending.
		/// </summary>
		public override void UpdateLoadingState()
		{
			if (m_isFailed || this.m_isReady)
			{
				return;
			}
			
			int	unloadedTexCount	=	0;
			int	firstNoStreamIndex	=	-1;
			int	processingCount		=	0;
			
			for (int i = 0; i < m_streams.Length; i++)
			{
				if (m_textures[i] == null)
				{
					if (m_streams[i] == null)
					{
						firstNoStreamIndex	=	i;
						break;
					}
					else if (!m_streams[i].isDone)
					{
						++processingCount;
					}
					else if (m_streams[i].error != null)
					{
						m_isFailed = true;
						Debug.Log("PictureVideoPlayer: Clip: " + m_streams[i].error);
					}
					else if (m_lastTexLoadFrame + TEX_IDLE_FRAMES < Time.frameCount)
					{
						m_textures[i]					=	m_streams[i].texture;
						m_streams[i].Dispose();
						m_streams[i]					=	null;
						// Kept across scene loads, like the player object itself.
						DontDestroyOnLoad(m_textures[i]);

						m_lastTexLoadFrame				=	Time.frameCount;
					}
					else
					{
						++unloadedTexCount;
					}
				}
			}
			
			if (firstNoStreamIndex != -1)
			{
				// Example: in the Menu scene with one download in flight, two more start, for
				// frame firstNoStreamIndex and the one after it, each URL ending in the frame
				// index plus ".jpg".
				int	freeStreamCount	=	MAX_STREAMS - processingCount;
				if (freeStreamCount > 0)
				{
					for (int i = 0; i < freeStreamCount && firstNoStreamIndex + i < m_streams.Length; i++)
					{
						m_streams[i + firstNoStreamIndex]	=	new WWW(this.m_folderURL + (i + firstNoStreamIndex) + ".jpg");
					}
				}
			}
			else if (processingCount == 0 && unloadedTexCount == 0)
			{
				this.m_isReady			=	true;
			}
		}
	}
	
	private	Clip[]		m_clipList;
	
	private static PictureVideoPlayer	s_instance	=	null;
	public static PictureVideoPlayer Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go	=	new GameObject("PictureVideoPlayer");
				DontDestroyOnLoad(go);
				s_instance		=	go.AddComponent<PictureVideoPlayer>();
			}
			return s_instance;
		}
	}
	
	public	float			REFRESH_TIME
	{
		get
		{
			if (Application.loadedLevelName == "Menu")
			{
				return REFRESH_TIME_MENU;
			}
			else
			{
				return REFRESH_TIME_GAME;
			}
		}
	}
	
	private void Awake()
	{
		m_frameTime					=	Time.realtimeSinceStartup;

		m_clipList					=	new Clip[5];
		m_clipList[0]				=	new IntroClip();
		m_clipList[1]				=	new WWWClip("http://media.example/GameVideos/RiderOne1/", 115);
		m_clipList[2]				=	new WWWClip("http://media.example/GameVideos/RiderOne2/", 148);
		m_clipList[3]				=	new WWWClip("http://media.example/GameVideos/RiderTwo1/", 63);
		m_clipList[4]				=	new WWWClip("http://media.example/GameVideos/RiderTwo2/", 76);
	}
	
	private void Update()
	{
		// Clips load strictly in order. Each refresh advances only the first clip that is neither
		// ready nor failed.
		if (!m_allClipsLoaded && m_lastRefreshTime + REFRESH_TIME < Time.realtimeSinceStartup)
		{
			for (int i = 0; i < m_clipList.Length; i++)
			{
				if (!m_clipList[i].m_isReady && !m_clipList[i].m_isFailed)
				{
					m_clipList[i].UpdateLoadingState();
					break;
				}
				else	if (i == m_clipList.Length - 1)
				{
					// Reached only when every clip is ready or failed, which ends all further
					// loading work.
					m_allClipsLoaded	=	true;
				}
			}
		
			m_lastRefreshTime	=	Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// Resets the frame clock to now, so the time before this call doesn't advance frames on the
	/// next GetCurrentPicture.
	/// </summary>
	public void Pause()
	{
		m_frameTime				=	Time.realtimeSinceStartup;
	}
	
	public Texture GetCurrentPicture()
	{
		// Returns the loading image and holds the frame clock for as long as the first clip isn't
		// ready.
		if (!m_clipList[0].m_isReady)
		{
			m_frameTime				=	Time.realtimeSinceStartup;
			return (Texture)Resources.Load(LOADING_IMAGE);
		}

		// Catches up in whole frame steps and carries the remainder; for example, 0.1 s since
		// m_frameTime advances two frames and moves m_frameTime 0.08 s forward.
		while(m_frameTime + FRAME_TIME < Time.realtimeSinceStartup)
		{
			m_frameTime				+=	FRAME_TIME;
			m_currFrameIndex++;
			
			if (m_currFrameIndex >= m_clipList[m_currClipIndex].m_textures.Length)
			{
				m_currFrameIndex	=	0;
				m_currClipIndex++;
				
				// Skips clips that aren't ready; running past the last clip wraps back to clip 0.
				while (m_currClipIndex < m_clipList.Length && !m_clipList[m_currClipIndex].m_isReady)
				{
					m_currClipIndex++;
				}
				
				if (m_currClipIndex == m_clipList.Length)
				{
					m_currClipIndex	=	0;
				}
			}
		}
		return m_clipList[m_currClipIndex].m_textures[m_currFrameIndex];
	}
}
