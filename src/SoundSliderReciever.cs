/*
 * Binds a UI slider to the player's sound or music volume, chosen by TypeOfSound. The slider
 * starts at the stored value, and then every frame its value is written back and
 * HyperConnector.SND reapplies the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSliderReciever : MonoBehaviour {

    public enum typesound { sound, music }
    public typesound TypeOfSound;
    private Slider _slider;
	// Use this for initialization
	void Start ()
    {
        // Expects a Slider on the same object, because Start sets its value right away.
        _slider = GetComponent<Slider>();

        switch (TypeOfSound)
        {
            case typesound.sound :    _slider.value = HyperConnector.PLC.PlayerInfo.Sound;
                                      HyperConnector.SND.SetSound();
                                     break;
            case typesound.music :   _slider.value = HyperConnector.PLC.PlayerInfo.Music;
                                    HyperConnector.SND.SetMusic();
                                    break;
        }
	}

    // Update is called once per frame
    void Update()
    {
        if(_slider != null)
        {
            switch (TypeOfSound)
            {
                // Writes and reapplies every frame, even when the slider has not moved.
                case typesound.sound: HyperConnector.PLC.PlayerInfo.Sound = _slider.value ;
                                      HyperConnector.SND.SetSound();
                    break;
                case typesound.music: HyperConnector.PLC.PlayerInfo.Music = _slider.value;
                                      HyperConnector.SND.SetMusic();
                    break;
            }
           
        }
    }
}
