/*
 * Reads and writes survey data through a unit of work: templates, their fields and variants,
 * per-client in-use records and per-variant answers. Lookups go through repository queries, while
 * statistics run raw MySQL text with a bound template id. GetSurveyModel builds a nested template,
 * fields and variants model, and AddAnswer uses it as the reference when saving a client's
 * submission. AddAnswer ensures an in-use record, clears stored answers for submitted fields, then
 * writes each variant's checked state. Every write step commits on its own, so one submission
 * leads to several commits.
 */
using CityServer.DAL.Contracts;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web;
using MySql.Data.MySqlClient;



namespace CityServer.DAL.Code
{
    public class SurveyHelper
    {
        /// <summary>
        /// Shared by every method; either supplied by the caller or created by the parameterless
        /// constructor.
        /// </summary>
        protected IUnitOfWork unitOfWork;

        /// <summary>
        /// Per-variant answer counts for one template, with {0} replaced by a parameter name before
        /// running. The left joins keep variants that have no answers; for them check_it is null
        /// and COUNT(sa.check_it) gives 0, since COUNT ignores nulls. Rows are grouped by check_it
        /// as well, so one variant can yield both a checked and an unchecked row.
        /// </summary>
        string sql1 = @"
select sa.check_it, sv.id as 'variant_id',
sf.template_id, st.name as 'survey', sf.id as 'field_id',
sf.name as 'field', sv.name as 'variant', count(sa.check_it) as 'count'
from survey_variant sv
left join survey_answer sa on sv.id = sa.variant_id
left join survey_field sf on sv.field_id=sf.id
left join survey_template st on sf.template_id=st.id
where sv.id in
(select id from survey_variant where field_id in
 (select id from survey_field where template_id={0})
)
group by sf.id, sv.id, sa.check_it
order by field_id, variant_id;";

        /// <summary>
        /// Counts only checked answers (check_it=1) per template, field and variant; the inner
        /// joins drop answers whose template, field or variant row is missing, and a variant with
        /// no checked answer yields no row.
        /// </summary>
        string sql2 = @"
select Count(aid) as 'count', res.template_id, res.tnm as survey,
 res.field_id, res.fnm as field,
 res.variant_id, res.vnm as variant
 from
 (
  select a.id as aid,
  a.template_id, ct.name as tnm,
  a.field_id, ft.name as fnm,
  a.variant_id, vt.name as vnm,
  a.check_it
  from survey_answer a
   INNER JOIN survey_template ct on a.template_id = ct.id
   INNER JOIN survey_field ft on a.field_id = ft.id
   INNER JOIN survey_variant vt on a.variant_id = vt.id
 ) res
 where res.template_id={0} and res.check_it=1
 group by template_id,field_id,variant_id;
";


        public SurveyHelper()
        {

            unitOfWork = new UnitOfWork();
        }

        /// <summary>
        /// Lets callers share one unit of work, so these queries and commits run on it.
        /// </summary>
        public SurveyHelper(IUnitOfWork _unitOfWork)
        {
            unitOfWork = _unitOfWork;
        }


        /// <summary>
        /// Отримати список полів
        /// </summary>
        /// <returns></returns> survey_field
        public List<survey_field> GetFields(long tt)
        {
            // Fields of template tt; an empty list when none match.
            List<survey_field> res = unitOfWork.survey_fieldRepository.AsQueryable().Where(x => x.template_id == tt).ToList();
            return res;
        }

        /// <summary>
        /// Отримати поле по ID
        /// </summary>
        /// <returns></returns> survey_field
        public survey_field GetField(long ff)
        {
            var res = unitOfWork.survey_fieldRepository.GetBoth(ff);
            return res;
        }


        /// <summary>
        /// Отримати список варіантів
        /// </summary>
        /// <returns></returns> survey_variant
        public List<survey_variant> GetVariants(long ff)
        {
            List<survey_variant> res = unitOfWork.survey_variantRepository.AsQueryable().Where(x => x.field_id == ff).ToList();
            return res;
        }


        /// <summary>
        /// Отримати варіант по ID
        /// </summary>
        /// <returns></returns> survey_variant
        public survey_variant GetVariant(long vv)
        {
            var res = unitOfWork.survey_variantRepository.GetBoth(vv);
            return res;
        }


        /// <summary>
        /// Отримати список усіх опитувань сторінка size елементів
        /// </summary>
        /// <returns></returns> List<survey_template>
        public List<survey_template> GetSurveyListPg(clients xcl, int? city_id, int page, int size, string lang = "ua")
        {


            // Keeps templates that are active, match lang or have no language, have a from_date to
            // to_date span covering today, and belong to city_id or to no city (0 or null). Paging
            // is zero-based: page 2 with size 10 skips 20 rows and takes up to 10.
            var alls = unitOfWork.survey_templateRepository
                .AsQueryable()
                .Where(x => (x.lang==lang || x.lang==null) && x.is_active == true && x.from_date<=DateTime.Today && x.to_date >=DateTime.Today && (x.city_id == city_id || x.city_id == 0 || x.city_id == null))
                .OrderByDescending(x => x.from_date)
                .Skip(page * size)
                .Take(size)
                .ToList();
            // When nothing matched and no city was given, retries with only is_active and a
            // started from_date, so language, end date and city no longer filter the list.
            if(alls.Count<1 && !city_id.HasValue)
                alls = unitOfWork.survey_templateRepository
                .AsQueryable()
                .Where(x => x.is_active == true && x.from_date <= DateTime.Today)
                .OrderByDescending(x => x.from_date)
                .Skip(page * size)
                .Take(size)
                .ToList();

            return alls;
        }


        /// <summary>
        /// Перевірка чи є опитування в опитаних
        /// </summary>
        /// <returns></returns> bool
        public bool SurveyInUse(int cl_id, long tt_id)
        {
            bool res = false;
            // True when the client has an in-use record for the template, whatever its complete
            // flag.
            res = unitOfWork.survey_in_useRepository.AsQueryable().Where(x => x.client_id == cl_id && x.template_id == tt_id).Any();
            return res;
        }


        /// <summary>
        /// Опитування завершено?
        /// </summary>
        /// <returns></returns> bool
        public bool SurveyComplete(int cl_id, long tt_id)
        {
            bool res = false;
            // False when no record exists, so a survey never started reads as not complete.
            var sin = unitOfWork.survey_in_useRepository.AsQueryable().Where(x => x.client_id == cl_id && x.template_id == tt_id).FirstOrDefault();
            if (sin != null)
                res = sin.complete;

            return res;
        }


        public survey_in_use GetSurveyInUse(int cl_id, long tt_id)
        {
            // Null when the client has no record for this template.
            var res = unitOfWork.survey_in_useRepository.AsQueryable().Where(x => x.client_id == cl_id && x.template_id == tt_id).FirstOrDefault();
            return res;
        }


        /// <summary>
        /// Отримати опитування
        /// </summary>
        /// <returns></returns> survey_template
        public survey_template GetSurvey(long tt_id)
        {
            var res = unitOfWork.survey_templateRepository.GetBoth(tt_id);
            return res;
        }


        /// <summary>
        /// Отримати стартиcтику по опитуваннях
        /// </summary>
        /// <returns></returns> SurveyStatModel
        public SurveyStatModel GetSurveyStat(string tt_id = "0")
        {

            // sql1 gets the parameter name in place of {0}, so the id is bound as @tt_id rather
            // than written into the query text.
            string q = string.Format(sql1, "@tt_id");
            var ret = new SurveyStatModel();
            ret.stat = unitOfWork.Context.Database.SqlQuery<SurveyStatLine>(q, new MySqlParameter("@tt_id", tt_id)).ToList();
            return ret;
        }

        /// <summary>
        /// Отримати модель опитування
        /// </summary>
        /// <returns></returns> survey_template
        public SurveyModel GetSurveyModel(long tt_id)
        {
            SurveyModel res;
            var st = unitOfWork.survey_templateRepository.GetBoth(tt_id);
            if (st != null)
            {
                // Copies template columns through AutoMapper; SetNewList runs when the mapped
                // fields list is null so the Add calls below have a list to fill.
                res = AutoMapper.Mapper.Map<SurveyModel>(st);
                if (res.fields == null)
                    res.SetNewList();
                var fs = GetFields(res.id);
                foreach(var f in fs)
                {
                    var ff = AutoMapper.Mapper.Map<SurveyField>(f);
                    // Each field gets its own variant list before its variants are added.
                    ff.SetNewList();
                    var vs = GetVariants(ff.id);
                    foreach(var v in vs)
                    {
                        var vv = AutoMapper.Mapper.Map<SurveyVariant>(v);
                        // Variants start unchecked, since the model describes the template and not
                        // any client's answers.
                        vv.is_checked = false;
                        ff.variants.Add(vv);
                    }
                    res.fields.Add(ff);
                }

            }
            else res = new SurveyModel();
            return res;
        }

        /// <summary>
        /// Перевірка чи є опитування
        /// </summary>
        /// <returns></returns> bool
        public bool GetSurveyExist(long tt_id)
        {

            // True when GetBoth finds a template with this id.
            var res = unitOfWork.survey_templateRepository.GetBoth(tt_id);
            return res != null;
        }

        /// <summary>
        /// Отримати список мої опитування з пазіями
        /// </summary>
        /// <returns></returns> List<survey_template>
        public List<survey_template> GetMySurveysPg(int cl_id, int page, int size)
        {
            // Template ids the client has opened, skipping ids of zero or below, ordered by
            // create_date and paged zero-based: page 1 with size 5 takes the 6th to 10th ids.
            var surv = unitOfWork.survey_in_useRepository.AsQueryable()
                                    .ToList()
                                    .Where(x=>x.client_id==cl_id && x.template_id>0)
                                    .OrderBy(x=>x.create_date)
                                    .Select(x=>x.template_id)
                                    .Skip(page * size)
                                    .Take(size)
                                    .ToList();

            // Fetches those templates but reorders them by from_date, so the result order can
            // differ from the create_date order used for paging.
            var t = unitOfWork.survey_templateRepository.AsQueryable().Where(s=>surv.Contains(s.id)).OrderBy(s=>s.from_date).ToList();

            return t;
        }

        /// <summary>
        /// Добавити опитування в список опитуваних
        /// </summary>
        /// <returns></returns> long>0 - ok , -1 - error
        public long AddSurveyInUse(int cl_id, long tt_id)
        {
            // Returns -1 without writing when the template does not exist.
            bool chexist = GetSurveyExist(tt_id);
            if (!chexist)
                return -1;
            // New records start with complete false; no check for an existing record is made here,
            // and AddAnswer calls this only after SurveyInUse found none.
            var res = new survey_in_use
            {
                client_id = cl_id,
                template_id = tt_id,
                create_date = DateTime.Now,
                complete = false
            };
            unitOfWork.survey_in_useRepository.Insert(res, false);
            unitOfWork.Commit();
            // The id is read after Commit.
            return res.id;
        }


        /// <summary>
        /// Додати відповіді
        /// </summary>
        public long  AddAnswer(int cl_id, int city, SurveyModel answer, bool complete = false)
        {
            // Returns -1 before any write when the template id carried in answer does not exist.
            bool chexist = GetSurveyExist(answer.id);
            if (!chexist)
                return -1;

            // Creates the in-use record on the first answer and queries again to confirm it was
            // stored.
            bool chsurv = SurveyInUse(cl_id, answer.id);
            if (!chsurv)
            {
                AddSurveyInUse(cl_id, answer.id);
                chsurv = SurveyInUse(cl_id, answer.id);
                if (!chsurv)
                    return -1;
            }

            var sin = GetSurveyInUse(cl_id, answer.id);

            // Once a survey is complete its answers are left as they are and the existing record
            // id is returned.
            if (sin.complete) return sin.id;

            long templateId = answer.id;
            // Reference model loaded from the database, used by ClrAnswer to know every variant of
            // each field.
            var clrs = GetSurveyModel(templateId);

            // Deletes the client's stored rows for every field present in the submission before
            // the per-variant writes below.
            ClrAnswer(cl_id, city, clrs, answer);

            foreach (SurveyField f in answer.fields)
            {
                long fieldId = f.id;
                foreach (SurveyVariant v in f.variants)
                {
                    // Checked variants get a row with check_it=1, inserted or updated; an
                    // unchecked variant has any existing row set to check_it=0, and nothing
                    // happens when it has no row.
                    if (v.is_checked)
                        AddAnswerVariant(cl_id, city, templateId, fieldId, v.id);
                    else ClrAnswerVariant(cl_id, city, templateId, fieldId, v.id);
                }
            }

            // The complete flag is written only when it changes, with its own commit; once true,
            // the check above stops later submissions from changing answers.
            if (sin.complete != complete)
            {
                sin.complete = complete;
                unitOfWork.survey_in_useRepository.Update(sin, false);
                unitOfWork.Commit();
            }


            return sin.id;
        }


        /// <summary>
        /// Почистити відповіді
        /// </summary>
        public long ClrAnswer(int cl_id, int city, SurveyModel clrs, SurveyModel answer)
        {
            long ans = answer.id;

            // Walks the stored fields, not the submitted ones: a field is cleared only when its id
            // also appears in answer.fields, and then every stored variant of it is deleted for
            // the client, including variants the submission left out. Fields absent from the
            // submission keep their answers.
            foreach (SurveyField f in clrs.fields)
            { 
                bool found = false;
                long ffid = f.id;
                foreach(SurveyField ffo in answer.fields)
                {
                    if (ffo.id == ffid) { found = true; break; }
                }
                if (found)
                {
                    foreach (SurveyVariant v in f.variants)
                    {
                        ClrDAnswerVariant(cl_id, ans, ffid, v.id);
                    }
                }
            }

            // Returns the template id from the answer, not a count of deleted rows.
            return ans;
        }


        /// <summary>
        /// Отримати варіант відповіді
        /// </summary>
        /// <returns></returns> survey_answer
        public survey_answer GetAnswerVariant(int cl_id, long tt, long field, long variant=0)
        {
            survey_answer res = null;
            // With variant above 0 the exact variant row is matched; with 0 or less any row of
            // that field for this client is returned.
            if(variant > 0)
                res = unitOfWork.survey_answerRepository.AsQueryable().Where(x => x.template_id == tt && x.field_id == field && x.variant_id == variant && x.client_id == cl_id).FirstOrDefault();
            else
                res = unitOfWork.survey_answerRepository.AsQueryable().Where(x => x.template_id == tt && x.field_id == field  && x.client_id == cl_id).FirstOrDefault();

            return res;
        }

        /// <summary>
        /// Додати варіант відповіді
        /// </summary>
        /// <returns></returns> long 
        private long AddAnswerVariant(int cl_id, int city, long tt, long field, long variant)
        {

            long res = -1;
            var sa = GetAnswerVariant(cl_id, tt, field, variant);
            bool isnew = false;
            // With no row yet, a new entity is built and inserted instead of updated.
            if (sa == null) { sa = new survey_answer(); isnew = true; }

            sa.client_id = cl_id;
            sa.city_id = city;
            // create_date is set only when the variant id differs, which covers a new entity whose
            // variant_id still holds its default, or a field-wide match when variant was 0 or
            // less; re-checking the same variant keeps its first date.
            if (sa.variant_id != variant) sa.create_date = DateTime.Now;
            sa.field_id = field;
            sa.template_id = tt;
            sa.variant_id = variant;
            sa.check_it = 1;

            if (isnew)
                unitOfWork.survey_answerRepository.Insert(sa, false);
            else
                unitOfWork.survey_answerRepository.Update(sa, false);

            // Returns 1 when Commit returns a positive count and -1 otherwise.
            int q = unitOfWork.Commit();
            if (q > 0) res = 1;
            return res;

        }

        /// <summary>
        /// Почистити всі відповіді по полю
        /// </summary>
        /// <returns></returns> long 
        private long ClrAnswerVariant(int cl_id, int city, long tt, long field, long variant)
        {

            long res = -1;
            var sa = GetAnswerVariant(cl_id, tt, field, variant);
            // Unlike ClrDAnswerVariant, the row is kept and only marked unchecked; returns -1 when
            // no row exists.
            if (sa != null)
            {

                sa.check_it = 0;
                unitOfWork.survey_answerRepository.Update(sa, false);
                int q = unitOfWork.Commit();
                if (q > 0) res = 1;

            }
            return res;

        }

        /// <summary>
        /// Почистити всі відповіді по полю
        /// </summary>
        /// <returns></returns> long 
        private long ClrDAnswerVariant(int cl_id, long tt, long field, long variant)
        {

            long res = -1;
            var sa = GetAnswerVariant(cl_id, tt, field, variant);
            if (sa != null)
            {

                sa.check_it = 0;
                // Removes the row rather than unchecking it; ClrAnswer uses this to reset a field
                // before new answers are written.
                unitOfWork.survey_answerRepository.Delete(sa);
                int q = unitOfWork.Commit();
                if (q > 0) res = 1;

            }
            return res;

        }










    }




}
