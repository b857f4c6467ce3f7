// Stand-in for the Pokkt video-ads plug-in. It is not that product's code: there is no network.
// Caching a video takes 3 seconds, a video plays for 2 seconds and the viewer closes it 1 second
// after it ends, all counted on the engine's frame loop (UnityEngine.Engine.Frame, unscaled time);
// events fire from that loop. A video ends skipped when POKKT_SKIP is "1", completed otherwise. A
// caching request while a video is cached reports the download completed on the next frame.
#nullable disable
using System;

namespace Pokkt
{
	public class PokktEventDispatcher
	{
		public event Action<string> VideoClosedEvent;
		public event Action<string> VideoSkippedEvent;
		public event Action<string> VideoCompletedEvent;
		public event Action<string> DownloadCompletedEvent;

		internal void RaiseVideoClosed(string message) { Raise(VideoClosedEvent, message); }
		internal void RaiseVideoSkipped(string message) { Raise(VideoSkippedEvent, message); }
		internal void RaiseVideoCompleted(string message) { Raise(VideoCompletedEvent, message); }
		internal void RaiseDownloadCompleted(string message) { Raise(DownloadCompletedEvent, message); }

		// Calls each handler on its own, so one that throws is logged and the others still run.
		private static void Raise(Action<string> handlers, string message)
		{
			if (handlers == null)
				return;
			foreach (Action<string> handler in handlers.GetInvocationList())
			{
				try
				{
					handler(message);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log("pokkt: event handler failed: " + e);
				}
			}
		}
	}

	public class PokktManager
	{
		private const float CachingSeconds = 3f;
		private const float VideoSeconds = 2f;
		private const float ClosingSeconds = 1f;
		// Message handed to every event; handlers append "Download", "Complete", and so on.
		private const string Message = "Video ";

		private static PokktManager instance;

		public static string SecurityKey { get; set; }
		public static string ApplicationId { get; set; }
		public static string UserId { get; set; }
		public static string IntegrationType { get; set; }

		public PokktEventDispatcher Dispathcer { get; } = new PokktEventDispatcher();

		private bool autoCaching;
		private bool cached;
		private float cachingLeft = -1f;	// seconds until the download completes; < 0 when not caching
		private float playingLeft = -1f;	// seconds until the video ends; < 0 when not playing
		private float closingLeft = -1f;	// seconds until the ended video is closed; < 0 when none

		private PokktManager()
		{
		}

		public static PokktManager GetInstance()
		{
			if (instance == null)
			{
				instance = new PokktManager();
				UnityEngine.Engine.Frame += instance.OnFrame;
			}
			return instance;
		}

		/// <summary>STAND-IN ONLY (tests): drops the instance, its handlers, its timers and the settings.</summary>
		public static void ResetStandIn()
		{
			if (instance != null)
				UnityEngine.Engine.Frame -= instance.OnFrame;
			instance = null;
			SecurityKey = null;
			ApplicationId = null;
			UserId = null;
			IntegrationType = null;
		}

		/// <summary>When on, caching starts now (if no video is cached) and again after each video.</summary>
		public bool AutoCaching
		{
			get { return autoCaching; }
			set
			{
				autoCaching = value;
				if (value)
					StartVideoCaching();
			}
		}

		/// <summary>Accepted and ignored: no server sees the user id in this stand-in.</summary>
		public void SetThirdPartyUserId(string userId)
		{
		}

		/// <summary>Accepted and ignored: the player's choice to skip comes from POKKT_SKIP.</summary>
		public void SetDefaultSkipTime(string seconds)
		{
		}

		/// <summary>Starts downloading a video unless one is downloading; one already cached is reported
		/// downloaded on the next frame.</summary>
		public void StartVideoCaching()
		{
			if (cachingLeft >= 0f)
				return;
			cachingLeft = cached ? 0f : CachingSeconds;
			if (!cached)
				UnityEngine.Engine.Print("pokkt: caching");
		}

		public bool IsVideoAvailable()
		{
			return cached && playingLeft < 0f;
		}

		/// <summary>Plays the cached video, which is used up; does nothing when none is available.</summary>
		public void GetVideoWithIntent()
		{
			if (!IsVideoAvailable())
			{
				UnityEngine.Debug.Log("pokkt: no video available");
				return;
			}
			cached = false;
			playingLeft = VideoSeconds;
			UnityEngine.Engine.Print("pokkt: video playing");
		}

		// Counts the timers down first, then fires what finished, so a handler that starts
		// something new does not lose this frame's time.
		private void OnFrame()
		{
			float dt = UnityEngine.Time.unscaledDeltaTime;
			bool downloaded = CountDown(ref cachingLeft, dt);
			bool ended = CountDown(ref playingLeft, dt);
			bool closed = CountDown(ref closingLeft, dt);
			if (downloaded)
			{
				cached = true;
				UnityEngine.Engine.Print("pokkt: download completed");
				Dispathcer.RaiseDownloadCompleted(Message);
			}
			if (ended)
			{
				if (Environment.GetEnvironmentVariable("POKKT_SKIP") == "1")
				{
					UnityEngine.Engine.Print("pokkt: video skipped");
					Dispathcer.RaiseVideoSkipped(Message);
				}
				else
				{
					UnityEngine.Engine.Print("pokkt: video completed");
					Dispathcer.RaiseVideoCompleted(Message);
				}
				closingLeft = ClosingSeconds;
			}
			if (closed)
			{
				UnityEngine.Engine.Print("pokkt: video closed");
				Dispathcer.RaiseVideoClosed(Message);
				if (autoCaching)
					StartVideoCaching();
			}
		}

		// Takes dt off a running timer (>= 0); true once, on the frame it runs out, leaving it at -1.
		private static bool CountDown(ref float left, float dt)
		{
			if (left < 0f)
				return false;
			left -= dt;
			if (left > 0f)
				return false;
			left = -1f;
			return true;
		}
	}
}
