/*
 * A non-generic, serializable binding of a bool PLC symbol.
 */
using System;

[Serializable]
public class AdsBool : AdsVariable<bool> { }
