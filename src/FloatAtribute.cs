/*
 * Unity property attribute that carries one float, fixed when the attribute is applied.
 */
using UnityEngine;

public class FloatAtribute : PropertyAttribute {

    public readonly float Value;

    public FloatAtribute(float value)
    {
        Value = value;
    }
}
