/*
 * Schedules Android local notifications through a Java plugin class. Pausing the app queues a
 * random message 10*60 ahead and rolls the next message; resuming queues one 24*60*60 ahead.
 */
using UnityEngine;

public class PushNoti : MonoBehaviour
{
	#region Private fields

	private string[]message_str;
	private int messageIndex;
	#endregion
	void Awake(){
		// messageIndex indexes message_str, so it must stay in 0..4; Random.Range with ints excludes
		// the upper bound.
		messageIndex = Random.Range (0, 5);
		message_str = new string[5];
		message_str [0] = "Complete today challenge and earn reward";
		message_str [1] = "Your hero need you";
		message_str [2] = "The gangstars are smashing city, Deadslash";
		message_str [3] = "Common Deadslash, you know we need you!!";
		message_str [4] = "Your missions still haven't completed yet!!";
	}

	#region Private methods
	void Push10m(){
		// A fresh Java object per call, disposed right after, so no native reference is held
		// between pauses.
		AndroidJavaObject notifier = new AndroidJavaObject("com.zeljkosassets.notifications.Notifier");
		notifier.CallStatic("sendNotification", "Dead Slash", string.Empty, message_str[messageIndex], 10*60); 
		notifier.Dispose();
		messageIndex = Random.Range (0, 5);
	}
	#endregion

	#region Protected methods

	protected virtual void OnApplicationPause(bool paused)
	{
		if (paused) {Push10m();}
		else{
			AndroidJavaObject notifier = new AndroidJavaObject("com.zeljkosassets.notifications.Notifier");
			// Uses the index rolled after the last pause, so this is the same message the next
			// pause will send.
			notifier.CallStatic("sendNotification", "Dead Slash", string.Empty, message_str[messageIndex], 24*60*60);
			notifier.Dispose();
		}
	}
	#endregion
}
