/*
 * Names error conditions with explicit numbers 100 to 108, so each keeps its value even if members
 * are reordered.
 */
namespace CityServer.API.Core
{

   public enum ErrorCode
   {
      InvalidParameters = 100,
      HeaderNotProvided = 101,
      HeaderValueError = 102,
      TokenExpired = 103,
      ElementNotFound = 104,
      AuthenticationFailed = 105,
      OperationFailed = 106,
      NotResourceOwner = 107,
      LimitsReached = 108,
     }

}
