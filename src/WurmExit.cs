/*
 * At start, tints the glow sprite by the player's current world: red for FireHell, cyan for
 * TechnoHell and green for Jungle. Other worlds keep the original color, which is stored in _glow
 * and logged only for FireHell.
 */
using UnityEngine;

public class WurmExit : MonoBehaviour {

    public GameObject _glowObject;

    private Color _glow;

    void Start()
    {
        _glow = _glowObject.GetComponent<SpriteRenderer>().color;

        switch (HyperConnector.PLC.PlayerInfo.CurrentWorld)
        {
            case WorldTypes.FireHell:

                _glowObject.GetComponent<SpriteRenderer>().color = Color.red;
                Debug.Log(_glow);
                break;

            case WorldTypes.TechnoHell:

                _glowObject.GetComponent<SpriteRenderer>().color = Color.cyan;

                break;

            case WorldTypes.Jungle:

                _glowObject.GetComponent<SpriteRenderer>().color = Color.green;

                break;

            default:
                break;
        }
    }
}
