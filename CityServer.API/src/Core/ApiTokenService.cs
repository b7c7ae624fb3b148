/*
 * Issues and checks HMAC-SHA256 JWTs for API clients. GenerateToken signs a one-day token that
 * carries the key as its "apikey" claim, with this service as both issuer and audience.
 * ValidateToken checks the signature, issuer, audience and lifetime against those same values. It
 * then has IsValidApiKey confirm that the claimed key is still in the configured list, which is
 * read on every call.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using CityServer.DAL.Helpers;
using Microsoft.IdentityModel.Tokens;

namespace CityServer.API.Core
{
    /// <summary>
    /// Service tokens of the link API: an API key listed in the setting "DorlaTroApiKeys" (comma
    /// separated) gets a JWT signed with the setting "DorlaTroTokenSecret", valid for one day.
    /// </summary>
    public static class ApiTokenService
    {
        private const string Issuer = "CityServer";
        private static readonly TimeSpan Lifetime = TimeSpan.FromDays(1);

        private static SymmetricSecurityKey SigningKey
        {
            get
            {
                var secret = ConfigHelper.Get("DorlaTroTokenSecret", string.Empty);
                // Recomputed on every use, so a changed secret takes effect at once and every
                // token signed with the old one stops validating. Hashing with SHA-256 gives a
                // 32-byte key whatever the secret's length.
                return new SymmetricSecurityKey(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(secret)));
            }
        }

        public static bool IsValidApiKey(string apiKey)
        {
            if (string.IsNullOrWhiteSpace(apiKey))
                return false;
            // Both the entries and the key are trimmed, and empty entries are dropped: with the
            // list "a, b", the key " b" matches.
            return ConfigHelper.Get("DorlaTroApiKeys", string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(k => k.Trim() == apiKey.Trim());
        }

        public static string GenerateToken(string apiKey)
        {
            var now = DateTime.UtcNow;
            var token = new JwtSecurityToken(Issuer, Issuer,
                new[] { new Claim("apikey", apiKey) }, now, now.Add(Lifetime),
                new SigningCredentials(SigningKey, SecurityAlgorithms.HmacSha256));
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        public static bool ValidateToken(string token)
        {
            try
            {
                // A ClockSkew of zero makes the one-day expiry exact, without the library's
                // default tolerance.
                var parameters = new TokenValidationParameters
                {
                    ValidIssuer = Issuer,
                    ValidAudience = Issuer,
                    IssuerSigningKey = SigningKey,
                    ClockSkew = TimeSpan.Zero
                };
                SecurityToken validated;
                var principal = new JwtSecurityTokenHandler().ValidateToken(token, parameters, out validated);
                // A key removed from the list rejects its tokens before they expire.
                return IsValidApiKey(principal.FindFirst("apikey")?.Value);
            }
            catch (Exception)
            {
                // Any failure, from a bad signature or expiry to a null or malformed token, reads
                // as invalid.
                return false;
            }
        }
    }
}
