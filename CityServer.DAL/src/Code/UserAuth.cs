/*
 * Result types for authentication and sign-up: each pairs a status enum with the affected client
 * record, plus either an autologin hash or a description text.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using CityServer.DAL.Entity;
using CityServer.DAL.Contracts;
using CityServer.DAL.Core;


namespace CityServer.DAL.Code
{
    public class AuthResponse
    {
        public AuthStatus Status { get; set; }
        public clients User { get; set; }
        public string AutologinHash { get; set; }
    }

    public class SignUpResponse
    {
        public SignUpStatus Status { get; set; }
        public string Description { get; set; }
        public clients User { get; set; }
    }

    public class PreSignUpResponse
    {
        public SignUpStatus Status { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Holds a not_confirmed_clients record instead of clients.
        /// </summary>
        public not_confirmed_clients User { get; set; }
    }

}
