// Stand-in for the Tdschool house-ads package: showing an ad just prints a line.
using System;

public class Tdschool
{
    public static Tdschool Instance { get; } = new Tdschool();

    public void ShowAd()
    {
        Console.WriteLine("House ad shown");
    }
}
