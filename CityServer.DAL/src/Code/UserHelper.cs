/*
 * Finds, authenticates and registers clients, and finds staff users, through the repositories of
 * one shared unitOfWork. Registration works in two ways. The SignUp overloads insert a clients row
 * straight away. The two-step path has PreSignup or PreChangeEmail store a not_confirmed_clients
 * row with a guid that expires after 24 hours, and PostSignup later finds that row by its guid,
 * creates or updates the client and marks the guid as confirmed. Coordinates come from Visicom
 * geocoding, falling back to Google in PostSignup and to app-config coordinates in SignUp. Each
 * write is an Insert or Update with false, followed by an explicit Commit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CityServer.DAL;
using CityServer.BLL;
using System;
using System.Security.Cryptography;
using CityServer.DAL.Entity;
using System.Net.Http;
using System.Web;
using CityServer.DAL.Contracts;
using CityServer.DAL.Core;
using CityServer.DAL.Helpers;

namespace CityServer.DAL.Code
{
    /// <summary>
    /// Holds one unit of work for all of its queries and writes, and passes the same instance to
    /// each AppConfigHelper it creates, so their reads share it.
    /// </summary>
    public class UserHelper
    {
        protected IUnitOfWork unitOfWork;

        /// <summary>
        /// Builds its own UnitOfWork when the caller does not supply one.
        /// </summary>
        public UserHelper()
        {
            unitOfWork = new UnitOfWork();
        }

        /// <summary>
        /// Uses the caller's unit of work, so this helper's commits and the caller's repositories
        /// act on the same instance.
        /// </summary>
        public UserHelper(IUnitOfWork _unitOfWork)
        {
            unitOfWork = _unitOfWork;
        }


        /// <summary>
        /// Concatenates email, login and password with a fixed suffix, hashes the UTF-8 bytes with
        /// SHA-1 and returns the 20-byte digest as 40 uppercase hex characters: BitConverter gives
        /// "0A-FF-…" and the dashes are removed, so "0AFF…". In C# a null argument concatenates as
        /// empty text. PreSignup passes an empty login, PreChangeEmail the client's social_login,
        /// and the social SignUp the social id.
        /// </summary>
        public static string GetAuthSID(string Email, string Login, string Password)
        {
            SHA1 sha1 = SHA1.Create();
            var hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(Email + Login + Password + "SID_SALT_PLACEHOLDER"));
            return BitConverter.ToString(hash).Replace("-", "");
        }

        /// <summary>
        /// Converts the entity to a JObject and drops the exact keys "password" and "sid" before
        /// writing one-line JSON. Only those two lowercase property names are removed;
        /// JObject.Remove returns false rather than throwing when a key is absent.
        /// </summary>
        private static string ToLogJson(object entity)
        {
            var json = Newtonsoft.Json.Linq.JObject.FromObject(entity);
            json.Remove("password");
            json.Remove("sid");
            return json.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Matches on email together with a password equal to either the Hash or the Scrumble form
        /// of the input. It returns the first such row, or null.
        /// </summary>
        public clients GetUser(string user, string password)
        {
            BLL.Core.Password pass = new BLL.Core.Password(password, false);
            string pwdhash = pass.Hash;
            string pwdscru = pass.Scrumble;
            clients client = this.unitOfWork.clientsRepository.AsQueryable().Where(x => x.email == user
                                      && (x.password == pwdhash || x.password == pwdscru)).FirstOrDefault();
            return client;
        }

        public clients GetUserById(int id)
        {
            clients client = this.unitOfWork.clientsRepository.GetBoth(id);
            return client;
        }

        /// <summary>
        /// Runs the same query as GetUserByEmail: the "name" is looked up in the email column.
        /// </summary>
        public clients GetUserByName(string name)
        {
            clients client = this.unitOfWork.clientsRepository.AsQueryable().FirstOrDefault(x => x.email == name);
            return client;
        }

        public clients GetUserByEmail(string email)
        {
            clients client = this.unitOfWork.clientsRepository.AsQueryable().Where(x => x.email == email).FirstOrDefault();
            return client;
        }

        /// <summary>
        /// Compares against mobtel, which is also the column Authenticate uses for phone logins.
        /// </summary>
        public clients GetUserByPhone(string phone)
        {
            clients client = this.unitOfWork.clientsRepository.AsQueryable().Where(x => x.mobtel == phone).FirstOrDefault();
            return client;
        }

        public users GetUserUserByEmail(string email)
        {
            users user = this.unitOfWork.usersRepository.AsQueryable().Where(x => x.email == email).FirstOrDefault();
            return user;
        }

        /// <summary>
        /// Looks up staff users by login, not by email; IsAuthenticate relies on this for the forms
        /// identity name.
        /// </summary>
        public users GetUserUser(string login)
        {
            users user = this.unitOfWork.usersRepository.AsQueryable().Where(x => x.login == login).FirstOrDefault();
            return user;
        }

        public users GetUserUserById(int id)
        {
            users user = this.unitOfWork.usersRepository.GetBoth(id);
            return user;
        }

        /// <summary>
        /// Checks the identifier and password together first. If nothing matches, it reloads by
        /// identifier alone to tell NoPassword, WrongPassword and DoesNotExist apart. The only
        /// qualifying status this method sets is Success, so a hash is created only on Success. On
        /// success or when a hash is created, the client is updated and committed.
        /// </summary>
        public AuthResponse Authenticate(string user, string pass, bool createAutologinHash = false, bool allStatuses = false)
        {
            bool goodAuth = false;
            BLL.Core.Password password = new BLL.Core.Password(pass, false);
            string pwdhash = password.Hash;
            // The raw input is kept as the second accepted stored value, so a row holding the
            // plain text also matches alongside the hashed form.
            string pwdscru = pass;
            AuthStatus status = AuthStatus.DoesNotExist;

            string resulthash = string.Empty;
            clients client = null;

            // Any "@" selects email; anything else is treated as a phone number and matched
            // against mobtel. A null user throws here, outside any try.
            string type = user.Contains("@") ? "email" : "tel";

            // A failing query is logged and leaves client null, so control falls through to the
            // identifier-only lookup below.
            try
            {
                if (type == "email") 
                    client = this.unitOfWork.clientsRepository.AsQueryable().Where(x => x.email == user
                                        && (x.password == pwdhash || x.password == pwdscru)).FirstOrDefault();
                else 
                    client = this.unitOfWork.clientsRepository.AsQueryable().Where(x => x.mobtel == user
                                        && (x.password == pwdhash || x.password == pwdscru)).FirstOrDefault();
            }
            catch (Exception ex1)
            {
                BLL.Core.Logger.TraceLogST(ex1.ToString());
            }


            // Reached when no row had a matching password, or when the first query threw.
            if (client == null)
            {
                try
                {
                    if (type == "email")
                        client = this.unitOfWork.clientsRepository.AsQueryable().Where(
                            x => x.email == user).FirstOrDefault();
                    else
                        client = this.unitOfWork.clientsRepository.AsQueryable().Where(
                            x => x.mobtel == user).FirstOrDefault();
                }
                catch (Exception ex1)
                {
                    BLL.Core.Logger.TraceLogST(ex1.ToString());
                }


                if (client != null)
                {
                    // An empty stored password gives NoPassword only for non-empty input. With
                    // input "" the first query already matched x.password == "" and returned
                    // Success.
                    if (client.password == "")
                    {
                        status = AuthStatus.NoPassword;
                    }
                    else if (client.password == pwdscru)
                    {
                        status = AuthStatus.Success;
                        goodAuth = true;
                    }
                    else
                    {
                        status = AuthStatus.WrongPassword;

                        {
                            // Only the login is logged, never the password; logging failures are
                            // swallowed so they cannot change the status.
                            try
                            {
                                BLL.Core.Logger.TraceLogST("Authenticate(WrongPassword)\r\n" + user);
                            }
                            catch { }
                        }
                    }

                    
                }
                else
                {
                    status = AuthStatus.DoesNotExist;
                    client = null;
                }
            }
            else
            {
                status = AuthStatus.Success;
                goodAuth = true;
            }
            bool changed = false;

            if (client != null)
            {
                // AutologinHash is a new guid with dashes removed, which gives 32 hex characters.
                if (createAutologinHash
                    && client != null
                    && (status == AuthStatus.Success || status == AuthStatus.NotValidated ||
                        status == AuthStatus.Deactivated))
                {
                    resulthash = Guid.NewGuid().ToString().Replace("-", "");
                    changed = true;
                }
                if (goodAuth)
                {
                    changed = true;
                }

            }

            // Runs on any successful authentication or when a hash was created; the client object
            // is updated as loaded.
            if (changed)
            {
                this.unitOfWork.clientsRepository.Update(client, false);
                _ = this.unitOfWork.Commit();
            }

            // AutologinHash stays an empty string when none was generated, and User is null for
            // DoesNotExist.
            AuthResponse answer = new AuthResponse { Status = status, User = client, AutologinHash = resulthash };
            return answer;
        }



        /// <summary>
        /// Matches social_login exactly. A query exception is logged and null is returned, so
        /// callers cannot tell an error from a missing row.
        /// </summary>
        public clients getbysocial(string social)
        {
            clients client = null;
            try
            {
                client = this.unitOfWork.clientsRepository.AsQueryable().Where(x => x.social_login == social).FirstOrDefault();
            }
            catch (Exception ex1)
            {
                BLL.Core.Logger.TraceLogST(ex1.ToString());
            }
            return client;
        }



        /// <summary>
        /// Succeeds for any row whose social_login equals the given id; no password is involved.
        /// The hash and commit rules are the same as in the password overload above.
        /// </summary>
        public AuthResponse Authenticate(string facebook, bool createAutologinHash = false, bool allStatuses = false)
        {
            bool goodAuth = false;
            AuthStatus status = AuthStatus.DoesNotExist;
            string resulthash = string.Empty;
            clients client = null;
            
            try
            {
                client = this.unitOfWork.clientsRepository.AsQueryable().Where(x => x.social_login == facebook).FirstOrDefault();
            }
            catch (Exception ex1)
            {
                BLL.Core.Logger.TraceLogST(ex1.ToString());
            }
            
            if (client == null)
            {
                status = AuthStatus.DoesNotExist;
                client = null;
            }
            else
            {
                status = AuthStatus.Success;
                goodAuth = true;
            }

            bool changed = false;

            if (client != null)
            {
                if (createAutologinHash
                    && client != null
                    && (status == AuthStatus.Success || status == AuthStatus.NotValidated ||
                        status == AuthStatus.Deactivated))
                {
                    resulthash = Guid.NewGuid().ToString().Replace("-", "");
                    changed = true;
                }
                if (goodAuth)
                {
                    changed = true;
                }
            }

            if (changed)
            {
                this.unitOfWork.clientsRepository.Update(client, false);
                _ = this.unitOfWork.Commit();
            }

            AuthResponse answer = new AuthResponse { Status = status, User = client, AutologinHash = resulthash };
            return answer;
        }












        /// <summary>
        /// Status starts as Failed and means "not rejected yet". Only while it still reads Failed
        /// is the client built, inserted and turned into Success. Because both lookups query the
        /// email column, a taken email reports UsernameExists.
        /// </summary>
        public SignUpResponse SignUp(RegisterModel data)
        {
            SignUpStatus status = SignUpStatus.Failed;
            if (this.GetUserByName(data.Email) != null)
                status = SignUpStatus.UsernameExists;
            else if (this.GetUserByEmail(data.Email) != null)
                status = SignUpStatus.EmailExists;
            else if (string.IsNullOrEmpty(data.surname))
                status = SignUpStatus.SurnameIsNull;

            clients cli = null;


            if (status == SignUpStatus.Failed)
            {
                AppConfigHelper config = new AppConfigHelper(this.unitOfWork);

                // The stored password is the Password Hash; the sid comes from Password.getsid
                // with the salt from config, unlike the GetAuthSID value used by the other sign-up
                // paths.
                BLL.Core.Password pass = new BLL.Core.Password(data.Password, false);
                string salt = config.getsalt();
                string sid = pass.getsid(data.Email, data.Password, salt);
                string hash = pass.Hash;

                var da = data.address;
                string street = null;
                
                // A missing streetid becomes 0 through GetValueOrDefault. When the street or its
                // type does not resolve, address keeps data.address and street stays null.
                var dirStreet = this.unitOfWork.dir_streetRepository.GetBoth(data.streetid.GetValueOrDefault());
                if (dirStreet != null)
                {
                    var streetType = this.unitOfWork.dir_street_typeRepository.GetBoth(dirStreet.type.GetValueOrDefault());
                    if(streetType != null)
                    {
                        // Address holds two halves split by ";". The first is the full type name
                        // with the street name and the second is the Ukrainian pair, e.g. "X Y;X'
                        // Y'". The street string adds the house number for geocoding.
                        da = streetType.name_full + " " + dirStreet.name + ";" + streetType.name_full_ukr + " " + dirStreet.name_ukr;
                        street = streetType.name_full_ukr + " " + dirStreet.name_ukr +", " + data.house;
                    }
                }


                double[] coords = new double[2] { data.gmlat.GetValueOrDefault(), data.gmlng.GetValueOrDefault() };
                // Lifted comparisons with null are false. So if gmlat or gmlng is null, no
                // geocoding runs and the defaults from GetValueOrDefault are kept. For example
                // gmlat 50.4 with gmlng null stores (50.4, 0).
                if (data.gmlat <= 0 || data.gmlng <= 0)
                {
                    // Geocodes "city of id 1, street". A null street concatenates as empty, giving
                    // just "City, ".
                    coords = GetGeoCoords(
                        this.unitOfWork.dir_cityRepository.GetBoth(1).name_ukr + ", "
                        + street);
                    // GetGeoCoords returns {0,0} on any failure, so a failed lookup lands here and
                    // the configured default lat/lng are used instead. Only one value being ≤ 0
                    // keeps the geocoded pair.
                    if (coords[0] <= 0 && coords[1] <= 0)
                    {
                        var conf = config.getappconfig();
                        coords = new double[2] { conf.lat.GetValueOrDefault(), conf.lng.GetValueOrDefault() };
                    }
                }

                cli = new clients()
                {
                    email = data.Email,
                    surname = data.surname,
                    name = data.name,
                    middle_name = data.middle_name,
                    password = hash,
                    type = 0,
                    type_id = 2,
                    sid = sid,
                    tel = data.phone,
                    address = da,
                    city_id = data.cityid,
                    street_id = data.streetid,
                    house = data.house,
                    flat = data.flat,
                    door_code = data.door_code,
                    entrance = data.entrance,
                    category_id = data.category_id,
                    gmlat = coords[0],
                    gmlng = coords[1],
                    check_coord = 0,
                    gender = data.gender,
                    datecreate = DateTime.Now
                };
                // Insert with false defers the write until Commit. A throwing Commit propagates
                // out of SignUp, since nothing here catches it.
                this.unitOfWork.clientsRepository.Insert(cli, false);
                _ = this.unitOfWork.Commit();

                // Logs the committed client without password and sid; a logging failure is ignored
                // and does not undo the Success below.
                try
                {
                    string cliJson = ToLogJson(cli);
                    BLL.Core.Logger.TraceLogST("SignUp(commit)");
                    BLL.Core.Logger.TraceLogST(cliJson);
                }
                catch { }
                status = SignUpStatus.Success;
            }
            SignUpResponse answer = new SignUpResponse { Status = status, Description = "", User = cli };
            return answer;
        }






        public CityServer.DAL.Entity.not_confirmed_clients getncUserByGuid(string guid)
        {
            not_confirmed_clients client = null;

            return client;
        }



        //ПРЕ РЕГИСТРАЦИЯ (ВЕБ)
        public PreSignUpResponse PreSignup(RegisterModel data, out string guidId)
        {
            // Same rejection checks as SignUp. The confirmation guid is generated before them, so
            // the out parameter is set even when the request is rejected.
            SignUpStatus status = SignUpStatus.Failed;
            if (this.GetUserByName(data.Email) != null)
                status = SignUpStatus.UsernameExists;
            else if (this.GetUserByEmail(data.Email) != null)
                status = SignUpStatus.EmailExists;
            else if (string.IsNullOrEmpty(data.surname))
                status = SignUpStatus.SurnameIsNull;

            guidId = Guid.NewGuid().ToString().Replace("-", "");
            CityServer.DAL.Entity.not_confirmed_clients ncClient = null;

            if (status == SignUpStatus.Failed)
            {
                AppConfigHelper config = new AppConfigHelper(this.unitOfWork);
                this.unitOfWork.dir_streetRepository.GetBoth(data.streetid.GetValueOrDefault());
                
                

                BLL.Core.Password pass = new BLL.Core.Password(data.Password, false);
                string salt = config.getsalt();
                // The sid uses an empty login. PostSignup later copies this sid onto the created
                // client unchanged.
                string sid = GetAuthSID(data.Email, string.Empty, data.Password);
                
                // The confirmation expires 24 hours from now by local time, which PostSignup
                // compares against. SignUpJson is carried over so PostSignup can read the address
                // and messenger platform from it.
                ncClient = new not_confirmed_clients()
                {
                    email = data.Email,
                    surname = data.surname,
                    name = data.name,
                    middle_name = data.middle_name,
                    password = pass.Hash,
                    sid = sid,
                    gender = data.gender,
                    email_confirmation_date = DateTime.Now.AddHours(24),
                    email_confirmation_guid = guidId,
                    SignUpJson = data.SignUpJson
                };
                // The row is stored with the hashed password; no clients row exists until
                // PostSignup confirms it.
                this.unitOfWork.not_confirmed_clientsRepository.Insert(ncClient, false);
                _ = this.unitOfWork.Commit();

                try
                {
                    string cliJson = ToLogJson(ncClient);
                    BLL.Core.Logger.TraceLogST("PreSignUp(commit)");
                    BLL.Core.Logger.TraceLogST(cliJson);
                }
                catch { }
                status = SignUpStatus.Success;
            }
            PreSignUpResponse answer = new PreSignUpResponse { Status = status, Description = "", User = ncClient };
            return answer;
        }



        /// <summary>
        /// Queues an email change as a not_confirmed_clients row that PostSignup applies once the
        /// guid is confirmed. The new email must be unused, and the client id must resolve.
        /// </summary>
        public PreSignUpResponse PreChangeEmail(ChangeEmailModel model)
        {
            SignUpStatus status = SignUpStatus.Failed;
            if (this.GetUserByEmail(model.Email) != null)
                status = SignUpStatus.EmailExists;
            else if (this.GetUserByName(model.Email) != null)
                status = SignUpStatus.UsernameExists;

            var cl = this.GetUserById(model.id);
            // This check runs after the email checks and overrides them. A taken email for an
            // unknown id therefore reports UserNotFound.
            if (cl == null)
                status = SignUpStatus.UserNotFound;
            BLL.Core.Logger.TraceLogST("Request: ChangeEmail(request) - 1.1 \r\n");

            CityServer.DAL.Entity.not_confirmed_clients ncClient = null;

            if (status == SignUpStatus.Failed)
            {
                BLL.Core.Logger.TraceLogST("Request: ChangeEmail(request) - 1.2 \r\n");

                AppConfigHelper config = new AppConfigHelper(this.unitOfWork);
                BLL.Core.Logger.TraceLogST("Request: ChangeEmail(request) - 1.2 \r\n");
                BLL.Core.Logger.TraceLogST("Request: ChangeEmail(request) - 1.2 \r\n");



                string salt = config.getsalt();
                // The new sid is computed from the new email, the client's social_login and the
                // already-hashed stored password. PostSignup copies it onto the client.
                string sid = GetAuthSID(model.Email, cl.social_login, cl.password);

                // emailchange = 1 together with cl_id is what sends PostSignup down the update
                // branch rather than creating a client. The guid is not returned through a
                // parameter and is reachable only through User.email_confirmation_guid in the
                // response.
                ncClient = new not_confirmed_clients()
                {
                    email = model.Email,
                    surname = cl.surname,
                    name = cl.name,
                    middle_name = cl.middle_name,
                    cl_id = model.id,
                    sid = sid,
                    gender = cl.gender,
                    password = cl.password,
                    emailchange = 1,
                    oldemail = cl.email,
                    email_confirmation_date = DateTime.Now.AddHours(24),
                    email_confirmation_guid = Guid.NewGuid().ToString().Replace("-", "")
                };

                BLL.Core.Logger.TraceLogST("Request: ChangeEmail(request) - 1.3 \r\n");
                this.unitOfWork.not_confirmed_clientsRepository.Insert(ncClient, false);
                BLL.Core.Logger.TraceLogST("Request: ChangeEmail(request) - 1. \r\n");
                _ = this.unitOfWork.Commit();

                try
                {
                    string cliJson = ToLogJson(ncClient);
                    BLL.Core.Logger.TraceLogST("PreChangeEmail(commit)");
                    BLL.Core.Logger.TraceLogST(cliJson);
                }
                catch { }
                status = SignUpStatus.Success;
            }
            PreSignUpResponse answer = new PreSignUpResponse { Status = status, Description = "", User = ncClient };
            return answer;
        }





        /// <summary>
        /// Consumes a confirmation guid. For an email change it moves the new email and sid onto
        /// the existing client; otherwise it creates the client from the pending row or merges
        /// messenger flags into an existing one. Dashes are stripped first because stored guids
        /// have none, so both guid formats match. A null guid throws here.
        /// </summary>
        public SignUpResponse PostSignup(string emailguid)
        {
            SignUpStatus status = SignUpStatus.ConfirmNotFound;

            emailguid = emailguid.Replace("-", "");

            clients client = null;
            not_confirmed_clients ncClient = null;
            try
            {
                ncClient = this.unitOfWork.not_confirmed_clientsRepository.AsQueryable().Where(x => x.email_confirmation_guid == emailguid).FirstOrDefault();
            }
            catch(Exception ex1)
            {
                BLL.Core.Logger.TraceLogST("PostSignUp(ncUsr) Exception");
                BLL.Core.Logger.TraceLogST(ex1.ToString());
            }
            
            // Local time, matching DateTime.Now used when the expiry was written.
            var now = DateTime.Now;

            if(ncClient != null)
            {
                // Only rows with an expiry are checked; a row without one never expires. An
                // expired row is treated as not found, so the status stays ConfirmNotFound.
                if (ncClient.email_confirmation_date.HasValue && ncClient.email_confirmation_date.HasValue)
                {
                    if (ncClient.email_confirmation_date.Value < now)
                        ncClient = null;
                }
            }

            if (ncClient != null)
            {
                //0 у регистрации / 1 - у подтверждении старого_мыла
                if (ncClient.emailchange.HasValue && ncClient.emailchange.Value == 1
                    && ncClient.cl_id.HasValue)
                {

                    client = this.GetUserById(ncClient.cl_id.Value);
                    if (client != null)
                    {
                        status = SignUpStatus.Success;
                        // Overwriting the guid with a "Confirmed at" timestamp means a second
                        // visit with the same link finds no row and returns ConfirmNotFound.
                        ncClient.email_confirmation_guid = "Confirmed at " + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        // The pending row is committed as confirmed before the client is changed.
                        // If the second Commit fails, the guid is already consumed.
                        this.unitOfWork.not_confirmed_clientsRepository.Update(ncClient, false);
                        _ = this.unitOfWork.Commit();

                        client.email = ncClient.email;
                        client.sid = ncClient.sid;
                        this.unitOfWork.clientsRepository.Update(client, false);
                        _ = this.unitOfWork.Commit();

                        try
                        {
                            string cliJson = ToLogJson(client);
                            BLL.Core.Logger.TraceLogST("PostSignUp(commit)");
                            BLL.Core.Logger.TraceLogST(cliJson);
                        }
                        catch { }
                    }
                    else
                        status = SignUpStatus.ConfirmNotFound;
                }
                else
                {
                    // The row is looked up by email, so a client that registered in the meantime
                    // is merged rather than duplicated.
                    client = this.GetUserByName(ncClient.email);
                    int? messengers_flags = null;
                    dynamic data = null;
                    Messengers viber_flag = Messengers.none;
                    if(!string.IsNullOrWhiteSpace(ncClient.SignUpJson))
                    {
                        // Platform must be the exact name of a Messengers member. Enum.Parse
                        // throws on any other value, and since this runs outside any try the
                        // exception leaves PostSignup. Without SignUpJson the flag stays none and
                        // messengers_flags stays null.
                        data = Newtonsoft.Json.Linq.JObject.Parse(ncClient.SignUpJson);
                        viber_flag = Messengers.viber;
                        if (data != null)
                        {
                            viber_flag = (Messengers)Enum.Parse(typeof(Messengers), data.Platform.ToString());
                            messengers_flags = (int)viber_flag;
                        }
                    }
                    if (client != null)
                    {
                        status = SignUpStatus.UsernameExists;
                        ncClient.email_confirmation_guid = "Confirmed at " + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        // Flags are ORed as bit sets with null treated as 0; for example, existing
                        // 2 combined with new 4 stores 6.
                        client.messengers_flags = (client.messengers_flags ?? 0) | (messengers_flags ?? 0);

                        this.unitOfWork.not_confirmed_clientsRepository.Update(ncClient, false);
                        this.unitOfWork.clientsRepository.Update(client, false);
                        _ = this.unitOfWork.Commit();
                    }
                    else
                    {
                        // Coordinates start at 0 and are filled only by the geocoding below. The
                        // password and sid are taken from the pending row as they were hashed at
                        // PreSignup.
                        client = new clients()
                        {
                            email = ncClient.email,
                            surname = ncClient.surname,
                            name = ncClient.name,
                            middle_name = ncClient.middle_name,
                            password = ncClient.password,
                            gender = ncClient.gender,
                            type = 0,
                            type_id = 2,
                            check_coord = 0,
                            sid = ncClient.sid,
                            accept_rules = 1,
                            gmlat = 0,
                            gmlng = 0,
                            datecreate = DateTime.Now,
                            messengers_flags = messengers_flags
                        };

                        if (!string.IsNullOrWhiteSpace(ncClient.SignUpJson))
                        {
                            if (data != null)
                            {
                                client.house = data.House;
                                client.flat = data.Flat;
                                client.mobtel = data.Phone;
                                // Values of 0 or less become null. The dynamic JSON values are
                                // compared numerically at run time.
                                client.street_id = data.StreetId > 0 ? data.StreetId : null;
                                // Until a street resolves, both halves of the "first;second"
                                // address use the same submitted text.
                                client.address = $"{data.Address};{data.Address}";
                                client.city_id = data.CityId > 0 ? data.CityId : null;

                                if (data.StreetId > 0)
                                {
                                    dir_street dirStreet = this.unitOfWork.dir_streetRepository.Get((int)data.StreetId);
                                    if (dirStreet != null)
                                    {
                                        var sttype = this.unitOfWork.dir_street_typeRepository.GetBoth(dirStreet.type.GetValueOrDefault());
                                        // Rebuilds the two-language address from the street
                                        // directory. The Ukrainian city, short street type, street
                                        // and house form the text sent to the geocoders.
                                        client.address = sttype?.name_full + " " + dirStreet?.name + ";" + sttype?.name_full_ukr + " " + dirStreet.name_ukr;
                                        var distr = this.unitOfWork.dir_distrRepository.GetBoth(dirStreet.distr.GetValueOrDefault());
                                        var city = this.unitOfWork.dir_cityRepository.GetBoth((distr?.city_id).GetValueOrDefault());
                                        string street = city?.name_ukr + ", " + sttype?.name_short_ukr + " " + dirStreet.name_ukr + ", " + data.House;
                                        // Visicom is queried first with limit=1. Its geo_centroid
                                        // coordinates come in longitude, latitude order, which is
                                        // why index 1 is read as lat and index 0 as lng.
                                        string UriAddress = $"{ConfigHelper.Get("VisicomUrl", "https://api.visicom.ua")}/data-api/4.0/uk/search/adr_address.json" +
                                            $"?text={Uri.EscapeDataString(street)}&key={ConfigHelper.Get<string>("VisicomKey", "VISICOM_API_KEY")}&country=UA&limit=1";
                                        try
                                        {
                                            VisicomData visicomData = null;
                                            string UriData;
                                            using (var WCVisicom = new System.Net.WebClient())
                                            {
                                                UriData = WCVisicom.DownloadString(UriAddress);
                                                visicomData = Newtonsoft.Json.JsonConvert.DeserializeObject<VisicomData>(UriData);
                                            }
                                            if (visicomData?.geo_centroid != null)
                                            {
                                                client.gmlat = visicomData.geo_centroid.coordinates[1];
                                                client.gmlng = visicomData.geo_centroid.coordinates[0];
                                            }
                                            else
                                            {
                                                // Google is used only when Visicom returned no
                                                // centroid.
                                                using (var WCGoogle = new System.Net.WebClient())
                                                {
                                                    var Url = $@"{ConfigHelper.Get("GoogleUrl", "https://maps.googleapis.com")}/maps/api/geocode/json" +
                                                        $"?address={Uri.EscapeDataString(street)}&key={ConfigHelper.Get<string>("GoogleKey", "GOOGLE_API_KEY")}&language=uk";
                                                    var Data = WCGoogle.DownloadString(Url);
                                                    // After newlines are removed, the lazy match
                                                    // captures the text between `location" : {` and the
                                                    // next `}`, and it is wrapped back into braces. For
                                                    // example `"location" : { "lat" : 50.45, "lng" :
                                                    // 30.52 }` gives `{ "lat" : 50.45, "lng" : 30.52 }`.
                                                    // The match depends on the exact `" : ` spacing in
                                                    // the response.
                                                    System.Text.RegularExpressions.Regex reLoc = new System.Text.RegularExpressions.Regex("(?<=location\" : \\{).*?(?=\\})");
                                                    var locationMatch = reLoc.Match(Data.Replace("\n", string.Empty));
                                                    var locationJson = "{ " + locationMatch.Value.Trim().Replace("\\", string.Empty) + " }";
                                                    // With no match the JSON is "{  }", which still
                                                    // yields a location of (0, 0), so the client is
                                                    // stored with zero coordinates.
                                                    location loc = Newtonsoft.Json.JsonConvert.DeserializeObject<location>(locationJson);
                                                    if (loc != null)
                                                    {
                                                        client.gmlat = loc.lat;
                                                        client.gmlng = loc.lng;
                                                    }
                                                }
                                            }
                                        }
                                        catch (System.Net.WebException ex)
                                        {
                                            throw ex;
                                        }
                                    }
                                }
                            }
                        }
                        this.unitOfWork.clientsRepository.Insert(client, false);
                        var changes = this.unitOfWork.Commit();
                        ConfigHelper.Config = null;

                        // The push is sent whenever the insert was attempted, before the changes
                        // check below, with the pending row's id and the new client's id.
                        ChatBotHelper.PushMessage(viber_flag, "KC Activate User", ncClient.id, new { status = "done", client_id = client.id });

                        // The pending row is marked confirmed only when the insert committed at
                        // least one change. Otherwise the status stays ConfirmNotFound and the
                        // same guid can be used again.
                        if (changes > 0)
                        {
                            ncClient.email_confirmation_guid = "Confirmed at " + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            this.unitOfWork.not_confirmed_clientsRepository.Update(ncClient, false);
                            changes = this.unitOfWork.Commit();

                            try
                            {
                                var cliJson = ToLogJson(client);
                                BLL.Core.Logger.TraceLogST("PostSignUp(commit)");
                                BLL.Core.Logger.TraceLogST(cliJson);
                            }
                            catch { }

                            status = SignUpStatus.Success;
                        }
                    }
                }
            }


            // User is the updated, merged or newly created client, or null when the guid was
            // missing, expired or pointed at a missing client.
            SignUpResponse answer = new SignUpResponse { Status = status, Description = "", User = client };
            return answer;
        }


        //ФЕЙСБУХ СИГНАП
        public SignUpResponse SignUp(RegisterModel data, string facebook)
        {
            // Email is optional on this path, so duplicate checks run only when an email is given,
            // and a social sign-up without email is never rejected. The whole creation is wrapped
            // in a try: an exception is logged and the status stays Failed, and the client built
            // so far may still be returned.
            SignUpStatus status = SignUpStatus.Failed;
            if (!string.IsNullOrEmpty(data.Email))
            {
                if (this.GetUserByName(data.Email) != null)
                    status = SignUpStatus.UsernameExists;
                else if (this.GetUserByEmail(data.Email) != null)
                    status = SignUpStatus.EmailExists;
            }
            clients cli = null;


            if (status == SignUpStatus.Failed)
            {
                try
                {
                    AppConfigHelper config = new AppConfigHelper(this.unitOfWork);

                    BLL.Core.Logger.TraceLogST("SignUpFB - 1");

                    // A null password is normalised to "" so it can be hashed. The same "" is
                    // stored as the client's password further down.
                    if (string.IsNullOrEmpty(data.Password))
                        data.Password = "";

                    BLL.Core.Password pass = new BLL.Core.Password(data.Password);
                    string salt = config.getsalt();
                    // The sid combines email, the social id and the password, which may be "".
                    string sid = GetAuthSID(data.Email, facebook, data.Password);

                    BLL.Core.Logger.TraceLogST("SignUpFB - 2");

                    var da = data.address;
                    string street = null;

                    var dirStreet = this.unitOfWork.dir_streetRepository.GetBoth(data.streetid.GetValueOrDefault());
                    if (dirStreet != null)
                    {
                        var streetType = this.unitOfWork.dir_street_typeRepository.GetBoth(dirStreet.type.GetValueOrDefault());
                        BLL.Core.Logger.TraceLogST("SignUpFB - 3");
                        if (streetType != null)
                        {
                            da = streetType.name_full + " " + dirStreet.name + ";" + streetType.name_full_ukr + " " + dirStreet.name_ukr;
                            street = streetType.name_full_ukr + " " + dirStreet.name_ukr + ", " + data.house;
                        }
                    }

                    double[] coords = new double[2] { data.gmlat.GetValueOrDefault(), data.gmlng.GetValueOrDefault() };
                    if (data.gmlat <= 0 || data.gmlng <= 0)
                    {
                        // Uses the submitted city when it is positive; otherwise the first
                        // non-deleted city id, or 1 when none exist. For example, cityid null with
                        // cities {3 deleted, 5} gives 5.
                        int q = data.cityid.GetValueOrDefault() > 0 ? data.cityid.GetValueOrDefault() : this.unitOfWork.dir_cityRepository.GetAll()
                            .Where(x => x.deleted != 1)
                            .Select(x => x.id)
                            .DefaultIfEmpty(1)
                            .FirstOrDefault();
                        var cc = this.unitOfWork.dir_cityRepository.GetBoth(q);
                        // A city that does not resolve contributes empty text through ?., and a
                        // null street gives just the city followed by ", ".
                        coords = GetGeoCoords(cc?.name_ukr + ", " + street);
                        BLL.Core.Logger.TraceLogST("SignUpFB - 4");

                        // Falls back to the configured default coordinates only when both geocoded
                        // values are ≤ 0, which includes the {0,0} that GetGeoCoords returns on
                        // failure.
                        if (coords[0] <= 0 && coords[1] <= 0)
                        {
                            var conf = config.getappconfig();
                            coords = new double[2] { conf.lat.GetValueOrDefault(), conf.lng.GetValueOrDefault() };
                        }
                    }

                    cli = new clients()
                    {
                        email = data.Email,
                        surname = data.surname,
                        name = data.name,
                        middle_name = data.middle_name,
                        password = data.Password == "" ? "" : pass.Hash,
                        type = 0,
                        type_id = 2,
                        sid = sid,
                        tel = data.phone,
                        address = da,
                        city_id = data.cityid != 0 ? data.cityid : null,
                        street_id = data.streetid != 0 ? data.streetid : null,
                        house = data.house,
                        flat = data.flat,
                        door_code = data.door_code,
                        entrance = data.entrance,
                        category_id = data.category_id,
                        gmlat = coords[0],
                        gmlng = coords[1],
                        check_coord = 0,
                        gender = data.gender,
                        social_login = facebook,
                        accept_rules = 1,
                        datecreate = DateTime.Now
                    };
                    BLL.Core.Logger.TraceLogST("SignUpFB - 5");

                    this.unitOfWork.clientsRepository.Insert(cli, false);
                    _ = this.unitOfWork.Commit();

                    try
                    {
                        string cliJson = ToLogJson(cli);
                        BLL.Core.Logger.TraceLogST("SignUpFB(commit)");
                        BLL.Core.Logger.TraceLogST(cliJson);
                    }
                    catch { }
                    status = SignUpStatus.Success;
                    BLL.Core.Logger.TraceLogST("SignUpFB - 6");
                }
                catch (Exception ex)
                {
                    BLL.Core.Logger.TraceLogST("SignUpFB() Exception:\r\n" + ex.ToString());
                }
            }
            SignUpResponse answer = new SignUpResponse { Status = status, Description = "", User = cli };
            return answer;
        }




        /// <summary>
        /// These properties are filled by IsAuthenticate for the request's identity; currentuser or
        /// currentclient is set depending on which table matched.
        /// </summary>
        public int currentid { get; private set; }
        public string currentusername { get; private set; }
        public string currentusersnm { get; private set; }
        public users currentuser { get; private set; }
        public clients currentclient { get; private set; }

        /// <summary>
        /// Resolves the forms identity name first as a staff login and then as a client email. When
        /// neither matches, the forms ticket is signed out.
        /// </summary>
        public bool IsAuthenticate()
        {
            bool result = false;
            var username = "";
            // Only the display name is reset on each call. The id, username and entity properties
            // keep values from an earlier successful call when this one fails.
            this.currentusersnm = "";
            try
            {
                // Any failure reading the identity, for example when no HttpContext exists, leaves
                // the name empty and the result false.
                username = System.Web.HttpContext.Current.User.Identity.Name;
                if (username == null)
                    username = "";
            }
            catch { }
            if (username != "")
            {
                users user = this.GetUserUser(username);
                if (user != null)
                {
                    this.currentusername = username;
                    this.currentuser = user;
                    // Surname and name are joined and trimmed, so an empty surname with name "Ann"
                    // gives "Ann".
                    this.currentusersnm = (user.surname + " " + user.name).Trim();
                    this.currentid = user.id;
                    result = true;
                }
                else
                {
                    clients client = this.GetUserByEmail(username);
                    if (client != null)
                    {
                        this.currentusername = username;
                        this.currentclient = client;
                        this.currentusersnm = (client.surname + " " + client.name).Trim();
                        this.currentid = client.id;
                        result = true;
                    }
                    else
                        System.Web.Security.FormsAuthentication.SignOut();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns {lat, lng} from Visicom's first match for the address, or {0, 0} when the
        /// request, parsing or centroid lookup fails. Callers treat values ≤ 0 as "not found".
        /// </summary>
        public static double[] GetGeoCoords(string Address)
        {
            double[] result = new double[2];
            try
            {
                string Url = $@"{ConfigHelper.Get("VisicomUrl", "https://api.visicom.ua")}/data-api/3.0/uk/search/adr_address.json?key=VISICOM_API_KEY&country=UA&limit=1&text=" + Uri.EscapeDataString(Address);
                System.Net.WebRequest request = System.Net.WebRequest.Create(Url);
                System.Net.WebResponse response = request.GetResponse();
                string Data;


                using (System.IO.StreamReader Stream = new System.IO.StreamReader(response.GetResponseStream()))
                {
                    Data = Stream.ReadToEnd();
                }
                dynamic json_data = Newtonsoft.Json.JsonConvert.DeserializeObject(Data);
                if ((json_data != null) && (json_data.geo_centroid != null))
                {
                    // Centroid coordinates are in longitude, latitude order, so index 1 becomes
                    // lat and index 0 lng. Each value is taken as text with commas turned into
                    // dots and parsed with the invariant culture, so "30,52" reads as 30.52.
                    result[0] = double.Parse(((string)json_data.geo_centroid.coordinates[1]).Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                    result[1] = double.Parse(((string)json_data.geo_centroid.coordinates[0]).Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Deserialization target for the Visicom search response in PostSignup, where only
        /// geo_centroid is read.
        /// </summary>
        public class VisicomData
        {
            public string type { get; set; }
            public string id { get; set; }
            public string[] bbox { get; set; }
            public geo_centroid geo_centroid { get; set; }
            public string url { get; set; }

            public class properties
            {
                public string name { get; set; }
                public string categories { get; set; }
                public string street_id { get; set; }
                public string lang { get; set; }
                public string street { get; set; }
                public string street_type { get; set; }
                public string settlement_id { get; set; }
                public string settlement { get; set; }
                public string settlement_type { get; set; }
                public string copyright { get; set; }
                public string settlement_url { get; set; }
                public string street_url { get; set; }
            }
        }

        /// <summary>
        /// The coordinates array holds longitude first and latitude second.
        /// </summary>
        public  class geo_centroid
        {
            public string type { get; set; }
            public double[] coordinates { get; set; }
        }

        /// <summary>
        /// Target for the lat/lng fragment that PostSignup cuts out of the Google geocoding
        /// response; missing keys leave 0.
        /// </summary>
        public class location
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

    }
}
