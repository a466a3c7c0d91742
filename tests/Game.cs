using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts AdsManager once, as the example starts it, with the store listing a price for each pack.
/// </summary>
static class Game
{
    static Game()
    {
        Program.Main(new[] { "OpenIAB.setSkuPrice smg_pack $1.99", "OpenIAB.setSkuPrice ak47_pack $2.99", "OpenIAB.setSkuPrice m4_pack $3.99" });
    }

    public static AdsManager Manager
    {
        get { return AdsManager.Instance; }
    }

    /// <summary>
    /// The lines that the manager, the example's subscriptions and the stand-ins log while the
    /// game plays.
    /// </summary>
    public static string[] Log(Action<AdsManager> play)
    {
        var manager = Manager;
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            play(manager);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }
}
