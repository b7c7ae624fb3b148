/*
 * Two enums list the possible results of sign-in and sign-up attempts; neither sets explicit
 * values, so Success is zero in both.
 */
using System.ComponentModel.DataAnnotations;

namespace CityServer.DAL.Code
{
    public enum AuthStatus
    {
        Success,
        NoPassword,
        NotValidated,
        WrongPassword,
        Banned,
        Deleted,
        DoesNotExist,
        Deactivated
    }

    public enum SignUpStatus
    {
        Success,
        EmailExists,
        UsernameExists,
        Failed,
        SurnameIsNull,
        ConfirmNotFound,
        UserNotFound
    }
}
