/*
 * Button that grants three full life refills. Each press while charges remain sets CurrentLifes to
 * MaxLifes and shows the remaining count: 2, 1, then 0.
 */
using UnityEngine;
using System.Collections;

public class UseInventoryButton : Button {
    int Stack = 3;
    protected override void PushUpCall()
    {
        if (Stack > 0)
        {
            HyperConnector.PLC.CharacterController_.CurrentLifes = HyperConnector.PLC.CharacterController_.MaxLifes;
            Stack--;
            GetComponentInChildren<TextMesh>().text = Stack.ToString();
        }
    }
}
