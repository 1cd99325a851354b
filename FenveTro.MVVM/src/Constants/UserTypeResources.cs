/*
 * User-type labels; most member names are plural but the values are singular, e.g. TrialUsers is
 * "Trial".
 */
namespace FenveTro.MVVM.Constants
{
    public static class UserTypeResources
    {                              
        public const string Admin = "Admin";
        public const string Subscribers = "Subscriber";
        public const string TrialUsers = "Trial";
        public const string ExpiredUsers = "Expired";
        public const string MilitaryUsers = "Military";
    }
}
