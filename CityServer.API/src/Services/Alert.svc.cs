/*
 * Exposes alert lookups and alert creation as WCF operations, each returning a JSON Stream through
 * the base class's Success. The read operations normalise the culture to "ua" or "ru" and map the
 * request to SimpleSearchCV. They then query AlertHelper and copy entity rows into response lines,
 * adding type and city names through further helper lookups. Every response carries an elapsed
 * time measured from the base class's dts field. AddAlert checks authorization and that the city
 * exists before handing a mapped alert to the helper; _addAlert runs the same steps for a
 * caller-supplied client id and returns negative codes instead of error responses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using CityServer.API.Services.Requests;
using CityServer.BLL.Core;
using CityServer.DAL.Code;
using CityServer.DAL.Entity;
using Newtonsoft.Json;
using SwaggerWcf.Attributes;

namespace CityServer.API.Services
{
    [SwaggerWcf("/Services/Alert")]
    public class Alert : BaseService, IAlert
    {
        /// <summary>
        /// One helper per service object, built over the base class's unitOfWork, which the add
        /// methods also query directly for the city check.
        /// </summary>
        AlertHelper aahelper;
        public Alert() : base()
        {
            aahelper = new AlertHelper(unitOfWork);
        }

        /// <summary>
        /// Lets the base class be built with its withoutRequest flag; the helper is still created over the
        /// same unitOfWork.
        /// </summary>
        public Alert(bool withoutRequest) : base(withoutRequest)
        {
            aahelper = new AlertHelper(unitOfWork);
        }

        [SwaggerWcfTag("Alert")]
        public Stream GetCountAllAlerts(SimpleSearch request)
        {
            var r = Mapper.Map<SimpleSearchCV>(request);
            // Culture is reduced to two values: null becomes "ua", and any value other than
            // exactly "ua" becomes "ru". The compare is case-sensitive, so "en" and "UA" both end
            // up as "ru".
            if (r.culture == null) r.culture = "ua";
            if (r.culture != "ua") r.culture = "ru";
            // Passes null in the alarm argument; the alarm and non-alarm variants below are
            // identical apart from passing true and false there.
            var ncount = aahelper.GetCount(r.type_id, r.city_id, r.datefrom, r.dateto, null, r.culture);
            Count result = new Count();
            result.count = ncount;
            // Elapsed time is the span since the base class's dts value, rendered by
            // TimeSpan.ToString, e.g. 00:00:00.1234567.
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        [SwaggerWcfTag("Alert")]
        public Stream GetCountAlarmAlerts(SimpleSearch request)
        {
            var r = Mapper.Map<SimpleSearchCV>(request);
            if (r.culture == null) r.culture = "ua";
            if (r.culture != "ua") r.culture = "ru";
            var ncount = aahelper.GetCount(r.type_id, r.city_id, r.datefrom, r.dateto, true, r.culture);
            Count result = new Count();
            result.count = ncount;
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        [SwaggerWcfTag("Alert")]
        public Stream GetCountNotAlarmAlerts(SimpleSearch request)
        {
            var r = Mapper.Map<SimpleSearchCV>(request);
            if (r.culture == null) r.culture = "ua";
            if (r.culture != "ua") r.culture = "ru";
            var ncount = aahelper.GetCount(r.type_id, r.city_id, r.datefrom, r.dateto, false, r.culture);
            Count result = new Count();
            result.count = ncount;
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        [SwaggerWcfTag("Alert")]
        public Stream GetListOfAllAlerts(SimpleSearch request)
        {
            // Logs the request as JSON before any defaults are applied to it.
            Logger.TraceLogST("GetListOfAllAlerts request = " + JsonConvert.SerializeObject(request));
            var r = Mapper.Map<SimpleSearchCV>(request);
            if (r.culture == null) r.culture = "ua";
            if (r.culture != "ua") r.culture = "ru";
            // Paging is one-based for the caller. A missing page becomes 0, then the value is
            // shifted down by one and clamped at 0. So page 0, page 1 and no page all fetch the
            // first page, while page 3 is passed to the helper as 2.
            if (!r.page.HasValue) r.page = 0;
            if (!r.pagesize.HasValue) r.pagesize = 10;
            r.page = r.page - 1;
            if (r.page < 0) r.page = 0;
            // A missing, zero or negative page size falls back to 10.
            if (r.pagesize <= 0) r.pagesize = 10;
            List<alert> lst = aahelper.GetListOfAlerts(r.type_id, r.city_id, r.datefrom, r.dateto, null, r.page.Value, r.pagesize.Value, r.culture);
            AlertsResponse result = new AlertsResponse();
            foreach (alert ai in lst)
            {
                // Null alerts and alerts without a type are dropped, so a page can hold fewer
                // lines than pagesize.
                if ((ai == null) || (ai.type_id == null)) continue;
                // Type and city names cost one helper call each per alert.
                alert_type at = aahelper.GetAlert_Type(ai.type_id.Value);
                string cname = "";
                if (ai.city_id != null)
                {
                    dir_city dc = aahelper.GetCity(ai.city_id.Value);
                    if (dc != null)
                    {
                        // Uses the Ukrainian city name by default and the name field when culture
                        // is "ru"; the name stays empty if the alert has no city or the city is
                        // not found.
                        cname = dc.name_ukr;
                        if (r.culture != "ua") cname = dc.name;
                    }
                }

                string tname = "";
                if (at != null) tname = at.name;
                AlertLine result_item = new AlertLine
                {
                    id = ai.id,
                    text = !string.IsNullOrEmpty(ai.text)
                        ? ai.text.Replace("src=\"/", "src=\"https://hotline.city.example/").Replace("src='/", "src='https://hotline.city.example/")
                        : string.Empty,
                    content = ai.content,
                    create_date = ai.create_date,
                    city_id = ai.city_id,
                    type = tname,
                    type_id = ai.type_id,
                    is_alarm = ai.is_alarm == true,
                    from_date = ai.from_date,
                    to_date = ai.to_date,
                    lang = ai.lang,
                    forcity = cname
                };
                result.list.Add(result_item);
            }
            // count is the number of lines on this page after skipping, not a total across pages.
            result.count = result.list.Count;
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        [SwaggerWcfTag("Alert")]
        public Stream GetListOfAlarmAlerts(SimpleSearch request)
        { 
            Logger.TraceLogST("GetListOfAlarmAlerts request = " + JsonConvert.SerializeObject(request));
            var r = Mapper.Map<SimpleSearchCV>(request);
            if (r.culture == null) r.culture = "ua";
            if (r.culture != "ua") r.culture = "ru";
            if (!r.page.HasValue) r.page = 0;
            if (!r.pagesize.HasValue) r.pagesize = 10;
            r.page = r.page - 1;
            if (r.page < 0) r.page = 0;
            if (r.pagesize <= 0) r.pagesize = 10;
            List<alert> lst = aahelper.GetListOfAlerts(r.type_id, r.city_id, r.datefrom, r.dateto, true, r.page.Value, r.pagesize.Value, r.culture);
            AlertsResponse result = new AlertsResponse();
            foreach (alert ai in lst)
            {
                if ((ai == null) || (ai.type_id == null)) continue;
                // This list, unlike GetListOfAllAlerts, sets neither city nor forcity. Its text is
                // returned without the src rewrite.
                alert_type at = aahelper.GetAlert_Type(ai.type_id.Value);
                string tname = "";
                if (at != null) tname = at.name;
                AlertLine result_item = new AlertLine
                {
                    text = ai.text,
                    content = ai.content,
                    create_date = ai.create_date,
                    from_date = ai.from_date,
                    to_date = ai.to_date,
                    id = ai.id,
                    type = tname,
                    type_id = ai.type_id,
                    lang = ai.lang,
                    is_alarm = ai.is_alarm.Value
                };
                result.list.Add(result_item);
            }
            result.count = result.list.Count;
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        [SwaggerWcfTag("Alert")]
        public Stream GetListOfNotAlarmAlerts(SimpleSearch request)
        {
            Logger.TraceLogST("GetListOfNotAlarmAlerts request = " + JsonConvert.SerializeObject(request));
            var r = Mapper.Map<SimpleSearchCV>(request);
            if (r.culture == null) r.culture = "ua";
            if (r.culture != "ua") r.culture = "ru";
            if (!r.page.HasValue) r.page = 0;
            if (!r.pagesize.HasValue) r.pagesize = 10;
            r.page = r.page - 1;
            if (r.page < 0) r.page = 0;
            if (r.pagesize <= 0) r.pagesize = 10;
            // Same paging rules as GetListOfAllAlerts; false is passed in the alarm argument.
            List<alert> lst = aahelper.GetListOfAlerts(r.type_id, r.city_id, r.datefrom, r.dateto, false, r.page.Value, r.pagesize.Value, r.culture);
            AlertsResponse result = new AlertsResponse();
            foreach (alert ai in lst)
            {
                if ((ai == null) || (ai.type_id == null)) continue;
                alert_type at = aahelper.GetAlert_Type(ai.type_id.Value);
                string tname = "";
                if (at != null) tname = at.name;
                AlertLine result_item = new AlertLine
                {
                    text = ai.text,
                    content = ai.content,
                    create_date = ai.create_date,
                    from_date = ai.from_date,
                    to_date = ai.to_date,
                    id = ai.id,
                    type = tname,
                    type_id = ai.type_id,
                    lang = ai.lang,
                    is_alarm = ai.is_alarm.Value
                };
                result.list.Add(result_item);
            }
            result.count = result.list.Count;
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        [SwaggerWcfTag("Alert")]
        public Stream GetListOfTypeAlerts(SimpleSearch request)
        {
            // Culture is normalised on the incoming request object itself, because no
            // SimpleSearchCV mapping is made here and only culture is read from the request.
            if (request.culture == null) request.culture = "ua";
            if (request.culture != "ua") request.culture = "ru";
            List<alert_type> lst = aahelper.getalerttypes(request.culture);
            SimpleResponse result = new SimpleResponse();
            result.list = new List<Line>();
            // Each type becomes an id/name line with no further lookups.
            foreach (alert_type ati in lst)
            {
                Line li = new Line();
                li.id = ati.id;
                li.name = ati.name;
                result.list.Add(li);
            }
            result.count = result.list.Count;
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        [SwaggerWcfTag("Alert")]
        public Stream GetMiscInfo(string culture)
        {
            if (culture == null) culture = "ua";
            if (culture != "ua") culture = "ru";
            MiscResponse result = new MiscResponse();
            List<dir_page_about> lst = aahelper.getmiscinfolist(culture);
            foreach (dir_page_about dpi in lst)
            {
                MiscLine li = new MiscLine();
                li.id = dpi.id;
                // The helper already receives the culture, but the title column is also chosen
                // here: title_ukr for "ua", title otherwise.
                if (culture == "ua")
                {
                    li.title = dpi.title_ukr;
                }
                else
                {
                    li.title = dpi.title;
                }
                result.list.Add(li);
            }
            result.count = result.list.Count;
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        [SwaggerWcfTag("Alert")]
        public Stream GetContacts(string culture = null)
        {
            Str result = new Str();
            // Culture is passed to the helper as given, possibly null, without the "ua"/"ru"
            // normalisation used elsewhere.
            result.Value = aahelper.getcontacts(culture);
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        [SwaggerWcfTag("Alert")]
        public Stream GetMiscInfoById(string id, string culture = null)
        {
            if (culture == null) culture = "ua";
            if (culture != "ua") culture = "ru";
            // The record is fetched with "ua" whatever culture was requested; culture only decides
            // which title and text columns are copied. An unknown id still yields a Success
            // response, with title and text left unset.
            dir_page_about dpi = aahelper.getmiscinfobyid(id, "ua");
            InfoLine result = new InfoLine();
            if (dpi != null)
            {
                if (culture == "ua")
                {
                    result.title = dpi.title_ukr;
                    result.text = dpi.text_ukr;
                }
                else
                {
                    result.title = dpi.title;
                    result.text = dpi.text;
                }
            }
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        [SwaggerWcfTag("Alert")]
        public Stream AddAlert(AlertRequest request)
        {
            // Authorization is checked before any input is read; the code and message come from
            // the base class.
            if (!authorized)
                return Unauthorized(uacode, uamess);
            var r = request;
            // lang gets the same two-value normalisation as culture, written back into the
            // caller's request object.
            if (r.lang == null) r.lang = "ua";
            if (r.lang != "ua") r.lang = "ru";
            if (!r.city_id.HasValue) return BadRequest(Core.ErrorCode.InvalidParameters, $"City ID == null");
            // City existence is checked by a direct repository query, so a missing or unknown city
            // is rejected as InvalidParameters before anything is inserted.
            var city = unitOfWork.dir_cityRepository.AsQueryable().Where(x => x.id == r.city_id.Value).FirstOrDefault();
            if (city == null) return BadRequest(Core.ErrorCode.InvalidParameters, $"City by ID={r.city_id.Value} not found");
            var ri = Mapper.Map<alert>(r);
            // The owning client is the logged-in user, overriding whatever the mapping set.
            ri.client_id = CurrentLoggedUser.UserId.Value;
            // The id returned by the helper is sent back wrapped in a LongId.
            long newid = aahelper.addalert(ri);
            var result = new LongId
            {
                id = newid
            };
            var elapsed = DateTime.Now - dts;
            result.elapsedtime = elapsed.ToString();
            return Success(result, ResponseType.Json);
        }

        /// <summary>
        /// Runs the same validation and insert as AddAlert without the authorization check, using
        /// the given client id. It returns -1 when city_id is missing, -2 when the city does not
        /// exist, and otherwise the helper's new id.
        /// </summary>
        public long _addAlert(AlertRequest request, int cl_id)
        {
            var r = request;
            if (r.lang == null) r.lang = "ua";
            if (r.lang != "ua") r.lang = "ru";
            if (!r.city_id.HasValue) return -1;
            var city = unitOfWork.dir_cityRepository.AsQueryable().Where(x => x.id == r.city_id.Value).FirstOrDefault();
            if (city == null) return -2;
            var ri = Mapper.Map<alert>(r);
            ri.client_id = cl_id;
            return aahelper.addalert(ri);
        }
    }

}
