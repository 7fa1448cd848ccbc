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
    /// With noOverlap true a new random clip starts only once the previous pick has finished; with noOverlap
    /// false a random clip always plays, overlapping anything already playing.
    /// </summary>
    public void Play(bool noOverlap = true)
    {
        if(Temp == null)
        {
            // Sounds must be non-empty, or indexing throws.
            Temp = Sounds[Random.Range(0, Sounds.Count)];
            Temp.Play();
            return;
        }
        
        if (!Temp.isPlaying && noOverlap)
        {
            Temp = Sounds[Random.Range(0, Sounds.Count)];
            Temp.Play();
        }
        else if(!noOverlap)
        {
            Sounds[Random.Range(0, Sounds.Count)].Play();
        }
    }
}
