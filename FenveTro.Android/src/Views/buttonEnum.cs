namespace FenveTro.Android.Views
{
    /// <summary>The chart period buttons of the measurement screens, in the numbers UnderlineButton takes.</summary>
    public enum buttonEnum
    {
        btnYear = 1,
        btnMonth,
        btnThreeMonths,
        btnToDate
    }
}
