// Stand-in for the Unbiased Time asset: the tamper-proof clock is the machine's local time.
using System;

public class UnbiasedTime
{
    private static readonly UnbiasedTime instance = new UnbiasedTime();

    public static UnbiasedTime Instance
    {
        get { return instance; }
    }

    public DateTime Now()
    {
        return DateTime.Now;
    }
}
