/*
 * Serves a chatbot's guest operations over WCF REST, each answering with a JSON stream. Every
 * operation writes the serialized request to the trace log, then checks the "Token" header against
 * the users table. It then looks up the guest or address rows and writes through one unit of work
 * owned by the service instance. Failures return HTTP 400 with a BotBaseErrorDetail body.
 * Exceptions are logged and turned into OperationFailed replies. Guests get a generated id when
 * they register, and the other operations take that id back as GuestId.
 */
using CityServer.API.Core;
using CityServer.API.Services.Requests;
using CityServer.API.Services.Response;
using CityServer.BLL.Core;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using CityServer.DAL.Helpers;
using Newtonsoft.Json;
using SwaggerWcf.Attributes;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;

namespace CityServer.API.Services
{
    [SwaggerWcfAttribute("/Services/GuestBot")]
    public class GuestBot : IGuestBot
    {
        /// <summary>
        /// Created once in the constructor and shared by every operation on this instance; each
        /// write is saved through its Commit, whose return value -1 is treated as failure.
        /// </summary>
        private readonly DAL.Contracts.IUnitOfWork unitOfWork;
        /// <summary>
        /// Checked again on every read: each access runs one user lookup by the "Token" header. A
        /// missing header gives null, which matches no user: the unit of work compares with
        /// database null semantics (sid = NULL is never true).
        /// </summary>
        private bool Authorized
        {
            get
            {
                var headerToken = WebOperationContext.Current.IncomingRequest.Headers["Token"];
                var user = unitOfWork.usersRepository.AsQueryable().FirstOrDefault(i => i.sid == headerToken);
                return (user != null);
            }
        }

        /// <summary>
        /// Put into the Status field of success replies; StatusFail goes only into error bodies
        /// built by BadRequest.
        /// </summary>
        private readonly string StatusOk = "ok";
        private readonly string StatusFail = "fail";

        public GuestBot()
        {
            unitOfWork = new UnitOfWork();
        }

        /// <summary>
        /// With a null object the reply is an empty stream and no content type is set; otherwise
        /// the object is serialized with Newtonsoft defaults and the content type becomes
        /// application/json, while the status code is left as it is.
        /// </summary>
        private Stream GetResponse(object obj)
        {
            Stream result = "".ToStream();
            if (obj != null)
            {
                var ctx = WebOperationContext.Current;
                ctx.OutgoingResponse.ContentType = "application/json";
                var json = JsonConvert.SerializeObject(obj);
                result = json.ToStream();
            }
            return result;
        }

        protected Stream Success(object obj)
        {
            return this.GetResponse(obj);
        }

        /// <summary>
        /// The message is the enum member's name, so ErrorCode.TokenExpired gives the message
        /// "TokenExpired".
        /// </summary>
        protected Stream BadRequest(ErrorCode code)
        {
            return BadRequest(code, code.ToString());
        }

        /// <summary>
        /// Sets status 400 and builds a body whose Code is the enum's integer value, e.g.
        /// {"Status":"fail","Code":&lt;int of code&gt;,"Message":"Street id not found"}.
        /// </summary>
        protected Stream BadRequest(ErrorCode code, string message)
        {
            var ctx = WebOperationContext.Current;
            ctx.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
            ctx.OutgoingResponse.ContentType = "application/json";
            var error = new BotBaseErrorDetail { Status = StatusFail, Code = (int)code, Message = message };
            var json = JsonConvert.SerializeObject(error);
            return json.ToStream();
        }

        [SwaggerWcfTag("GuestBot")]
        /// <summary> Register guest </summary>
        /// <remarks> 
        /// Работает по хидеру "token"
        /// <br/><br/>
        /// Метод реализует регистрацию гостя
        /// </remarks>
        public Stream Register(GuestBotRegisterRequest request)
        {
            // Logging failures are swallowed so the trace never blocks the operation.
            string json = JsonConvert.SerializeObject(request);
            try
            {
                Logger.TraceLogST("Register(GuestBotRegisterRequest request)");
                Logger.TraceLogST(json);
            }
            catch { }
            if (!Authorized)
                return BadRequest(ErrorCode.TokenExpired, "Token is not valid");
            // With the IsMorPort setting false (its default when unset), both StreetId and a
            // non-blank House are required; with it true, both may be missing.
            if (!ConfigHelper.Get("IsMorPort", false) && (!request.StreetId.HasValue || string.IsNullOrWhiteSpace(request.House)))
                return BadRequest(ErrorCode.InvalidParameters, "Street id or building number is empty");
            try
            {
                dir_street street = null;
                dir_distr distr = null;
                if (!ConfigHelper.Get("IsMorPort", false))
                {
                    // Rows with deleted == 1 count as not found, the same as a missing id.
                    street = unitOfWork.dir_streetRepository.AsQueryable().FirstOrDefault(i => i.id == request.StreetId.Value);
                    if (street == null || street.deleted == 1)
                        return BadRequest(ErrorCode.OperationFailed, "Street id not found");
                    // If the street has no district, distr.Value throws, and the catch below turns
                    // that into an OperationFailed reply with the exception text.
                    distr = unitOfWork.dir_distrRepository.AsQueryable().FirstOrDefault(i => i.id == street.distr.Value);
                    if (distr == null)
                        return BadRequest(ErrorCode.OperationFailed, "Street hasn't district");
                }
                // AsEnumerable pulls the whole city table into memory before matching, so the id
                // comparison runs in .NET, not SQL.
                // Under IsMorPort there is no street, district or city: the guest is stored without.
                var city = unitOfWork.dir_cityRepository.AsQueryable().AsEnumerable().FirstOrDefault(i => i.id == distr?.city_id);
                // city is null with distr null only on the IsMorPort path, which goes on; a real
                // district whose city row is missing is an error.
                if (city == null && distr != null)
                    return BadRequest(ErrorCode.OperationFailed, "City not found");
                // Zero defaults stay when no street was looked up, so IsMorPort guests are stored
                // at 0,0.
                var coords = new double?[] { 0d, 0d };
                // With a street this replaces the zero defaults above. The coordinates stored are
                // whatever the geocoder returns for the Ukrainian city and street names plus the
                // raw house text.
                if (street != null)
                    coords = GeoHelper.getvcomcoord(city.name_ukr, null, street.name_ukr, request.House, "uk");
                // guest_id is a new GUID's 32 hex digits without hyphens, and datecreate is the
                // server's local time.
                var guest = new guest
                {
                    datecreate = DateTime.Now,
                    city_id = city?.id,
                    street_id = street?.id,
                    house = request.House,
                    gmlat = coords[0],
                    gmlng = coords[1],
                    guest_id = Guid.NewGuid().ToString().Replace("-", "")
                };
                // Nothing is confirmed saved until Commit returns; a -1 result aborts with
                // OperationFailed and the guest id is never returned.
                unitOfWork.guestRepository.Insert(guest, false);
                if (unitOfWork.Commit() == -1)
                    return BadRequest(ErrorCode.OperationFailed, "An unknown error occurred during data commit. See server log file for details.");
                // The returned GuestId is the value Update, GetInformations, GetKps and SaveKpRate
                // look guests up by.
                return Success(new GuestBotRegisterResponse
                {
                    GuestId = guest.guest_id,
                    Status = StatusOk,
                });
            }
            catch (Exception ex)
            {
                // The exception message goes back to the caller, while message, inner exception
                // and stack go to the trace.
                Logger.TraceLogST("Register Guest");
                Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
                return BadRequest(ErrorCode.OperationFailed, ex.Message);
            }
        }

        [SwaggerWcfTag("GuestBot")]
        /// <summary> Update guest </summary>
        /// <remarks> 
        /// Работает по хидеру "token"
        /// <br/><br/>
        /// Метод реализует изменение адреса гостя
        /// </remarks>
        public Stream Update(GuestBotUpdateRequest request)
        {
            string json;
            try
            {
                json = JsonConvert.SerializeObject(request);
                Logger.TraceLogST("Update(GuestBotUpdateRequest request)");
                Logger.TraceLogST(json);
            }
            catch { }
            // Here the token check sits inside the try, so a failing user lookup also becomes an
            // OperationFailed reply.
            try
            {
                if (!Authorized)
                    return BadRequest(ErrorCode.TokenExpired, "Token is not valid");
                // Guests are found by their string guest_id, not the numeric key.
                var guest = unitOfWork.guestRepository.AsQueryable().FirstOrDefault(i => i.guest_id == request.GuestId);
                if (guest == null)
                    return BadRequest(ErrorCode.InvalidParameters, $"GuestId = {request.GuestId} is not found.");
                // A missing StreetId makes .Value throw, which the catch turns into
                // OperationFailed; House is not checked for blank here.
                var street = unitOfWork.dir_streetRepository.AsQueryable().FirstOrDefault(i => i.id == request.StreetId.Value);
                if (street == null || street.deleted == 1)
                    return BadRequest(ErrorCode.OperationFailed, "Street id not found");
                var distr = unitOfWork.dir_distrRepository.AsQueryable().FirstOrDefault(i => i.id == street.distr.Value);
                if (distr == null)
                    return BadRequest(ErrorCode.OperationFailed, "Street hasn't district");
                // Whole city table is read into memory and matched in .NET; a district without
                // city_id throws on .Value and lands in the catch.
                var city = unitOfWork.dir_cityRepository.AsQueryable().AsEnumerable().FirstOrDefault(i => i.id == distr.city_id.Value);
                if (city == null)
                    return BadRequest(ErrorCode.OperationFailed, "City not found");
                // Unlike Register, coordinates are always taken from the geocoder, with no zero
                // fallback.
                var coords = GeoHelper.getvcomcoord(city.name_ukr, null, street.name_ukr, request.House, "uk");
                guest.city_id = city.id;
                guest.street_id = request.StreetId;
                guest.house = request.House;
                guest.gmlat = coords[0];
                guest.gmlng = coords[1];
                unitOfWork.guestRepository.Update(guest, false);
                if (unitOfWork.Commit() == -1)
                    return BadRequest(ErrorCode.OperationFailed, "An unknown error occurred during data commit. See server log file for details.");
                // Reply carries only Status "ok", with no guest fields.
                return Success(new
                {
                    Status = StatusOk,
                });
            }
            catch (Exception ex)
            {
                Logger.TraceLogST("Guest Update");
                Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
                return BadRequest(ErrorCode.OperationFailed, ex.Message);
            }
        }

        [SwaggerWcfTag("GuestBot")]
        /// <summary> Get information for guest </summary>
        /// <remarks> 
        /// Работает по хидеру "token"
        /// <br/><br/>
        /// Метод реализует список информации для гостей
        /// </remarks>
        public Stream GetInformations(BotGetInfoRequest request)
        {
            string json;
            try
            {
                json = JsonConvert.SerializeObject(request);
                Logger.TraceLogST("Guest GetInformations(BotGetInfoRequest request)");
                Logger.TraceLogST(json);
            }
            catch { }
            try
            {
                if (!Authorized)
                    return BadRequest(ErrorCode.TokenExpired, "Token is not valid");
                var guest = unitOfWork.guestRepository.AsQueryable().FirstOrDefault(i => i.guest_id == request.GuestId);
                if (guest == null)
                    return BadRequest(ErrorCode.InvalidParameters, $"GuestId = {request.GuestId} is not found.");
                var items = unitOfWork.informationRepository.AsQueryable();
                // With ParentId the children of that item are listed; without it, the top-level
                // items whose parent_id is null.
                if (request.ParentId.HasValue)
                    items = items.Where(x => x.parent_id == request.ParentId);
                else
                    items = items.Where(x => x.parent_id == null);

                // Sorted by position and projected inside the query; an unmatched parent gives an
                // empty Items list, not an error.
                var res = items.OrderBy(x => x.position).Select(x => new Info
                {
                    Id = x.id,
                    ParentId = x.parent_id,
                    Title = x.title,
                    Description = x.description,
                    Url = x.url,
                }).ToList();
                return Success(new BotInfoResponse
                {
                    Items = res,
                    Status = StatusOk,
                });
            }
            catch (Exception ex)
            {
                Logger.TraceLogST("Guest GetInformations");
                Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
                return BadRequest(ErrorCode.OperationFailed, ex.Message);
            }
        }

        [SwaggerWcfTag("GuestBot")]
        /// <summary> Get KP list for guest rating </summary>
        /// <remarks> 
        /// Работает по хидеру "token"
        /// <br/><br/>
        /// Метод возвращает список КП для оценки гостем
        /// </remarks>
        public Stream GetKps(BotGetGuestRequest request)
        {
            string json;
            try
            {
                json = JsonConvert.SerializeObject(request);
                Logger.TraceLogST("GetKps(BotGetGuestRequest request)");
                Logger.TraceLogST(json);
            }
            catch { }
            try
            {
                if (!Authorized)
                    return BadRequest(ErrorCode.TokenExpired, "Token is not valid");
                var guest = unitOfWork.guestRepository.AsQueryable().FirstOrDefault(i => i.guest_id == request.GuestId);
                if (guest == null)
                    return BadRequest(ErrorCode.InvalidParameters, $"GuestId = {request.GuestId} is not found.");
                // One-month window back from the server's local now, shared in shape with
                // SaveKpRate.
                var beginDate = DateTime.Now.AddMonths(-1);
                // The guest's recent ratings are loaded once so each KP's CanVote check below runs
                // in memory.
                var rates = unitOfWork.kp_ratingRepository.AsQueryable().Where(x => x.guest_id == request.GuestId && x.date >= beginDate).ToList();
                // Only KPs with deleted == 0 and use_rating > 0, in priority order, are offered.
                // Name is the Russian name only when Lang is exactly "ru", otherwise name_ukr.
                // CanVote is false when the guest rated that KP inside the window: a rating 10
                // days old blocks it, one 40 days old does not.
                var res = unitOfWork.dir_kpRepository.AsQueryable().Where(x => x.deleted == 0 && x.use_rating > 0).OrderBy(x => x.priority).ToList()
                    .Select(x => new KPRate
                    {
                        Id = x.id,
                        Name = request.Lang == "ru" ? x.name : x.name_ukr,
                        CanVote = !rates.Any(r => r.kp_id == x.id)
                    });
                return Success(new BotKPRateResponse
                {
                    Items = res.ToList<KPRate>(),
                    Status = StatusOk,
                });
            }
            catch (Exception ex)
            {
                Logger.TraceLogST("GetKps");
                Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
                return BadRequest(ErrorCode.OperationFailed, ex.Message);
            }
        }

        [SwaggerWcfTag("GuestBot")]
        /// <summary> Save KP rating from guest </summary>
        /// <remarks> 
        /// Работает по хидеру "token"
        /// <br/><br/>
        /// Метод сохраняет оценку КП гостем
        /// </remarks>
        public Stream SaveKpRate(BotGetGuestKPRequest request)
        {
            string json;
            try
            {
                json = JsonConvert.SerializeObject(request);
                Logger.TraceLogST("SaveKpRate(BotGetGuestKPRequest request)");
                Logger.TraceLogST(json);
            }
            catch { }
            try
            {
                if (!Authorized)
                    return BadRequest(ErrorCode.TokenExpired, "Token is not valid");
                var guest = unitOfWork.guestRepository.AsQueryable().FirstOrDefault(i => i.guest_id == request.GuestId);
                if (guest == null)
                    return BadRequest(ErrorCode.InvalidParameters, $"GuestId = {request.GuestId} is not found.");
                // Same one-month window as GetKps, so a KP shown there with CanVote true passes
                // this check.
                var beginDate = DateTime.Now.AddMonths(-1);
                // One rating per guest and KP per window; a second attempt gets InvalidParameters
                // rather than overwriting.
                var existingRate = unitOfWork.kp_ratingRepository.AsQueryable().Where(x => x.guest_id == request.GuestId && x.kp_id == request.KpId && x.date >= beginDate).FirstOrDefault();
                if (existingRate != null)
                    return BadRequest(ErrorCode.InvalidParameters, $"Client = {request.GuestId} already voted for KP = {request.KpId}!");

                // Rate, Comment and KpId are stored as received, with the date set to local now,
                // which starts the next one-month lockout.
                unitOfWork.kp_ratingRepository.Insert(new kp_rating
                {
                    rate = request.Rate,
                    comment = request.Comment,
                    date = DateTime.Now,
                    kp_id = request.KpId,
                    guest_id = request.GuestId
                }, false);
                if (unitOfWork.Commit() == -1)
                    return BadRequest(ErrorCode.OperationFailed, "An unknown error occurred during data commit. See server log file for details.");

                return Success(new
                {
                    Status = StatusOk
                });
            }
            catch (Exception ex)
            {
                Logger.TraceLogST("Guest SaveKpRate");
                Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
                return BadRequest(ErrorCode.OperationFailed, ex.Message);
            }
        }
    }
}
