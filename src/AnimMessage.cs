/*
 * Forwards a message name to the receiver object, skipping it when either is missing or empty.
 */
using UnityEngine;

public class AnimMessage : MonoBehaviour 
{
	public GameObject receiver;
	public string msg;
	
	void Start() 
	{}
	
	public void SendMsg(string message)
	{
		if(!receiver || message == string.Empty) return;
		receiver.SendMessage(message,SendMessageOptions.DontRequireReceiver);
	}
}
