/*
 * Declares three signal types that carry the BreadControl involved and work both as state-machine
 * signals and as messaging signals. They hold the same data, so a listener picks the event it
 * wants by type alone.
 */
using Engine.Systems.FSM;
using UnityEngine;

public class BreadSmashed : IStateSignal, Engine.Messaging.ISignal
{
    public BreadControl Bread;

    public BreadSmashed(BreadControl bread)
    {
        Bread = bread;
    }
}

public class BreadCrackedFromFlex : IStateSignal, Engine.Messaging.ISignal
{
    public BreadControl Bread;

    public BreadCrackedFromFlex(BreadControl bread)
    {
        Bread = bread;
    }
}

public class BreadCrackedFromFall : IStateSignal, Engine.Messaging.ISignal
{
    public BreadControl Bread;

    public BreadCrackedFromFall(BreadControl bread)
    {
        Bread = bread;
    }
}
