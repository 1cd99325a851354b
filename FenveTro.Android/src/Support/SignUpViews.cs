/*
 * Identifiers for the screens of the sign-up and login flow, from dashboard and steps through
 * profile fields to subscription.
 */
namespace FenveTro.Android.Support
{
    public enum SignUpViews
    {
        Empty,
        DashBoard,
        Login,
        Step1, 
        Step2, 
        PrivacyPolicy, 
        TermsOfUser,
        Birthday,
        Height,
        Weight,
        Gender,
        ReferralSource, 
        Program,
        Subscription
    }
}
