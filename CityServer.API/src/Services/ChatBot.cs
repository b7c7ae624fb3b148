/*
 * Exposes a JSON-over-HTTP service for a messenger chat bot. Through it the bot signs in,
 * registers and updates citizens, looks up the city, street and district directories, and files or
 * rates contact-center requests. A bot account first calls GetToken, which stores a fresh sid on
 * its user row. Every later call sends that value in the "Token" header, and the Authorized
 * property checks it before any work is done. Endpoints log their input in a try block whose
 * failures are ignored, run their logic against one shared unit of work, and end in Success (200,
 * JSON body) or BadRequest (400, JSON error body).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Web;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using AutoMapper;
using CityServer.API.Core;
using CityServer.API.Services.Requests;
using CityServer.API.Services.Response;
using CityServer.BLL.Core;
using CityServer.DAL;
using CityServer.DAL.Code;
using CityServer.DAL.Contracts;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using CityServer.DAL.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using SwaggerWcf.Attributes;
using BotRegisterRequest = CityServer.API.Services.Requests.BotRegisterRequest;
using contact_center = CityServer.DAL.Entity.contact_center;
using dir_city = CityServer.DAL.Entity.dir_city;
using dir_distr = CityServer.DAL.Entity.dir_distr;
using dir_kp = CityServer.DAL.Entity.dir_kp;
using dir_street = CityServer.DAL.Entity.dir_street;
using dir_street_type = CityServer.DAL.Entity.dir_street_type;
using gcc_area = CityServer.DAL.Entity.gcc_area;
using information = CityServer.DAL.Entity.information;
using kp_rating = CityServer.DAL.Entity.kp_rating;

namespace CityServer.API.Services {
	/// <summary>
	/// WCF service class registered with SwaggerWcf under /Services/ChatBot; every public endpoint
	/// returns a Stream holding JSON text rather than a typed contract.
	/// </summary>
	[SwaggerWcf("/Services/ChatBot")]
	public class ChatBot : IChatBot {
		/// <summary>
		/// Created once per ChatBot instance in the constructor and shared by every endpoint of
		/// that instance; Insert and Update calls stay pending until Commit, and Commit returning
		/// -1 is treated as a failed save.
		/// </summary>
		protected IUnitOfWork unitOfWork;

		/// <summary>
		/// True when some user row has a sid equal to the "Token" request header. It opens its own
		/// UnitOfWork instead of the shared field, so the check never touches entities pending on
		/// the endpoint's unit of work. Because GetToken overwrites sid, only the most recently
		/// issued token of a user passes.
		/// </summary>
		bool Authorized {
			get {
				var token = WebOperationContext.Current.IncomingRequest.Headers["Token"];
				var uow = new UnitOfWork();
				var user = uow.usersRepository.AsQueryable().FirstOrDefault(i => i.sid == token);
				return user != null;
			}
		}

		/// <summary>
		/// Values written to the Status field of every response body; BadRequest always uses
		/// StatusFail, while a few validators return StatusFail with HTTP 200.
		/// </summary>
		readonly string StatusOk = "ok";
		readonly string StatusFail = "fail";

		public ChatBot() {
			unitOfWork = new UnitOfWork();
		}

		/// <summary>
		/// Serializes obj with Json.NET and sets the JSON content type; for a null obj it returns
		/// an empty stream and leaves the content type untouched.
		/// </summary>
		private Stream GetResponse(object obj) {
			var result = StringExtensions.ToStream("");
			if (obj != null) {
				var ctx = WebOperationContext.Current;
				ctx.OutgoingResponse.ContentType = "application/json";
				var objString = JsonConvert.SerializeObject(obj);
				result = StringExtensions.ToStream(objString);
			}
			return result;
		}

		protected Stream Success(object obj) {
			return GetResponse(obj);
		}

		/// <summary>
		/// Shortcut that uses the enum member name of code as the message text, e.g. a code named
		/// InvalidParameters yields that same word as Message.
		/// </summary>
		protected Stream BadRequest(ErrorCode code) {
			return BadRequest(code, code.ToString());
		}

		/// <summary>
		/// Sets HTTP 400 on the current WCF response and writes a BotBaseErrorDetail body of Status
		/// "fail", the numeric value of code and message; every error path of the endpoints goes
		/// through here.
		/// </summary>
		protected Stream BadRequest(ErrorCode code, string message) {
			// Add HTTP OutgoingResponse status code
			var ctx = WebOperationContext.Current;

			ctx.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
			ctx.OutgoingResponse.ContentType = "application/json";
			var objString = JsonConvert.SerializeObject(new BotBaseErrorDetail {
				Status = StatusFail,
				Code = (int) code,
				Message = message
			});
			return StringExtensions.ToStream(objString);
		}

		/// <summary>
		/// Issues a bot session token. The user is matched on login plus either the hashed or the
		/// raw stored password; the new token is saved as the user's sid and returned, and all
		/// later calls must send it as the Token header.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream GetToken(BotTokenRequest request) {
			// Only UserName is logged so the password never reaches the trace log.
			try {
				var req = JsonConvert.SerializeObject(new {request.UserName});
				Logger.TraceLogST("GetToken(BotTokenRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				var hash = new Password(request.Password).Hash;
				var user = unitOfWork.usersRepository.AsQueryable().FirstOrDefault(i => i.login == request.UserName && (i.password == hash || i.password == request.Password));
				if (user == null) return (BadRequest(ErrorCode.ElementNotFound, "Invalid credentials"));
				// A GUID without dashes gives a 32-character hex token.
				var token = Guid.NewGuid().ToString().Replace("-", "");
				user.sid = token;
				unitOfWork.usersRepository.Update(user);
				// The token is returned only after the sid is stored, because Authorized reads it
				// back from the database on the next call.
				if (unitOfWork.Commit() == -1) return (BadRequest(ErrorCode.OperationFailed, "An unknown error occurred during data commit. See server log file for details."));
				return (Success(new BotTokenResponse {Status = StatusOk, Token = user.sid}));
			} catch (Exception ex) {
				Logger.TraceLogST("GetResponse");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Reports whether a client with the given email exists and, if so, records the calling
		/// messenger platform in that client's messengers_flags bit set.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream CheckEmail(BotEmailRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("CheckEmail(BotEmailRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
				if (string.IsNullOrWhiteSpace(request.Email)) return (BadRequest(ErrorCode.InvalidParameters, "Email is null"));
				// Email comparison is case-insensitive and skips clients with a null or empty
				// email.
				var user = unitOfWork.clientsRepository.AsQueryable()
					.FirstOrDefault(i => !string.IsNullOrEmpty(i.email) && i.email.ToLower() == request.Email.ToLower());
				// Platform must be a member name of the Messengers enum; an unknown name makes
				// Enum.Parse throw, which ends in the 400 of the catch block.
				var platform = (int) Enum.Parse(typeof(Messengers), request.Platform);
				// Saves only when the platform bit is not yet set. For example, flags 1 and
				// platform value 2 give 1 & 2 = 0, so flags become 1 | 2 = 3; a null flags value
				// also fails the check and becomes 0 | platform.
				if (user != null && (user.messengers_flags & platform) != platform) {
					user.messengers_flags = (user.messengers_flags ?? 0) | platform;
					unitOfWork.clientsRepository.Update(user);
					unitOfWork.Commit();
				}
				return (Success(new BotCheckEmailResponse {Status = StatusOk, Registration = user != null}));
			} catch (Exception ex) {
				Logger.TraceLogST("CheckEmail");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Emails a short confirmation code to an existing client and returns that code with the
		/// client's id so the bot can compare what the user types.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream SendCode(BotEmailRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("SendCode(BotEmailRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
				if (string.IsNullOrWhiteSpace(request.Email)) return (BadRequest(ErrorCode.InvalidParameters, "Email is null"));
				var user = unitOfWork.clientsRepository.AsQueryable().FirstOrDefault(i => !string.IsNullOrEmpty(i.email) && i.email.ToLower() == request.Email.ToLower());
				if (user == null) return (BadRequest(ErrorCode.OperationFailed, "User with specified email is not found"));
				// The code is the first 6 hex characters of a dashless GUID.
				var code = Guid.NewGuid().ToString().Replace("-", "").Substring(0, 6);
				var error = false;
				var errorMessage = "";
				SendEmail.Send("Запит на підтвердження електронною поштою", "Введіть в боті код \"" + code + "\" для підтвердження email", request.Email, false, ref error, ref errorMessage);
				// When the ref flag of SendEmail.Send comes back true the code and user id are
				// returned; otherwise errorMessage is sent back in a 400.
				if (error) {
					return (Success(new BotEmailConfirmationResponse {
						Status = StatusOk,
						Code = code,
						UserId = user.id
					}));
				}
				return (BadRequest(ErrorCode.OperationFailed, errorMessage));
			} catch (Exception ex) {
				Logger.TraceLogST("SendCode");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Returns the stored profile of one client in the shape the bot edits, with region, city
		/// and street names in Russian when Lang is "ru" and Ukrainian for any other value.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream GetUserParams(BotGetUserRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("GetUserParams(BotGetUserRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
				var user = unitOfWork.clientsRepository.AsQueryable().FirstOrDefault(i => i.id == request.UserId);
				if (user == null) return (BadRequest(ErrorCode.OperationFailed, "User with specified id is not found"));

				// UpdateUserParams stores first and middle name together in name, so a stored
				// "Ivan Petrovych" is split back into name "Ivan" and middle_name "Petrovych";
				// this method itself does not call Commit.
				var names = user.name?.Split(' ');
				if (names != null && names.Length > 1) {
					user.name = names[0];
					user.middle_name = names[1];
				}
				// The region is reached through the city's area_id, so a client without a city
				// also gets null RegionId and Region.
				var city = unitOfWork.dir_cityRepository.AsQueryable().FirstOrDefault(i => i.id == user.city_id);
				gcc_area area = null;
				if (city != null)
					area = unitOfWork.gcc_areaRepository.AsQueryable().FirstOrDefault(i => i.id == city.area_id);

				// Gender 2 maps to "female", 1 to "male" and anything else to "0"; CityId and
				// StreetId use -1 for none, and a missing city gets a fixed "other city" label. A
				// phone starting with "380" loses its first two characters, e.g. "380501234567"
				// becomes "0501234567".
				var result = new BotGetUserResponse {
					FirstName = user.name,
					MiddleName = user.middle_name,
					LastName = user.surname,
					Gender = user.gender == 2 ? "female" : user.gender == 1 ? "male" : "0",
					RegionId = area?.id,
					Region = request.Lang != "ru" ? area?.name_ukr : area?.name,
					CityId = city?.id ?? -1,
					City = city == null ? "Інше місто" : city?.name,
					StreetId = user.street_id ?? -1,
					Street = user.street_id != null
						? request.Lang != "ru" ? unitOfWork.dir_streetRepository.Get(user.street_id.Value)?.name_ukr : unitOfWork.dir_streetRepository.Get(user.street_id.Value)?.name
						: null,
					Address = user.address,
					House = user.house,
					Phone = user.mobtel?.Trim().StartsWith("380") == true ? user.mobtel.Remove(0, 2) : user.mobtel,
					Flat = user.flat,
					Status = StatusOk
				};

				return (Success(result));
			} catch (Exception ex) {
				Logger.TraceLogST("GetUserParams");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Overwrites a client's profile from the bot form. Name, surname and phone are required;
		/// city, street and coordinates are resolved from the directories, and everything is saved
		/// with one Commit.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream UpdateUserParams(BotUpdateUserParams request) {
			try {
				// The request is logged as a JObject with the Password property removed.
				var req = JObject.FromObject(request);
				req.Remove("Password");
				Logger.TraceLogST("UpdateUserParams(BotUpdateUserParams request)");
				Logger.TraceLogST(req.ToString(Newtonsoft.Json.Formatting.None));
			} catch { }

			// Token and required fields are checked outside the try block, so an exception here
			// would not be turned into the usual 400 response.
			if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
			if (string.IsNullOrWhiteSpace(request.FirstName) || string.IsNullOrWhiteSpace(request.LastName) || string.IsNullOrWhiteSpace(request.Phone))
				return (BadRequest(ErrorCode.InvalidParameters, "Name, surname or phone number is empty"));
			try {
				var user = unitOfWork.clientsRepository.AsQueryable().FirstOrDefault(i => i.id == request.UserId);
				if (user == null) return (BadRequest(ErrorCode.OperationFailed, "User with specified id not found"));

				dir_street street = null;
				dir_street_type street_type = null;
				dir_distr distr = null;

				// Street type and district are loaded only when the street exists; their values
				// feed the address text below.
				street = unitOfWork.dir_streetRepository.AsQueryable().FirstOrDefault(i => i.id == request.StreetId.Value);
				if (street != null) {
					street_type = unitOfWork.dir_street_typeRepository.AsQueryable().FirstOrDefault(i => i.id == street.type.Value);
					distr = unitOfWork.dir_distrRepository.AsQueryable().FirstOrDefault(i => i.id == street.distr.Value);
				}

				dir_city city = null;
				// The city is looked up only when both StreetId and CityId are positive; an
				// unknown city id stops the update with a 400.
				if (request.StreetId > 0 && request.CityId > 0) {
					city = unitOfWork.dir_cityRepository.AsQueryable().AsEnumerable().FirstOrDefault(i => i.id == request.CityId);

					if (city == null) return BadRequest(ErrorCode.OperationFailed, "City not found");
				}

				string log = null;
				// Coordinates start at {0, 0} and stay there when no city was resolved; otherwise
				// the city's geocode is tried first.
				var coord = new double?[] {0, 0};
				if (city != null) {
					var cityCoord = GeoHelper.getvcomcitycoord(city.name_ukr, ref log, "uk");
					coord[0] = cityCoord[0];
					coord[1] = cityCoord[1];
					// Fallback order when the geocode gives a zero on either axis: the client's
					// stored gmlat/gmlng, then the "lat"/"lng" config values (default 0) when
					// either stored value is missing or zero.
					if (coord[0] == 0 || coord[1] == 0) {
						coord = new double?[] {user.gmlat, user.gmlng};
						if (!coord[0].HasValue || !coord[1].HasValue || coord[0] == 0 || coord[1] == 0)
							coord = new double?[] {ConfigHelper.Get<double?>("lat", 0.0), ConfigHelper.Get<double?>("lng", 0.0)};
					}
				}

				// Two passes normalize the phone: "380501234567" loses 2 characters and
				// "+380501234567" loses 3, both ending as "0501234567".
				user.mobtel = request.Phone?.Trim().StartsWith("380") == true ? request.Phone.Remove(0, 2) : request.Phone;
				user.mobtel = user.mobtel?.Trim().StartsWith("+380") == true ? user.mobtel.Remove(0, 3) : user.mobtel;
				// An empty Password keeps the stored hash; otherwise the new password is hashed
				// with the same Password helper GetToken uses.
				user.password = string.IsNullOrEmpty(request.Password) ? user.password : new Password(request.Password).Hash;
				// First and middle name are stored together in name, with Trim removing the space
				// when MiddleName is empty; GetUserParams splits them back.
				user.name = (request.FirstName + " " + request.MiddleName).Trim();
				user.middle_name = request.MiddleName;
				user.surname = request.LastName;
				// With a known street the address becomes "<type full name> <street name>;",
				// otherwise the free-text Address or an empty string.
				user.address = street != null ? $"{street_type?.name_full} {street?.name};" : request.Address ?? "";
				user.city_id = (request.CityId > 0 && city != null) ? city.id : (int?) null;
				user.street_id = request.StreetId > 0 ? street?.id : (int?) null;
				user.house = request.House;
				user.flat = request.Flat;
				user.gmlat = coord[0];
				user.gmlng = coord[1];
				// Inverse of the mapping in GetUserParams: empty or "0" gives 0, "female" gives 2
				// and any other text gives 1.
				user.gender = string.IsNullOrWhiteSpace(request.Gender) || request.Gender == "0" ? 0 : request.Gender == "female" ? 2 : 1;

				unitOfWork.clientsRepository.Update(user);
				if (unitOfWork.Commit() == -1)
					return (BadRequest(ErrorCode.OperationFailed, "An unknown error occurred during data commit. See server log file for details."));
				return (Success(new {Status = StatusOk}));
			} catch (Exception ex) {
				Logger.TraceLogST("UpdateUserParams");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Searches active cities (deleted 0, IsOsm 1) by a substring of their name, optionally
		/// within one region, and returns "City, Region" labels sorted by that text.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream SearchCities(BotSearchCitiesRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("SearchCities(BotSearchCitiesRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) {
					return BadRequest(ErrorCode.TokenExpired, "Token is not valid");
				}
				if (string.IsNullOrWhiteSpace(request.Search)) {
					return BadRequest(ErrorCode.InvalidParameters, "Search string is empty");
				}
				// The join drops cities whose area_id matches no area row.
				var x = from city in unitOfWork.dir_cityRepository.AsQueryable()
						join area in unitOfWork.gcc_areaRepository.AsQueryable() on city.area_id equals area.id
						where city.deleted == 0 &&
						city.IsOsm == 1
						select new {city, area};

				var cits = x.Select(i => new {Id = i.city.id, RegionId = i.city.area_id, CityName = (request.Lang == "ru" ? i.city.name : i.city.name_ukr), RegionName = (request.Lang == "ru" ? i.area.name : i.area.name_ukr)});
				// Filtering runs in memory after AsEnumerable and compares upper-cased text, so
				// "київ" finds "Київ". A null RegionId turns the region test into i.RegionId ==
				// i.RegionId, which keeps every region.
				var result = cits.AsEnumerable().Where(i => i.CityName.ToUpper().Contains(request.Search.ToUpper()) && (i.RegionId == (request.RegionId ?? i.RegionId))).Select(i => new ULine {Id = i.Id, Name = i.CityName + ", " + i.RegionName}).OrderBy(i => i.Name).ToList();
				return (Success(new {Items = result, Status = StatusOk}));
			} catch (Exception ex) {
				Logger.TraceLogST("SearchCities");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Checks whether a house number on a directory street can be geocoded, answering Correct
		/// true or false with HTTP 200.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream VerifyAddress(BotVerifyAddressRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("VerifyAddress(BotVerifyAddressRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			if (!Authorized) return BadRequest(ErrorCode.TokenExpired, "Token is not valid");
			// A house number that fails IsHouseNumberValid (for example "12a" or "1000") is
			// answered as incorrect without any lookup.
			if (!IsHouseNumberValid(request.House)) return Success(new BotVerifyAddressResponse {Correct = false, Status = StatusOk});

			try {
				dir_street street = null;
				dir_street_type street_type = null;
				dir_distr distr = null;
				// Starts at {1, 1}, which counts as correct, so when the geocoding branch below is
				// skipped the answer is Correct = true.
				var coord = new double?[] {1, 1};

				street = unitOfWork.dir_streetRepository.AsQueryable().FirstOrDefault(i => i.id == request.StreetId.Value);
				if (street != null) {
					street_type = unitOfWork.dir_street_typeRepository.AsQueryable().FirstOrDefault(i => i.id == street.type.Value);
					distr = unitOfWork.dir_distrRepository.AsQueryable().FirstOrDefault(i => i.id == street.distr.Value);
				}

				dir_city city = null;
				// The city comes from the street's district rather than from the request; the
				// geocoder then receives the Ukrainian city and street names plus the house
				// number.
				if (request.StreetId > 0 && distr.city_id > 0) {
					city = unitOfWork.dir_cityRepository.AsQueryable().AsEnumerable().FirstOrDefault(i => i.id == distr.city_id);
					if (city == null) return BadRequest(ErrorCode.OperationFailed, "City not found");

					coord = GeoHelper.getvcomcoord(city?.name_ukr, null, street?.name_ukr, request.House, "uk");
				}

				// The address counts as found only when neither returned coordinate is zero.
				return Success(new BotVerifyAddressResponse {
					Correct = coord[0] != 0 && coord[1] != 0,
					Status = StatusOk
				});
			} catch (Exception ex) {
				Logger.TraceLogST("VerifyAddress");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Registers a new client from the bot, rejecting duplicate email or phone and names that
		/// fail the Ukrainian-letter pattern. It creates the pending account through
		/// UserHelper.PreSignup and emails a confirmation link built from the current request URL.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream Register(BotRegisterRequest request) {
			var req = JsonConvert.SerializeObject(request);
			try {
				Logger.TraceLogST("Register(BotRegisterRequest request)");
				var logged = JObject.FromObject(request);
				logged.Remove("Password");
				Logger.TraceLogST(logged.ToString(Newtonsoft.Json.Formatting.None));
			} catch { }

			// Strips "+380" (3 characters) or "380" (2 characters) from the phone, e.g.
			// "+380501234567" becomes "0501234567".
			request.Phone = request.Phone?.StartsWith("+380") == true ? request.Phone.Remove(0, 3) : request.Phone;
			request.Phone = request.Phone?.StartsWith("380") == true ? request.Phone.Remove(0, 2) : request.Phone;
			// Re-serialized after normalization so the SignUpJson passed to PreSignup carries the
			// normalized phone.
			req = JsonConvert.SerializeObject(request);

			try {
				var doubleEmail = unitOfWork.clientsRepository.AsQueryable().Any(i =>
					i.email != null && i.email.ToLower().Replace(" ", "") == request.Email.ToLower().Replace(" ", ""));
				if (doubleEmail) {
					return (BadRequest(ErrorCode.OperationFailed, "User with specified email already exists"));
				}

				// Uses Contains rather than equality, so a stored "380501234567" is treated as a
				// duplicate of the submitted "0501234567".
				var doublePhone = unitOfWork.clientsRepository.AsQueryable().Any(i => i.mobtel != null && i.mobtel.Contains(request.Phone));
				if (doublePhone) {
					return (BadRequest(ErrorCode.OperationFailed, "User with specified phone number already exists"));
				}

				dir_street street = null;
				dir_street_type stype = null;
				dir_distr distr = null;
				if (request.StreetId > 0)
					street = unitOfWork.dir_streetRepository.AsQueryable().FirstOrDefault(i => i.id == request.StreetId.Value) ?? null;
				if (street != null) {
					stype = unitOfWork.dir_street_typeRepository.AsQueryable().FirstOrDefault(i => i.id == street.type.Value) ?? null;
					distr = unitOfWork.dir_distrRepository.AsQueryable().FirstOrDefault(i => i.id == street.distr.Value) ?? null;
				}

				// Only the start of the text is anchored: an uppercase Ukrainian letter, lowercase
				// letters or apostrophes, and an optional hyphenated second part such as
				// "Іванова-Петренко"; characters after a matching prefix are not checked.
				var regexItem = new Regex("^[А-ЯЇІЄ][а-яїіє']+(?:-[А-ЯЇІЄ][а-яїіє']+)?");
				bool isValidName = regexItem.IsMatch(request.FirstName) && regexItem.IsMatch(request.LastName);
				if (!isValidName) {
					return (BadRequest(ErrorCode.OperationFailed, "Validation error - Name or Surname incorrect format"));
				}

				dir_city city = null;
				if (request.CityId > 0) {
					city = unitOfWork.dir_cityRepository.AsQueryable().AsEnumerable().FirstOrDefault(i => i.id == request.CityId) ?? null;
				}

				// Coordinates stay {0, 0} unless a city is found, in which case the city geocode
				// is used as is, without the fallbacks of UpdateUserParams.
				var coord = new double?[] {0, 0};
				if (city != null) {
					string log = null;
					var cityCoord = GeoHelper.getvcomcitycoord(city?.name_ukr, ref log, "uk");
					coord[0] = cityCoord[0];
					coord[1] = cityCoord[1];
				}

				var userHelper = new UserHelper(unitOfWork);
				request.Phone = request.Phone?.StartsWith("+380") == true ? request.Phone.Remove(0, 3) : request.Phone;
				request.Phone = request.Phone?.StartsWith("380") == true ? request.Phone.Remove(0, 2) : request.Phone;

				var cityId = city?.id;
				var districtId = distr?.id;

				// PreSignup receives the district resolved from the street and returns the new
				// user together with the confirmation code through the out parameter. The address
				// is "name;name_ukr" of the street when both StreetId and CityId are positive,
				// otherwise the free-text Address written twice around the semicolon.
				var user = userHelper.PreSignup(new SignUpRequest {
						Email = request.Email,
						cityid = cityId,
						distrid = districtId,
						streetid = street?.id,
						gender = string.IsNullOrWhiteSpace(request.Gender) || request.Gender == "0" ? 0 : request.Gender == "female" ? 2 : 1,
						gmlat = coord[0],
						gmlng = coord[1],
						house = request.House,
						name = (request.FirstName + " " + request.MiddleName).Trim(),
						middle_name = request.MiddleName,
						surname = request.LastName,
						phone = request.Phone,
						Password = request.Password,
						type_of = "0",
						address = request.StreetId > 0 && request.CityId > 0 ? $"{street?.name};{street?.name_ukr}" : $"{request.Address};{request.Address}",
						flat = request.Flat,
						SignUpJson = req
					}, out string code);

				// The confirmation link reuses the scheme and host of the incoming request: a path
				// such as /Services/ChatBot/Register is removed and
				// "/Web/Profile/EmailConfirm/<code>" appended, while a bare "/" path keeps the
				// whole URL and appends "Web/Contacts/EmailConfirm/<code>".
				var httpRequest = HttpContext.Current.Request;
				var uri = httpRequest.Url;
				var strLocal = uri.LocalPath;
				var isOk = false;
				var err = "";
				var sub = $"/Web/Profile/EmailConfirm/{code}";
				var link = uri.ToString().Replace(strLocal, "");
				if (strLocal == "/") {
					sub = $"Web/Contacts/EmailConfirm/{code}";
					link = uri.ToString();
				}
				link += sub;

				var appConfigHelper = new AppConfigHelper(unitOfWork);
				var appName = appConfigHelper.getname("ua");
				// Fills tbody: {0} name, {1} surname, {2} application name, {3} and {4} the link,
				// {5} email_confirmation_date as "HH:mm dd.MM.yyyy", which must have a value.
				string bod = string.Format(tbody, user.User.name, user.User.surname, appName, link, link, user.User.email_confirmation_date.Value.ToString("HH:mm dd.MM.yyyy"));
				SendEmail.Send("Пiдтвердження адреси. " + appName, bod, user.User.email, true, ref isOk, ref err);

				// The new user id is returned only when SendEmail reports success; otherwise the
				// mail error text is returned in a 400.
				if (isOk) {
					return Success(new BotRegisterResponse {
						UserId = user.User.id,
						Status = StatusOk
					});
				}

				return BadRequest(ErrorCode.OperationFailed, err);
			} catch (Exception ex) {
				Logger.TraceLogST("Register");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Reports whether a phone number is unused by checking exact equality against the mobtel,
		/// tel and addtel columns; no prefix normalization is done here.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream ValidateNumber(BotValidatePhoneRequest request) {
			try {
				Logger.TraceLogST("ValidateNumber(string phoneNumber)");
				Logger.TraceLogST(request.phoneNumber);
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
				var duplicate = unitOfWork.clientsRepository.AsQueryable().Any(i => i.mobtel == request.phoneNumber || i.tel == request.phoneNumber || i.addtel == request.phoneNumber);
				return (Success(new BotValidatePhoneResponse {IsUniq = !duplicate, Status = StatusOk}));
			} catch (Exception ex) {
				Logger.TraceLogST("ActualRequests");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Lists active problem categories (deleted 0, outerproblem 0) as id/name pairs for the bot
		/// menu.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream GetProblems(BotGetRequest request) {
			try {
				Logger.TraceLogST("GetProblems()");
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));

				// GetAll is followed by in-memory filtering, and the Lang test picks name for "ru"
				// and name_ukr otherwise.
				var result = unitOfWork.dir_cc_problemRepository.GetAll()
					.Where(i => i.deleted == 0 && i.outerproblem == 0)
					.Select(i => new Item {Id = i.id, Name = request.Lang == "ru" ? i.name : i.name_ukr});
				return (Success(new BotGetProblemsResponse {Items = result, Status = StatusOk}));
			} catch (Exception ex) {
				Logger.TraceLogST("GetProblems");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Lists active causes of one problem. IsOuter and Msg come from the problem itself, and
		/// Msg is filled only for problems with outerproblem &gt; 0.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream GetReasons(BotGetReasonsRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("GetReasons(BotGetReasonsRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
			// Token and ProblemId checks run before the try block, outside the catch that logs
			// errors.
			if (request.ProblemId == null) return (BadRequest(ErrorCode.InvalidParameters, "Problem id is null"));
			try {
				// A problem id with no row leaves problem null, and reading problem.outerproblem
				// then throws into the catch block.
				var problem = unitOfWork.dir_cc_problemRepository.AsQueryable().Where(i => i.id == request.ProblemId).FirstOrDefault();

				var result = unitOfWork.dir_cc_causeRepository.AsQueryable().Where(i => i.id_problem == request.ProblemId && i.deleted == 0)
					.Select(i => new Item {Id = i.id, Name = request.Lang == "ru" ? i.name : i.name_ukr});
				return (Success(new BotGetProblemsResponse {
					IsOuter = problem.outerproblem > 0,
					Msg = problem.outerproblem > 0 ? (request.Lang == "ru" ? problem.msg : problem.msg_ukr) : "",
					Items = result,
					Status = StatusOk
				}));
			} catch (Exception ex) {
				Logger.TraceLogST("GetReasons");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Stores an image given by URL for an existing request and returns its address, built as
		/// the base_domain config value, "/" and the relative path returned by
		/// FileService.SaveToFile.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream SaveImage(BotSaveImageRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("SaveImage(BotSaveImageRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
				// RequestId 0 is rejected because the file is saved under that id.
				if (request.RequestId == 0) return (BadRequest(ErrorCode.InvalidParameters, "Request id is not defined"));
				var path = ConfigHelper.Get("base_domain", "Please set up base domain url") + "/" + FileService.SaveToFile(request.RequestId, request.Url);
				return (Success(new BotSaveImageResponse {
					NewUrl = path,
					Status = StatusOk
				}));
			} catch (Exception ex) {
				Logger.TraceLogST("SaveImage");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Records a rating and/or comment on a contact-center request. It adds a score row, copies
		/// mark and comment onto the request and adds a history comment, all saved by one Commit.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream RateRequest(BotRateRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("RateRequest(BotRateRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
				var entity = unitOfWork.contact_centerRepository.Get(request.RequestId);
				if (entity == null) return (BadRequest(ErrorCode.InvalidParameters, "Request with specified id not found"));
				// A null Mark is allowed (AddReview relies on this); a given Mark must lie in
				// 1..5.
				if (request.Mark != null && (request.Mark < 1 || request.Mark > 5)) return (BadRequest(ErrorCode.InvalidParameters, "Mark must be within the range 1-5"));

				((UnitOfWork) unitOfWork).cc_score_commentRepository.Insert(new cc_score_comment {
					cc_id = entity.id,
					client_id = entity.client_id,
					created = DateTime.Now,
					score = request.Mark,
					comment = request.Comment,
					commentdate = DateTime.Now,
				});

				// Overwrites any earlier score and comment on the request, including with null
				// when Mark or Comment is null.
				entity.applicant_score = request.Mark;
				entity.feedbackComment = request.Comment;
				// History text reads "<mark> of 5"; with a null Mark the number is empty.
				var commentOfEx = new cc_comment {
					changes = $"Оцінка {request.Mark} з 5",
					text = request.Comment,
					date = DateTime.Now,
					cc_id = entity.id
				};

				unitOfWork.contact_centerRepository.Update(entity);
				((UnitOfWork) unitOfWork).ccommentRepository.Insert(commentOfEx);

				// Nothing is stored before this single Commit, so the score row, request update
				// and history comment are saved together.
				if (unitOfWork.Commit() == -1)
					return (BadRequest(ErrorCode.OperationFailed, "An unknown error occurred during data commit. See server log file for details."));
				return (Success(new {Status = StatusOk}));
			} catch (Exception ex) {
				Logger.TraceLogST("RateRequest");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Files a new contact-center request from the bot. It validates the client, problem and
		/// cause, derives coordinates and deadline, optionally assigns an executor, saves the
		/// request, stores photos, then notifies the client by SMS and email.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream CreateRequest(BotCreateRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("CreateRequest(BotCreateRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
				// UserId, ProblemId, ReasonId and a non-blank Comment are mandatory; blocked
				// clients (blocked == 1) are refused.
				if (request.UserId == null || request.ProblemId == null || request.ReasonId == null || string.IsNullOrWhiteSpace(request.Comment))
					return (BadRequest(ErrorCode.InvalidParameters, "UserId, ProblemId, ReasonId or comment is empty"));

				var client = unitOfWork.clientsRepository.AsQueryable().FirstOrDefault(i => i.id == request.UserId);
				if (client == null) return (BadRequest(ErrorCode.ElementNotFound, "User with specified id not found"));
				if (client.blocked == 1) return (BadRequest(ErrorCode.OperationFailed, "User is blocked"));

				dir_street street = null;
				dir_street_type stype = null;
				dir_distr distr = null;

				street = unitOfWork.dir_streetRepository.AsQueryable().FirstOrDefault(i => i.id == request.StreetId.Value);
				if (street != null) {
					stype = unitOfWork.dir_street_typeRepository.AsQueryable().FirstOrDefault(i => i.id == street.type.Value);
					distr = unitOfWork.dir_distrRepository.AsQueryable().FirstOrDefault(i => i.id == street.distr.Value);
				}

				dir_city city = null;
				if (request.StreetId > 0 && request.CityId > 0) {
					city = unitOfWork.dir_cityRepository.AsQueryable().AsEnumerable().FirstOrDefault(i => i.id == request.CityId);
					if (city == null) return BadRequest(ErrorCode.OperationFailed, "City not found");
				}

				// Problem and cause must both exist; each missing one yields ElementNotFound.
				var problem = unitOfWork.dir_cc_problemRepository.AsQueryable().FirstOrDefault(i => i.id == request.ProblemId.Value);
				if (problem == null) return (BadRequest(ErrorCode.ElementNotFound, "Problem with specified id not found"));

				var cause = unitOfWork.dir_cc_causeRepository.AsQueryable().FirstOrDefault(i => i.id == request.ReasonId.Value);
				if (cause == null) return (BadRequest(ErrorCode.ElementNotFound, "Cause with specified id not found"));

				string log = null;
				// Same coordinate fallback as UpdateUserParams: city geocode, then the client's
				// stored position, then the "lat"/"lng" config values; without a city they stay
				// {0, 0}.
				var coord = new double?[] {0, 0};
				if (city != null) {
					var cityCoord = GeoHelper.getvcomcitycoord(city.name_ukr, ref log, "uk");
					coord[0] = cityCoord[0];
					coord[1] = cityCoord[1];
					if (coord[0] == 0 || coord[1] == 0) {
						coord = new double?[] {client.gmlat, client.gmlng};
						if (!coord[0].HasValue || !coord[1].HasValue || coord[0] == 0 || coord[1] == 0)
							coord = new double?[] {ConfigHelper.Get<double?>("lat", 0.0), ConfigHelper.Get<double?>("lng", 0.0)};
					}
				}

				var dateTimeNow = DateTime.Now;
				// The deadline is the cause's regulation time in hours added to now; for example
				// time 24 at 10:30 gives a target of 10:30 the next day, plan_date of that day and
				// plan_time 10:30.
				var reglament = unitOfWork.dir_reglamentRepository.GetBoth(cause.reglament_id.Value);
				var targetDateHours = (double) reglament.time.Value;
				var targetTime = dateTimeNow.AddHours(targetDateHours);
				Logger.TraceLogST($"CreateRequest: Lat = {coord[0]}");
				Logger.TraceLogST($"CreateRequest: Lng = {coord[1]}");
				// When the "is_mariupol" config value is 1, target_date, plan_date, plan_time and
				// reglament are left null. The remaining fixed values mark the record as coming
				// from the chat bot and not yet approved.
				var entity = new contact_center {
					city_id = request.CityId > 0 && city != null ? city.id : (int?) null,
					street_id = request.StreetId > 0 ? street?.id : (int?) null,
					address = street != null ? $"{stype?.name_full} {street?.name};{stype?.name_full_ukr} {street?.name_ukr}" : request.Address ?? "",
					house = request.House,
					flat = request.Flat,
					lat = coord[0],
					lng = coord[1],
					date = dateTimeNow.Date,
					create_date = dateTimeNow,
					recive_date = dateTimeNow,
					begin_date = dateTimeNow,
					target_date = ConfigHelper.Get("is_mariupol", 0) != 1 ? (DateTime?)targetTime : null,
					plan_date = ConfigHelper.Get("is_mariupol", 0) != 1 ? (DateTime?)targetTime.Date : null,
					plan_time = ConfigHelper.Get("is_mariupol", 0) != 1 ? new TimeSpan(targetTime.Hour, targetTime.Minute, 0) : (TimeSpan?)null,
					reglament = ConfigHelper.Get("is_mariupol", 0) != 1 ? reglament.time.Value : (int?)null,
					time = new TimeSpan(dateTimeNow.Hour, dateTimeNow.Minute, 0),
					problem_id = problem.id,
					cause_id = cause.id,
					note = request.Comment,
					is_public = (sbyte) (request.ShowOnSite ? 1 : 0),
					client_id = request.UserId,
					perfomed = 0,
					is_mobileapp = 0,
					is_chatbot = 1,
					source_id = 12,
					type_id = 1,
					token_id = 1,
					subject_id = 1,
					approved = 0
				};
				// Automatic assignment needs the "send_to_exec" config (default 1), a cause with
				// exec > 0, a known street and a non-empty house.
				if (ConfigHelper.Get<int>("send_to_exec", 1) == 1 && cause.exec > 0 && street?.id != null && !string.IsNullOrEmpty(request.House)) {
					var departmentHelper = new Contact_centerHelper(unitOfWork);
					// First tries the executor serving this street and house; a positive id
					// approves the request and stores it as exec_id and in execs wrapped in
					// underscores, e.g. 17 becomes "_17_".
					var kpid = departmentHelper.getkpidfromaddress(street.id, request.House, cause.exec.Value);
					if (kpid > 0) {
						entity.approved = 1;
						entity.exec_id = kpid;
						entity.execs = $"_{kpid}_";
					} else {
						// Fallback: the executor tied to the cause alone, which also clears the
						// user field.
						kpid = departmentHelper.getkpidbycause(cause.exec.Value);
						if (kpid > 0) {
							entity.approved = 1;
							entity.exec_id = kpid;
							entity.execs = $"_{kpid}_";
							entity.user = "";
						}
					}
				}

				// The request is committed before photos are saved so that entity.id refers to the
				// stored row; photos are saved under that id.
				unitOfWork.contact_centerRepository.Insert(entity);
				if (unitOfWork.Commit() == -1)
					return (BadRequest(ErrorCode.OperationFailed, "An unknown error occurred during data commit. See server log file for details."));

				// Save images
				if (request.Photos != null)
					foreach (var photo in request.Photos) {
						// Each photo is handed to FileService.SaveToFile with the new request id,
						// the same helper SaveImage uses.
						FileService.SaveToFile(entity.id, photo);
					}

				// The SMS is sent only when the client has a mobile number and both SMS
				// credentials are configured; "is_krivrog" = 1 switches to a personal greeting
				// chosen by gender.
				var login = ConfigHelper.Get<string>("infobip_login", string.Empty);
				var pass = ConfigHelper.Get<string>("infobip_pass", string.Empty);
				if (!string.IsNullOrEmpty(client.mobtel) && !string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(pass)) {
					string sendBody = (ConfigHelper.Get<int>("is_krivrog", 0) != 1) ? string.Format("Ваше звернення №{0} прийнято в роботу", entity.id) : $"{(client.gender == 2 ? "Шановна пані" : "Шановний пане")} {client.name}, Вашу заявку зареєстровано за номером №{entity.id}";
					SmsSender.Send(ConfigHelper.Get<int>("sms_Service", 0), login, pass, client.mobtel, sendBody, entity.id);
				}

				if (!String.IsNullOrEmpty(client.email)) {
					bool bSucc = false;
					string Err = "";
					// Email wording depends on the same "is_krivrog" flag and appends the
					// "outerLinkHref" config value; the send result flags are not inspected, so
					// the response does not depend on them.
					string body = ((ConfigHelper.Get<int>("is_krivrog", 0) == 0) ? string.Format("Ваше звернення №{0} прийнято в роботу", entity.id) : string.Format("Ваша заявка №{0} прийнята в роботу", entity.id)) + "<br/>" + ConfigHelper.Get<string>("outerLinkHref", string.Empty);
					SendEmail.Send((ConfigHelper.Get<int>("is_krivrog", 0) == 0) ? "Ваше звернення прийнято в роботу" : "Ваша заявка прийнята в роботу", body, client.email, true, ref bSucc, ref Err);
				}

				return (Success(new {
					RequestId = entity.id,
					Status = StatusOk
				}));
			} catch (Exception ex) {
				Logger.TraceLogST("CreateRequest");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Checks password strength: at least one ASCII lowercase letter, one ASCII uppercase
		/// letter, one digit and one listed special character, and at least 6 characters; for
		/// example "Abc1!x" passes and "abc1!x" fails.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream ValidatePassword(BotTokenRequest request) {
			// The token check runs before logging, so unauthorized calls leave no trace entry.
			if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));

			var password = request.Password;

			try {
				var req = JsonConvert.SerializeObject(new {request.UserName});
				Logger.TraceLogST("ValidatePassword(BotTokenRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				// Each test is a set intersection with a fixed alphabet; Cyrillic letters count as
				// neither lowercase nor uppercase. With a null password every comparison is a
				// lifted null > 0, which is false, so the result is "fail".
				var hasLetter = password?.ToArray().Intersect("abcdefghijklmnopqrstuvwxyz".ToArray()).Count() > 0;
				var hasCapitalLetters = password?.ToArray().Intersect("ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToArray()).Count() > 0;
				var hasDigit = password?.ToArray().Intersect("0123456789".ToArray()).Count() > 0;
				var hasSpecialCharacter = password?.ToArray().Intersect(@"~!@#$%^&*()-_=+[]{}|\/?.,<>|""':;".ToArray()).Count() > 0;
				var isGood = hasLetter && hasCapitalLetters && hasDigit && hasSpecialCharacter && password?.Length > 5;
				return Success(new {Status = isGood ? StatusOk : StatusFail});
			} catch (Exception ex) {
				Logger.TraceLogST("ValidatePassword");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return BadRequest(ErrorCode.OperationFailed, ex.Message);
			}
		}

		/// <summary>
		/// Stores a text review by calling RateRequest with a null Mark, which also sets the
		/// request's applicant_score to null.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream AddReview(BotAddReviewRequest request) {
			return RateRequest(new BotRateRequest {
				Comment = request.Review,
				RequestId = request.RequestId,
				Mark = null
			});
		}

		/// <summary>
		/// Turns coordinates into a directory street. The geocoder's settlement is matched to the
		/// first city whose name in the chosen language contains it, and its street to a street in
		/// one of that city's districts. The method returns null when any step finds nothing.
		/// </summary>
		private BotGeoLocationResponse addressByGeo(float? lat, float? lng, string lang) {
			// lat and lng must have values; .Value throws on null.
			var response = GeoHelper.GetVcomAddress(lat.Value, lng.Value, false);
			dynamic jsonObject = JsonConvert.DeserializeObject(response);

			// The geocoder response is read dynamically; missing properties give null, which skips
			// the lookups below.
			string city = jsonObject?.properties?.settlement;
			CityServer.DAL.Entity.dir_city c = null;

			if (!string.IsNullOrWhiteSpace(city)) {
				c = unitOfWork.dir_cityRepository.AsQueryable().Where(i => (lang == "ru" ? i.name : i.name_ukr).ToLower().Contains(city.ToLower())).FirstOrDefault();
				if (c != null) {
					string street = jsonObject?.properties?.street;
					CityServer.DAL.Entity.dir_street s = null;
					if (!string.IsNullOrWhiteSpace(street)) {
						// The join on the district keeps only streets lying in districts of the
						// matched city, so a street of the same name in another city is ignored.
						s = unitOfWork.dir_streetRepository.AsQueryable().Where(i => (lang == "ru" ? i.name : i.name_ukr).ToLower().Contains(street.ToLower()))
							.Join(unitOfWork.dir_distrRepository.AsQueryable().Where(d => d.city_id == c.id), i => i.distr, d => (int?) d.id, (i, d) => i).FirstOrDefault();
						if (s != null) {
							return new BotGeoLocationResponse {
								Status = StatusOk,
								StreetId = s.id,
								StreetName = lang == "ru" ? s.name : s.name_ukr,
								House = jsonObject?.properties?.name,
								Flat = "0"
							};
						}
					}
				}
			}

			// A null result tells AddressByGeo to try its next fallback.
			return null;
		}

		/// <summary>
		/// Resolves the user's location to a street with a fallback chain: reverse geocoding of the
		/// given point, then the street saved in the client's profile, then reverse geocoding of
		/// the configured default "lat"/"lng". The last fallback still runs only when the request
		/// carries both coordinates.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream AddressByGeo(BotGeoLocationRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("AddressByGeo(BotGeoLocationRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) return BadRequest(ErrorCode.TokenExpired, "Token is not valid");
			} catch (Exception ex) {
				Logger.TraceLogST("AddressByGeo");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return BadRequest(ErrorCode.OperationFailed, ex.Message);
			}

			try {
				if (request.Lat != null && request.Lng != null) {
					var address = addressByGeo(request.Lat, request.Lng, request.Lang);
					if (address != null) return Success(address);

					// если не вышло, то попробовать по адресу юзера
					if (request.UserId != null) {
						// The profile fallback applies only when the client exists and has a
						// street_id that still resolves to a street.
						var user = unitOfWork.clientsRepository.AsQueryable().FirstOrDefault(i => i.id == request.UserId.Value);
						if (user != null && user.street_id != null) {
							var street = unitOfWork.dir_streetRepository.Get(user.street_id.Value);
							if (street != null)
								return Success(new BotGeoLocationResponse {
									Status = StatusOk,
									StreetId = street.id,
									StreetName = request.Lang == "ru" ? street.name : street.name_ukr,
									House = user.house,
									Flat = user.flat
								});
						}
					}

					// Last resort uses the "lat"/"lng" config values (default 0) with the same
					// language.
					var area = addressByGeo(ConfigHelper.Get<float?>("lat", 0f), ConfigHelper.Get<float?>("lng", 0f), request.Lang);
					if (area == null) return BadRequest(ErrorCode.InvalidParameters, "Cannot define address");
					return Success(area);
				}
				// Reached only when Lat or Lng is missing.
				return BadRequest(ErrorCode.InvalidParameters, "Request Lng or Lat is null");
			} catch (Exception ex) {
				return BadRequest(ErrorCode.OperationFailed, ex.Message);
			}
		}

		/// <summary>
		/// Accepts only plain positive integers below 1000: "12" and "999" pass, while "12a", "0",
		/// "1000" and null fail. A value too large for int parses to 0, which also fails.
		/// </summary>
		private bool IsHouseNumberValid(string houseNumber) {
			int.TryParse(houseNumber, out var res);
			var regexItem = new Regex("^[0-9]+$");
			// Because the pattern is anchored at both ends, the single match must equal the whole
			// string.
			return houseNumber != null && regexItem.Matches(houseNumber).Cast<Match>().Any(i => i.Value == houseNumber) && res < 1000 && res > 0;
		}

		/// <summary>
		/// Exposes IsHouseNumberValid to the bot, returning "ok" or "fail" in Status with HTTP 200.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream ValidateHouseNumber(BotValidateHouseNumberRequest request) {
			if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));

			var houseNumber = request.HouseNumber;

			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("ValidateHouseNumber(BotValidateHouseNumberRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				return Success(new {Status = IsHouseNumberValid(request.HouseNumber) ? StatusOk : StatusFail});
			} catch (Exception ex) {
				Logger.TraceLogST("ValidateHouseNumber");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return BadRequest(ErrorCode.OperationFailed, ex.Message);
			}
		}

		/// <summary>
		/// Accepts a name of 2 to 100 characters made only of letters (any script), hyphens and
		/// apostrophes; for example "O'Neil" passes and "A" fails. A null Name throws and is
		/// answered by the catch block's 400.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream ValidateName(BotValidateNameRequest request) {
			if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("ValidateName(BotValidateNameRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				var isGood = request.Name.All(c => char.IsLetter(c) || c == '-' || c == '\'') && request.Name.Length >= 2 && request.Name.Length <= 100;
				return Success(new {
					IsValid = isGood,
					Status = StatusOk
				});
			} catch (Exception ex) {
				Logger.TraceLogST("ValidateName");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return BadRequest(ErrorCode.OperationFailed, ex.Message);
			}
		}

		/// <summary>
		/// Appends "_" to login, name and surname of every user whose login, name or surname
		/// contains "bot" in any case. It runs only when UserId equals the one constant shown in
		/// the error text; each repeated call appends another underscore, e.g. "bot" becomes "bot_"
		/// then "bot__".
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream ClearCredentials(BotGetUserRequest request) {
			if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
			if (request?.UserId == 19081976) {
				var users = unitOfWork.usersRepository.AsQueryable().Where(i => i.login.ToLower().Contains("bot") || i.name.ToLower().Contains("bot") ||
				                                                                i.surname.ToLower().Contains("bot")).ToList();
				foreach (var user in users) {
					user.login += "_";
					user.name += "_";
					user.surname += "_";

					unitOfWork.usersRepository.Update(user);
				}

				unitOfWork.Commit();
				// Success serializes the plain string, so the body is the JSON string "Ok" rather
				// than an object with Status.
				return Success("Ok");
			}

			// Any other UserId, or a null request, gets a 400 whose message shows the JSON body
			// the method expects.
			return BadRequest(ErrorCode.OperationFailed, "{ \"UserId\" : 19081976 }");
		}

		/// <summary>
		/// Stores the messenger API key in configuration under a platform-specific key; platforms
		/// other than viber and telegram change nothing but still answer "ok".
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream SetApiKey(BotApiKeyRequest request) {
			if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));

			try {
				// Only Platform is logged so the key itself stays out of the trace log.
				var req = JsonConvert.SerializeObject(new {request.Platform});
				Logger.TraceLogST("SetApiKey(BotApiKeyRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				// Platform must be a member name of Messengers; an unknown name throws into the
				// catch block.
				var bot = (Messengers) Enum.Parse(typeof(Messengers), request.Platform);
				switch (bot) {
					case Messengers.viber:
						ConfigHelper.Set("ChatBotViberApiKey", request.ApiKey);
						break;
					case Messengers.telegram:
						ConfigHelper.Set("ChatBotTelegramApiKey", request.ApiKey);
						break;
				}

				return Success(new {
					Status = StatusOk
				});
			} catch (Exception ex) {
				Logger.TraceLogST("SetApiKey");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return BadRequest(ErrorCode.OperationFailed, ex.Message);
			}
		}

		/// <summary>
		/// Lists every area row as id/name pairs in the requested language, with no deleted filter.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream GetRegions(BotGetRequest request) {
			if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
			try {
				Logger.TraceLogST("GetRegions()");
			} catch { }

			try {
				var result = unitOfWork.gcc_areaRepository.AsQueryable()
					.Select(i => new ULine {Id = i.id, Name = request.Lang == "ru" ? i.name : i.name_ukr}).ToList();
				return (Success(new {Items = result, Status = StatusOk}));
			} catch (Exception ex) {
				Logger.TraceLogST("GetRegions");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Lists every city whose area_id equals the requested region id, in the requested
		/// language, with no deleted filter.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream CitiesByRegion(BotCitiesByRegionRequest request) {
			if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("CitiesByRegion(BotCitiesByRegionRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				var result = unitOfWork.dir_cityRepository.AsQueryable().Where(i => i.area_id == request.Id)
					.Select(i => new ULine {Id = i.id, Name = request.Lang == "ru" ? i.name : i.name_ukr}).ToList();
				return (Success(new {Items = result, Status = StatusOk}));
			} catch (Exception ex) {
				Logger.TraceLogST("CitiesByRegion");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Emails the bot's feedback address a message combining the configured city name, the
		/// client's id, name, email and phone, and the submitted comment.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream ReportIssue(BotTechIssueRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("ReportIssue(BotTechIssueRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				var user = unitOfWork.clientsRepository.AsQueryable().FirstOrDefault(i => i.id == request.UserId);
				if (user == null) return (BadRequest(ErrorCode.OperationFailed, "User with specified id is not found"));

				var message = "<strong>Місто:</strong> " + ConfigHelper.Get<string>("name_ukr", "Не вказано") + "<br/>" +
				              "<strong>Користувач: </strong>" + user.id + " - " + user.surname + " " + user.name + "<br/>" +
				              "<strong>Email: </strong>" + user.email + "<br/>" +
				              "<strong>Телефон: </strong>" + user.mobtel + "<br/>" +
				              "<strong>Текст повідомлення:</strong><br/>" + request.Comment;

				bool error = false;
				string log = string.Empty;
				SendEmail.Send("Надійшла пропозиція/зауваження по роботі боту", message, ConfigHelper.Get<string>("feedback_email", ""), true, ref error, ref log);
				// A true flag from SendEmail returns "ok"; otherwise the log text is thrown so
				// that the catch block logs it and returns it in a 400.
				if (error) return (Success(new {Status = StatusOk}));

				throw new Exception(log);
			} catch (Exception ex) {
				Logger.TraceLogST("ReportIssue");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Returns one level of the information tree: root items when ParentId is null, otherwise
		/// the direct children of ParentId, ordered by position.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream GetInformations(BotGetInfoRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("GetInformations(BotGetInfoRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));

				var query = unitOfWork.informationRepository.AsQueryable();
				// The branch is kept because a null ParentId must select rows whose parent_id is
				// null, not compare against a value.
				if (request.ParentId == null)
					query = query.Where(i => i.parent_id == null);
				else
					query = query.Where(i => i.parent_id == request.ParentId);

				var result = query
						.OrderBy(i => i.position)
						.Select(i => new Info {
							Id = i.id,
							ParentId = i.parent_id,
							Title = i.title,
							Description = i.description,
							Url = i.url
						}).ToList();

				return (Success(new BotInfoResponse {
					Items = result,
					Status = StatusOk
				}));
			} catch (Exception ex) {
				Logger.TraceLogST("GetInformations");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Lists the ratable KP entries (not deleted, use_rating &gt; 0) by priority, and marks
		/// CanVote false for each one this client has rated within the last month.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream GetKps(BotGetUserRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("GetKps(BotGetUserRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));

				var user = unitOfWork.clientsRepository.AsQueryable().FirstOrDefault(i => i.id == request.UserId);
				if (user == null)
					return (BadRequest(ErrorCode.InvalidParameters, $"UserId = {request.UserId} is not found."));

				// The window is one calendar month back from now, the same window SaveKpRate
				// enforces.
				var beginDate = DateTime.Now.AddMonths(-1);
				var rates = unitOfWork.kp_ratingRepository.AsQueryable()
					.Where(x => x.client_id == request.UserId && x.date >= beginDate).ToList();

				// ToList materializes the KPs before the Select, so the CanVote test against the
				// in-memory rates list runs in memory.
				var result = unitOfWork.dir_kpRepository.AsQueryable()
					.Where(x => x.deleted == 0 && x.use_rating > 0)
					.OrderBy(x => x.priority)
					.ToList()
					.Select(x => new KPRate {
						Id = x.id,
						Name = request.Lang == "ru" ? x.name : x.name_ukr,
						CanVote = !rates.Any(r => r.kp_id == x.id)
					});

				return (Success(new BotKPRateResponse {
					Items = result.ToList(),
					Status = StatusOk
				}));
			} catch (Exception ex) {
				Logger.TraceLogST("GetKps");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Saves a client's rating of one KP, refusing a second rating of the same KP within the
		/// last month; for example a vote placed a month and a day ago no longer blocks a new one.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream SaveKpRate(BotGetUserKPRequest request) {
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("SaveKpRate(BotGetUserKPRequest request)");
				Logger.TraceLogST(req);
			} catch { }

			try {
				if (!Authorized) return (BadRequest(ErrorCode.TokenExpired, "Token is not valid"));

				var user = unitOfWork.clientsRepository.AsQueryable().FirstOrDefault(i => i.id == request.UserId);
				if (user == null)
					return (BadRequest(ErrorCode.InvalidParameters, $"UserId = {request.UserId} is not found."));

				var beginDate = DateTime.Now.AddMonths(-1);
				// This repeats the CanVote rule of GetKps on the server side, so a stale bot menu
				// cannot add a second rating.
				var alreadyHasRate = unitOfWork.kp_ratingRepository.AsQueryable()
					.Where(x => x.client_id == request.UserId && x.kp_id == request.KpId && x.date >= beginDate)
					.FirstOrDefault();
				if (alreadyHasRate != null)
					return (BadRequest(ErrorCode.InvalidParameters, $"Client = {request.UserId} already voted for KP = {request.KpId}!"));

				// Rate and Comment are stored as given; this method does not check their range.
				unitOfWork.kp_ratingRepository.Insert(new kp_rating {
					rate = request.Rate,
					comment = request.Comment,
					date = DateTime.Now,
					kp_id = request.KpId,
					client_id = request.UserId,
				});

				if (unitOfWork.Commit() == -1)
					return (BadRequest(ErrorCode.OperationFailed, "An unknown error occurred during data commit. See server log file for details."));

				return (Success(new {
					Status = StatusOk
				}));
			} catch (Exception ex) {
				Logger.TraceLogST("SaveKpRate");
				Logger.TraceLogST(ex.Message + "\r\n" + ex.InnerException + "\r\n" + ex.StackTrace);
				return (BadRequest(ErrorCode.OperationFailed, ex.Message));
			}
		}

		/// <summary>
		/// Returns all district entities of one city as raw database rows under Result.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream GetDistrictsByCity(RequestDistrictsByCity request) {
			List<dir_distr> result = new List<dir_distr>();

			// A failure while serializing the request ends the call with a 400 before the token is
			// checked.
			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("SaveKpRate(BotGetUserKPRequest request)");
				Logger.TraceLogST(req);
			} catch {
				return BadRequest(ErrorCode.TokenExpired, "Error while serialize the object");
			}

			try {
				if (!Authorized) return BadRequest(ErrorCode.TokenExpired, "Token is not valid");

				// An unknown cityId simply gives an empty list with Status "ok".
				result = unitOfWork.dir_distrRepository.AsQueryable().Where(d => d.city_id == request.cityId).ToList();

				return Success(new {
					Status = StatusOk,
					Result = result
				});
			} catch (Exception ex) {
				return BadRequest(ErrorCode.OperationFailed, $"An unexpected error occurred. {ex}");
			}
		}

		/// <summary>
		/// Returns all street entities of one district as raw database rows under Result; an
		/// unknown districtId gives an empty list.
		/// </summary>
		[SwaggerWcfTag("ChatBot")]
		public Stream GetStreetsByDistrict(RequestStreetsByDistrict request) {
			List<dir_street> result = new List<dir_street>();

			try {
				var req = JsonConvert.SerializeObject(request);
				Logger.TraceLogST("SaveKpRate(BotGetUserKPRequest request)");
				Logger.TraceLogST(req);
			} catch {
				return BadRequest(ErrorCode.TokenExpired, "Error while serialize the object");
			}

			try {
				if (!Authorized) return BadRequest(ErrorCode.TokenExpired, "Token is not valid");

				// Matches on the street's distr column, the same link addressByGeo joins on.
				result = unitOfWork.dir_streetRepository.AsQueryable().Where(d => d.distr == request.districtId).ToList();

				return Success(new {
					Status = StatusOk,
					Result = result
				});
			} catch (Exception ex) {
				return BadRequest(ErrorCode.OperationFailed, $"An unexpected error occurred. {ex}");
			}
		}

		/// <summary>
		/// HTML body of the registration confirmation email used by Register through string.Format;
		/// its placeholders {0} to {5} must stay in step with the arguments passed there.
		/// </summary>
		private static string tbody = @"

        <table border=""0"" width=""100%"" cellpadding=""0"" cellspacing=""0"" bgcolor=""E3E7EB"">
            <tbody>
                <tr><td height=""1"" bgcolor=""CDD0D4""></td></tr>
                <tr>
                    <td align=""center"">
                        {0} {1}
                    </td>
                </tr>
                <tr><td height=""2""></td></tr>
                <tr>
                    <td align=""center"">
                        Вам необхiдно пiдтвердити облiковий запис в системi {2}
                    </td>
                </tr>
                <tr><td height=""2""></td></tr>
                <tr>
                    <td align=""center"">
                        Для цього перейдiть до <a href=""{3}"">посилання</a>
                    </td>
                </tr>
                <tr><td height=""2""></td></tr>
                <tr>
                    <td align=""center"">
                        або скопiюйте у адресну строку браузера наступне:
                    </td>
                </tr>
                <tr><td height=""2""></td></tr>
                <tr>
                    <td align=""center"">
                        {4}
                    </td>
                </tr>
                <tr><td height=""2""></td></tr>
                <tr>
                    <td align=""center"">
                        та перейдiть на сторiнку пiдтвердження.
                    </td>
                </tr>
                <tr><td height=""2""></td></tr>
                <tr><td height=""2""></td></tr>
                <tr><td height=""2""></td></tr>
                <tr>
                    <td align=""center"">
                        <h3>Пiдтвердження буде вiдкрито до {5}.</h3>
                    </td>
                </tr>
                <tr><td height=""40""></td></tr>
            </tbody>
        </table>
";
	} //-class ChatBot
}
