/*
 * Drives Facebook on Android through the Prime31 plugin and sends each result back to the same
 * GameObject by SendMessage. Update polls the session every 5 seconds until it holds enough
 * permissions, and asks for publish permissions at most 3 times. The score methods issue graph
 * requests whose handlers pass the result text on, and some of them chain a second step. Any error
 * sends ErrorReturn and logs out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class FBCS : MonoBehaviour {
	private float refresh;
	/// <summary>
	/// Holds the post text saved by GetFBScore for GetFBScoreThenPostHandler.
	/// </summary>
	private string score = string.Empty;
	private string[] permission = new string[] {"public_profile", 
													"publish_actions",
													"user_friends",
													"user_games_activity"
												};
	private bool isValidPermission;
	private int attempt = 0;

	/// <summary>
	/// Every handler routes errors here, so each failure also ends the Facebook session.
	/// </summary>
	private void ErrorHandler(string error){
		this.gameObject.SendMessage("ErrorReturn", error);
		FacebookAndroid.logout();
	}

	private void PostFB(string scoreTemp){
		var friendsData = new Dictionary<string,string>() {
			{ "link", "https://play.google.com/store/apps/details?id=net.obnono.copong" },
			{ "name", scoreTemp },
			{ "picture", "http://images.example/copong/logo_fb.png" },
			{ "caption", "Copong" }
		};
		FacebookAndroid.showDialog("stream.publish", friendsData);
	}

	private void PostFBHandler(string error, object result){
		if (error != null){
			ErrorHandler(error);
		}
		else{
			this.gameObject.SendMessage("PostFBReturn", result.ToString());
		}
	}

	private void GetFBFriendScore(){
		Facebook.instance.graphRequest("YOUR_FACEBOOK_APP_ID/scores?limit=5", HTTPVerb.GET, GetFBFriendScoreHandler);
	}

	private void GetFBFriendScoreHandler(string error, object result){
		if (error != null){
			ErrorHandler(error);
		}
		else{
			this.gameObject.SendMessage("GetFBFriendScoreReturn", result.ToString());
		}
	}

	/// <summary>
	/// An empty string only reads the player's scores, and only once permissions are confirmed.
	/// "-5" reads them and then reads friends' scores. Any other value is saved in score, then the
	/// scores are read and a feed dialog is posted with that text. The last two branches do not
	/// check isValidPermission.
	/// </summary>
	private void GetFBScore(string scoreTemp){
		if (scoreTemp == string.Empty){
			if (isValidPermission){
				Facebook.instance.graphRequest("me/scores", HTTPVerb.GET, GetFBScoreHandler);
			}
		}
		else if (scoreTemp == "-5"){
			Facebook.instance.graphRequest("me/scores", HTTPVerb.GET, GetFBScoreThenFriendsHandler);
		}
		else{
			score = scoreTemp;
			Facebook.instance.graphRequest("me/scores", HTTPVerb.GET, GetFBScoreThenPostHandler);
		}
	}

	private void GetFBScoreHandler(string error, object result){
		if (error != null){
			ErrorHandler(error);
		}
		else{
			this.gameObject.SendMessage("GetFBScoreReturn", result.ToString());
		}
	}

	private void GetFBScoreThenFriendsHandler(string error, object result){
		if (error != null){
			ErrorHandler(error);
		}
		else{
			this.gameObject.SendMessage("GetFBScoreReturn", result.ToString());
			GetFBFriendScore();
		}
	}

	/// <summary>
	/// Posts the score field, so the dialog shows the text from the latest GetFBScore call.
	/// </summary>
	private void GetFBScoreThenPostHandler(string error, object result){
		if (error != null){
			ErrorHandler(error);
		}
		else{
			this.gameObject.SendMessage("GetFBScoreReturn", result.ToString());
			PostFB(score);
		}
	}

	private void PostFBScore(string scoreTemp){
		if (isValidPermission){
			Facebook.instance.graphRequest("me/scores", HTTPVerb.POST, new Dictionary<string,object>() {
								{ "score", scoreTemp },
						}, PostFBScoreHandler);
		}
	}

	private void PostFBScoreHandler(string error, object result){
		if (error != null){
			ErrorHandler(error);
		}
		else{
			this.gameObject.SendMessage("PostFBScoreReturn", result.ToString());
		}
	}
	
	private void Start() {
		FacebookAndroid.init(true);
	}
	
	private void Update () {
		// refresh holds the time of the last check, and checking stops once permissions are valid.
		if (Time.time - refresh > 5f && !isValidPermission && FacebookAndroid.isSessionValid()){
			if (attempt < 3){
				refresh = Time.time;
				var permis = FacebookAndroid.getSessionPermissions();
				// A null list uses no attempt, so it is checked again 5 seconds later.
				if (permis == null || permis.Count < permission.Length){
					// Each short list uses one attempt, and attempt is never reset, so after 3
					// short lists no more checks are made.
					if (permis != null && permis.Count < permission.Length){
						attempt++;
						FacebookAndroid.reauthorizeWithPublishPermissions(permission, FacebookSessionDefaultAudience.Friends);
					}
				}
				else{
					// Only the counts are compared, not the names, so any list of 4 or more
					// entries counts as valid.
					isValidPermission = true;
				}
			}
		}
	}
}
