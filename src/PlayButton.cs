using UnityEngine;



    public class PlayButton : MonoBehaviour
    {


    /// <summary>
    /// Empty; clicking this does nothing.
    /// </summary>
    public void Play()
    {

    }
    

    }
