/*
 * Configures the Pokkt video ad manager on Awake with auto caching and a 15-second default skip
 * time. It relays dispatcher events to the same object: a skipped video sends PokktWatched true, a
 * completed one sends false, and a finished download sends SetPokktCached true. Closing a video
 * does nothing. StartPlaying asks for a video only when one is available, and StartCaching has an
 * empty body.
 */
using UnityEngine;
using Pokkt;

public class PokktCS : MonoBehaviour
{
	public TextMesh StatusMessage;
	public Renderer buttonVideo;
	// The handlers on the shared dispatcher, taken off again when this object is destroyed.
	System.Action<string> closed, skipped, completed, downloaded;

	void Awake (){
		PokktManager.SecurityKey 	= "YOUR_POKKT_SECURITY_KEY";
		PokktManager.ApplicationId 	= "YOUR_POKKT_APPLICATION_ID";
		PokktManager.UserId 		= "123456";
		PokktManager.IntegrationType = "0";
		PokktManager.GetInstance().AutoCaching = true;
		PokktManager.GetInstance().SetThirdPartyUserId("123456");
		PokktManager.GetInstance().SetDefaultSkipTime("15");

		// The chained assignment keeps this exact delegate in its field, so the -= in OnDestroy
		// removes it; a new lambda there would not match.
		PokktManager.GetInstance().Dispathcer.VideoClosedEvent += closed = (string message) => {
		};
		
		PokktManager.GetInstance().Dispathcer.VideoSkippedEvent += skipped = (string message) => {	
			this.gameObject.SendMessage("PokktWatched", true);
		};
		
		PokktManager.GetInstance().Dispathcer.VideoCompletedEvent += completed = (string message) => {	
			this.gameObject.SendMessage("PokktWatched", false);
		};
		
		PokktManager.GetInstance().Dispathcer.DownloadCompletedEvent += downloaded = (string message) => {	
			this.gameObject.SendMessage("SetPokktCached", true);
		};
	}
	void OnDestroy (){
		PokktManager.GetInstance().Dispathcer.VideoClosedEvent -= closed;
		PokktManager.GetInstance().Dispathcer.VideoSkippedEvent -= skipped;
		PokktManager.GetInstance().Dispathcer.VideoCompletedEvent -= completed;
		PokktManager.GetInstance().Dispathcer.DownloadCompletedEvent -= downloaded;
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void StartCaching (){
	}
	
	public void StartPlaying (){
		if(PokktManager.GetInstance().IsVideoAvailable()){
			PokktManager.GetInstance().GetVideoWithIntent ();	
		}
		
	}
}
