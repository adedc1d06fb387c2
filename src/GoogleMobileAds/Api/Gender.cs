/*
 * Lists the gender values; Unknown comes first, so it is the default zero value.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        /*
        * Gender unknown.
        */
        Unknown,
        /*
        * Male.
        */
        Male,
        /*
        * Female.
        */
        Female
    }
}
