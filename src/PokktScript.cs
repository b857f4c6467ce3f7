/*
 * Configures the Pokkt video ad manager on Awake with a 5-second default skip time and no auto
 * caching. Each dispatcher event writes its message to StatusMessage with a suffix naming the
 * event, and a finished download also turns buttonVideo green. Caching begins only when
 * StartCaching is called, and StartPlaying asks for a video only when one is available.
 */
using UnityEngine;
using Pokkt;

public class PokktScript : MonoBehaviour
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
		PokktManager.GetInstance().SetThirdPartyUserId("123456");
		PokktManager.GetInstance().SetDefaultSkipTime("5");

		// Storing the lambda in its field lets OnDestroy remove this same delegate; a new lambda
		// there would not match.
		PokktManager.GetInstance().Dispathcer.VideoClosedEvent += closed = (string message) => {			
			StatusMessage.text = message + "Closed";
		};
		
		PokktManager.GetInstance().Dispathcer.VideoSkippedEvent += skipped = (string message) => {			
			StatusMessage.text = message + "Skipped";
		};
		
		PokktManager.GetInstance().Dispathcer.VideoCompletedEvent += completed = (string message) => {			
			StatusMessage.text = message + "Complete";
		};
		
		PokktManager.GetInstance().Dispathcer.DownloadCompletedEvent += downloaded = (string message) => {			
			StatusMessage.text = message + "Download";
			buttonVideo.material.color = Color.green;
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
		PokktManager.GetInstance().StartVideoCaching ();			
	}
	
	public void StartPlaying (){
		if(PokktManager.GetInstance().IsVideoAvailable()){
			PokktManager.GetInstance().GetVideoWithIntent ();	
		}
		
	}
}
