/*
 * Plays named clips from the store list as one-shots, on this object's AudioSource or on a given
 * one, unless GameSetting.bSoundOff is set. Static Play calls go through use and do nothing while
 * it is unset.
 */
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class AudioStore : MonoBehaviour 
{

	public static AudioStore use;
    public List<AudioPack> store = new List<AudioPack>(); 
        
	// Use this for initialization
	void Start() 
	{
		// Only the first instance to start is kept; later ones leave use unchanged.
		if(use == null)	use = this;
	}
	
	public static void Play(string name)
	{
		if(!use) return;
		use.playSound(name);
	}
	public static void Play(string name, int vol)
	{
		if(!use) return;
		use.playSound(name,vol);
	}
    public void playSound(string name)      
    {
		if(!GameSetting.bSoundOff) 			audio.PlayOneShot(getAudioClip(name));
    }
    public void playSound(string name, int vol)
    {
		if(!GameSetting.bSoundOff) 			audio.PlayOneShot(getAudioClip(name),vol);
    }
    public void playSound(AudioSource audSource, string name)
    {
        if(!GameSetting.bSoundOff) 			audSource.PlayOneShot(getAudioClip(name));
    }
    public void playSound(AudioSource audSource, string name, int vol)
    {
        if(!GameSetting.bSoundOff) 			audSource.PlayOneShot(getAudioClip(name),vol);
    }
	
	int getAudioIndex(string audName)
	{
		for(int i = 0; i < store.Count; i++)
		{
			if(store[i].name == audName)    return i;
		}
		// No match gives 0, the same as a match at index 0.
		return 0;
	}
	
	int getAudioIndex(AudioClip audClip)
	{
		for(int i = 0; i < store.Count; i++)
		{
			if(store[i].clip == audClip)    return i;
		}
		return 0;
	}
    AudioClip getAudioClip(string audName)
    {
        for(int i = 0; i < store.Count; i++)
        {
            if(store[i].name == audName)    return store[i].clip;
        }
        // An unmatched name gives a null clip.
        return null;
    }
}
