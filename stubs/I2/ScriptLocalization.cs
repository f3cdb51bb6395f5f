// Stand-in for I2 Localization's generated terms: the English texts. "XX" marks where the game
// puts a number.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string best { get { return "Best"; } }
        public static string sound { get { return "Sound"; } }
        public static string music { get { return "Music"; } }
        public static string Gems { get { return "XX Gems"; } }
        public static string freeGems { get { return "Watch a video for XX free gems"; } }
        public static string removeAdTitle { get { return "Remove Ads"; } }
        public static string storeTitle { get { return "Store"; } }
        public static string lackGemsTitle { get { return "Not enough gems"; } }
    }
}
