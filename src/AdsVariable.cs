using System;
using TwinCAT.Ads;

[Serializable]
public abstract class AdsVariable
{
    public string Name;
    public AdsVariableType Type;

    internal abstract void Exchange(AdsClient client);
}

/// <summary>
/// A PLC symbol bound to a script; Type says which way its value goes.
/// </summary>
[Serializable]
public class AdsVariable<T> : AdsVariable
{
    T value;
    bool assigned;

    public bool Changed { get; private set; }

    public T Value
    {
        get => value;
        set
        {
            Changed = !Equals(this.value, value);
            assigned |= Changed;
            this.value = value;
        }
    }

    // Both sends a value assigned since the last exchange and reads otherwise.
    internal override void Exchange(AdsClient client)
    {
        if (Type == AdsVariableType.Write || Type == AdsVariableType.Both && assigned)
        {
            client.WriteValue(Name, value);
        }
        else
        {
            Value = (T)client.ReadValue(Name, typeof(T));
        }
        assigned = false;
    }
}
