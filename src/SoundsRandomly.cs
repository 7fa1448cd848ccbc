using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundsRandomly
{
    public string Name;
    [HideInInspector]
    public AudioSource Temp;
    public List<AudioSource> Sounds = new List<AudioSource>();
    
    /// <summary>
    /// With temp true a new random clip starts only once the previous pick has finished; with temp
    /// false a random clip always plays, overlapping anything already playing.
    /// </summary>
    public void Play(bool temp = true)
    {
        if(Temp == null)
        {
            // Sounds must be non-empty, or indexing throws.
            Temp = Sounds[Random.Range(0, Sounds.Count)];
            Temp.Play();
            return;
        }
        
        if (!Temp.isPlaying && temp)
        {
            Temp = Sounds[Random.Range(0, Sounds.Count)];
            Temp.Play();
        }
        else if(!temp)
        {
            Sounds[Random.Range(0, Sounds.Count)].Play();
        }
    }
}
