/*
 * Reads and writes alert data through a shared unit of work. It counts and pages alerts by city,
 * type, date range and alarm flag, looks up cities, alert types, about-pages and contact text, and
 * inserts new alerts. GetCount and GetListOfAlerts walk the same chain of filter branches in the
 * same order, so a count agrees with the pages listed for the same arguments. Every method reaches
 * its repository by casting unitOfWork to UnitOfWork, and only addalert commits. In the alert
 * queries, a row with a null lang, type or city, or a city of 0, matches any requested value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CityServer.DAL.Contracts;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;


namespace CityServer.DAL.Code
{
    public class AlertHelper
    {
        /// <summary>
        /// Every method casts this to the concrete UnitOfWork with "as" to reach the repositories,
        /// so the instance given to the second constructor must be a UnitOfWork or the cast yields
        /// null and each call throws a NullReferenceException.
        /// </summary>
        protected IUnitOfWork unitOfWork;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public AlertHelper()
        {
            // Creates a UnitOfWork for this helper alone, so the field already holds the concrete
            // type the methods cast to.
            this.unitOfWork = new UnitOfWork();
        }
        /// <summary>
        /// Конструктор с пареметром
        /// </summary>
        /// <param name="_unitOfWork"></param>
        public AlertHelper(IUnitOfWork _unitOfWork)
        {
            this.unitOfWork = _unitOfWork;
        }
        public dir_city GetCity(int id)
        {
            dir_city result = null;
            // Whatever GetBoth returns for this id is passed straight back with no null check or
            // mapping.
            result = (this.unitOfWork as UnitOfWork).dir_cityRepository.GetBoth(id);
            return result;
        }
        /// <summary>
        /// Branches are tried top to bottom and the first whose required arguments are all non-null
        /// wins; any argument the chosen branch does not test is ignored. Dates are used only when
        /// both from and to are given. Without them, a branch keeps alerts whose from_date is on or
        /// before today, with no limit on to_date.
        /// </summary>
        public int GetCount(int? type, int? city, DateTime? from, DateTime? to, bool? alarm, string lang = "ua")
        {
            int result = 0;

            // A city of -1 counts every alert, as GetListOfAlerts lists them.
            if (city == -1)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Count();
            }
            else
            if (type != null && city != null && from != null && to != null && alarm != null)
            {
                // An alert counts here when it started inside [from, to] and its to_date is at or
                // after to, so one that started in range but ended before to is left out.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                && (x.type_id == type || x.type_id == null)
                && (x.city_id == city || x.city_id == null || x.city_id == 0)
                && x.from_date >= from && x.from_date <= to
                && x.to_date >= to
                && x.is_alarm == alarm
                ).Count();
            }
            else
                if (type != null && city != null && from != null && to != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && (x.city_id == city || x.city_id == null || x.city_id == 0)
                 && x.from_date >= from && x.from_date <= to
                 && x.to_date >= to
                 ).Count();
            }
            else
                    if (type != null && city != null && alarm != null)
            {
                // The from_date on or before DateTime.Today test is evaluated against today's
                // midnight, so an alert starting later today is not yet counted.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && (x.city_id == city || x.city_id == null || x.city_id == 0)
                 && x.from_date <= DateTime.Today
                 && x.is_alarm == alarm
                 ).Count();
            }
            else
                        if (type != null && city != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && (x.city_id == city || x.city_id == null || x.city_id == 0)
                 && x.from_date <= DateTime.Today
                 ).Count();
            }
            else
                            if (city != null && from != null && to != null && alarm != null)
            {
                // Reached only when type is null: whenever type and city are both set, the
                // type-and-city branch above has already matched, so every city-only branch
                // filters by city without any type test.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                && (x.city_id == city || x.city_id == null || x.city_id == 0)
                && x.from_date >= from && x.from_date <= to
                && x.to_date >= to
                && x.is_alarm == alarm
                ).Count();
            }
            else
                                if (city != null && alarm != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                && (x.city_id == city || x.city_id == null || x.city_id == 0)
                && x.from_date <= DateTime.Today
                && x.is_alarm == alarm
                ).Count();
            }
            else
                                    if (city != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                && (x.city_id == city || x.city_id == null || x.city_id == 0)
                && x.from_date <= DateTime.Today
                ).Count();
            }
            else
                                        if (type != null && from != null && to != null && alarm != null)
            {
                // Reached only when city is null, for the same reason, so type branches never
                // restrict by city.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && x.from_date >= from && x.from_date <= to
                 && x.to_date >= to
                 && x.is_alarm == alarm
                 ).Count();
            }
            else
                                            if (type != null && alarm != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && x.from_date <= DateTime.Today
                 && x.is_alarm == alarm
                 ).Count();
            }
            else
                                                if (type != null)
            {
                // Example: type 3, city null, from and to set, alarm null. The branches needing
                // city are skipped, the next two need alarm, so this one runs and the dates are
                // ignored.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && x.from_date <= DateTime.Today
                 ).Count();
            }
            else
            {

                // With neither type nor city given, only lang and the started-by-today test apply;
                // from, to and alarm are ignored here.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                && x.from_date <= DateTime.Today
                ).Count();
            }
            if (result < 0)
                result = 0;



            return result;
        }
        public alert_type GetAlert_Type(int id)
        {
            var result = (this.unitOfWork as UnitOfWork).alert_typeRepository.GetBoth(id);
            return result;

        }
        /// <summary>
        /// page is zero-based: page 2 with size 10 skips 20 rows and returns rows 21 to 30. The
        /// filter branches mirror GetCount one for one; each sorts by from_date newest first, then
        /// by type_id, so paging is stable within equal start dates.
        /// </summary>
        public List<alert> GetListOfAlerts(int? type, int? city, DateTime? from, DateTime? to, bool? alarm, int page, int size, string lang = "ua")
        {
            List<alert> result = null;
            // A city of -1 returns every alert, newest first, ignoring all other filters and lang.
            // GetCount counts them the same way.
            if (city == -1)
            {
                // This branch sorts only by from_date, so alerts with the same start date have no
                // defined order across pages.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable()
               .OrderByDescending(x => x.from_date)
               .Skip(page * size)
               .Take(size).ToList();
            }
            else
                if (type != null && city != null && from != null && to != null && alarm != null)
            {
                // Same date-range rule as in GetCount: started within [from, to] and still open at
                // to.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null || x.lang == null)
               && (x.type_id == type || x.type_id == null)
               && (x.city_id == city || x.city_id == null || x.city_id == 0)
               && x.from_date >= from && x.from_date <= to
               && x.to_date >= to
               && x.is_alarm == alarm
               )
               .OrderByDescending(x => x.from_date)
               .ThenBy(x => x.type_id)
               .Skip(page * size)
               .Take(size).ToList();
            }
            else
                if (type != null && city != null && from != null && to != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && (x.city_id == city || x.city_id == null || x.city_id == 0)
                 && x.from_date >= from && x.from_date <= to
                 && x.to_date >= to
                 )
                 .OrderByDescending(x => x.from_date)
                 .ThenBy(x => x.type_id)
                 .Skip(page * size)
                 .Take(size).ToList();
            }
            else
                    if (type != null && city != null && alarm != null)
            {
                // Without both dates, pages hold alerts that have started by today, matching the
                // count branches.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && (x.city_id == city || x.city_id == null || x.city_id == 0)
                 && x.from_date <= DateTime.Today
                 && x.is_alarm == alarm
                 )
                 .OrderByDescending(x => x.from_date)
                 .ThenBy(x => x.type_id)
                 .Skip(page * size)
                 .Take(size).ToList();
            }
            else
                        if (type != null && city != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && (x.city_id == city || x.city_id == null || x.city_id == 0)
                 && x.from_date <= DateTime.Today
                 )
                 .OrderByDescending(x => x.from_date)
                 .ThenBy(x => x.type_id)
                 .Skip(page * size)
                 .Take(size).ToList();
            }
            else
                            if (city != null && from != null && to != null && alarm != null)
            {
                // As in GetCount, city branches below the type-and-city branch run only with type
                // null.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                && (x.city_id == city || x.city_id == null || x.city_id == 0)
                && x.from_date >= from && x.from_date <= to
                && x.to_date >= to
                && x.is_alarm == alarm
                )
                .OrderByDescending(x => x.from_date)
                .ThenBy(x => x.type_id)
                .Skip(page * size)
                .Take(size).ToList();
            }
            else
                                if (city != null && alarm != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                && (x.city_id == city || x.city_id == null || x.city_id == 0)
                && x.from_date <= DateTime.Today
                && x.is_alarm == alarm
                )
                .OrderByDescending(x => x.from_date)
                .ThenBy(x => x.type_id)
                .Skip(page * size)
                .Take(size).ToList();
            }
            else
                                    if (city != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                && (x.city_id == city || x.city_id == null || x.city_id == 0)
                && x.from_date <= DateTime.Today
                )
                .OrderByDescending(x => x.from_date)
                .ThenBy(x => x.type_id)
                .Skip(page * size)
                .Take(size).ToList();
            }
            else
                                        if (type != null && from != null && to != null && alarm != null)
            {
                // Type branches from here on run only with city null.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && x.from_date >= from && x.from_date <= to
                 && x.to_date >= to
                 && x.is_alarm == alarm
                 )
                 .OrderByDescending(x => x.from_date)
                 .ThenBy(x => x.type_id)
                 .Skip(page * size)
                 .Take(size).ToList();
            }
            else
                                            if (type != null && alarm != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && x.from_date <= DateTime.Today
                 && x.is_alarm == alarm
                 )
                 .OrderByDescending(x => x.from_date)
                 .ThenBy(x => x.type_id)
                 .Skip(page * size)
                 .Take(size).ToList();
            }
            else
                                                if (type != null)
            {
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && (x.type_id == type || x.type_id == null)
                 && x.from_date <= DateTime.Today
                 )
                 .OrderByDescending(x => x.from_date)
                 .ThenBy(x => x.type_id)
                 .Skip(page * size)
                 .Take(size).ToList();
            }
            else
            {

                // Fallback when neither type nor city is set: filtered only by lang and start
                // date, newest first.
                result = (this.unitOfWork as UnitOfWork).alertRepository.AsQueryable().Where(x => (x.lang == lang || x.lang == null)
                 && x.from_date <= DateTime.Today
                 )
                 .OrderByDescending(x => x.from_date)
                 .ThenBy(x => x.type_id)
                 .Skip(page * size)
                 .Take(size).ToList();
            }
            if (result == null)
                result = new List<alert>();


            return result;
        }
        public List<CityServer.DAL.Entity.alert_type> getalerttypes(string lang = "ua")
        {
            // Types with a null lang are returned for every language alongside those of the
            // requested one.
            var temp = (this.unitOfWork as UnitOfWork).alert_typeRepository.AsQueryable()
                      .Where(x => x.lang == lang || x.lang == null)
                      .ToList();
            return temp;
        }

        public string getcontacts(string culture = null)
        {
            string res = "";

            // Picks the valid config with the highest version; if none is valid the method returns
            // an empty string.
            var config = (this.unitOfWork as UnitOfWork).app_configRepository.AsQueryable()
               .Where(x => x.valid == true)
               .OrderByDescending(x => x.version)
               .FirstOrDefault();

            if (config != null)
            {
                // Ukrainian title is the default for any culture, including null; only the exact
                // value "ru" switches to phonesTitle, giving text of the form phonesTitle + ": " +
                // phones.
                res = config.phonesTitle_ukr + ": " + config.phones;
                if (culture == "ru") res = config.phonesTitle + ": " + config.phones;
            }
            return res;
        }

        public dir_page_about getmiscinfobyid(string id, string lang = "ua")
        {
            // int.Parse throws FormatException for non-numeric text and OverflowException for
            // values outside the int range, so id must be a plain integer string.
            int pageId = int.Parse(id);
            return (this.unitOfWork as UnitOfWork).dir_page_aboutRepository.GetBoth(pageId);
        }

        public dir_page_about getmiscinfo(string lang = "ua")
        {
            // Returns the first page flagged with misc_info 1, or null when none is flagged; no
            // ordering is applied before FirstOrDefault.
            var page = (this.unitOfWork as UnitOfWork).dir_page_aboutRepository.AsQueryable().Where(x => x.misc_info == 1).FirstOrDefault();
            return page;
        }

        public List<dir_page_about> getmiscinfolist(string lang = "ua")
        {
            // Flagged pages come back with the highest id first; an empty list when none are
            // flagged.
            var pages = (this.unitOfWork as UnitOfWork).dir_page_aboutRepository.AsQueryable().Where(x => x.misc_info == 1).OrderByDescending(x => x.id).ToList();
            return pages;
        }

        /// <summary>
        /// Fills defaults on the passed object itself before saving, so the caller sees the filled
        /// fields afterwards. Returns the alert's id when the commit reports changes, otherwise -1.
        /// </summary>
        public long addalert(alert xobj)
        {
            long result = -1;
            xobj.create_date = DateTime.Now;
            // Setting type_id to 0 rather than leaving it null means the saved alert matches a
            // type filter only for type 0, instead of matching every type as null rows do in the
            // queries above.
            if (xobj.type_id == null) xobj.type_id = 0;
            if (xobj.from_date == null) xobj.from_date = DateTime.Today;
            // Defaults the end to two months after from_date; AddMonths clamps the day, so a start
            // on the 31st ends on the last day of a shorter target month.
            if (xobj.to_date == null) xobj.to_date = ((DateTime)xobj.from_date).AddMonths(2);
            if (xobj.is_alarm == null) xobj.is_alarm = false;

            (this.unitOfWork as UnitOfWork).alertRepository.Insert(xobj, false);
            // Commit runs right after the insert, so each addalert call commits on its own;
            // changes of 0 or less leave the result at -1.
            var changes = (this.unitOfWork as UnitOfWork).Commit();
            if (changes > 0)
                result = xobj.id;
            return result;
        }
    }
}
