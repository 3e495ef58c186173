/*
 * Login methods with explicit values. NotLogged is zero, so it is the enum default.
 */
namespace DortaVan.PCL.Models.Auth
{
    public enum AuthMethods
    {
        NotLogged = 0,
        Email = 1000,
        Facebook = 2000,
        Google = 4000,
        Guest = 5000
    }
}
