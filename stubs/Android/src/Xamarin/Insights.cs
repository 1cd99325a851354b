// Stand-in for the retired Xamarin Insights SDK (Xamarin.Insights): screen and click reports go nowhere.
namespace Xamarin
{
    public static class Insights
    {
        public static void LogScreen(string screenName)
        {
        }

        public static void LogClick(string itemName)
        {
        }
    }
}
