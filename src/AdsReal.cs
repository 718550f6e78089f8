/*
 * A serializable float binding to a PLC symbol; fValue gives the same value as Value.
 */
using System;

[Serializable]
public class AdsReal : AdsVariable<float>
{
    public float fValue => Value;
}
