/*
 * Serves reference lists as JSON: cities, areas, districts, streets, client categories and
 * statuses, problems and their causes, and several other lookup tables. It also offers a reverse
 * address lookup for coordinates and a few helper methods that return entities directly. Most list
 * operations follow one path: they turn null filters into empty strings and lowercase them, read
 * rows through the inherited unitOfWork, and pick the Russian name when culture is "ru" and the
 * Ukrainian name otherwise. They then drop rows that fail the name filters and wrap the rest with
 * a count and the time elapsed since dts before handing the result to Success. Two static lists
 * are shared by every instance and request: streettype, which stlist fills once, and distr, which
 * distrlist reads. GetStreets calls both before it queries streets, so their two-element name
 * arrays can be indexed by the chosen language.
 */
using CityServer.API.Core;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SwaggerWcf.Attributes;
using Newtonsoft.Json;
using System.Collections;
using System.Security.Cryptography;
using CityServer.BLL.Core;

namespace CityServer.API.Services
{
    [SwaggerWcf("/Services/Dictionary")]
    public class Dictionaries : BaseService, IDictionaries
    {
        /// <summary>
        /// Both constructors defer to BaseService, which supplies the unitOfWork, dts, Logger and
        /// requestnumber members that every method below relies on.
        /// </summary>
        public Dictionaries() : base() { }
        public Dictionaries(bool withoutRequest) : base(withoutRequest) { }

        /// <summary>
        /// Static cache keyed by city id. Each value maps a district id to a name array in the
        /// order distrlist builds it: name_ukr at index 0 and name at index 1. Being static, it is
        /// shared by all requests.
        /// </summary>
        public static SortedList<int, SortedList<int, string[]>> distr = new SortedList<int, SortedList<int, string[]>>();
        /// <summary>
        /// Static map from street type id to {name_short_ukr, name_short}. stlist fills it once and
        /// also uses it as its lock object, so GetStreets can read types without a database call
        /// per street.
        /// </summary>
        public static SortedList<int, string[]> streettype = new SortedList<int, string[]>();

        [SwaggerWcfTag("Dictionary")]
        public Stream GetCities(DictionaryRequest request)
        {
            // Null filters become "" so the later != "" tests read a missing value as "no filter".
            // Only the two partial filters are lowercased. The request object itself is modified,
            // and request.name keeps its case for the exact match below.
            if (request.name == null) request.name = "";
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();

            // Every city row is read and then filtered in memory. The list returned here is the
            // one the extra entry is appended to below.
            List<dir_city> cities = unitOfWork.dir_cityRepository.GetAll();
            
            // [2017-12-18] Добавлен пункт «Інше місто» с id -1, обрабатывается неявно
            {
                // This entry is appended to the list the loop below walks. It is added after
                // GetAll, so it shows up last. With deleted = 0 it passes the deleted check, but
                // any cityid > 0 other than -1 skips it.
                dir_city tmp = new dir_city();
                tmp.id = -1;
                tmp.name = "Інше місто";
                tmp.name_ukr = "Інше місто";
                tmp.deleted = 0;
                cities.Add(tmp);
            }
            
            Cities cl = new Cities();
            cl.list = new List<Line>();

            foreach (var city in cities)
            {
                // A positive cityid narrows the result to that one city. Zero or a negative value
                // applies no id filter.
                if (request.cityid > 0)
                {
                    if (request.cityid != city.id)
                    {
                        continue;
                    }
                }
                if (city.deleted > 0)
                {
                    continue;
                }
                string name = city.name_ukr;
                // Only the exact string "ru" selects the Russian name. Any other culture,
                // including null, returns name_ukr.
                if (request.culture == "ru") name = city.name; 
                if (request.name != "")
                {
                    // The exact-name test compares the localized name as is, so it is
                    // case-sensitive, unlike the two partial filters.
                    if (name != request.name)
                    {
                        continue;
                    }
                }
                // When both partial filters are given they combine as OR: a name passes if it
                // starts with startwithfilter or contains likefilter. For example, with "ab" and
                // "cd", "abz" passes by prefix, "zcd" passes by substring and "zzz" is dropped.
                // With only one filter, that filter alone must match.
                if (request.startwithfilter != "")
                {
                    if (name.ToLower().IndexOf(request.startwithfilter) != 0)
                    {
                        if (request.likefilter != "")
                        {
                            if (name.ToLower().IndexOf(request.likefilter) < 0)
                            {
                                continue;
                            }
                        }
                        else if (request.likefilter == "")
                        {
                            continue;
                        }
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        if (name.ToLower().IndexOf(request.likefilter) < 0)
                        {
                            continue;
                        }
                    }
                }
                Line line = new Line();
                line.id = city.id;
                line.name = name;
                cl.list.Add(line);
            }
            // count always equals the list length. elapsedtime is the TimeSpan since dts in its
            // default string form, such as "00:00:00.0123456". Success then serializes the object
            // as JSON.
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }

        [SwaggerWcfTag("Dictionary")]
        public Stream GetAreas(DictionaryRequest request)
        {
            // Follows the same filter steps as GetCities over area rows, without any extra
            // appended entry.
            if (request.name == null) request.name = "";
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();

            List<gcc_area> list = unitOfWork.gcc_areaRepository.GetAll();
            Areas cl = new Areas();
            cl.list = new List<Line>();

            foreach (var area in list)
            {
                // Here request.cityid is compared with the area's own id, so a positive value
                // returns at most that single area.
                if (request.cityid > 0)
                {
                    if (request.cityid != area.id)
                    {
                        continue;
                    }
                }
                if (area.deleted > 0)
                {
                    continue;
                }
                string name = area.name_ukr;
                if (request.culture == "ru") name = area.name;
                if (request.name != "")
                {
                    if (name != request.name)
                    {
                        continue;
                    }
                }
                if (request.startwithfilter != "")
                {
                    if (name.ToLower().IndexOf(request.startwithfilter) != 0)
                    {
                        if (request.likefilter != "")
                        {
                            if (name.ToLower().IndexOf(request.likefilter) < 0)
                            {
                                continue;
                            }
                        }
                        else if (request.likefilter == "")
                        {
                            continue;
                        }
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        if (name.ToLower().IndexOf(request.likefilter) < 0)
                        {
                            continue;
                        }
                    }
                }
                Line line = new Line();
                line.id = area.id;
                line.name = name;
                cl.list.Add(line);
            }
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }

        [SwaggerWcfTag("Dictionary")]
        public Stream GetAreaByCity(DictionaryRequest request)
        {
            // An unknown city, or a city whose area_id matches no area, gives an empty list. The
            // area name is always the Russian name field, whatever the culture.
            var city = unitOfWork.dir_cityRepository.GetAllWhere(e => e.id == request.cityid).FirstOrDefault();
            var area = city == null ? null : unitOfWork.gcc_areaRepository.GetAllWhere(e=>e.id == city.area_id).FirstOrDefault();

            Areas al = new Areas();
            al.list = new List<Line>();
            if (area != null)
            {
                Line line = new Line() { id= area.id, name =area.name};

                al.list.Add(line);
            }
            // count is therefore 0 or 1.
            al.count = al.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            al.elapsedtime = elapsedtime.ToString();
            return Success(al, ResponseType.Json);
        }

        /// <summary>
        /// Returns the first city with this id, or null when none exists.
        /// </summary>
        public dir_city _getCityById(int id)
        {
            return unitOfWork.dir_cityRepository.AsQueryable().Where(x => x.id == id).FirstOrDefault();
        }
        /// <summary>
        /// Returns the cached district map for the city if distr holds one. Otherwise it builds a
        /// new map from every dir_distr row with that city_id, deleted rows included. A city with
        /// no districts yields an empty map, never null. If two rows share an id, the later one
        /// replaces the earlier through the indexer.
        /// </summary>
        public SortedList<int, string[]> distrlist(int cityid)
        {
            SortedList<int, string[]> ret = null;
            // The Keys.Contains check comes first because reading a missing key through the
            // SortedList indexer would throw.
            if (distr.Keys.Contains(cityid)) ret = distr[cityid];
            if (ret == null)
            {
                ret = new SortedList<int, string[]>();
                var distrs = unitOfWork.dir_distrRepository.AsQueryable().Where(x => x.city_id == cityid).ToList();
                foreach (var item in distrs)
                {
                    // The order Ukrainian then Russian lets GetStreets pick a name with its nm
                    // index, 0 or 1.
                    string[] names = { item.name_ukr, item.name };
                    ret[item.id] = names;
                }
            }
            return ret;
        }
        /// <summary>
        /// Loads street types only while the shared list is empty. A type added to the database
        /// later is not picked up while streettype already holds entries. The list is filled under
        /// a lock, so a concurrent request waits for the whole list.
        /// </summary>
        public void stlist()
        {
            lock (streettype)
            {
                if (streettype.Count > 0) return;
                var strType = unitOfWork.dir_street_typeRepository.AsQueryable().ToList();
                foreach (var item in strType)
                {
                    // As with districts, index 0 holds the Ukrainian short name and index 1 the
                    // Russian one, matching nm in GetStreets.
                    string[] names = { item.name_short_ukr, item.name_short };
                    streettype[item.id] = names;
                }
            }
        }

        /// <summary>
        /// A city id is required: without one the answer is 400. Districts of every other city are
        /// skipped in the loop.
        /// </summary>
        [SwaggerWcfTag("Dictionary")]
        public Stream GetDistricts(DictionaryRequest request)
        {
            if (request.cityid <= 0) return BadRequest(Core.ErrorCode.InvalidParameters, "City Id not defined");
            if (request.name == null) request.name = "";
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();

            List<dir_distr> list = unitOfWork.dir_distrRepository.GetAll();

            // Districts are returned in a Cities container, which has the same count, list and
            // elapsedtime shape.
            Cities cl = new Cities();
            cl.list = new List<Line>();

            // Inside this loop the variable distr hides the static cache field of the same name,
            // so every use here refers to the dir_distr row.
            foreach (var distr in list)
            {
                if (request.cityid > 0)
                {
                    // Because non-positive ids have already returned 400, this comparison runs for
                    // every row, and only districts of the requested city continue.
                    if (request.cityid != distr.city_id.Value)
                    {
                        continue;
                    }
                }
                if (distr.deleted > 0)
                {
                    continue;
                }
                string name = distr.name_ukr;
                if (request.culture == "ru") name = distr.name;
                if (request.name != "")
                {
                    if (name != request.name)
                    {
                        continue;
                    }
                }
                if (request.startwithfilter != "")
                {
                    if (name.ToLower().IndexOf(request.startwithfilter) != 0)
                    {
                        if (request.likefilter != "")
                        {
                            if (name.ToLower().IndexOf(request.likefilter) < 0)
                            {
                                continue;
                            }
                        }
                        else if (request.likefilter == "")
                        {
                            continue;
                        }
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        if (name.ToLower().IndexOf(request.likefilter) < 0)
                        {
                            continue;
                        }
                    }
                }
                Line line = new Line();
                line.id = distr.id;
                line.name = name;
                cl.list.Add(line);
            }
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }
        [SwaggerWcfTag("Dictionary")]
        public Stream GetStreets(DictionaryRequest request)
        {
            try
            {
                // The request is serialized only for the trace log. The empty catch lets any
                // failure in serializing or logging pass, so the lookup still runs.
                string srqst = Newtonsoft.Json.JsonConvert.SerializeObject(request);
                Logger.TraceLogST($"Request {requestnumber}: GetStreets(request)\r\n{srqst}");
            }
            catch {}
            
            // With no city the answer is a success carrying an empty list and a null elapsedtime,
            // not an error as in GetDistricts.
            if (request.cityid <= 0) return Success(new Streets {count=0,list=new List<LineStreets>(),elapsedtime=null}, ResponseType.Json);
            if (request.name == null) request.name = "";
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";

            // nm is the index into the two-element name arrays. It stays 0 for every culture
            // except "ru", which sets it to 1.
            int nm = 0;
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();

            // Распределяем вывод для двух языков
            stlist();

            // distlist holds this city's districts. The loop below keeps only streets whose
            // district is in it, which is how every query branch is limited to the city.
            var distlist = distrlist(request.cityid);
            // didlist holds 0 plus every district id of the city, typed int? so it can be compared
            // with the nullable street.distr inside the query. Only the two no-filter queries use
            // it.
            List<int?> didlist = new List<int?>();
            didlist.Add(0);
            foreach (int el in distlist.Keys) didlist.Add(el);
            List<dir_street> streets = null;

            if (request.culture == "ru")
            {
                nm = 1;
                if (request.name != "")
                {
                    // The exact-name query spans all cities and is not ordered. The district check
                    // in the loop narrows it to the city.
                    streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => x.name == request.name).ToList<dir_street>();
                }
                else if (request.startwithfilter != "")
                {
                    if (request.likefilter != "")
                    {
                        // Unlike the in-memory filters in the other methods, this query requires
                        // both conditions. With "ab" and "cd", "abcd" matches but "abz" does not.
                        streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => x.name.StartsWith(request.startwithfilter) && x.name.Contains(request.likefilter)).OrderBy(x => x.name).ToList<dir_street>(); 
                    }
                    else if (request.likefilter == "")
                    {
                        streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => x.name.StartsWith(request.startwithfilter)).OrderBy(x => x.name).ToList<dir_street>(); 
                    }
                    // Попробуем искать которое начинается с cкобки начала списка
                    if (streets == null || (streets != null && streets.Count <= 0))
                    {
                        // This fallback runs only when the prefix search returned nothing. It
                        // looks for an opening bracket followed by the filter anywhere in the
                        // name, so filter "abc" becomes "(abc". The Ukrainian branch below has no
                        // such fallback and returns an empty list in that case.
                        string bracketfilter = $"({request.startwithfilter}";
                        streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => x.name.Contains(bracketfilter)).OrderBy(x => x.name).ToList<dir_street>(); 
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        // A substring-only search over the Russian name across all cities, ordered
                        // by name.
                        streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => x.name.Contains(request.likefilter)).OrderBy(x => x.name).ToList<dir_street>(); 
                    }
                    else if (request.likefilter == "")
                    {
                        // Что бы не произошло зацикливания ставим особое условие ниже для грядущего  23.02.2017
                        streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => didlist.Contains(x.distr)).OrderBy(x => x.name).ToList<dir_street>(); 
                    }
                }
            }
            else
            {
                // Every culture other than "ru" takes this branch, which mirrors the Russian one
                // on name_ukr but has no bracket fallback.
                if (request.name != "")
                {
                    streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => x.name_ukr == request.name).ToList<dir_street>();
                }
                else if (request.startwithfilter != "")
                {
                    if (request.likefilter != "")
                    {
                        streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => x.name_ukr.StartsWith(request.startwithfilter) && x.name_ukr.Contains(request.likefilter)).OrderBy(x => x.name_ukr).ToList<dir_street>(); 
                    }
                    else if (request.likefilter == "")
                    {
                        streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => x.name_ukr.StartsWith(request.startwithfilter)).OrderBy(x => x.name_ukr).ToList<dir_street>(); 
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => x.name_ukr.Contains(request.likefilter)).OrderBy(x => x.name_ukr).ToList<dir_street>(); 
                    }
                    else if (request.likefilter == "")
                    {
                        // Что бы не произошло зацикленивания ставим особое условие ниже для грядущего  23.02.2017
                        streets = unitOfWork.dir_streetRepository.AsQueryable().Where(x => didlist.Contains(x.distr)).OrderBy(x => x.name_ukr).ToList<dir_street>(); 
                    }
                }
            }

            // Every branch above assigns streets, so the list is never null when the loop starts.
            Logger.TraceLogST($"Request {requestnumber}: GetStreets(request) start Stream");
            Streets cl = new Streets();
            cl.list = new List<LineStreets>();

            // Deleted streets are skipped here, after the query, not inside it.
            foreach (var street in streets)
            {
                if (street.deleted > 0)
                {
                    continue;
                }
                if (street.distr != null && distlist.Keys.Contains((int)street.distr))
                {
                    string[] ds = distlist[(int)street.distr];
                    string type = "";
                    int ntype = -1;
                    // A street with no type, or with a type id missing from the cache, gets type
                    // -1 and an empty typename.
                    if (street.type != null && streettype.Keys.Contains((int)street.type))
                    {
                        ntype = (int)street.type;
                        type = streettype[(int)street.type][nm];
                    }
                    string name = street.name_ukr;
                    // ds[nm] takes the district name in the request's language, because distrlist
                    // and nm use the same 0/1 order.
                    string distrname = ds[nm];
                    if (request.culture == "ru")
                    {
                        name = street.name;
                    }
                    LineStreets ll = new LineStreets();
                    ll.id = street.id;
                    ll.name = name;
                    ll.type = ntype;
                    ll.typename = type;
                    // The null branch cannot be reached here, because the check above already skips
                    // streets without a district.
                    ll.distr = street.distr ?? -1;
                    ll.distrname = distrname;
                    // city repeats the requested id rather than reading the district's city_id.
                    ll.city = request.cityid;
                    cl.list.Add(ll);
                }
            }
            cl.count = cl.list.Count();
            // The log records how many streets were kept against how many the query returned, such
            // as "12 / 40".
            Logger.TraceLogST($"Request {requestnumber}: GetStreets(request)" + $" end Stream {cl.count} / {streets.Count}");

            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }
        [SwaggerWcfTag("Dictionary")]
        public Stream GetStreetById(StreetRequest request)
        {
            // Every district is read, and every street is read and then filtered by id in memory.
            // Unlike GetStreets, deleted streets are not skipped, no city is required, and street
            // types are read from the database instead of the streettype cache.
            List<dir_distr> distlist = unitOfWork.dir_distrRepository.GetAll();
            List<dir_street> streets = unitOfWork.dir_streetRepository.GetAll().Where(x => x.id == request.streetid).ToList<dir_street>();

            Streets cl = new Streets();
            cl.list = new List<LineStreets>();

            foreach (var street in streets)
            {
                // A street without a district, or whose district id is unknown, is left out,
                // giving count 0.
                if (distlist.Where(x => x.id == street.distr).Any())
                {
                    // The Any test above guarantees a match, so FirstOrDefault here returns a
                    // district and not null.
                    dir_distr distr = distlist.Where(x => x.id == street.distr).FirstOrDefault();
                    string type = "";
                    int ntype = -1;
                    if (street.type != null)
                    {
                        // The type is fetched for each street. A missing type row leaves ntype at
                        // -1 and typename at "".
                        dir_street_type tp = unitOfWork.dir_street_typeRepository.Get((int)street.type);
                        if (tp != null)
                        {
                            ntype = tp.id;
                            type = tp.name_short_ukr;
                            // The type name follows the culture just as the street and district
                            // names do.
                            if (request.culture == "ru") type = tp.name_short;
                        }
                    }
                    string name = street.name_ukr;
                    string distrname = distr.name_ukr;
                    if (request.culture == "ru")
                    {
                        name = street.name;
                        distrname = distr.name;
                    }
                    LineStreets ll = new LineStreets();
                    ll.id = street.id;
                    ll.name = name;
                    ll.type = ntype;
                    ll.typename = type;
                    ll.distr = distr.id;
                    ll.distrname = distrname;
                    // The city comes from the district's city_id, and is 0 when that is null.
                    ll.city = (distr.city_id.HasValue ? (int)distr.city_id : 0);
                    cl.list.Add(ll);
                }
            }
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }

        /// <summary>
        /// Works like GetStreetById but always uses Ukrainian names and returns the object
        /// directly. When no street matches, or its district is unknown, the result is a new
        /// LineStreets with its fields never set. If several rows matched, the last one would
        /// overwrite the earlier ones.
        /// </summary>
        public LineStreets _getStreetById(int id)
        {
            LineStreets retStreet = new LineStreets();
            List<dir_distr> distlist = unitOfWork.dir_distrRepository.GetAll();
            List<dir_street> streets = unitOfWork.dir_streetRepository.GetAll().Where(x => x.id == id).ToList<dir_street>();

            foreach (var street in streets)
            {
                if (distlist.Where(x => x.id == street.distr).Any())
                {
                    dir_distr distr = distlist.Where(x => x.id == street.distr).FirstOrDefault();
                    string type = "";
                    int ntype = -1;
                    if (street.type != null)
                    {
                        dir_street_type tp = unitOfWork.dir_street_typeRepository.Get((int)street.type);
                        if (tp != null)
                        {
                            ntype = tp.id;
                            type = tp.name_short_ukr;
                        }
                    }
                    string name = street.name_ukr;
                    string distrname = distr.name_ukr;
                    retStreet.id = street.id;
                    retStreet.name = name;
                    retStreet.type = ntype;
                    retStreet.typename = type;
                    retStreet.distr = distr.id;
                    retStreet.distrname = distrname;
                    retStreet.city = (distr.city_id.HasValue ? (int)distr.city_id : 0);
                }
            }
            return retStreet;
        }

        [SwaggerWcfTag("Dictionary")]
        public Stream GetClientCategories(DictionaryRequest request)
        {
            // Client categories have no id or deleted filter, so every row reaches the name
            // filters. The result reuses the Cities container.
            if (request.name == null) request.name = "";
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();
            List<gcc_client_category> categories = unitOfWork.gcc_client_categoryRepository.GetAll();

            Cities cl = new Cities();
            cl.list = new List<Line>();
            foreach (var category in categories)
            {
                string name = category.name_ukr;
                if (request.culture == "ru") name = category.name;
                if (request.name != "")
                {
                    if (name != request.name)
                    {
                        continue;
                    }
                }
                if (request.startwithfilter != "")
                {
                    if (name.ToLower().IndexOf(request.startwithfilter) != 0)
                    {
                        if (request.likefilter != "")
                        {
                            if (name.ToLower().IndexOf(request.likefilter) < 0)
                            {
                                continue;
                            }
                        }
                        else if (request.likefilter == "")
                        {
                            continue;
                        }
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        if (name.ToLower().IndexOf(request.likefilter) < 0)
                        {
                            continue;
                        }
                    }
                }
                Line line = new Line();
                line.id = category.id;
                line.name = name;
                cl.list.Add(line);
            }
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }

        [SwaggerWcfTag("Dictionary")]
        public Stream GetClientStatuses(DictionaryRequest request)
        {
            // Same steps as GetClientCategories over client status rows. The loop variable is
            // still named category.
            if (request.name == null) request.name = "";
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();
            List<gcc_client_status> datalist = unitOfWork.gcc_client_statusRepository.GetAll();

            Cities cl = new Cities();
            cl.list = new List<Line>();
            foreach (var category in datalist)
            {
                string name = category.name_ukr;
                if (request.culture == "ru") name = category.name;
                if (request.name != "")
                {
                    if (name != request.name)
                    {
                        continue;
                    }
                }
                if (request.startwithfilter != "")
                {
                    if (name.ToLower().IndexOf(request.startwithfilter) != 0)
                    {
                        if (request.likefilter != "")
                        {
                            if (name.ToLower().IndexOf(request.likefilter) < 0)
                            {
                                continue;
                            }
                        }
                        else if (request.likefilter == "")
                        {
                            continue;
                        }
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        if (name.ToLower().IndexOf(request.likefilter) < 0)
                        {
                            continue;
                        }
                    }
                }
                Line line = new Line();
                line.id = category.id;
                line.name = name;
                cl.list.Add(line);
            }
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }

        [SwaggerWcfTag("Dictionary")]
        public Stream GetCauses(SimpleRequest request)
        {
            // A null parentid becomes 0, so only causes with id_problem 0 are returned. The query
            // itself keeps only public rows that are not deleted.
            if (request.parentid == null) request.parentid = 0;
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();
            var datalist = unitOfWork.dir_cc_causeRepository.AsQueryable().Where(x => x.id_problem == request.parentid && x.is_public == 1 && x.deleted==0).ToList();

            SimpleResponse cl = new SimpleResponse();
            cl.list = new List<Line>();
            foreach (var category in datalist)
            {
                string name = category.name_ukr;
                if (request.culture == "ru") name = category.name;
                // SimpleRequest has no exact-name filter here. Only the prefix and substring
                // filters apply, combined as OR when both are given.
                if (request.startwithfilter != "")
                {
                    if (name.ToLower().IndexOf(request.startwithfilter) != 0)
                    {
                        if (request.likefilter != "")
                        {
                            if (name.ToLower().IndexOf(request.likefilter) < 0)
                            {
                                continue;
                            }
                        }
                        else if (request.likefilter == "")
                        {
                            continue;
                        }
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        if (name.ToLower().IndexOf(request.likefilter) < 0)
                        {
                            continue;
                        }
                    }
                }
                Line line = new Line();
                line.id = category.id;
                line.name = name;
                cl.list.Add(line);
            }
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }

        /// <summary>
        /// Returns the problem with this id, or null when none exists.
        /// </summary>
        public dir_cc_problem _getProblemById(int id)
        {
            return unitOfWork.dir_cc_problemRepository.AsQueryable().Where(x => x.id == id).FirstOrDefault();
        }
        /// <summary>
        /// Returns the cause with this id, or null when none exists.
        /// </summary>
        public dir_cc_cause _getCauseById(int id)
        {
            return unitOfWork.dir_cc_causeRepository.AsQueryable().Where(x => x.id == id).FirstOrDefault();
        }

        [SwaggerWcfTag("Dictionary")]
        public Stream GetProblemList(SimpleRequest request)
        {
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();
            // Only public rows that are not deleted are read. The filters test only the name,
            // never msg or about.
            var datalist = unitOfWork.dir_cc_problemRepository.AsQueryable().Where(x => x.is_public == 1 && x.deleted == 0).ToList();

            PSimpleResponse cl = new PSimpleResponse();
            cl.list = new List<PLine>();
            foreach (var category in datalist)
            {
                string name = category.name_ukr, msg = category.msg_ukr, about = category.about_ukr;
                if (request.culture == "ru")
                {
                    name = category.name;
                    msg = category.msg;
                    about = category.about;
                }
                if (request.startwithfilter != "")
                {
                    if (name.ToLower().IndexOf(request.startwithfilter) != 0)
                    {
                        if (request.likefilter != "")
                        {
                            if (name.ToLower().IndexOf(request.likefilter) < 0)
                            {
                                continue;
                            }
                        }
                        else if (request.likefilter == "")
                        {
                            continue;
                        }
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        if (name.ToLower().IndexOf(request.likefilter) < 0)
                        {
                            continue;
                        }
                    }
                }
                PLine line = new PLine();
                line.id = category.id;
                line.name = name;
                // A null or empty msg or about becomes "", so the JSON always carries a string. A
                // null outerproblem becomes its type's default value.
                line.msg = (string.IsNullOrEmpty(msg) ? "" : msg);
                line.about = (string.IsNullOrEmpty(about) ? "" : about);
                line.outerproblem = category.outerproblem.GetValueOrDefault();
                cl.list.Add(line);
            }
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }

        [SwaggerWcfTag("Dictionary")]
        public Stream GetKPList(SimpleRequest request)
        {
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();
            bool getall = false;
            // getall is true when parentid is positive, and then only the row with that id is
            // read. Otherwise every kp row is read. The name filters apply in both cases.
            if ((request.parentid != null) && (request.parentid.Value > 0)) {
                getall = true;
            }
            var datalist = (!getall ? unitOfWork.dir_kpRepository.GetAll() : unitOfWork.dir_kpRepository.AsQueryable().Where(x => x.id == request.parentid.Value).ToList()); 
            SimpleResponse cl = new SimpleResponse();
            cl.list = new List<Line>();
            foreach (var category in datalist)
            {
                string name = category.name_ukr;
                if (request.culture == "ru") name = category.name;
                if (request.startwithfilter != "")
                {
                    if (name.ToLower().IndexOf(request.startwithfilter) != 0)
                    {
                        if (request.likefilter != "")
                        {
                            if (name.ToLower().IndexOf(request.likefilter) < 0)
                            {
                                continue;
                            }
                        }
                        else if (request.likefilter == "")
                        {
                            continue;
                        }
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        if (name.ToLower().IndexOf(request.likefilter) < 0)
                        {
                            continue;
                        }
                    }
                }
                Line line = new Line();
                line.id = category.id;
                line.name = name;
                cl.list.Add(line);
            }
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }

        [SwaggerWcfTag("Dictionary")]
        public Stream GetCCFrom(SimpleRequest request)
        {
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();
            // Every source row is read with no deleted check before the name filters run.
            var datalist = unitOfWork.gcc_app_sourceRepository.GetAll().ToList();
            SimpleResponse cl = new SimpleResponse();
            cl.list = new List<Line>();
            foreach (var source in datalist)
            {
                string name = source.name_ukr;
                if (request.culture == "ru") name = source.name;
                if (request.startwithfilter != "")
                {
                    if (name.ToLower().IndexOf(request.startwithfilter) != 0)
                    {
                        if (request.likefilter != "")
                        {
                            if (name.ToLower().IndexOf(request.likefilter) < 0)
                            {
                                continue;
                            }
                        }
                        else if (request.likefilter == "")
                        {
                            continue;
                        }
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        if (name.ToLower().IndexOf(request.likefilter) < 0)
                        {
                            continue;
                        }
                    }
                }
                Line line = new Line();
                line.id = source.id;
                line.name = name;
                cl.list.Add(line);
            }
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }

        [SwaggerWcfTag("Dictionary")]
        public Stream GetCCTypeList(SimpleRequest request)
        {
            if (request.startwithfilter == null) request.startwithfilter = "";
            if (request.likefilter == null) request.likefilter = "";
            request.startwithfilter = request.startwithfilter.ToLower();
            request.likefilter = request.likefilter.ToLower();
            // Every type row is read the same way as in GetCCFrom, with only the name filters
            // applied.
            var datalist = unitOfWork.gcc_app_typeRepository.GetAll().ToList();
            SimpleResponse cl = new SimpleResponse();
            cl.list = new List<Line>();
            foreach (var source in datalist)
            {
                string name = source.name_ukr;
                if (request.culture == "ru") name = source.name;
                if (request.startwithfilter != "")
                {
                    if (name.ToLower().IndexOf(request.startwithfilter) != 0)
                    {
                        if (request.likefilter != "")
                        {
                            if (name.ToLower().IndexOf(request.likefilter) < 0)
                            {
                                continue;
                            }
                        }
                        else if (request.likefilter == "")
                        {
                            continue;
                        }
                    }
                }
                else if (request.startwithfilter == "")
                {
                    if (request.likefilter != "")
                    {
                        if (name.ToLower().IndexOf(request.likefilter) < 0)
                        {
                            continue;
                        }
                    }
                }
                Line line = new Line();
                line.id = source.id;
                line.name = name;
                cl.list.Add(line);
            }
            cl.count = cl.list.Count();
            TimeSpan elapsedtime = DateTime.Now - dts;
            cl.elapsedtime = elapsedtime.ToString();
            return Success(cl, ResponseType.Json);
        }

        [SwaggerWcfTag("Dictionary")]
        public Stream GetGeoList(GEORequest request)
        {
            double lat = request.lat;
            double lng = request.lng;
            // The coordinates go unchanged to GeoHelper.GetLanrabexAddress with the flag set to
            // true. Whatever string comes back becomes the formatted_address of the only Result,
            // so results always has exactly one entry.
            string vcomaddr = BLL.Core.GeoHelper.GetLanrabexAddress(lat, lng, true);
            GeoAddressResponse resp = new GeoAddressResponse
            {
                results = new List<Result> {
                    new Result
                    {
                        formatted_address = vcomaddr
                    }
                }
            };
            Logger.TraceLogST($"Request {requestnumber}: GetGeoList() {vcomaddr}");
            return Success(resp, ResponseType.Json);
        }
    }
}
