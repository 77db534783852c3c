// Stand-in for the Unbiased Time plugin: the machine's clock.
using System;

public class UnbiasedTime
{
    static UnbiasedTime instance;

    public static UnbiasedTime Instance { get { return instance ?? (instance = new UnbiasedTime()); } }

    public DateTime Now() { return DateTime.Now; }
}
