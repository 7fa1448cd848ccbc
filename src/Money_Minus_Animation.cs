/*
 * Shows a spent amount as a minus label, so 50 becomes "-50", and plays the Money_minus_Menu
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Money_Minus_Animation : MonoBehaviour
{


    public Animator Anim;
    public Text Text_money;


    public void Play_Animation(int count)
    {
        Text_money.text = "-" + count.ToString();
        Anim.Play("Money_minus_Menu");

    }

}
