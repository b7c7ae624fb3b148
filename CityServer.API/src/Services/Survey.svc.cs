/*
 * Serves the survey part of the API: paged survey lists, one survey with the user's checked answer
 * variants, starting a survey and saving answers. All data access goes through the single
 * SurveyHelper, which the constructors build over the base class's unitOfWork. Public endpoints
 * return a Stream through Success, BadRequest or Unauthorized and stamp the model with the time
 * elapsed since dts. Every endpoint except GetSurveyStat checks authorized first. The
 * underscore-prefixed methods take the client id as an argument, skip the authorization check and
 * return plain models or ids, so other server code can call them directly.
 */
using AutoMapper;
using CityServer.API.Core;
using CityServer.DAL;
using CityServer.DAL.Code;
using CityServer.DAL.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;


namespace CityServer.API.Services
{
    /// <summary>
    /// The SwaggerWcf attribute publishes this service under /Services/Survey, and each endpoint's
    /// tag attribute groups it under "Survey".
    /// </summary>
    [SwaggerWcf.Attributes.SwaggerWcfAttribute("/Services/Survey")]
    public class Survey : BaseService, ISurvey
    {
        /// <summary>
        /// The base constructor runs before this body, so unitOfWork already exists when the helper
        /// is built; withoutRequest is only passed on to the base class.
        /// </summary>
        public Survey() { sshelper = new SurveyHelper(unitOfWork); }
        public Survey(bool withoutRequest) : base(withoutRequest) { sshelper = new SurveyHelper(unitOfWork); }
        
        /// <summary>
        /// Shared by every method, so all survey queries in one service instance go through the
        /// same unit of work.
        /// </summary>
        SurveyHelper sshelper; 

        //статистика опроса
        [SwaggerWcf.Attributes.SwaggerWcfTagAttribute("Survey", false)]
        public Stream GetSurveyStat(string id)
        {
            // No authorization check here: the statistics are returned for whatever id string is
            // passed.
            var result = sshelper.GetSurveyStat(id);
            var ts = DateTime.Now - dts;
            result.elapsedtime = ts.ToString();
            return Success(result, ResponseType.Json);
        }

        //---------------------
        //список доступных опросов
        //принимает request.мин страница request.макс кол-во на стр
        //При наличии request.сity_id, если он больше нуля то выдаем список только по этому городу
        //Если request.city_id == null или < 1 то выдаем список для
        //города текущего пользователя 
        //в ответе:
        //surveys - список опросов
        //  в каждой строке строке 
        //  complete (не обязательное поле, по умолчанию false, указавает был ли ранее пройден опрос текущим пользователем
        //  если survey_in_use.id == null, то complete = false)
        //  used (bool, есть ли вхождение этого отчета в таблице survey_in_use для текущего ползователя)
        //-----------------------------

        [SwaggerWcf.Attributes.SwaggerWcfTagAttribute("Survey", false)]
        public Stream GetListSurveys(SimpleSearch request)
        {
            // The request is logged before the authorization check, so calls that are then
            // rejected also appear in the trace.
            string jsontext = JsonConvert.SerializeObject(request);
            BLL.Core.Logger.TraceLogST("GetListSurveys request = " + jsontext);

            if (!authorized) return Unauthorized(uacode, uamess);

            // The logged client supplies the default city and the id used to look up each survey's
            // usage record.
            clients cl = CurrentLoggedUser.GetLoggedUser();

            var lReq = Mapper.Map<SimpleSearchCV>(request);

            // Culture is reduced to two values: null becomes "ua", and anything other than "ua"
            // (for example "en") becomes "ru".
            if (lReq.culture == null) lReq.culture = "ua";
            if (lReq.culture != "ua") lReq.culture = "ru";

            if (lReq.page == null) lReq.page = 0;
            if (lReq.pagesize == null) lReq.pagesize = 10;

            // The client sends a 1-based page, and the helper expects a 0-based one. Page 3
            // becomes 2, while page 1, 0 and null all become 0 after the clamp below, so each of
            // them returns the first page.
            lReq.page--;
            if (lReq.page < 0) lReq.page = 0;
            if (lReq.pagesize <= 0) lReq.pagesize = 10;
            // With no city or one below 1, the user's own city is used; that value may itself be
            // null.
            if (lReq.city_id == null || lReq.city_id < 1) lReq.city_id = cl.city_id;

            List<survey_template> lst = sshelper.GetSurveyListPg(cl, lReq.city_id, lReq.page.Value, lReq.pagesize.Value, lReq.culture);

            SurveyList ll = new SurveyList();

            foreach (survey_template st in lst)
            {
                SurveyLine line = Mapper.Map<SurveyLine>(st);
          
                // Each listed template costs one extra query to find this user's usage record;
                // with no record, used and complete keep their mapped values.
                survey_in_use siu = sshelper.GetSurveyInUse(cl.id, st.id);

                if (siu != null)
                {
                    line.used = true;
                    line.complete = siu.complete;
                    // The date is written with milliseconds and no time-zone suffix, in the
                    // server's local time as stored.
                    line.used_date = siu.create_date.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                }
                ll.surveys.Add(line);
            }

            // The count is the number of surveys on this page, not the total across all pages.
            ll.count = ll.surveys.Count();

            var ts = DateTime.Now - dts;
            ll.elapsedtime = ts.ToString();
            return Success(ll, ResponseType.Json);
        }

        //------------------------------
        // опросы которыми воспользовался текущий 
        // пользоватль, это для личного кабинета
        // если пользователь не авторизован вернет unauthorized
        // если опросов не было или УД не существует или удален, выдаст success
        // но с пустым массивом surveys
        //-------------------------------

        [SwaggerWcf.Attributes.SwaggerWcfTagAttribute("Survey", false)]
        public Stream GetListOfMySurveys(SimpleSearch request)
        {
            if (!authorized) return Unauthorized(uacode, uamess);

            var lReq = Mapper.Map<SimpleSearchCV>(request);

            // Culture is normalised as in GetListSurveys, but GetMySurveysPg below is not given
            // it, so it has no effect on this list.
            if (lReq.culture == null) lReq.culture = "ua";
            if (lReq.culture != "ua") lReq.culture = "ru";

            if (lReq.page == null) lReq.page = 0;
            if (lReq.pagesize == null) lReq.pagesize = 10;

            // Same 1-based to 0-based page conversion as in GetListSurveys.
            lReq.page--;
           
            if (lReq.page < 0) lReq.page = 0;
            if (lReq.pagesize <= 0) lReq.pagesize = 10;

            // The user id comes from CurrentLoggedUser rather than a client record; the same id is
            // used for the usage lookup below.
            List<survey_template> lst = sshelper.GetMySurveysPg(CurrentLoggedUser.UserId.Value, lReq.page.Value, lReq.pagesize.Value);

            SurveyList ll = new SurveyList();

            foreach (survey_template st in lst)
            {
                SurveyLine line = Mapper.Map<SurveyLine>(st);
                survey_in_use siu = sshelper.GetSurveyInUse(CurrentLoggedUser.UserId.Value, st.id);

                if (siu != null)
                {
                    line.used = true;
                    line.complete = siu.complete;
                    line.used_date = siu.create_date.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                }
                ll.surveys.Add(line);
            }
            ll.count = ll.surveys.Count();
            var ts = DateTime.Now - dts;
            ll.elapsedtime = ts.ToString();
            return Success(ll, ResponseType.Json);
        }

        //---------------------------------------------
        // запрашивает конкретный опрос по параметру request.parentid
        //---------------------------------------------

        [SwaggerWcf.Attributes.SwaggerWcfTagAttribute("Survey", false)]
        public Stream GetSurvey(SimpleSearch request)
        {
            if (!authorized) return Unauthorized(uacode, uamess);

            SimpleSearchCV sscv = Mapper.Map<SimpleSearchCV>(request);

            // A request without parentid looks up survey 0, which no survey has, and so gets
            // BadRequest.
            survey_template stt = sshelper.GetSurvey(sscv.parentid.GetValueOrDefault());

            if (stt != null)
            {
                 SurveyModel result = Mapper.Map<SurveyModel>(stt);

                if (result.fields == null) result.SetNewList();

                // Only this public variant sets complete; the private overloads and _getSurvey
                // leave the mapped value.
                result.complete = sshelper.SurveyComplete(CurrentLoggedUser.UserId.Value, result.id);

                // The model is built in three levels: template, then its fields, then each field's
                // variants, with one answer lookup per variant.
                List<survey_field> lsf = sshelper.GetFields(result.id);
                foreach(survey_field sf in lsf)
                {
                    SurveyField sfo = Mapper.Map<SurveyField>(sf);
                    // Each field's variant list is recreated before filling, so it holds exactly
                    // the variants returned for this field.
                    sfo.SetNewList();
                    List<survey_variant> vrs = sshelper.GetVariants(sfo.id);
                    foreach (survey_variant sv in vrs)
                    {
                        SurveyVariant variant = Mapper.Map<SurveyVariant>(sv);

                        survey_answer ans = sshelper.GetAnswerVariant(CurrentLoggedUser.UserId.Value, sscv.parentid.Value, sf.id, sv.id);
                        // A variant counts as checked only when an answer row exists and its
                        // check_it is above zero; a missing row, a null or a 0 leave it unchecked.
                        variant.is_checked = ans != null && ans.check_it.HasValue && ans.check_it.Value > 0;
                        sfo.variants.Add(variant);
                    }
                    result.fields.Add(sfo);
                }

                var ts = DateTime.Now - dts;
                result.elapsedtime = ts.ToString();
                return Success(result, ResponseType.Json);
            }
            return BadRequest(ErrorCode.InvalidParameters);
        }

        /// <summary>
        /// Builds the same response for the current user from a bare template id; StartUseSurvey
        /// uses it to return the survey it just started.
        /// </summary>
        private Stream GetSurvey(long tt)
        {

            survey_template stt = sshelper.GetSurvey(tt);

            if (stt != null)
            {
                SurveyModel result = Mapper.Map<SurveyModel>(stt);

                if (result.fields == null) result.SetNewList();

                List<survey_field> lsf = sshelper.GetFields(result.id);
                foreach (survey_field sf in lsf)
                {
                    SurveyField sfo = Mapper.Map<SurveyField>(sf);
                    sfo.SetNewList();
                    List<survey_variant> vrs = sshelper.GetVariants(sfo.id);
                    foreach (survey_variant sv in vrs)
                    {
                        SurveyVariant variant = Mapper.Map<SurveyVariant>(sv);

                        survey_answer ans = sshelper.GetAnswerVariant(CurrentLoggedUser.UserId.Value, tt, sf.id, sv.id);
                        variant.is_checked = ans != null && ans.check_it.HasValue && ans.check_it.Value > 0;
                        sfo.variants.Add(variant);
                    }
                    result.fields.Add(sfo);
                }

                var ts = DateTime.Now - dts;
                result.elapsedtime = ts.ToString();
                return Success(result, ResponseType.Json);
            }
            return BadRequest(ErrorCode.InvalidParameters);
        }
        /// <summary>
        /// Same as the overload above, but answers are looked up for the given client id instead of
        /// the logged user.
        /// </summary>
        private Stream GetSurvey(int clid, long tt)
        {
            survey_template stt = sshelper.GetSurvey(tt);

            if (stt != null)
            {
                SurveyModel result = Mapper.Map<SurveyModel>(stt);
                if (result.fields == null) result.SetNewList();
                List<survey_field> lsf = sshelper.GetFields(result.id);
                foreach (survey_field sf in lsf)
                {
                    SurveyField sfo = Mapper.Map<SurveyField>(sf);
                    sfo.SetNewList();
                    List<survey_variant> vrs = sshelper.GetVariants(sfo.id);
                    foreach (survey_variant sv in vrs)
                    {
                        SurveyVariant variant = Mapper.Map<SurveyVariant>(sv);
                        survey_answer ans = sshelper.GetAnswerVariant(clid, tt, sf.id, sv.id);
                        variant.is_checked = ans != null && ans.check_it.HasValue && ans.check_it.Value > 0;
                        sfo.variants.Add(variant);
                    }
                    result.fields.Add(sfo);
                }
                var ts = DateTime.Now - dts;
                result.elapsedtime = ts.ToString();
                return Success(result, ResponseType.Json);
            }
            return BadRequest(ErrorCode.InvalidParameters);
        }

        /// <summary>
        /// Returns the model itself, or null when the template is missing, and sets no elapsed
        /// time, so callers must check for null themselves.
        /// </summary>
        public SurveyModel _getSurvey(int clid, long tt)
        {
            survey_template stt = sshelper.GetSurvey(tt);

            if (stt != null)
            {
                SurveyModel result = Mapper.Map<SurveyModel>(stt);

                if (result.fields == null) result.SetNewList();

                List<survey_field> lsf = sshelper.GetFields(result.id);
                foreach (survey_field sf in lsf)
                {
                    SurveyField sfo = Mapper.Map<SurveyField>(sf);
                    sfo.SetNewList();
                    List<survey_variant> vrs = sshelper.GetVariants(sfo.id);
                    foreach (survey_variant sv in vrs)
                    {
                        SurveyVariant variant = Mapper.Map<SurveyVariant>(sv);
                        // A failing answer lookup is ignored, so the variant keeps the is_checked
                        // value it got from mapping and the rest of the survey is still built.
                        try
                        {
                            survey_answer ans = sshelper.GetAnswerVariant(clid, tt, sf.id, sv.id);
                            variant.is_checked = ans != null && ans.check_it.HasValue && ans.check_it.Value > 0;
                        }
                        catch { }
                        sfo.variants.Add(variant);
                    }
                    result.fields.Add(sfo);
                }
                return result;
            }
            return null;
        }

        //---------------------------------------------
        //запуск опроса
        //при успехе возвращает опрос, иначе BadRequest
        //---------------------------------------------

        //request.parentid = survey_template.id - код опроса

        [SwaggerWcf.Attributes.SwaggerWcfTagAttribute("Survey", false)]
        public Stream StartUseSurvey(SimpleSearch request)
        {
            if (!authorized) return Unauthorized(uacode, uamess);

            SimpleSearchCV sscv = Mapper.Map<SimpleSearchCV>(request);

            // A positive result means the start was recorded; zero or a negative value is reported
            // as OperationFailed, as is a request without parentid (survey 0 does not exist).
            long res = sshelper.AddSurveyInUse(CurrentLoggedUser.UserId.Value, sscv.parentid.GetValueOrDefault());

            // After a successful start, the response is the full survey, with the user's current
            // answers marked.
            if (res > 0) return GetSurvey(sscv.parentid.Value);
            return BadRequest(ErrorCode.OperationFailed);

        }


        /// <summary>
        /// Records the start for any given client id without checking authorization; it returns the
        /// helper's raw result, which callers test against zero.
        /// </summary>
        public long _startUseSurvey(int clid, long idrequest)
        {
            return sshelper.AddSurveyInUse(clid, idrequest);
        }

        //----------------------------------------------
        // добавляет ответы на опросы
        // метод только для авторизованных пользователей
        // флаг сохранения берется из request.complete (по умолчанию false)
        //---------------------------------

        [SwaggerWcf.Attributes.SwaggerWcfTagAttribute("Survey", false)]
        public Stream AddAnswersOnSurvey(SurveyModel request)
        {
            if (!authorized) return Unauthorized(uacode, uamess);

            // Serialising and logging the request are wrapped so that a failure there cannot stop
            // the answers from being saved.
            try
            {
                string jsontext = JsonConvert.SerializeObject(request);
                BLL.Core.Logger.TraceLogST("Request " + requestnumber + ": AddAnswersOnSurvey(request)");
                BLL.Core.Logger.TraceLogST(jsontext);
            }
            catch { }

            clients cl = CurrentLoggedUser.GetLoggedUser();
            // A missing complete flag is set to false on the request itself, so the helper always
            // receives the model with the flag filled in.
            if (request.complete == null) request.complete = false;
            // A client with no city is passed as city 0.
            long result = sshelper.AddAnswer(cl.id, cl.city_id == null ? 0 : cl.city_id.Value, request, request.complete.Value);

            // A positive result is returned to the caller as the id in LongId; zero or a negative
            // result becomes OperationFailed.
            if (result > 0) 
            {
                LongId li = new LongId(){  id = result };
                var ts = DateTime.Now - dts;
                li.elapsedtime = ts.ToString();
                return Success(li, ResponseType.Json);
            }
            return BadRequest(ErrorCode.OperationFailed);
        }

        /// <summary>
        /// Same save as AddAnswersOnSurvey for an explicit client and city, with no authorization
        /// check or logging, and it returns the helper's result unchanged.
        /// </summary>
        public long _addAnswersOnSurvey(int clid, int cityid, SurveyModel request)
        {
            if (request.complete == null) request.complete = false;
            return sshelper.AddAnswer(clid, cityid, request, request.complete.Value);
        }
    }
}
