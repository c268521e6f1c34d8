// Stand-in for the localisation plug-in: the English texts the game reads.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string txtRound = "Round ";
    }
}
