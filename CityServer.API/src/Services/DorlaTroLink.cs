/*
 * Exposes a Swagger-documented WCF service through which an outside system gets a bearer token,
 * then reads and writes residents (clients) and contact-center requests, and reads reference lists
 * such as problems, causes, regions, cities, streets, reglaments, performers and information
 * pages. Each tagged operation returns a Stream of JSON. Results go through Success and
 * GetResponse, and failures go through BadRequest, which sets HTTP 400 and a fail status with an
 * ErrorCode. Every tagged operation except GetToken first checks the Authorized property against
 * the current request's Authorization header. All data access shares one UnitOfWork per service
 * instance; CreateRequest is the longest path, from validation through coordinates, performer
 * choice, storage, photos and SMS/email notices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.ServiceModel.Web;
using System.Text;
using CityServer.BLL.Core;
using CityServer.DAL.Code;
using CityServer.DAL.Contracts;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using CityServer.DAL.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SwaggerWcf.Attributes;
using SendEmail = CityServer.API.Core.SendEmail;
using SmsSender = CityServer.API.Core.SmsSender;


namespace CityServer.API.Services
{
    /// <summary>
    /// Implements IDorlaTroLink over the shared unitOfWork. It holds no per-request state of its
    /// own, so each operation rebuilds its inputs from the request object and the ambient
    /// WebOperationContext of the call.
    /// </summary>
    [SwaggerWcf("/Services/DorlaTroLink")]
    public class DorlaTroLink : IDorlaTroLink
    {
        /// <summary>
        /// Created once in the constructor and shared by every operation of this instance. Several
        /// operations cast it to the concrete UnitOfWork to reach ccommentRepository or
        /// kp_problems_repository, so replacing it with another IUnitOfWork implementation would
        /// make those casts throw.
        /// </summary>
        protected IUnitOfWork unitOfWork;

        /// <summary>
        /// Re-evaluated on every access from WebOperationContext.Current, so it is only meaningful
        /// while a WCF request is being handled. It returns false when the header is missing, empty
        /// or lacks the exact, case-sensitive "Bearer " prefix. Otherwise the decision is left to
        /// Core.ApiTokenService.ValidateToken.
        /// </summary>
        private bool Authorized
        {
            get
            {
                var authHeader = WebOperationContext.Current.IncomingRequest.Headers["Authorization"];
                if (string.IsNullOrEmpty(authHeader) || !authHeader.StartsWith("Bearer "))
                {
                    return false;
                }

                // Strips the seven-character prefix and trims the rest. For example, "Bearer
                // abc123 " becomes "abc123" before validation.
                var token = authHeader.Substring("Bearer ".Length).Trim();
                return Core.ApiTokenService.ValidateToken(token);
            }
        }

        /// <summary>
        /// Values written into the Status field of JSON responses: "ok" for successful or
        /// informational replies, and "fail" for every BadRequest body.
        /// </summary>
        private readonly string StatusOk = "ok";
        private readonly string StatusFail = "fail";

        /// <summary>
        /// Each service instance owns its own UnitOfWork, so how long the data context lives
        /// follows how long WCF keeps this instance.
        /// </summary>
        public DorlaTroLink()
        {
            this.unitOfWork = new UnitOfWork();
        }

        /// <summary>
        /// Builds the error reply. It sets the JSON content type with utf-8 and status 400 on the
        /// outgoing response, then serializes a BotBaseErrorDetail whose Code is the numeric value
        /// of the ErrorCode enum. Every failure path in this class returns through here, including
        /// authentication failures, so clients tell errors apart by Code and Message, not by HTTP
        /// status.
        /// </summary>
        protected Stream BadRequest(Core.ErrorCode code, string message)
        {
            var webOperationContext = WebOperationContext.Current;
            webOperationContext.OutgoingResponse.ContentType = "application/json; charset=utf-8";
            webOperationContext.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;

            var result = new Core.BotBaseErrorDetail()
            {
                Status = StatusFail,
                Code = (int)code,
                Message = message
            };
            var json = JsonConvert.SerializeObject(result);

            return json.ToStream();
        }

        /// <summary>
        /// Serializes obj with Newtonsoft.Json and sets the content type to application/json. A
        /// null obj yields an empty stream with the status and content type left untouched. Callers
        /// always pass a non-null object, so in practice every success reply has a JSON body.
        /// </summary>
        private Stream GetResponse(object obj)
        {
            Stream stream = "".ToStream();

            if (obj != null)
            {
                var webOperationContext = WebOperationContext.Current;
                webOperationContext.OutgoingResponse.ContentType = "application/json";
                var json = JsonConvert.SerializeObject(obj);

                stream = json.ToStream();
            }

            return stream;
        }

        /// <summary>
        /// Named entry point for successful replies. It delegates to GetResponse, so the HTTP
        /// status stays at its default.
        /// </summary>
        protected Stream Success(object obj)
        {
            return GetResponse(obj);
        }

        /// <summary>
        /// Uses the enum member name as the message. For example, ErrorCode.OperationFailed
        /// produces the message "OperationFailed".
        /// </summary>
        protected Stream BadRequest(Core.ErrorCode code)
        {
            return BadRequest(code, code.ToString());
        }

        /// <summary>
        /// Converts an entity to a JSON tree and drops the "password" and "sid" properties from
        /// every object it touches. An array has each element object stripped, and a single object
        /// is stripped itself. Non-object tokens pass through unchanged. Removing a name that is
        /// absent does nothing, so entities without these fields are returned as they are.
        /// </summary>
        private static JToken WithoutCredentials(object entity)
        {
            var token = JToken.FromObject(entity);
            // Only one level is inspected: nested objects inside an element keep their properties,
            // because only direct children of an array are visited.
            IEnumerable<JToken> items = token.Type == JTokenType.Array ? (IEnumerable<JToken>)token.Children() : new[] { token };
            foreach (var obj in items.OfType<JObject>())
            {
                obj.Remove("password");
                obj.Remove("sid");
            }
            return token;
        }


        /// <summary>
        /// The only tagged operation that does not check Authorized, since it is how a caller
        /// obtains the token the others require. An unknown API key is rejected with
        /// AuthenticationFailed. Any exception, for example a null request, is logged with stack
        /// trace and returned as OperationFailed carrying the exception message.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetToken(Requests.DorlaTroServiceTokenRequest request)
        {
            try
            {
                if (!Core.ApiTokenService.IsValidApiKey(request.ApiKey))
                {
                    return BadRequest(Core.ErrorCode.AuthenticationFailed, "Invalid API key");
                }
                // The generated token is returned to the caller and later sent back as "Bearer
                // <token>" for Authorized to validate.
                var apiToken = Core.ApiTokenService.GenerateToken(request.ApiKey);

                return Success(new Response.ServiceTokenResponse() { Status = StatusOk, Token = apiToken });

            }
            catch (Exception e)
            {
                Logger.TraceLogST("GetResponse");
                Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
            }
        }

        /// <summary>
        /// Looks up one client by phone number and returns it with password and sid removed.
        /// Authorization is checked before the null-request check, so an unauthenticated null
        /// request gets AuthenticationFailed.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetUser(Requests.DorlaTroGetClientRequest request)
        {
            if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");
            else
            {
                if (request == null)
                    return BadRequest(Core.ErrorCode.OperationFailed, "Invalid request");
                // Request logging has its own try so that a serialization failure is reported as a
                // 400 with an "Error: " prefix before any database work starts.
                try
                {
                    var json = JsonConvert.SerializeObject(request);
                    Logger.TraceLogST("GetUser(DorlaTroClientRequest request)");
                    Logger.TraceLogST(json);
                }
                catch (Exception e)
                {
                    return BadRequest(Core.ErrorCode.OperationFailed, "Error: " + e.Message);
                }

                try
                {
                    var query = unitOfWork.clientsRepository.AsQueryable();

                    // The number must equal mobtel, addtel or tel exactly. No normalization
                    // happens here, so "+380671234567" will not match a stored "671234567".
                    // FirstOrDefault picks an arbitrary match when several clients share a number,
                    // because no ordering is applied.
                    var user = query.FirstOrDefault(i => i.mobtel == request.PhoneNumber
                                 || i.addtel == request.PhoneNumber
                                 || i.tel == request.PhoneNumber);

                    // A missing client is not an error: the reply has Status "ok", Items null and
                    // a Ukrainian not-found message in Msg. Callers must check Msg or the shape of
                    // the body, not the HTTP status.
                    if (user == null)
                    {
                        return Success(new Response.BotGetReasonsResponse()
                        {
                            Msg = "Користувача не знайдено",
                            Items = null,
                            Status = StatusOk
                        });
                    }

                    return Success(WithoutCredentials(user));
                }
                catch (Exception e)
                {
                    Logger.TraceLogST("GetUser");
                    Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                    return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
                }
            }
        }

        /// <summary>
        /// Returns every client whose mobtel, addtel or tel equals PhoneNumber, optionally narrowed
        /// by full name. The result is stripped of password and sid by WithoutCredentials before it
        /// is sent.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetUsers(Requests.DorlaTroGetClientRequest request)
        {

            if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");
            else
            {
                if (request == null)
                    return BadRequest(Core.ErrorCode.OperationFailed, "Invalid request");
                try
                {
                    var json = JsonConvert.SerializeObject(request);
                    Logger.TraceLogST("GetUser(DorlaTroClientRequest request)");
                    Logger.TraceLogST(json);
                }
                catch (Exception e)
                {
                    return BadRequest(Core.ErrorCode.OperationFailed, "Error: " + e.Message);
                }

                try
                {
                    var query = unitOfWork.clientsRepository.AsQueryable();

                    // Deferred query: nothing runs until Any or serialization enumerates it.
                    var user = query.Where(i => i.mobtel == request.PhoneNumber
                                                || i.addtel == request.PhoneNumber
                                                || i.tel == request.PhoneNumber);

                    // The empty check only covers the phone match. If the later name filter
                    // removes every row, the reply is an empty JSON array rather than this
                    // message.
                    if (!user.Any())
                    {
                        return Success(new Response.BotGetReasonsResponse()
                        {
                            Msg = "Лист користувачів пустий",
                            Items = null,
                            Status = StatusOk
                        });
                    }

                    // Name filtering happens only when both Name and Surname are non-blank.
                    // Supplying just one of them is ignored, and the unordered phone matches are
                    // returned.
                    if (!string.IsNullOrWhiteSpace(request.Name) && !string.IsNullOrWhiteSpace(request.Surname))
                    {
                        // Reuses the query variable for the narrowed sequence built on the
                        // phone-filtered user query. Name and surname must match exactly.
                        query = user.Where(i => i.surname == request.Surname && i.name == request.Name);
                        if (!string.IsNullOrWhiteSpace(request.Middlename))
                        {
                            query = query.Where(e => e.middle_name == request.Middlename);
                        }
                        // Only this filtered path is sorted, newest datecreate first. For example,
                        // three namesakes created in March, May and January come back in the order
                        // May, March, January.
                        user = query.OrderByDescending(e => e.datecreate);
                    }

                    // Passing the query to WithoutCredentials runs it through JToken.FromObject,
                    // which yields a JSON array, so every element loses password and sid.
                    return Success(WithoutCredentials(user));
                }
                catch (Exception e)
                {
                    Logger.TraceLogST("GetUser");
                    Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                    return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
                }
            }
        }

        /// <summary>
        /// Gathers one contact-center request together with its client, city, street, district and
        /// comments into a GetRequestInfoResponse. Each lookup in the chain must succeed, otherwise
        /// ElementNotFound names the missing piece. The null check comes before the authorization
        /// check in this and the following request-based operations.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetFullRequestInfo(DorlaTroGetRequest request)
        {
            // Logging runs before the null check. Serializing a null request just writes "null" to
            // the log, so this line does not fail on null input.
            var json = JsonConvert.SerializeObject(request);
            Logger.TraceLogST("UpdateRequest(DorlaTroUpdateRequest request)");
            Logger.TraceLogST(json);

            if (request == null)
            {
                return BadRequest(Core.ErrorCode.OperationFailed, "Request cannot be null.");
            }
            else if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");
            else
            {
                try
                {
                    // ContactCenterId is cast to long for Find. The first failed lookup ends the
                    // method, so later lookups never run for a request that does not exist.
                    var syvivelRequest = unitOfWork.contact_centerRepository.Find((long)request.ContactCenterId);
                    if (syvivelRequest == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "Not found request");
                    }

                    // A null foreign key is replaced by -1 before the lookup, so a request without
                    // a client, city or street falls into the matching ElementNotFound reply
                    // instead of passing null to Get.
                    var client = unitOfWork.clientsRepository.Get(syvivelRequest.client_id.GetValueOrDefault(-1));
                    if (client == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "Not found client");
                    }

                    var dirCity = unitOfWork.dir_cityRepository.Get(syvivelRequest.city_id.GetValueOrDefault(-1));
                    if (dirCity == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "Not found city");
                    }

                    var dirStreet = unitOfWork.dir_streetRepository.Get(syvivelRequest.street_id.GetValueOrDefault(-1));
                    if (dirStreet == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "Not found street");
                    }

                    // The district is not stored on the request. It is taken from the street's
                    // distr, so a street without a district makes the whole call fail with "Not
                    // found distr".
                    var dirDistr = unitOfWork.dir_distrRepository.Get(dirStreet.distr.GetValueOrDefault(-1));
                    if (dirDistr == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "Not found distr");
                    }

                    // Comments are selected by cc_id equal to the incoming ContactCenterId and
                    // materialized with ToList when the response is built.
                    var ccComment = ((UnitOfWork)unitOfWork).ccommentRepository.GetAllWhere(e => e.cc_id == request.ContactCenterId);

                    // City, District and Street are returned as whole directory entities.
                    // PersonRequestType, RequestDetail and TORVAVANRequestStatus are always null
                    // here, and PhoneNumber is taken only from the client's mobtel.
                    Response.GetRequestInfoResponse response = new Response.GetRequestInfoResponse()
                    {
                        ContactCenterId = syvivelRequest.id,
                        LastName = client.surname,
                        FirstName = client.name,
                        MiddleName = client.middle_name,
                        PhoneNumber = client.mobtel,
                        RequestType = syvivelRequest.type_id,
                        PersonRequestType = null,
                        RequestSubject = syvivelRequest.subject_id,
                        RequestDetail = null,
                        City = dirCity,
                        District = dirDistr,
                        Street = dirStreet,
                        House = syvivelRequest.house,
                        BuildingNumber = syvivelRequest.entrance,
                        ApartmentNumber = syvivelRequest.flat,
                        ApplicationStatus = syvivelRequest.perfomed,
                        TORVAVANRequestStatus = null,
                        TORVAVANRequestComment = ccComment.ToList(),
                        EditDate = syvivelRequest.date_change_offer,
                        CreationDate = syvivelRequest.create_date
                    };

                    return Success(response);
                }
                catch (Exception e)
                {
                    Logger.TraceLogST("GetUser");
                    Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                    return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
                }
            }
        }


        /// <summary>
        /// Returns the comment list for one contact-center request inside
        /// GetHistoryRequestResponse. Any exception is logged and returned as OperationFailed.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetRequestHistory(DorlaTroGetRequest request)
        {
            var json = JsonConvert.SerializeObject(request);
            Logger.TraceLogST("UpdateRequest(DorlaTroUpdateRequest request)");
            Logger.TraceLogST(json);

            if (request == null)
            {
                return BadRequest(Core.ErrorCode.OperationFailed, "Request cannot be null.");
            }
            else if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");
            else
            {
                try
                {
                    // Uses Get, unlike the Find used in GetFullRequestInfo, with the same long
                    // conversion of ContactCenterId.
                    var syvivelRequest = unitOfWork.contact_centerRepository.Get((long)request.ContactCenterId);

                    // Filters comments by the loaded request's id through the concrete UnitOfWork,
                    // so the cast requirement on unitOfWork applies here too.
                    var ccComment = ((UnitOfWork)unitOfWork).ccommentRepository.GetAllWhere(c => c.cc_id == syvivelRequest.id);


                    Response.GetHistoryRequestResponse response = new Response.GetHistoryRequestResponse
                    {
                        Comments = ccComment.ToList(),
                    };

                    return Success(response);


                }
                catch (Exception e)
                {
                    Logger.TraceLogST("GetUser");
                    Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                    return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
                }
            }
        }
        /// <summary>
        /// Registers a new client. The steps are: normalize phone numbers, reject a phone already
        /// in use, validate the street, its district and the district's city, derive password hash
        /// and sid, build the clients row, then commit. Validation failures return 400 replies.
        /// Only the insert and commit are inside the try, so exceptions from the earlier steps are
        /// not turned into a 400 by this method.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream CreateUser(DorlaTroCreateClientRequest request)
        {
            Logger.TraceLogST("CreateUser(DorlaTroCreateClientRequest request)");


            // Unlike most operations here, authorization is checked before the null-request check,
            // and the request body is not written to the log, because it carries a password.
            if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");


            if (request == null)
            {
                return BadRequest(Core.ErrorCode.OperationFailed, "Request cant be null.");
            }

            // Drops the country prefix so numbers are stored in local form. For example,
            // "+380671234567" becomes "671234567". The uniqueness check below sees the shortened
            // value.
            if (request.mobtel.StartsWith("+380"))
                request.mobtel = request.mobtel.Substring(4);

            // IsUniqueUser compares only PhoneNumber against mobtel, addtel and tel. The name
            // fields set here do not influence the result, so two different people cannot register
            // the same phone.
            if (!IsUniqueUser(new Requests.DorlaTroGetClientRequest
            {
                Middlename = request.middle_name,
                Name = request.name,
                Surname = request.surname,
                PhoneNumber = request.mobtel
            }))
            {
                return BadRequest(Core.ErrorCode.OperationFailed, "User Exist");
            }

            // Created before the address checks but used only later, for the salt.
            var configHelper = new AppConfigHelper(this.unitOfWork);
            // GetBoth is given the street id cast to int. A missing street and a street flagged
            // deleted == 1 both produce the same InvalidParameters reply quoting the requested id.
            var street = unitOfWork.dir_streetRepository.GetBoth((int)request.street_id);
            if (street == null || street.deleted == 1)
                return BadRequest(Core.ErrorCode.InvalidParameters, $"Street id='{request.street_id}' not found");

            // The district comes from the street and the city from the district. These lookups
            // only gate the request: the stored city_id is still request.city_id, not the city
            // found here.
            var distr = unitOfWork.dir_distrRepository.GetBoth(street.distr.GetValueOrDefault());
            if (distr == null)
                return BadRequest(Core.ErrorCode.InvalidParameters, $"Street district id='{street.distr}' not found");

            var city = unitOfWork.dir_cityRepository.GetBoth(distr.city_id.GetValueOrDefault());
            if (city == null)
                return BadRequest(Core.ErrorCode.InvalidParameters, $"Street city id='{distr.city_id}' not found");


            // Same prefix stripping as mobtel, but guarded for null because tel is optional.
            // addtel is stored exactly as sent.
            if (request.tel != null && request.tel.StartsWith("+380"))
                request.tel = request.tel.Substring(4);

            // Password wraps the plain password. Only its Hash is stored in the clients row, never
            // the plain text.
            Password password = new Password(request.password, false);
            string cred = request.email + ":" + request.password;

            string authorization = Convert.ToBase64String(Encoding.Default.GetBytes(cred.ToCharArray()));
            // The sid is derived from email, password and the configured salt. A change of salt or
            // email therefore yields a different sid for the same password.
            string salt = configHelper.getsalt();
            string sid = password.getsid(request.email, request.password, salt);

            // Copies the request fields one to one. The only derived values are datecreate, set to
            // UtcNow, and the password and sid fields computed above.
            clients newClient = new clients()
            {
                surname = request.surname,
                name = request.name,
                middle_name = request.middle_name,
                city_id = request.city_id,
                tel = request.tel,

                email = request.email,
                datecreate = DateTime.UtcNow,
                type = request.type,
                address = request.address,
                street_id = request.street_id,
                house = request.house,
                flat = request.flat,
                gmlat = request.gmlat,
                gmlng = request.gmlng,
                gender = request.gender,
                mobtel = request.mobtel,
                social = request.social,
                check_coord = request.check_coord,
                password = password.Hash,
                social_login = request.social_login,
                sid = sid,
                addtel = request.addtel,
                avatar = request.avatar
            };

            // An unparsable or missing birthdayDate does not reject the request. The birthday is
            // stored as DateTime.MinValue instead.
            newClient.birthday = DateTime.TryParse(request.birthdayDate, out var parsedDate)
                ? parsedDate
                : default(DateTime);

            newClient.title = request.title;
            newClient.type_id = request.type_id;
            newClient.category_id = request.category_id;
            newClient.statuses = request.statuses;
            newClient.door_code = request.door_code;
            newClient.entrance = request.entrance;
            newClient.block = request.block;
            newClient.accept_rules = request.accept_rules;
            newClient.messengers_flags = request.messengers_flags;

            try
            {
                // A Commit result of -1 is reported as a generic OperationFailed. Exceptions
                // thrown by Insert or Commit are logged and returned with their message.
                unitOfWork.clientsRepository.Insert(newClient, false);

                if (unitOfWork.Commit() == -1)
                    return BadRequest(Core.ErrorCode.OperationFailed, "An unknown error occurred during data commit. See server log file for details.");

                // The new id is read from newClient after Commit and returned with a confirmation
                // message. The reply has no Status field.
                return Success(new
                {
                    Msg = "Client was created successful",
                    Id = newClient.id
                });
            }
            catch (Exception e)
            {
                Logger.TraceLogST("Error while creating a new client: " + e.Message);
                return BadRequest(Core.ErrorCode.OperationFailed,
                    "Error while creating a new client: " + e.Message);
            }
        }

        /// <summary>
        /// Registers a resident's request. It validates required fields, the client and the
        /// address, which is street-based or city-only depending on IsMorPort. It then resolves
        /// problem and cause, computes coordinates and deadlines, and chooses a performer. A
        /// request whose AcbboId matches an existing record updates that record. Otherwise it
        /// inserts a new contact_center plus an opening comment, saves photos, and sends SMS and
        /// email to the client when possible.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream CreateRequest(DorlaTroAddRequest request)
        {
            var json = JsonConvert.SerializeObject(request);
            Logger.TraceLogST("CreateUser(DorlaTroCreateClientRequest request)");
            Logger.TraceLogST(json);
            if (request == null)
            {
                return BadRequest(Core.ErrorCode.OperationFailed, "Request cant be null.");
            }
            else if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");
            else
            {
                try
                {
                    // UserId, ProblemId, ReasonId and a non-blank Comment are required in both
                    // modes. Later code reads .Value on these nullable ids, which is only valid
                    // because of this check.
                    if (request.UserId == null || request.ProblemId == null || request.ReasonId == null ||
                    string.IsNullOrWhiteSpace(request.Comment))
                    {
                        return BadRequest(Core.ErrorCode.InvalidParameters, "UserId, ProblemId, ReasonId or comment is empty");
                    }

                    // The IsMorPort setting switches address modes. When false, StreetId and House
                    // are required and the city is derived from the street. When true, only CityId
                    // is required and street, type and district stay null.
                    if (!ConfigHelper.Get<bool>("IsMorPort", false) && (request.StreetId == null || string.IsNullOrWhiteSpace(request.House)))
                    {
                        return BadRequest(Core.ErrorCode.InvalidParameters, "Street id or building number is empty");
                    }

                    if (ConfigHelper.Get<bool>("IsMorPort", false) && request.CityId == null)
                    {
                        return BadRequest(Core.ErrorCode.InvalidParameters, "City id is empty");
                    }

                    // A missing client gives ElementNotFound. A client with blocked == 1 is
                    // refused with OperationFailed before any address work.
                    var client = unitOfWork.clientsRepository.AsQueryable()
                    .FirstOrDefault(i => i.id == request.UserId.Value);

                    if (client == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "User with specified id not found");
                    }

                    if (client.blocked == 1)
                    {
                        return BadRequest(Core.ErrorCode.OperationFailed, "User is blocked");
                    }

                    dir_street street = null;
                    dir_street_type streetType = null;
                    dir_distr distr = null;

                    // Street-based mode resolves street, street type and district in that order. A
                    // missing or deleted street, a missing type or a missing district each stop
                    // the request with OperationFailed.
                    if (!ConfigHelper.Get<bool>("IsMorPort", false))
                    {
                        street = unitOfWork.dir_streetRepository.AsQueryable()
                            .FirstOrDefault(i => i.id == request.StreetId.Value);

                        if (street == null || street.deleted == 1)
                        {
                            return BadRequest(Core.ErrorCode.OperationFailed, "Street id not found");
                        }

                        streetType = unitOfWork.dir_street_typeRepository.AsQueryable()
                            .FirstOrDefault(i => i.id == street.type.Value);

                        if (streetType == null)
                        {
                            return BadRequest(Core.ErrorCode.OperationFailed, "Type id not found");
                        }

                        distr = unitOfWork.dir_distrRepository.AsQueryable()
                            .FirstOrDefault(i => i.id == street.distr.Value);

                        if (distr == null)
                        {
                            return BadRequest(Core.ErrorCode.OperationFailed, "Street hasn't district");
                        }
                    }

                    // AsEnumerable moves the comparison into memory over all loaded cities. Inside
                    // the lambda the ternary reads distr.city_id only when isMorPort is false,
                    // which is exactly when distr was assigned above, so the null distr of
                    // city-only mode is never dereferenced.
                    bool isMorPort = ConfigHelper.Get<bool>("IsMorPort", false);
                    var city = unitOfWork.dir_cityRepository.AsQueryable()
                        .AsEnumerable()
                        .FirstOrDefault(i =>
                        i.id == (isMorPort ? request.CityId : distr.city_id.Value));



                    if (city == null)
                    {
                        return BadRequest(Core.ErrorCode.OperationFailed, "City not found");
                    }



                    // Problem and cause are looked up independently by id. The cause is not
                    // checked to belong to the chosen problem.
                    var problem = unitOfWork.dir_cc_problemRepository.AsQueryable()
                        .FirstOrDefault(i =>
                        i.id == request.ProblemId.Value
                        );


                    if (problem == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "Problem with specified id not found");
                    }


                    var cause = unitOfWork.dir_cc_causeRepository.AsQueryable()
                        .FirstOrDefault(i =>
                        i.id == request.ReasonId.Value
                        );


                    if (cause == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "Cause with specified id not found");
                    }

                    #region Get gps coordinates

                    // Starts at 0,0, which the fallback below treats as "no coordinates". city_op
                    // is filled by getvcomcitycoord through ref but is not used further here.
                    string city_op = null;
                    double?[] coord =
                    {
                        0,
                        0
                    };
                    // In city-only mode only the city name is geocoded. Street mode passes city,
                    // street and house, and the null-conditional on street keeps the call valid
                    // even though street is always set in that branch.
                    if (isMorPort)
                    {
                        var cityCoord = GeoHelper.getvcomcitycoord(city.name_ukr, ref city_op);
                        coord[0] = cityCoord[0];
                        coord[1] = cityCoord[1];
                    }
                    else
                    {

                        coord = GeoHelper.getvcomcoord(city.name_ukr, null, street?.name_ukr, request.House);
                    }

                    // Fallback chain: geocoded point, then the client's stored gmlat/gmlng, then
                    // the configured "lat"/"lng" defaults, which are 0 when unset. A zero in
                    // either axis counts as missing, so a result of (48.5, 0) falls through to the
                    // client's coordinates.
                    if (coord[0] == 0 || coord[1] == 0)
                    {
                        coord = new[]
                        {
                            client.gmlat,
                            client.gmlng
                        };
                        if (!coord[0].HasValue ||
                            !coord[1].HasValue ||
                            coord[0] == 0 ||
                            coord[1] == 0)
                            coord = new[]
                            {
                                ConfigHelper.Get<double?>("lat",
                                    0),
                                ConfigHelper.Get<double?>("lng", 0)
                            };
                    }

                    #endregion

                    // Local time is used for every timestamp of the new request, while CreateUser
                    // stamps clients with UtcNow.
                    var nowDateTime = DateTime.Now;
                    // The deadline is now plus the reglament's time in hours. For example, at
                    // 10:15 with time = 48, dateFromReglament is two days later at 10:15, which
                    // gives plan_date that day and plan_time 10:15:00.
                    var issueReglament = unitOfWork.dir_reglamentRepository.GetBoth((int)cause.reglament_id);
                    var dateFromReglament = nowDateTime.AddHours((double)issueReglament.time);

                    // The first user with role_id 9 becomes creator_user_id of a new request and
                    // the author of its opening comment. The new-record path reads dispatcher.id
                    // directly.
                    var dispatcher = unitOfWork.usersRepository.AsQueryable()
                        .FirstOrDefault(e => e.role_id == 9);

                    // Performer resolution is shared by both the update-by-AcbboId path and the
                    // insert path: kpid holds the chosen performer id, and a value of 0 or less
                    // means none was found.
                    Contact_centerHelper ccHelper = new Contact_centerHelper(this.unitOfWork);
                    int kpid = 0;



                    // When AcbboId is given and a contact_center with the same acbboId exists,
                    // that record is overwritten and the method returns early. No new record,
                    // opening comment, SMS or email is produced in that case. With no match,
                    // execution falls through to the normal insert.
                    if (request.AcbboId is int)
                    {
                        var application = unitOfWork.contact_centerRepository.AsQueryable().FirstOrDefault(x => x.acbboId == request.AcbboId);

                        if (application != null)
                        {
                            application.city_id = city.id;
                            application.street_id = street?.id;
                            // Builds a bilingual address joined by ";". For example, type "vul."
                            // with street "Shevchenka" gives "vul. Shevchenka;" followed by the
                            // Ukrainian type and name. In city-only mode every part is null,
                            // leaving just the spaces and the ";".
                            application.address = streetType?.name_full + " " + street?.name + ";" + streetType?.name_full_ukr + " " + street?.name_ukr;
                            application.house = request.House;
                            // Flat is cut to at most 45 characters, so a 50-character value keeps
                            // its first 45.
                            application.flat = request.Flat?.Length > 45 ? request.Flat.Substring(0, 45) : request.Flat;
                            application.lat = coord[0];
                            application.lng = coord[1];
                            application.problem_id = problem.id;
                            application.cause_id = cause.id;
                            application.note = request.Comment;
                            application.is_public = (sbyte)(request.ShowOnSite ? 1 : 0);
                            application.client_id = request.UserId;
                            application.perfomed = 0;

                            application.is_mobileapp = 0;
                            application.is_chatbot = 0;

                            application.source_id = 13; //2022.08.19 Need set source id to "от жителя"==13
                            application.blocked = 0;
                            application.performer_waiting = 0;
                            application.change_offer = 0;
                            application.close_offer = 0;

                            application.type_id = 1; //1 - доступен заявителю
                            application.token_id = 1; //1 - доступен
                            application.subject_id = 1; //1 - запрос на выполнение услуги

                            application.acbboId = request.AcbboId;
                            // The updated record starts unapproved and becomes approved = 1 only
                            // if a performer is found below.
                            application.approved = 0;

                            // First choice is the performer tied to the street, house and the
                            // cause's exec value. execs stores the id wrapped in underscores, for
                            // example 17 becomes "_17_".
                            if (street?.id is int && !string.IsNullOrEmpty(request.House))
                            {
                                kpid = ccHelper.getkpidfromaddress(street.id, request.House, (int)cause.exec);
                                if (kpid > 0)
                                {
                                    application.approved = 1;
                                    application.exec_id = kpid;
                                    application.execs = string.Format("_{0}_", kpid);
                                }
                            }

                            // If no address-based performer exists, the performer is chosen by the
                            // cause alone. This fallback also clears the user field.
                            if (kpid <= 0)
                            {
                                kpid = ccHelper.getkpidbycause((int)cause.exec);
                                if (kpid > 0)
                                {
                                    application.approved = 1;
                                    application.exec_id = kpid;
                                    application.execs = string.Format("_{0}_", kpid);
                                    application.user = "";
                                }
                            }

                            // Saved before photos are written, so FileService.SaveToFile receives
                            // the id of a stored record.
                            unitOfWork.contact_centerRepository.Update(application, false);
                            unitOfWork.Commit();

                            // Photos are saved one by one after the commit. A failure part way
                            // through reaches the outer catch with the record already updated.
                            if (request.Photos != null)
                                foreach (var photo in request.Photos)
                                {
                                    Core.FileService.SaveToFile(application.id, photo);
                                }

                            // Returns the updated record's id with Status "ok" and a message
                            // saying it was updated by acbboId.
                            return Success(new
                            {
                                Id = application.id,
                                Status = StatusOk,
                                Msg = "Заявка обновлена (по acbboId)"
                            });
                        }
                    }
                    // A flat of "0" is treated as no flat and stored as null. This happens after
                    // the update path, which keeps "0" as sent.
                    if (request.Flat == "0")
                        request.Flat = null;

                    Logger.TraceLogST($"CreateRequest: Lat = {coord[0]}");
                    Logger.TraceLogST($"CreateRequest: Lng = {coord[1]}");

                    // The new record is marked approved = 1 from the start and has
                    // performer_waiting = 1. When the is_mariupol setting equals 1, target_date,
                    // plan_date, plan_time and reglament are left null instead of taking the
                    // reglament deadline.
                    contact_center ccContact_center = new contact_center()
                    {
                        city_id = city.id,
                        street_id = street?.id,
                        address =
                            streetType?.name_full + " " + street?.name + ";" + streetType?.name_full_ukr + " " +
                            street?.name_ukr,
                        house = request.House,
                        flat = request.Flat?.Length > 45 ? request.Flat.Substring(0, 45) : request.Flat,
                        lat = coord[0],
                        lng = coord[1],

                        date = nowDateTime.Date,
                        create_date = nowDateTime,
                        recive_date = nowDateTime,
                        begin_date = nowDateTime,
                        target_date = ConfigHelper.Get<int>("is_mariupol", 0) == 1 ? null : (DateTime?)dateFromReglament,
                        plan_date = ConfigHelper.Get<int>("is_mariupol", 0) == 1 ? null : (DateTime?)dateFromReglament.Date,
                        plan_time = ConfigHelper.Get<int>("is_mariupol", 0) == 1
                            ? null
                            : (TimeSpan?)new TimeSpan(dateFromReglament.Hour, dateFromReglament.Minute, 0),
                        reglament = ConfigHelper.Get<int>("is_mariupol", 0) == 1
                            ? null
                            : (int?)issueReglament.time,
                        time = new TimeSpan(nowDateTime.Hour, nowDateTime.Minute, 0),
                        problem_id = problem.id,
                        cause_id = cause.id,
                        note = request.Comment,
                        is_public = (sbyte)(request.ShowOnSite ? 1 : 0),
                        client_id = request.UserId,
                        perfomed = 0,
                        is_mobileapp = 0,
                        is_chatbot = 0,
                        source_id = 13, //2022.08.19 Need set source id to "от жителя"==13
                        blocked = 0,
                        creator_user_id = dispatcher.id,
                        performer_waiting = 1,
                        change_offer = 0,
                        read = 0,
                        close_offer = 0,
                        type_id = 1, //1 - доступен заявителю
                        token_id = 1, //1 - доступен
                        subject_id = 1, //1 - запрос на выполнение услуги
                        acbboId = request.AcbboId,
                        approved = 1
                    };

                    // Same two-stage performer choice as the update path. The address-based lookup
                    // runs only when a street exists and House is non-empty, so it is skipped in
                    // city-only mode. kpid may still hold 0 from earlier, which lets the
                    // cause-based fallback run.
                    if (street?.id is int && !string.IsNullOrEmpty(request.House))
                    {
                        kpid = ccHelper.getkpidfromaddress(street.id, request.House, (int)cause.exec);
                        if (kpid > 0)
                        {
                            ccContact_center.approved = 1;
                            ccContact_center.exec_id = kpid;
                            ccContact_center.execs = string.Format("_{0}_", kpid);
                        }
                    }

                    if (kpid <= 0)
                    {
                        kpid = ccHelper.getkpidbycause((int)cause.exec);
                        if (kpid > 0)
                        {
                            ccContact_center.approved = 1;
                            ccContact_center.exec_id = kpid;
                            ccContact_center.execs = string.Format("_{0}_", kpid);
                            ccContact_center.user = "";
                        }
                    }

                    // Two commits in this order: the first stores the request, and the opening
                    // comment then reads ccContact_center.id for its cc_id. Merging them would let
                    // the comment point at an id not yet known.
                    unitOfWork.contact_centerRepository.Insert(ccContact_center, false);

                    unitOfWork.Commit();
                    ((UnitOfWork)unitOfWork).ccommentRepository.Insert(new cc_comment
                    {
                        cc_id = ccContact_center.id,
                        changes = string.Empty,
                        date = DateTime.Now,
                        user_id = ccContact_center.creator_user_id,
                        text = "Заявку прийнято"
                    }, false);

                    // Only the second commit's result is compared with -1. On -1 no photos are
                    // saved and no messages are sent.
                    if (unitOfWork.Commit() == -1)
                        return BadRequest(Core.ErrorCode.OperationFailed,
                            "An unknown error occurred during data commit. See server log file for details.");

                    // Photos are stored under the new record's id after both commits.
                    if (request.Photos != null)
                        foreach (var photo in request.Photos)
                        {
                            Core.FileService.SaveToFile(ccContact_center.id, photo);
                        }

                    //Send SMS
                    string smsLogin = ConfigHelper.Get<string>("infobip_login", string.Empty);
                    string smsPass = ConfigHelper.Get<string>("infobip_pass", string.Empty);

                    // Suffix that appends the external number to the displayed request number. For
                    // example, id 123 with acbboId 55 is shown as "№123/55", and without an
                    // acbboId just "№123".
                    string contactCenterCampaignId =
                        ccContact_center.acbboId == null ? "" : "/" + ccContact_center.acbboId;

                    // The SMS is sent only when the client has a mobtel and both infobip_login and
                    // infobip_pass are configured. Otherwise it is skipped silently.
                    if (!string.IsNullOrEmpty(client.mobtel) && !string.IsNullOrEmpty(smsLogin) &&
                        !string.IsNullOrEmpty(smsPass))
                    {
                        // When the is_krivrog setting equals 1, the text adds a salutation chosen
                        // by gender (2 selects the feminine form) and the client's name. Any other
                        // value uses a short confirmation with the number only.
                        string smsTextBuffer =
                            ConfigHelper.Get<int>("is_krivrog", 0) == 1
                            ? String.Format("{0} {1}, Вашу заявку зареєстровано за номером №{2}{3}",
                                client.gender == 2 ? "Шановна пані" : "Шановний пане",
                                client.name,
                                ccContact_center.id,
                                contactCenterCampaignId)
                            : String.Format("Ваше звернення №{0}{1} прийнято в роботу", ccContact_center.id,
                                contactCenterCampaignId);

                        // The sms_Service setting (default 0) picks the sending service inside
                        // SmsSender. The request id is passed along with phone and text.
                        SmsSender.Send(
                            ConfigHelper.Get<int>("sms_Service", 0), smsLogin, smsPass,
                            client.mobtel, smsTextBuffer, ccContact_center.id);
                    }

                    //Send Email
                    if (!string.IsNullOrEmpty(client.email))
                    {
                        bool resMsgServSend = false;
                        string resMsg = "";
                        // The email goes to any client with an email address, with no
                        // configuration gate. Subject and body wording switch on the same
                        // is_krivrog setting, and the body ends with a <br/> and the base_domain
                        // setting.
                        string emailTextBuffer =
                            (ConfigHelper.Get<int>("is_krivrog", 0) == 0
                            ? String.Format("Ваше звернення №{0}{1} прийнято в роботу", ccContact_center.id,
                                contactCenterCampaignId)
                            : String.Format("Ваша заявка №{0}{1} прийнята в роботу", ccContact_center.id,
                                contactCenterCampaignId))
                            + "<br/>" + ConfigHelper.Get<string>("base_domain", string.Empty);
                        // The trailing true argument and the two ref outputs belong to
                        // SendEmail.Send. Their results are not inspected, so the success reply
                        // does not depend on the email.
                        SendEmail.Send(ConfigHelper.Get<int>("is_krivrog", 0) == 0
                            ? "Ваше звернення прийнято в роботу"
                            : "Ваша заявка прийнята в роботу",
                            emailTextBuffer, client.email, true, ref resMsgServSend, ref resMsg);
                    }

                    // Returns only the new id and Status "ok". Exceptions from any step, including
                    // SMS and email, are logged and become OperationFailed even if the record was
                    // already saved.
                    return Success(new
                    {
                        Id = ccContact_center.id,
                        Status = StatusOk
                    });
                }
                catch (Exception e)
                {
                    Logger.TraceLogST("CreateRequest");
                    Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                    return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
                }
            }
        }

        /// <summary>
        /// Rewrites an existing contact-center request found by RequestId, using the same
        /// validation, address resolution, coordinate fallback and reglament deadline as
        /// CreateRequest. It does not choose a performer, does not add a comment and sends no
        /// notifications.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream UpdateRequest(Requests.DorlaTroUpdateRequest request)
        {
            var json = JsonConvert.SerializeObject(request);
            Logger.TraceLogST("UpdateRequest(DorlaTroUpdateRequest request)");
            Logger.TraceLogST(json);


            if (request == null)
            {
                return BadRequest(Core.ErrorCode.OperationFailed, "Request cannot be null.");
            }
            else if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");
            else
            {
                try
                {
                    // Same required-field and IsMorPort rules as CreateRequest, so a caller can
                    // send the same payload shape to either operation.
                    if (request.UserId == null || request.ProblemId == null || request.ReasonId == null ||
                    string.IsNullOrWhiteSpace(request.Comment))
                    {
                        return BadRequest(Core.ErrorCode.InvalidParameters, "UserId, ProblemId, ReasonId or comment is empty");
                    }

                    if (!ConfigHelper.Get<bool>("IsMorPort", false) && (request.StreetId == null || string.IsNullOrWhiteSpace(request.House)))
                    {
                        return BadRequest(Core.ErrorCode.InvalidParameters, "Street id or building number is empty");
                    }

                    if (ConfigHelper.Get<bool>("IsMorPort", false) && request.CityId == null)
                    {
                        return BadRequest(Core.ErrorCode.InvalidParameters, "City id is empty");
                    }

                    var client = unitOfWork.clientsRepository.AsQueryable()
                    .FirstOrDefault(i => i.id == request.UserId.Value);

                    if (client == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "User with specified id not found");
                    }

                    if (client.blocked == 1)
                    {
                        return BadRequest(Core.ErrorCode.OperationFailed, "User is blocked");
                    }

                    dir_street street = null;
                    dir_street_type streetType = null;
                    dir_distr distr = null;

                    if (!ConfigHelper.Get<bool>("IsMorPort", false))
                    {
                        street = unitOfWork.dir_streetRepository.AsQueryable()
                            .FirstOrDefault(i => i.id == request.StreetId.Value);

                        if (street == null || street.deleted == 1)
                        {
                            return BadRequest(Core.ErrorCode.OperationFailed, "Street id not found");
                        }

                        streetType = unitOfWork.dir_street_typeRepository.AsQueryable()
                            .FirstOrDefault(i => i.id == street.type.Value);

                        if (streetType == null)
                        {
                            return BadRequest(Core.ErrorCode.OperationFailed, "Type id not found");
                        }

                        distr = unitOfWork.dir_distrRepository.AsQueryable()
                            .FirstOrDefault(i => i.id == street.distr.Value);

                        if (distr == null)
                        {
                            return BadRequest(Core.ErrorCode.OperationFailed, "Street hasn't district");
                        }
                    }


                    // The target record is located only after client and address checks pass. A
                    // missing RequestId match gives ElementNotFound.
                    var bps_application = unitOfWork.contact_centerRepository.AsQueryable()
                        .FirstOrDefault(a => a.id == request.RequestId);


                    if (bps_application == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "Request with specified id not found");
                    }

                    //Update request
                    bool isMorPort = ConfigHelper.Get<bool>("IsMorPort", false);
                    // Same in-memory city selection as CreateRequest: distr.city_id is read only
                    // when IsMorPort is false.
                    var city = unitOfWork.dir_cityRepository.AsQueryable()
                        .AsEnumerable()
                        .FirstOrDefault(i =>
                        i.id == (isMorPort ? request.CityId : distr.city_id.Value));



                    if (city == null)
                    {
                        return BadRequest(Core.ErrorCode.OperationFailed, "City not found");
                    }



                    var problem = unitOfWork.dir_cc_problemRepository.AsQueryable()
                        .FirstOrDefault(i =>
                        i.id == request.ProblemId.Value
                        );


                    if (problem == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "Problem with specified id not found");
                    }


                    var cause = unitOfWork.dir_cc_causeRepository.AsQueryable()
                        .FirstOrDefault(i =>
                        i.id == request.ReasonId.Value
                        );


                    if (cause == null)
                    {
                        return BadRequest(Core.ErrorCode.ElementNotFound, "Cause with specified id not found");
                    }

                    #region Get gps coordinates

                    string city_op = null;
                    double?[] coord =
                    {
                        0,
                        0
                    };
                    if (isMorPort)
                    {
                        var cityCoord = GeoHelper.getvcomcitycoord(city.name_ukr, ref city_op);
                        coord[0] = cityCoord[0];
                        coord[1] = cityCoord[1];
                    }
                    else
                        coord = GeoHelper.getvcomcoord(city.name_ukr, null, street.name_ukr, request.House);

                    if (coord[0] == 0 || coord[1] == 0)
                    {
                        coord = new[]
                        {
                            client.gmlat,
                            client.gmlng
                        };
                        if (!coord[0].HasValue ||
                            !coord[1].HasValue ||
                            coord[0] == 0 ||
                            coord[1] == 0)
                            coord = new[]
                            {
                                ConfigHelper.Get<double?>("lat",
                                    0),
                                ConfigHelper.Get<double?>("lng", 0)
                            };
                    }

                    #endregion

                    // The deadline is recomputed from the current time, not from the original
                    // creation time, using the cause's reglament hours.
                    var nowDateTime = DateTime.Now;
                    var issueReglament = unitOfWork.dir_reglamentRepository.GetBoth((int)cause.reglament_id);
                    var dateFromReglament = nowDateTime.AddHours((double)issueReglament.time);

                    // A flat of "0" becomes null, and the flat is otherwise stored as sent.
                    if (request.Flat == "0")
                        request.Flat = null;
                    // street_id comes straight from request.StreetId, so in city-only mode it is
                    // whatever the caller sent, possibly null.
                    bps_application.city_id = city.id;
                    bps_application.street_id = request.StreetId;
                    bps_application.house = request.House;
                    bps_application.flat = request.Flat;
                    bps_application.lat = coord[0];
                    bps_application.lng = coord[1];
                    bps_application.date = nowDateTime.Date;
                    // create_date, recive_date and begin_date are all reset to now, so after an
                    // update the record looks newly created to the date filters in
                    // GetRequestsByFilters.
                    bps_application.create_date = nowDateTime;
                    bps_application.recive_date = nowDateTime;
                    bps_application.begin_date = nowDateTime;
                    bps_application.target_date = ConfigHelper.Get<int>("is_mariupol", 0) == 1 ? null : (DateTime?)dateFromReglament;
                    bps_application.plan_date = ConfigHelper.Get<int>("is_mariupol", 0) == 1 ? null : (DateTime?)dateFromReglament.Date;
                    bps_application.plan_time = ConfigHelper.Get<int>("is_mariupol", 0) == 1
                        ? null
                        : (TimeSpan?)new TimeSpan(dateFromReglament.Hour, dateFromReglament.Minute, 0);
                    bps_application.reglament = ConfigHelper.Get<int>("is_mariupol", 0) == 1
                        ? null
                        : (int?)issueReglament.time;
                    bps_application.problem_id = request.ProblemId;
                    bps_application.cause_id = request.ReasonId;
                    bps_application.note = request.Comment;
                    bps_application.is_public = (sbyte)(request.ShowOnSite ? 1 : 0);
                    bps_application.client_id = request.UserId;
                    bps_application.perfomed = 0;

                    // Unlike CreateRequest, which fixes both flags to 0, the mobile-app and
                    // chatbot flags are taken from the request.
                    bps_application.is_mobileapp = request.IsMobileApp;
                    bps_application.is_chatbot = request.IsChatBot;

                    bps_application.source_id = 13; //2022.08.19 Need set source id to "от жителя"==13
                    bps_application.type_id = 1; //1 - доступен заявителю
                    bps_application.token_id = 1; //1 - доступен
                    bps_application.subject_id = 1; //1 - запрос на выполнение услуги
                    // Every update resets approval to 0 and leaves exec_id and execs as they were.
                    bps_application.approved = 0;
                    // The commit result is not checked. The reply reports success unless an
                    // exception is thrown.
                    unitOfWork.contact_centerRepository.Update(bps_application, false);
                    unitOfWork.Commit();

                    return Success(new
                    {
                        Msg = "Request updated successfully",
                        Id = bps_application.id
                    });
                }
                catch (Exception e)
                {
                    Logger.TraceLogST("Error while updating request: " + e.Message);
                    return BadRequest(Core.ErrorCode.OperationFailed, "Error while updating request: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Returns one contact_center entity by id, serialized as is. A missing id yields an "ok"
        /// reply with a Ukrainian not-found message instead of an error.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetRequestById(DorlaTroGetRequest request)
        {
            var json = JsonConvert.SerializeObject(request);
            Logger.TraceLogST("UpdateRequest(DorlaTroUpdateRequest request)");
            Logger.TraceLogST(json);

            if (request == null)
            {
                return BadRequest(Core.ErrorCode.OperationFailed, "Request cannot be null.");
            }
            else if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");
            else
            {
                try
                {
                    // Compares against ContactCenterId as sent, so a null id matches no record and
                    // takes the not-found reply.
                    var bps_application = unitOfWork.contact_centerRepository.AsQueryable()
                        .FirstOrDefault(i => i.id == request.ContactCenterId);

                    if (bps_application == null)
                    {
                        return Success(new Response.BotGetReasonsResponse()
                        {
                            Msg = "Заявки незнайдено",
                            Items = null,
                            Status = StatusOk
                        });

                    }

                    // The entity is serialized directly, so every mapped property of
                    // contact_center appears in the JSON.
                    return Success(bps_application);
                }
                catch (Exception e)
                {
                    Logger.TraceLogST("GetUser");
                    Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                    return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
                }
            }
        }

        /// <summary>
        /// Filters contact-center requests. Each supplied criterion adds a Where clause, all
        /// combined with AND, and omitted criteria do not filter. With no criteria the whole table
        /// is returned.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetRequestsByFilters(Requests.DorlaTroGetRequestsByFilter request)
        {
            var json = JsonConvert.SerializeObject(request);
            Logger.TraceLogST("UpdateRequest(DorlaTroUpdateRequest request)");
            Logger.TraceLogST(json);

            if (request == null)
            {
                return BadRequest(Core.ErrorCode.OperationFailed, "Request cannot be null.");
            }
            else if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");
            else
            {
                try
                {
                    var query = unitOfWork.contact_centerRepository.AsQueryable();

                    if (request.StartDate.HasValue)
                    {
                        // Both date bounds are inclusive and compare the full create_date
                        // timestamp. An EndDate of midnight therefore excludes requests created
                        // later that same day.
                        query = query.Where(r => r.create_date >= request.StartDate.Value);
                    }

                    if (request.EndDate.HasValue)
                    {
                        query = query.Where(r => r.create_date <= request.EndDate.Value);
                    }

                    if (request.Approved.HasValue)
                    {
                        query = query.Where(r => r.approved == request.Approved.Value);
                    }

                    if (request.Blocked.HasValue)
                    {
                        query = query.Where(r => r.blocked == request.Blocked.Value);
                    }

                    if (request.Closed.HasValue)
                    {
                        query = query.Where(r => r.close_offer == request.Closed.Value);
                    }

                    if (request.ProblemId.HasValue)
                    {
                        query = query.Where(r => r.problem_id == request.ProblemId.Value);
                    }

                    // ToList runs the query inside the try. Failures return a fixed message
                    // without the exception text, which only goes to the log.
                    var result = query.ToList();

                    return Success(result);
                }
                catch (Exception ex)
                {
                    Logger.TraceLogST("Error retrieving grouped requests: " + ex.Message);
                    return BadRequest(Core.ErrorCode.OperationFailed, "Error retrieving grouped requests.");
                }
            }
        }

        /// <summary>
        /// Same filters as GetRequestsByFilters, but only the number of matching rows is returned.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetRequestsStatisticByFilters(Requests.DorlaTroGetRequestsStatisticByFilter request)
        {
            var json = JsonConvert.SerializeObject(request);
            Logger.TraceLogST("UpdateRequest(DorlaTroGetRequestsStatisticByFilter request)");
            Logger.TraceLogST(json);

            if (request == null)
            {
                return BadRequest(Core.ErrorCode.OperationFailed, "Request cannot be null.");
            }
            else if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");
            else
            {
                try
                {
                    var query = unitOfWork.contact_centerRepository.AsQueryable();
                    int count = 0;

                    if (request.StartDate.HasValue)
                    {
                        query = query.Where(r => r.create_date >= request.StartDate.Value);
                    }

                    if (request.EndDate.HasValue)
                    {
                        query = query.Where(r => r.create_date <= request.EndDate.Value);
                    }

                    if (request.Approved.HasValue)
                    {
                        query = query.Where(r => r.approved == request.Approved.Value);
                    }

                    if (request.Blocked.HasValue)
                    {
                        query = query.Where(r => r.blocked == request.Blocked.Value);
                    }

                    if (request.Closed.HasValue)
                    {
                        query = query.Where(r => r.close_offer == request.Closed.Value);
                    }

                    if (request.ProblemId.HasValue)
                    {
                        query = query.Where(r => r.problem_id == request.ProblemId.Value);
                    }

                    // Count runs as a single query. Success then serializes the bare number, so
                    // the body is a plain JSON number such as 42, with no Status field.
                    count = query.Count();

                    return Success(count);
                }
                catch (Exception ex)
                {
                    Logger.TraceLogST("Error retrieving grouped requests: " + ex.Message);
                    return BadRequest(Core.ErrorCode.OperationFailed, "Error retrieving grouped requests.");
                }
            }
        }

        /// <summary>
        /// Lists kp_problems rows with KpID greater than 0. It uses the concrete UnitOfWork cast,
        /// so the same construction requirement applies. An empty result gets an "ok" reply with a
        /// message instead of a list.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetProblemsPerformers(Requests.BotGetRequest request)
        {
            // Logging failures are swallowed so they never block the operation. The same guard
            // appears in the other reference-list operations.
            try
            {
                Logger.TraceLogST("GetProblemsPerformers()");
            }
            catch
            {
                // ignored
            }

            try
            {
                if (!Authorized)
                    return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");

                // Authorization is checked inside the try, so a failure reading the header is
                // reported as OperationFailed rather than propagating.
                var performers = ((UnitOfWork)unitOfWork).kp_problems_repository
                    .GetAllWhere(i => i.KpID > 0);

                if (!performers.Any())
                {
                    return Success(new Response.BotGetReasonsResponse()
                    {
                        Msg = "Проблем та виконавців не знайдено ",
                        Items = null,
                        Status = StatusOk
                    });
                }

                return Success(new
                {
                    Performers = performers,
                    Status = StatusOk
                });
            }
            catch (Exception e)
            {
                Logger.TraceLogST("GetProblemsPerformers");
                Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
            }
        }

        /// <summary>
        /// Returns non-deleted problems ordered by id, projected to Response.Item. Lang "ru"
        /// selects the name and about fields, and any other value, including null, selects the _ukr
        /// fields.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetProblems(Requests.BotGetRequest request)
        {
            try
            {
                Logger.TraceLogST("GetProblems()");
            }
            catch
            {
                // ignored
            }

            try
            {
                if (!Authorized)
                    return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");

                // The projection is not materialized. Any runs it once for the empty check, and
                // serializing Items enumerates it again.
                var query = unitOfWork.dir_cc_problemRepository.GetAll()
                    .Where(e => (e.deleted != 1))
                    .OrderBy(e => e.id)
                            .Select(i => new Response.Item()
                            {
                                Id = i.id,
                                Name = (request.Lang == "ru" ? i.name : i.name_ukr),
                                Reglament = i.reglament,
                                Recount = i.recount,
                                Image = i.image,
                                About = (request.Lang == "ru" ? i.about : i.about_ukr)
                            });

                if (!query.Any())
                {
                    return Success(new Response.BotGetReasonsResponse()
                    {
                        Msg = "Проблеми не знайдено",
                        Items = null,
                        Status = StatusOk
                    });
                }

                return Success(new Response.BotGetProblemsResponse()
                {
                    Items = query,
                    Status = StatusOk
                });
            }
            catch (Exception e)
            {
                Logger.TraceLogST("GetProblems");
                Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
            }
        }
        /// <summary>
        /// Returns the causes under one problem. A null request or ProblemId is rejected as
        /// InvalidParameters after the authorization check. A missing or deleted problem gives an
        /// "ok" reply with a message and no items.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetReasons(Requests.BotGetReasonsRequest request)
        {

            try
            {
                var json = JsonConvert.SerializeObject(request);
                Logger.TraceLogST("GetReasons(BotGetReasonsRequest request)");
                Logger.TraceLogST(json);
            }
            catch
            {
                //ignore
            }

            if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");
            else if (request?.ProblemId == null)
            {
                return BadRequest(Core.ErrorCode.InvalidParameters, "Problem id is null");
            }
            else
            {
                try
                {
                    // The parent problem is loaded first so that missing and deleted problems can
                    // be told apart from a problem that merely has no causes.
                    var dir_cc_problem = unitOfWork.dir_cc_problemRepository.AsQueryable()
                        .Where(i => i.id == request.ProblemId)
                        .FirstOrDefault();
                    if (dir_cc_problem == null)
                    {
                        return Success(new Response.BotGetReasonsResponse()
                        {
                            Msg = "Не знайдено причин",
                            Items = null,
                            Status = StatusOk
                        });
                    }

                    // A deleted problem still reports IsOuter from outerproblem, so callers can
                    // read that flag even when no causes are listed.
                    if (dir_cc_problem.deleted == 1)
                    {
                        return Success(new Response.BotGetReasonsResponse()
                        {
                            IsOuter = dir_cc_problem.outerproblem > 0,
                            Msg = $"Ця причина - видалена",
                            Items = null,
                            Status = StatusOk
                        });
                    }



                    // Only non-deleted causes of this problem are listed, each as id and
                    // language-selected name. The query is enumerated during serialization.
                    var query = unitOfWork.dir_cc_causeRepository.AsQueryable()
                        .Where(i => i.id_problem == request.ProblemId && i.deleted != 1)
                        .Select(i => new Response.ReasonInfo()
                        {
                            Id = i.id,
                            Name = (request.Lang == "ru" ? i.name : i.name_ukr)
                        });



                    // Msg is filled only for problems with outerproblem > 0, using msg or msg_ukr
                    // by language. Otherwise it is an empty string.
                    return Success(new Response.BotGetReasonsResponse()
                    {
                        IsOuter = dir_cc_problem.outerproblem > 0,
                        Msg = dir_cc_problem.outerproblem > 0 ? (request.Lang == "ru" ? dir_cc_problem.msg : dir_cc_problem.msg_ukr) : "",
                        Items = query,
                        Status = StatusOk
                    });
                }
                catch (Exception e)
                {
                    Logger.TraceLogST("GetReasons");
                    Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                    return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
                }
            }
        }
        /// <summary>
        /// Returns every gcc_area row as id and language-selected name. Authorization is checked
        /// before logging.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetRegions(Requests.BotGetRequest request)
        {
            if (!Authorized)
                return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");

            try
            {
                Logger.TraceLogST("GetRegions()");
            }
            catch
            {
                //ignore
            }

            // ToList materializes the regions before the try, and request.Lang is read inside the
            // projection.
            var query = unitOfWork.gcc_areaRepository.AsQueryable()
                .Select(i => new ULine
                {
                    Id = i.id,
                    Name = (request.Lang == "ru" ? i.name : i.name_ukr)
                })
                .ToList();

            try
            {
                return Success(new
                {
                    Regions = query,
                    Status = StatusOk
                });
            }
            catch (Exception e)
            {
                Logger.TraceLogST("GetRegions");
                Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
            }
        }
        /// <summary>
        /// Returns one level of information entries: top-level ones when ParentId is null,
        /// otherwise the children of that ParentId, ordered by position.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetInformations(Requests.BotGetInfoRequest request)
        {
            try
            {
                var json = JsonConvert.SerializeObject(request);
                Logger.TraceLogST($"GetInformations(BotGetInfoRequest request)");
                Logger.TraceLogST(json);
            }
            catch
            {
                //ignore
            }


            try
            {
                if (!Authorized)
                    return BadRequest(Core.ErrorCode.AuthenticationFailed, "Unauthorized, you need token to access");

                var query = unitOfWork.informationRepository.AsQueryable();
                // The null case gets its own explicit parent_id == null filter instead of sharing
                // the equality comparison with a variable.
                if (request.ParentId == null)
                    query = query.Where(x => x.parent_id == null);
                else
                    query = query.Where(x => x.parent_id == request.ParentId);

                // Each entry is projected to id, parent id, title, description and url. Callers
                // walk deeper levels by calling again with a returned Id as ParentId.
                var info = query.OrderBy(x => x.position)
                    .Select(x => new Response.Info()
                    {
                        Id = x.id,
                        ParentId = x.parent_id,
                        Title = x.title,
                        Description = x.description,
                        Url = x.url
                    })
                    .ToList();

                return Success(new Response.BotInfoResponse()
                {
                    Items = info,
                    Status = StatusOk
                });
            }
            catch (Exception e)
            {
                Logger.TraceLogST("GetInformations");
                Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
            }
        }
        /// <summary>
        /// Returns the cities whose area_id equals the request Id, as id and language-selected
        /// name. This group of operations reports a failed authorization as TokenExpired, not
        /// AuthenticationFailed.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetCitiesByRegion(Requests.BotCitiesByRegionRequest request)
        {
            if (!Authorized)
                return BadRequest(Core.ErrorCode.TokenExpired, "Token is not valid");
            try
            {
                var json = JsonConvert.SerializeObject(request);
                Logger.TraceLogST("GetCitiesByRegion(BotCitiesByRegionRequest request)");
                Logger.TraceLogST(json);
            }
            catch
            {
                //ignore
            }

            try
            {
                // A region without cities yields an empty Cities list with Status "ok", not a
                // message.
                var query = unitOfWork.dir_cityRepository.AsQueryable()
                    .Where(i => i.area_id == request.Id)
                    .Select(i => new ULine
                    {
                        Id = i.id,
                        Name = (request.Lang == "ru" ? i.name : i.name_ukr)
                    })
                    .ToList();
                return Success(new
                {
                    Cities = query,
                    Status = StatusOk
                });
            }
            catch (Exception e)
            {
                Logger.TraceLogST("GetCitiesByRegion");
                Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
            }
        }
        /// <summary>
        /// Returns every row of dir_reglament unfiltered, wrapped with Status "ok".
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetReglaments()
        {
            if (!Authorized)
                return BadRequest(Core.ErrorCode.TokenExpired, "Token is not valid");
            try
            {
                var query = unitOfWork.dir_reglamentRepository
                    .AsQueryable().ToList();

                return Success(new
                {
                    Reglaments = query,
                    Status = StatusOk
                });
            }
            catch (Exception e)
            {
                Logger.TraceLogST("GetReglaments");
                Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
            }
        }
        /// <summary>
        /// Returns every dir_kp row. An empty table gives an "ok" reply with a not-found message.
        /// The query runs before the try, so only serialization is guarded by it.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetPerformers()
        {
            if (!Authorized)
                return BadRequest(Core.ErrorCode.TokenExpired, "Token is not valid");

            var performers = unitOfWork.dir_kpRepository.AsQueryable()
                .ToList();

            if (!performers.Any())
            {
                return Success(new Response.BotGetReasonsResponse()
                {
                    Msg = "Не знайдено виконавців",
                    Items = null,
                    Status = StatusOk
                });
            }

            try
            {
                return Success(new
                {
                    Performers = performers,
                    Status = StatusOk
                });
            }
            catch (Exception e)
            {
                Logger.TraceLogST("GetCitiesByRegion");
                Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
            }
        }

        /// <summary>
        /// Returns every problem paired with the list of its causes. Deleted problems and deleted
        /// causes are not filtered out here.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream GetTopics()
        {
            if (!Authorized)
                return BadRequest(Core.ErrorCode.TokenExpired, "Token is not valid");

            var queryProblem = unitOfWork.dir_cc_problemRepository.AsQueryable();
            var queryCause = unitOfWork.dir_cc_causeRepository.AsQueryable();

            // GroupJoin keeps each problem even when it has no causes, in which case Subtopics is
            // an empty list. Causes whose id_problem matches no problem are left out.
            var query = queryProblem.GroupJoin(
                    queryCause,
                    p => p.id,
                    c => c.id_problem,
                    (p, subtopicsGroup) => new { Topic = p, Subtopics = subtopicsGroup.ToList() }
                )
                .ToList();
            try
            {
                return Success(new
                {
                    Topics = query,
                    Status = StatusOk
                });
            }
            catch (Exception e)
            {
                Logger.TraceLogST("GetCitiesByRegion");
                Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
            }
        }


        /// <summary>
        /// Finds non-deleted streets whose language-selected name contains the search text,
        /// together with their type, district and city. A null request or a blank search string is
        /// rejected as InvalidParameters.
        /// </summary>
        [SwaggerWcfTag("DorlaTroLink")]
        public Stream SearchStreets(Requests.BotSearchStreetsRequest request)
        {
            if (!Authorized)
                return BadRequest(Core.ErrorCode.TokenExpired, "Token is not valid");
            try
            {
                var json = JsonConvert.SerializeObject(request);
                Logger.TraceLogST("SearchStreets(BotSearchStreetsRequest request)");
                Logger.TraceLogST(json);
            }
            catch
            {
                //ignore
            }

            if (string.IsNullOrWhiteSpace(request?.Search))
                return BadRequest(Core.ErrorCode.InvalidParameters, "Search string is empty");

            try
            {
                // Trimming and lower-casing the input, and lower-casing the name in the query,
                // make the match case-insensitive. For example, " Shev " matches a street whose
                // name contains "shev" in any case.
                var search = request.Search.Trim().ToLower();
                var ru = request.Lang == "ru";
                // Inner joins mean a street is returned only if its type, its district and that
                // district's city all exist. Results are sorted by the same language-selected name
                // that was searched.
                var query = from street in unitOfWork.dir_streetRepository.AsQueryable()
                            join type in unitOfWork.dir_street_typeRepository.AsQueryable() on street.type equals type.id
                            join distr in unitOfWork.dir_distrRepository.AsQueryable() on street.distr equals distr.id
                            join city in unitOfWork.dir_cityRepository.AsQueryable() on distr.city_id equals city.id
                            where street.deleted != 1 && (ru ? street.name : street.name_ukr).ToLower().Contains(search)
                            orderby (ru ? street.name : street.name_ukr)
                            select new Response.Street
                            {
                                Id = street.id,
                                Name = ru ? street.name : street.name_ukr,
                                TypeId = type.id,
                                Type = ru ? type.name_short : type.name_short_ukr,
                                DistrictId = distr.id,
                                District = ru ? distr.name : distr.name_ukr,
                                CityId = city.id,
                                City = ru ? city.name : city.name_ukr
                            };
                return Success(new Response.BotSearchStreetsResponse()
                {
                    Streets = query.ToList(),
                    Status = StatusOk
                });
            }
            catch (Exception e)
            {
                Logger.TraceLogST("SearchStreets");
                Logger.TraceLogST(e.Message + "\r\n" + e.InnerException + "\r\n" + e.StackTrace);
                return BadRequest(Core.ErrorCode.OperationFailed, e.Message);
            }
        }

        /// <summary>
        /// Returns true when no client has PhoneNumber as mobtel, addtel or tel. Only PhoneNumber
        /// is read, and the comparison is exact, so callers must normalize the number the same way
        /// stored numbers were normalized.
        /// </summary>
        public bool IsUniqueUser(Requests.DorlaTroGetClientRequest request)
        {
            var query = unitOfWork.clientsRepository.AsQueryable();

            // A null PhoneNumber is compared as given, so the outcome then depends on how stored
            // nulls compare in the query.
            var user = query.FirstOrDefault(i => i.mobtel == request.PhoneNumber
                                                 || i.addtel == request.PhoneNumber
                                                 || i.tel == request.PhoneNumber);

            return user == null;
        }
    }
}
