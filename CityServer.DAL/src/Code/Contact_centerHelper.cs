/*
 * Reads and writes contact-center requests and the data hanging off them: paging, client comments,
 * scores and reviews, the responsible unit for an address, uploaded photos, and request
 * statistics. Every method works through one unit of work, and each write method commits at once,
 * so a call is saved on its own. Statistics come from LINQ count loops or from raw SQL templates,
 * and their name lookups go through static synchronized caches. Those caches are shared by all
 * instances and filled on demand or in bulk by InitList.
 */
using CityServer.BLL.Core;
using CityServer.DAL.Contracts;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using CityServer.DAL.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Configuration;

namespace CityServer.DAL.Code
{
    public class Contact_centerHelper
    {
        /// <summary>
        /// Shared by every method here. Several methods cast it to the concrete UnitOfWork to reach
        /// repositories that IUnitOfWork does not expose, so any other IUnitOfWork implementation
        /// makes those methods throw InvalidCastException.
        /// </summary>
        protected IUnitOfWork unitOfWork;

        /// <summary>
        /// Builds its own UnitOfWork, so this helper owns that context and its pending changes.
        /// </summary>
        public Contact_centerHelper()
        {
            unitOfWork = new UnitOfWork();
        }

        /// <summary>
        /// Uses a unit of work from the caller, so changes queued elsewhere on the same context are
        /// saved by this helper's Commit calls, and the other way round.
        /// </summary>
        public Contact_centerHelper(IUnitOfWork _unitOfWork)
        {
            unitOfWork = _unitOfWork;
        }

        /// <summary>
        /// Counts the contacts of one client through a single COUNT query, without loading any
        /// rows.
        /// </summary>
        public int GetCountOfContacts(int userId)
        {
            var count = this.unitOfWork.contact_centerRepository.AsQueryable().Where(x => x.client_id == userId).Count();
            return count;
        }

        /// <summary>
        /// Returns every contact of the client with the newest id first.
        /// </summary>
        public List<contact_center> GetListCC(int userId)
        {
            var list = this.unitOfWork.contact_centerRepository.AsQueryable().Where(x => x.client_id == userId).OrderByDescending(x => x.id).ToList();
            return list;
        }
        /// <summary>
        /// Uses a zero-based page number, unlike GetListCCPg: ipage 2 with isize 10 skips 20 rows
        /// and returns rows 21–30 in descending id order.
        /// </summary>
        public List<contact_center> GetListCCPaged(int userId, int ipage, int isize)
        {
            var list = this.unitOfWork.contact_centerRepository.AsQueryable().
                Where(x => x.client_id == userId).
                OrderByDescending(x => x.id)
                .Skip(ipage * isize)
                .Take(isize).ToList();
            return list;
        }


        /// <summary>
        /// Counts all contacts, whatever their client.
        /// </summary>
        public int GetCountOfContacts()
        {
            var count = this.unitOfWork.contact_centerRepository.AsQueryable().Count();
            return count;
        }

        /// <summary>
        /// Returns the contact's client result, or an empty string when the contact is missing or
        /// the field is null or empty, so callers never get null.
        /// </summary>
        public string getccresult(long id)
        {
            string result = "";
            var cc = this.unitOfWork.contact_centerRepository.GetBoth(id);
            if (cc != null)
                result = cc.cleint_result;
            if (string.IsNullOrEmpty(result))
                result = "";
            return result;
        }
        /// <summary>
        /// The query is deferred and is not run here. The caller can narrow it further, and it runs
        /// against this helper's context when enumerated.
        /// </summary>
        public IQueryable<contact_center> GetApproved()
        {
            IQueryable<contact_center> lcc = this.unitOfWork.contact_centerRepository.AsQueryable()
                .Where(i => i.approved == 1)
                .Select(i => i);
            return lcc;
        }

        /// <summary>
        /// Finds a record only by parent id and client, whatever contact it belongs to. If several
        /// match, FirstOrDefault takes one with no explicit ordering.
        /// </summary>
        public cc_score_comment getscorecomment(int cl_id, long parent_id)
        {
            cc_score_comment sc = null;
            sc = ((UnitOfWork)this.unitOfWork).cc_score_commentRepository.AsQueryable().Where(x => x.parent_id == parent_id && x.client_id == cl_id).FirstOrDefault();
            return sc;
        }

        /// <summary>
        /// Looks up by parent first when one is given and falls back to the contact and client
        /// pair. A thread reply is found by its parent, while a top-level entry is found by its
        /// contact. Null means neither lookup matched.
        /// </summary>
        public cc_score_comment getscorecomment(long cc_id, int cl_id, long? parent_id = null)
        {
            cc_score_comment sc = null;
            if (parent_id != null && parent_id.HasValue)
            {
                sc = ((UnitOfWork)this.unitOfWork).cc_score_commentRepository.AsQueryable().Where(x => x.parent_id == parent_id.Value && x.client_id == cl_id).FirstOrDefault();
            }
            if (sc == null)
            {
                sc = ((UnitOfWork)this.unitOfWork).cc_score_commentRepository.AsQueryable().Where(x => x.cc_id == cc_id && x.client_id == cl_id).FirstOrDefault();
            }
            return sc;
        }

        /// <summary>
        /// Returns -1 for an empty comment or an unknown contact. If a matching record already has
        /// a comment, a reply is added with that record as its parent. If it matches with no
        /// comment, for example a score-only row from setscore, the comment is filled into it.
        /// Otherwise a new top-level record is inserted. The method returns the id of the record it
        /// wrote.
        /// </summary>
        public long setcomment(long cc_id, int cl_id, string comment, long? parent_id = null)
        {
            Logger.TraceLogST(@"start set comment in");

            long result = -1;
            if (string.IsNullOrEmpty(comment))
                return result;

            contact_center cc = this.unitOfWork.contact_centerRepository.GetBoth(cc_id);
            cc_score_comment sc = null;

            if (cc != null)
            {
                Logger.TraceLogST(@"start set comment in - 1");

                sc = this.getscorecomment(cc_id, cl_id, parent_id);
                if (sc != null && !string.IsNullOrEmpty(sc.comment))
                {
                    Logger.TraceLogST(@"start set comment in - 2");

                    cc_score_comment newcomment = new cc_score_comment
                    {
                        cc_id = cc_id,
                        client_id = cl_id,
                        parent_id = sc.id,
                        comment = comment,
                        created = DateTime.Now,
                        commentdate = DateTime.Now,
                    };
                    ((UnitOfWork)this.unitOfWork).cc_score_commentRepository.Insert(newcomment);
                    this.unitOfWork.Commit();            
                    // The id is read after Commit, once the insert has been saved.
                    result = newcomment.id;
                }
                else
                {
                    if (sc != null)
                    {
                        Logger.TraceLogST(@"start set comment in - 3");

                        sc.comment = comment;
                        sc.commentdate = DateTime.Now;
                        ((UnitOfWork)this.unitOfWork).cc_score_commentRepository.Update(sc);
                        this.unitOfWork.Commit();                    
                        result = sc.id;
                    }
                    else
                    {
                        if (sc == null)
                        {
                            Logger.TraceLogST(@"start set comment in - 4");

                            cc_score_comment newsc = new cc_score_comment
                            {
                                cc_id = cc_id,
                                client_id = cl_id,
                                comment = comment,
                                created = DateTime.Now,
                                commentdate = DateTime.Now,
                            };
                            ((UnitOfWork)this.unitOfWork).cc_score_commentRepository.Insert(newsc);
                            this.unitOfWork.Commit();                        
                            result = newsc.id;
                        }
                    }

                }
            }            
            return result;
        }

        /// <summary>
        /// Returns -1 for an empty review, an unknown contact, or a commit that saved nothing, and
        /// otherwise returns the contact id.
        /// </summary>
        public long setreview(long cc_id, string review)
        {
            long result = -1;

            if (string.IsNullOrEmpty(review))
                return result;

            contact_center cc = this.unitOfWork.contact_centerRepository.GetBoth(cc_id);
            if (cc != null)
            {
                // Keeps at most 256 characters: a 300-character review is stored as its first 256.
                // The check below compares the full text, not the trimmed one.
                if (review.Length > 256)
                    cc.client_review = review.Substring(0, 256);
                else
                    cc.client_review = review;
                // Acts only when the review is this fixed text and the contact is marked
                // performed. An audit cc_comment with no user is then added in the same commit.
                if (review == "Робота не виконана" && cc.perfomed == 1)
                {
                    cc_comment ccc = new cc_comment { date = DateTime.Now, cc_id = cc_id, user_id = null };
                    // When the not_performed setting is 1, the contact is reopened: performed,
                    // read and close fields are cleared, and the token becomes the one with the
                    // fixed prefix. The token is null if no such token exists.
                    if (ConfigHelper.Get<int>("not_performed", 0) == 1)
                    {
                        cc.perfomed = 0;
                        cc.perform_date = null;
                        cc.read = 0;
                        cc.read_date = null;
                        cc.date_close = null;
                        cc.close_by = null;
                        cc.token_id = ((UnitOfWork)this.unitOfWork).gcc_app_tokenRepository.AsQueryable().Where(x => x.prefix == "НЕЗ")?.FirstOrDefault()?.id;
                        ccc.changes = "Повернуто на доопрацювання через незадовільну заявника.";
                        Logger.TraceLogST("cont set review 1");
                    }
                    else
                    {
                        // With the setting off, the contact stays performed and only not_performed
                        // is reset, so the request is logged but not reopened.
                        cc.not_performed = 0;
                        ccc.changes = "Запит заявника на доопрацювання через незадовільну оцінку.";
                        Logger.TraceLogST("cont set request review 1");
                    }
                    // Added straight to the context set. It is saved by the Commit below together
                    // with the contact update.
                    this.unitOfWork.Context.Set<cc_comment>().Add(ccc);
                    Logger.TraceLogST("end set review 2");
                }
                this.unitOfWork.contact_centerRepository.Update(cc);
                int i = this.unitOfWork.Commit();
                if(i > 0)
                    result = cc.id;
            }

            return result;
        }

        /// <summary>
        /// Returns an empty string for an unknown contact. For a known contact it returns
        /// client_review as stored, which may be null.
        /// </summary>
        public string getreview(long cc_id)
        {
            string result = "";
            contact_center cc = this.unitOfWork.contact_centerRepository.GetBoth(cc_id);
            if (cc != null)
            {
                result = cc.client_review;
            }
            return result;
        }

        /// <summary>
        /// Returns -1 when no score is given or the contact is unknown. Otherwise it updates the
        /// score on the record getscorecomment finds, or inserts a score-only record. setcomment
        /// later fills that record's comment instead of starting a reply.
        /// </summary>
        public long setscore(long cc_id, int cl_id, int? score, long? parent_id = null)
        {
            long result = -1;

            if (score == null || (score != null && !score.HasValue))
                return result;

            contact_center cc = this.unitOfWork.contact_centerRepository.GetBoth(cc_id);
            cc_score_comment sc = null;

            if (cc != null)
            {
                sc = this.getscorecomment(cc_id, cl_id, parent_id);
                if (sc != null)
                {
                    sc.score = score;
                    ((UnitOfWork)this.unitOfWork).cc_score_commentRepository.Update(sc);
                    this.unitOfWork.Commit();                    
                    result = sc.id;
                }
                else
                {
                    if (sc == null)
                    {
                        cc_score_comment newsc = new cc_score_comment
                        {
                            cc_id = cc_id,
                            client_id = cl_id,
                            score = score,
                            created = DateTime.Now,
                        };
                        ((UnitOfWork)this.unitOfWork).cc_score_commentRepository.Insert(newsc);
                        this.unitOfWork.Commit();                        
                        result = newsc.id;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads every contact, newest received date first. It has no client filter.
        /// </summary>
        public List<contact_center> GetListCC()
        {
            List<contact_center> list = null;
            list = this.unitOfWork.contact_centerRepository.AsQueryable().OrderByDescending(x => x.recive_date).ToList();
            return list;
        }

        /// <summary>
        /// ipage -1 returns all rows. ipage 0 and 1 both give the first page. For example, ipage 3
        /// with isize 20 becomes 2 and returns rows 41–60. Any ipage below -1 returns null.
        /// </summary>
        public List<contact_center> GetListCCPg(int ipage, int isize)
        {
            List<contact_center> list = null;
            if (ipage == -1)
            {
                list = this.unitOfWork.contact_centerRepository.AsQueryable().OrderByDescending(x => x.recive_date).ToList();
            }
            else if (ipage >= 0)
            {
                ipage--;
                if (ipage < 0)
                    ipage = 0;
                list = this.unitOfWork.contact_centerRepository.AsQueryable().
                    OrderByDescending(x => x.recive_date)
                    .Skip(ipage * isize)
                    .Take(isize).ToList();
            }
            return list;
        }

        /// <summary>
        /// Returns null when the id is not found. Other methods here rely on that null check.
        /// </summary>
        public contact_center GetContactById(long id)
        {
            contact_center cc = this.unitOfWork.contact_centerRepository.GetBoth(id);
            return cc;
        }

        /// <summary>
        /// Returns true only when the delete was committed and changed at least one row. It returns
        /// false for null input.
        /// </summary>
        public Boolean DeleteContact(contact_center xcc)
        {
            if (xcc != null)
            {
                this.unitOfWork.contact_centerRepository.Delete(xcc);
                int i = this.unitOfWork.Commit();
                if (i > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads the unit links for the street and house, and the non-deleted units of the given
        /// group. It returns the unit id of the first link whose unit is in that group, in the
        /// order the links query returns them, or -1 when there is none.
        /// </summary>
        public int getkpidfromaddress(int streetid, string house, int causeexec)
        {
            int fkp = -1;
            List<dir_kp_house> kphl = ((UnitOfWork)this.unitOfWork).dir_kp_houseRepository.AsQueryable().Where(x => x.street_id == streetid && x.house == house).ToList();
            List<dir_kp> kpl = this.unitOfWork.dir_kpRepository.AsQueryable().Where(x => x.kp_group == causeexec && x.deleted != 1).ToList();
            foreach (dir_kp_house kph in kphl)
            {
                if (kph != null && kph.kp_id != null && kph.kp_id.HasValue)
                {
                    bool kpfind = false;
                    if (kpl != null)
                    {
                        dir_kp skp = kpl.Where(x => x.id == kph.kp_id.Value).FirstOrDefault();
                        kpfind = (skp != null);
                    }
                    if (kpfind)
                    {
                        fkp = kph.kp_id.Value;
                        break;
                    }
                }
            }
            return fkp;
        }

        /// <summary>
        /// Returns the id of the first non-deleted unit in the group, or -1 when the group has
        /// none. The query has no ordering, so "first" is whatever the store returns.
        /// </summary>
        public int getkpidbycause(int causeexec)
        {
            int fkp = -1;
            List<dir_kp> kpl = this.unitOfWork.dir_kpRepository.AsQueryable().Where(x => x.kp_group == causeexec && x.deleted != 1).ToList();
            if (kpl != null && kpl.Count > 0)
                fkp = kpl[0].id;
            return fkp;
        }

        /// <summary>
        /// Returns the id of the source with the fixed prefix, or 1 when no such source exists.
        /// </summary>
        public int getsourceid(int type = 1)
        {
            int result = 1;
            gcc_app_source source = this.unitOfWork.gcc_app_sourceRepository.AsQueryable().Where(x => x.prefix == "МОБ").FirstOrDefault();
            if (source != null)
                result = source.id;
            return result;
        }

        /// <summary>
        /// Marks the contact as coming from the mobile app, saves it, and returns its new id. It
        /// returns 0 for null input or when the commit saved nothing.
        /// </summary>
        public long SetNewContact(contact_center xcc)
        {
            if (xcc != null)
            {
                xcc.is_mobileapp = 1;
                this.unitOfWork.contact_centerRepository.Insert(xcc);
                int i = this.unitOfWork.Commit();
                // Serialization is only used for the trace log, so any failure there is swallowed
                // and cannot undo or hide the insert that was already committed.
                try
                {
                    string scc = JsonConvert.SerializeObject(xcc);
                    Logger.TraceLogST(@"SetNewContact(commit)");
                    Logger.TraceLogST(scc);
                }
                catch
                {

                }
                if (i > 0)
                {
                    return xcc.id;
                }
            }
            return 0;
        }

        /// <summary>
        /// Lists the "before" photos. A contact without a temp folder, or an unknown contact, maps
        /// to folder "0". Directory.GetFiles throws if the resolved folder does not exist.
        /// </summary>
        public string[] GetImageList(long contactId, string sfx = "")
        {
            string[] list = new string[0];
            String folder = "0";
            contact_center cc = this.unitOfWork.contact_centerRepository.GetBoth(contactId);
            if (cc != null && !String.IsNullOrEmpty(cc.temp_folder))
                folder = cc.temp_folder;
            string f_name = MiscHelper.getimg_folder_name(folder, "before");
            // sfx narrows the match: "_s" gives the pattern "*_s.*". An empty sfx gives "*.*",
            // which lists every file.
            list = Directory.GetFiles(f_name, "*" + sfx + ".*");

            // Both separators are split on so only the bare file name is returned, whatever path
            // style getimg_folder_name produces.
            char[] delimiterChars = { '\\', '/' };
            for (int i = 0; i < list.Length; i++)
            {
                string[] ss = list[i].Split(delimiterChars);
                int mx = ss.Length - 1;
                list[i] = ss[mx];
            }
            return list;
        }

        /// <summary>
        /// Works like GetImageList but reads the "after" subfolder.
        /// </summary>
        public string[] GetImageListAfter(long contactId, string sfx = "")
        {
            string[] list = new string[0];
            String folder = "0";
            contact_center cc = this.unitOfWork.contact_centerRepository.GetBoth(contactId);
            if (cc != null && !String.IsNullOrEmpty(cc.temp_folder))
                folder = cc.temp_folder;
            string f_name = MiscHelper.getimg_folder_name(folder, "after");
            list = Directory.GetFiles(f_name, "*" + sfx + ".*");

            char[] delimiterChars = { '\\', '/' };
            for (int i = 0; i < list.Length; i++)
            {
                string[] ss = list[i].Split(delimiterChars);
                int mx = ss.Length - 1;
                list[i] = ss[mx];
            }
            return list;
        }

        /// <summary>
        /// pa starts at -1 and grows by one for each format saved. The result is the number of
        /// saved formats minus one: 3 formats all saved gives 2. -1 means the stream is not an
        /// image, the contact is unknown, or nothing could be saved.
        /// </summary>
        public long UpdateImage(Stream fileStream, string fileName, long contactId, out string imagePath)
        {
            if (String.IsNullOrEmpty(fileName))
                fileName = Guid.NewGuid().ToString().Replace("-", "") + ".png";//картинка которую не смогли определить
            long pa = -1;
            imagePath = "";
            if (MiscHelper.IsImage(fileStream))
            {
                contact_center cc = this.GetContactById(contactId);
                if (cc != null)
                {
                    // A contact's first upload gets a new random folder name, committed before any
                    // file is written. Later uploads and listings then resolve the same folder.
                    if (string.IsNullOrEmpty(cc.temp_folder))
                    {
                        cc.temp_folder = Guid.NewGuid().ToString().Replace("-", "");
                        this.unitOfWork.contact_centerRepository.Update(cc);
                        this.unitOfWork.Commit();
                    }
                    var img = MiscHelper.GetImage(fileStream);
                    foreach (KeyValuePair<ImageFormats, ImageInfo> imageFormat in MiscHelper.AppImageFormats)
                    {
                        try
                        {
                            string fn = MiscHelper.getimg_file_name(fileName, imageFormat.Key, cc.temp_folder);
                            // Reset on every format, so after the loop this holds the web path of
                            // the last format tried, even if saving that format failed.
                            imagePath = @"/images/gallery/" + cc.temp_folder + "/before/" + Path.GetFileName(fn);
                            // The Original size is re-encoded at its own width and height and not
                            // resized. Each size is also copied into a thumbs subfolder, and both
                            // slash styles are checked so the copy is made whatever separator
                            // getimg_file_name uses.
                            if (imageFormat.Key == ImageFormats.Original)
                            {
                                var newImg = MiscHelper.Resize(img, img.Width, img.Height);
                                if (newImg != null)
                                {
                                    newImg.Save(fn);
                                    if (fn.Contains("before/"))
                                        newImg.Save(fn.Replace("before/", "before/thumbs/"));
                                    if (fn.Contains("after/"))
                                        newImg.Save(fn.Replace("after/", "after/thumbs/"));
                                    if (fn.Contains("before\\"))
                                        newImg.Save(fn.Replace("before\\", "before\\thumbs\\"));
                                    if (fn.Contains("after\\"))
                                        newImg.Save(fn.Replace("after\\", "after\\thumbs\\"));
                                    newImg.Dispose();
                                    pa++;
                                }
                            }
                            else
                            {
                                var newImg = MiscHelper.Resize(img, imageFormat.Value.Width, imageFormat.Value.Height);
                                if (newImg != null)
                                {
                                    newImg.Save(fn);
                                    if (fn.Contains("before/"))
                                        newImg.Save(fn.Replace("before/", "before/thumbs/"));
                                    if (fn.Contains("after/"))
                                        newImg.Save(fn.Replace("after/", "after/thumbs/"));
                                    if (fn.Contains("before\\"))
                                        newImg.Save(fn.Replace("before\\", "before\\thumbs\\"));
                                    if (fn.Contains("after\\"))
                                        newImg.Save(fn.Replace("after\\", "after\\thumbs\\"));
                                    newImg.Dispose();
                                    pa++;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure in one format is logged and the loop moves on, so other
                            // sizes can still be saved and pa counts only the successes.
                            Logger.TraceLogST(@"imageFormat.Value.Suffix: '" + imageFormat.Value.Suffix + "'");
                            Logger.TraceLogST(ex.ToString());
                        }
                    }
                    // The decoded source image is released only after every format has been
                    // rendered from it.
                    img.Dispose();
                }
            }
            return pa;
        }

        /// <summary>
        /// Counts public contacts of one client for each public problem, public cause and city. It
        /// runs one COUNT query per combination: 5 problems with 4 causes each and 30 cities makes
        /// 600 queries. Only combinations with at least one contact become lines. The city list is
        /// reloaded for each cause.
        /// </summary>
        public StatisticModel getanalizeWM(string culture, int clid)
        {
            List<dir_cc_problem> pl = this.unitOfWork.dir_cc_problemRepository.AsQueryable()
                .Where(x => x.is_public == 1)
                .ToList();
            StatisticModel sm = new StatisticModel();
            foreach (dir_cc_problem itemp in pl)
            {
                List<dir_cc_cause> pc = this.unitOfWork.dir_cc_causeRepository.AsQueryable()
                    .Where(x => x.id_problem == itemp.id && x.is_public == 1)
                    .ToList();
                foreach (dir_cc_cause itemc in pc)
                {
                    List<dir_city> cltemp = this.unitOfWork.dir_cityRepository.GetAll();
                    foreach (dir_city citem in cltemp)
                    {
                        int i = this.unitOfWork.contact_centerRepository.AsQueryable()
                        .Where(x => x.problem_id == itemp.id && x.client_id == clid && x.city_id == citem.id && x.cause_id == itemc.id && x.is_public == 1)
                        .Count();
                        if (i > 0)
                        {
                            StatisticLine sl = new StatisticLine();
                            // Only "ru" picks the plain name. Any other culture gets the name_ukr
                            // column.
                            sl.cause = (culture == "ru" ? itemc.name : itemc.name_ukr);
                            sl.problem = (culture == "ru" ? itemp.name : itemp.name_ukr);
                            sl.cause_id = itemc.id;
                            sl.problem_id = itemp.id;
                            sl.city = (culture == "ru" ? citem.name : citem.name_ukr);
                            sl.count = i;
                            sm.list.Add(sl);
                        }
                    }
                }
            }
            sm.count = sm.list.Count;
            return sm;
        }

        /// <summary>
        /// Same counting loop as getanalizeWM, but over all clients' public contacts.
        /// </summary>
        public StatisticModel getanalize(string culture)
        {
            List<dir_cc_problem> pl = this.unitOfWork.dir_cc_problemRepository.AsQueryable()
                .Where(x => x.is_public == 1)
                .ToList();
            StatisticModel sm = new StatisticModel();
            foreach (dir_cc_problem itemp in pl)
            {
                List<dir_cc_cause> pc = this.unitOfWork.dir_cc_causeRepository.AsQueryable()
                    .Where(x => x.id_problem == itemp.id && x.is_public == 1)
                    .ToList();
                foreach (dir_cc_cause itemc in pc)
                {
                    List<dir_city> cltemp = this.unitOfWork.dir_cityRepository.GetAll();
                    foreach (dir_city citem in cltemp)
                    {
                        int i = this.unitOfWork.contact_centerRepository.AsQueryable()
                        .Where(x => x.problem_id == itemp.id && x.city_id == citem.id && x.cause_id == itemc.id && x.is_public == 1)
                        .Count();
                        if (i > 0)
                        {
                            StatisticLine sl = new StatisticLine();
                            sl.cause = (culture == "ru" ? itemc.name : itemc.name_ukr);
                            sl.problem = (culture == "ru" ? itemp.name : itemp.name_ukr);
                            sl.cause_id = itemc.id;
                            sl.problem_id = itemp.id;
                            sl.city = (culture == "ru" ? citem.name : citem.name_ukr);
                            sl.count = i;
                            sm.list.Add(sl);
                        }
                    }
                }
            }
            sm.count = sm.list.Count;
            return sm;
        }

        /// <summary>
        /// Static, so the cache is shared by every instance and kept for the life of the type. Keys
        /// join culture and id, for example "ru12". The synchronized wrapper makes each single read
        /// or write thread-safe, but the check-then-fill below is not atomic, so two threads may
        /// both query and store the same name.
        /// </summary>
        static SortedList problems = SortedList.Synchronized(new SortedList());
        /// <summary>
        /// Unlike the other name lookups, this caches the empty string for a missing problem too.
        /// Later calls then return "" without querying again.
        /// </summary>
        private string getproblemname(string culture, int id)
        {
            string si = string.Format("{0}{1}", culture, id);
            if (problems[si] != null)
                return problems[si].ToString();      
            string s = "";
            dir_cc_problem o = this.unitOfWork.dir_cc_problemRepository.GetBoth(id);
            if (o != null)
            {
                if(culture == "ru")
                    s = o.name;
                else
                    s = o.name_ukr;
            }
            problems[si] = s;
            return s;
        }

        /// <summary>
        /// Static cause-name cache with the same culture-plus-id keys. A name is stored only when
        /// the cause exists.
        /// </summary>
        static SortedList causes = SortedList.Synchronized(new SortedList());
        private string getcausename(string culture, int id)
        {
            string si = string.Format("{0}{1}", culture, id);
            if (causes[si] != null)
                return causes[si].ToString();
            string s = "";
            dir_cc_cause o = this.unitOfWork.dir_cc_causeRepository.GetBoth(id);
            if (o != null)
            {
                if (culture == "ru")
                    s = o.name;
                else
                    s = o.name_ukr;
                causes[si] = s;
            }
            return s;
        }

        /// <summary>
        /// Static district-name cache, filled the same way as the cause cache.
        /// </summary>
        static SortedList distrs = SortedList.Synchronized(new SortedList());
        private string getdistrname(string culture, int id)
        {
            string si = string.Format("{0}{1}", culture, id);
            if (distrs[si] != null)
                return distrs[si].ToString();
            string s = "";
            dir_distr o = this.unitOfWork.dir_distrRepository.GetBoth(id);
            if (o != null)
            {
                if (culture == "ru")
                    s = o.name;
                else
                    s = o.name_ukr;
                distrs[si] = s;
            }
            return s;
        }

        /// <summary>
        /// Static city-name cache, filled the same way as the cause cache.
        /// </summary>
        static SortedList cities = SortedList.Synchronized(new SortedList());
        private string getcityname(string culture, int id)
        {
            string si = string.Format("{0}{1}", culture, id);
            if (cities[si] != null)
                return cities[si].ToString();
            string s = "";
            dir_city o = this.unitOfWork.dir_cityRepository.GetBoth(id);
            if (o != null)
            {
                if (culture == "ru")
                    s = o.name;
                else
                    s = o.name_ukr;
                cities[si] = s;
            }
            return s;
        }

        /// <summary>
        /// The name of the cause's problem, cached by the cause id apart from the problems cache, so
        /// a cause id equal to a problem id doesn't read the other one's name.
        /// </summary>
        static SortedList causeproblems = SortedList.Synchronized(new SortedList());
        /// <summary>
        /// Resolves through getproblemname, so a lookup here also fills the problems cache for that
        /// problem id.
        /// </summary>
        private string getcausepname(string culture, int id)
        {
            string si = string.Format("{0}{1}", culture, id);
            if (causeproblems[si] != null)
                return causeproblems[si].ToString();
            string s = "";
            dir_cc_cause o = this.unitOfWork.dir_cc_causeRepository.GetBoth(id);
            if (o != null)
            {
                s = this.getproblemname(culture, o.id_problem);
                causeproblems[si] = s;
            }
            return s;
        }

        /// <summary>
        /// Not cached. Each call queries the cause again and returns 0 when the cause is missing.
        /// </summary>
        private int getcausepid(int id)
        {
            int s = 0;
            dir_cc_cause o = this.unitOfWork.dir_cc_causeRepository.GetBoth(id);
            if (o != null)
            {
                s = o.id_problem;
            }
            return s;
        }

        /// <summary>
        /// Preloads the district, city, problem and cause name caches for both "ru" and "ua", one
        /// lookup per id and culture. Later calls for those cultures are then served from memory.
        /// The cause-to-problem cache is not preloaded here.
        /// </summary>
        public void InitList()
        {
            Logger.TraceLogST(@"-----------------------------------------------------");
            Logger.TraceLogST(@"InitList() begin");

            List<int> flist = this.unitOfWork.dir_distrRepository.AsQueryable().
            Select(x => x.id).ToList();
            foreach (int itemi in flist)
            {
                this.getdistrname("ru", itemi);
                this.getdistrname("ua", itemi);
            }

            flist.Clear();
            flist = this.unitOfWork.dir_cityRepository.AsQueryable().
            Select(x => x.id).ToList();
            foreach (int itemi in flist)
            {
                this.getcityname("ru", itemi);
                this.getcityname("ua", itemi);
            }

            flist.Clear();
            flist = this.unitOfWork.dir_cc_problemRepository.AsQueryable().
            Select(x => x.id).ToList();
            foreach (int itemi in flist)
            {
                this.getproblemname("ru", itemi);
                this.getproblemname("ua", itemi);
            }

            flist.Clear();
            flist = this.unitOfWork.dir_cc_causeRepository.AsQueryable().
            Select(x => x.id).ToList();
            foreach (int itemi in flist)
            {
                this.getcausename("ru", itemi);
                this.getcausename("ua", itemi);
            }
            Logger.TraceLogST(@"InitList() end");
            Logger.TraceLogST(@"-----------------------------------------------------");
        }

        /// <summary>
        /// Counts public contacts in one city for each cause with a single grouped query, then
        /// fills names from the static caches. cityid 0 or below leaves the city name empty, but
        /// the filter still uses cityid as given. The trace lines log the time each stage takes.
        /// </summary>
        public StatisticModel getanalize(string culture, int cityid)
        {
            DateTime DifT0 = DateTime.Now;
            StatisticModel sm = new StatisticModel();
            DifT0 = DateTime.Now;
            string cn = "";
            if (cityid > 0)
            {
                dir_city dc = this.unitOfWork.dir_cityRepository.AsQueryable()
                    .Where(x => x.id == cityid)
                    .FirstOrDefault();
                if (dc != null)
                    cn = (culture == "ru" ? dc.name : dc.name_ukr);
            }
            TimeSpan d0 = DateTime.Now - DifT0;
            DateTime oDate = DateTime.Now;
            int cc = 1;
            Logger.TraceLogST(d0.ToString());           
            DifT0 = DateTime.Now;
            IQueryable<IGrouping<int?, contact_center>> sll = this.unitOfWork.contact_centerRepository.AsQueryable()
                .Where(x => x.city_id == cityid && x.is_public == 1)
                .GroupBy(x => x.cause_id);
            // The grouping and counting run in the database, giving one row per cause id instead
            // of one query per combination as in the other overloads.
            var sl = sll.Select(x => new { Key = x.Key, Count = x.Count() }).ToList();
            d0 = DateTime.Now - DifT0;
            Logger.TraceLogST(d0.ToString());           
            DifT0 = DateTime.Now;
            oDate = DateTime.Now;
            Logger.TraceLogST("-----------------------------------------------------");
            foreach (var item in sl)
            {
                int count = item.Count;
                if (count > 0)
                {
                    // Contacts with no cause form a group with a null key, which GetValueOrDefault
                    // turns into cause 0.
                    int? cause_id = item.Key;
                    string causename = getcausename(culture, cause_id.GetValueOrDefault());
                    string causepname = getcausepname(culture, cause_id.GetValueOrDefault());
                    StatisticLine sme = new StatisticLine();
                    sme.cause = causename;
                    sme.problem = causepname;
                    sme.cause_id = cause_id.GetValueOrDefault();
                    // This is an uncached query for each group, unlike the name lookups above.
                    sme.problem_id = getcausepid(cause_id.GetValueOrDefault());
                    sme.city = cn;
                    sme.count = count;
                    sm.list.Add(sme);
                }
                d0 = DateTime.Now - oDate;
                Logger.TraceLogST(string.Format("{0} {1}", cc, d0.ToString()));
                cc++;
                oDate = DateTime.Now;
            }
            Logger.TraceLogST("-----------------------------------------------------");
            sm.count = sm.list.Count;
            d0 = DateTime.Now - DifT0;
            Logger.TraceLogST(d0.ToString());
            Logger.TraceLogST("-----------------------------------------------------");
            return sm;
        }

        /// <summary>
        /// Counts per city, district, problem and cause. The district comes from the contact's
        /// street, and rows tied to deleted directory entries are left out. %where is replaced by
        /// the built filter, and "_ukr" is removed for non-"ua" cultures, so "ds.name_ukr nm"
        /// becomes "ds.name nm".
        /// </summary>
        string sql1 = @"
SELECT Count(ccid) as 'count', res.distrid, res.problemid,
 res.causeid, res.cityid, res.city as city,
 res.nm as distr, res.ndp as problem, res.ncs as cause  FROM
(SELECT cc.id ccid, cc.create_date, ds.id distrid, ds.name_ukr nm,
 dp.name_ukr ndp, dp.id problemid, cs.name_ukr ncs, cs.id causeid,
 ct.name_ukr city, ct.id cityid
 FROM contact_center cc
 INNER JOIN dir_city ct on cc.city_id=ct.id
 INNER JOIN dir_cc_problem dp on cc.problem_id=dp.id and dp.deleted<>1
 INNER JOIN dir_cc_cause cs on cc.cause_id=cs.id and cs.deleted<>1
 INNER JOIN dir_street st ON cc.street_id = st.id and st.deleted<>1
 INNER JOIN dir_distr ds ON st.distr = ds.id and ds.deleted<>1) res
 %where
 GROUP by cityid, distrid, problemid, causeid ORDER by distrid, count desc";

        /// <summary>
        /// Counts per city, problem and cause, without the street and district joins, so contacts
        /// with no street are still counted.
        /// </summary>
        string sql2 = @"
SELECT Count(ccid) as 'count', res.cityid, res.problemid,
 res.causeid, res.city as city,
 res.ndp as problem, res.ncs as cause  FROM
(SELECT cc.id ccid, cc.create_date,
 dp.name_ukr ndp, dp.id problemid, cs.name_ukr ncs, cs.id causeid,
 ct.name_ukr city, ct.id cityid
 FROM contact_center cc
 INNER JOIN dir_city ct on cc.city_id=ct.id
 INNER JOIN dir_cc_problem dp on cc.problem_id=dp.id and dp.deleted<>1
 INNER JOIN dir_cc_cause cs on cc.cause_id=cs.id and cs.deleted<>1) res
 %where
 GROUP by cityid, problemid, causeid ORDER by cityid, count desc";

        /// <summary>
        /// Counts per city and district. Unlike sql1, deleted streets are not excluded here.
        /// </summary>
        string sql3 = @"
SELECT Count(ccid) as 'count', res.distrid, res.cityid, res.city as city,
 res.nm as distr  FROM
(SELECT cc.id ccid, cc.create_date, ds.id distrid, ds.name_ukr nm,
  ct.name_ukr city, ct.id cityid
 FROM contact_center cc
 INNER JOIN dir_city ct on cc.city_id=ct.id
 INNER JOIN dir_street st ON cc.street_id=st.id
 INNER JOIN dir_distr ds ON st.distr=ds.id and ds.deleted<>1) res
 %where
 GROUP by cityid, distrid ORDER by count desc";

        /// <summary>
        /// Counts per city only, joined to cities alone.
        /// </summary>
        string sql4 = @"
SELECT Count(ccid) as 'count', res.cityid, res.city as city
 FROM
(SELECT cc.id ccid, cc.create_date,
  ct.name_ukr city, ct.id cityid
 FROM contact_center cc
 INNER JOIN dir_city ct on cc.city_id=ct.id) res
 %where
 GROUP by cityid ORDER by count desc";

        /// <summary>
        /// Date-only format for both bounds of the BETWEEN filter built in the methods below.
        /// </summary>
        string dtfmu = "yyyy-MM-dd";

        /// <summary>
        /// Counts per city, district and calendar day of create_date, newest day first.
        /// </summary>
        string sql5 = @"
SELECT Count(ccid) as 'count', res.distrid, res.cityid, res.city as city,
 res.nm as distr, res.date  FROM
(SELECT cc.id ccid, cc.create_date, cast(create_date as date) as 'date', ds.id distrid, ds.name_ukr nm,
  ct.name_ukr city, ct.id cityid
 FROM contact_center cc
 INNER JOIN dir_city ct on cc.city_id=ct.id
 INNER JOIN dir_street st ON cc.street_id = st.id and st.deleted<>1
 INNER JOIN dir_distr ds ON st.distr = ds.id and ds.deleted<>1) res
 %where
 GROUP by cityid, distrid, date ORDER by date desc;";

        /// <summary>
        /// Counts per city and calendar day, newest day first.
        /// </summary>
        string sql6 = @"
SELECT Count(ccid) as 'count', res.cityid, res.city as city,
 res.date  FROM
(SELECT cc.id ccid, cc.create_date, cast(create_date as date) as 'date', 
  ct.name_ukr city, ct.id cityid
 FROM contact_center cc
 INNER JOIN dir_city ct on cc.city_id=ct.id) res
 %where
 GROUP by cityid, date ORDER by date desc;";

        /// <summary>
        /// Builds the filter by appending conditions, joined with " and" once one exists. cityid 5
        /// and distrid 7 give "where  res.cityid=5 and res.distrid=7". Zero or null ids add no
        /// condition, and the date range is used only when both bounds are given. Database.SqlQuery
        /// maps the result columns to the line type by name.
        /// </summary>
        public void xanalizepcd(string culture, StatisticSQLModel xc,
            int? cityid = null, int? distrid = null, DateTime? dt1 = null, DateTime? dt2 = null)
        {
            Logger.TraceLogST(@"-----------------------------------------------------");
            Logger.TraceLogST(@"xanalizepcd(" + culture + ")");
            string sql = "";
            string aq = "";
            if (sql != "")
                aq = " and";
            if (cityid != null && cityid > 0)
                sql += string.Format("{0} res.cityid={1}", aq, cityid);
            if (sql != "")
                aq = " and";
            if (distrid != null && distrid > 0)
                sql += string.Format("{0} res.distrid={1}", aq, distrid);
            if (sql != "")
                aq = " and";
            if (dt1 != null && dt2 != null)
                sql += aq + " res.create_date between '" + dt1.Value.ToString(dtfmu) + "' and '" + dt2.Value.ToString(dtfmu) + "'";
            if (sql != "")
                sql = "where " + sql;
            string query = sql1;
            // Any culture other than "ua" turns the name_ukr columns into name columns, while the
            // aliases the line type reads stay the same.
            if (culture != "ua")
                query = query.Replace("_ukr", "");
            query = query.Replace("%where", sql);
            xc.list = unitOfWork.Context.Database.SqlQuery<StatisticLineSQL>(query).ToList();
            xc.count = xc.list.Count;
        }

        /// <summary>
        /// Same filter building as xanalizepcd over sql2, with city and date filters only.
        /// </summary>
        public void xanalizepc(string culture, StatisticSQLCModel xc,
            int? cityid = null, DateTime? dt1 = null, DateTime? dt2 = null)
        {
            Logger.TraceLogST(@"-----------------------------------------------------");
            Logger.TraceLogST(@"xanalizepc(" + culture + ")");
            string sql = "";
            string aq = "";
            if (sql != "")
                aq = " and";
            if (cityid != null && cityid > 0)
                sql += string.Format("{0} res.cityid={1}", aq, cityid);
            if (sql != "")
                aq = " and";
            if (dt1 != null && dt2 != null)
                sql += aq + " res.create_date between '" + dt1.Value.ToString(dtfmu) + "' and '" + dt2.Value.ToString(dtfmu) + "'";
            if (sql != "")
                sql = "where " + sql;
            string query = sql2;
            if (culture != "ua")
                query = query.Replace("_ukr", "");
            query = query.Replace("%where", sql);
            xc.list = unitOfWork.Context.Database.SqlQuery<StatisticLineCSQL>(query).ToList();
            xc.count = xc.list.Count;
        }

        /// <summary>
        /// Same filter building as xanalizepcd over the per-district totals in sql3.
        /// </summary>
        public void xanalizeppcd(string culture, StatisticSQLAgDModel xc,
            int? cityid = null, int? distrid = null, DateTime? dt1 = null, DateTime? dt2 = null)
        {
            Logger.TraceLogST(@"-----------------------------------------------------");
            Logger.TraceLogST(@"xanalizeppcd(" + culture + ")");
            string sql = "";
            string aq = "";
            if (sql != "")
                aq = " and";
            if (cityid != null && cityid > 0)
                sql += string.Format("{0} res.cityid={1}", aq, cityid);
            if (sql != "")
                aq = " and";
            if (distrid != null && distrid > 0)
                sql += string.Format("{0} res.distrid={1}", aq, distrid);
            if (sql != "")
                aq = " and";
            if (dt1 != null && dt2 != null)
                sql += aq + " res.create_date between '" + dt1.Value.ToString(dtfmu) + "' and '" + dt2.Value.ToString(dtfmu) + "'";
            if (sql != "")
                sql = "where " + sql;
            string query = sql3;
            if (culture != "ua")
                query = query.Replace("_ukr", "");
            query = query.Replace("%where", sql);
            xc.list = unitOfWork.Context.Database.SqlQuery<StatisticAgDLineSQL>(query).ToList();
            xc.count = xc.list.Count;
        }

        /// <summary>
        /// The date range always applies. With no dt1, it covers the last 10 days up to today and
        /// overrides any dt2 given. With dt1 only, it ends 10 days after dt1.
        /// </summary>
        public void xanalizepdcd(string culture, StatisticSQLAgDDtModel xc,
            int? distrid = null, DateTime? dt1 = null, DateTime? dt2 = null)
        {
            Logger.TraceLogST(@"-----------------------------------------------------");
            Logger.TraceLogST(@"xanalizepdcd(" + culture + ")");
            string sql = "";
            string aq = "";

            if(dt1 == null)
            {
                dt2 = DateTime.Today;
                dt1 = DateTime.Today.AddDays(-10);
            }

            if (dt1 != null && dt2 == null)
                dt2 = dt1.Value.AddDays(10);

            if (sql != "")
                aq = " and";

            if (sql != "")
                aq = " and";
            if (distrid != null && distrid > 0)
                sql += string.Format("{0} res.distrid={1}", aq, distrid);
            if (sql != "")
                aq = " and";
            if (dt1 != null)
                sql += aq + " res.create_date between '" + dt1.Value.ToString(dtfmu) + "' and '" + dt2.Value.ToString(dtfmu) + "'";
            if (sql != "")
                sql = "where " + sql;
            string query = sql5;
            if (culture != "ua")
                query = query.Replace("_ukr", "");
            query = query.Replace("%where", sql);
            xc.list = unitOfWork.Context.Database.SqlQuery<StatisticAgDDtLineSQL>(query).ToList();
            xc.count = xc.list.Count;
        }

        /// <summary>
        /// Uses the same date defaults as xanalizepdcd over sql6. The only condition added is the
        /// date range.
        /// </summary>
        public void xanalizepdcc(string culture, StatisticSQLAgCDtModel xc,
            int? cityid = null, DateTime? dt1 = null, DateTime? dt2 = null)
        {
            Logger.TraceLogST(@"-----------------------------------------------------");
            Logger.TraceLogST(@"xanalizepdcc(" + culture + ")");
            string sql = "";
            string aq = "";

            if (dt1 == null)
            {
                dt2 = DateTime.Today;
                dt1 = DateTime.Today.AddDays(-10);
            }

            if (dt1 != null && dt2 == null)
                dt2 = dt1.Value.AddDays(10);

            if (sql != "")
                aq = " and";

            if (sql != "")
                aq = " and";

            if (sql != "")
                aq = " and";

            if (dt1 != null)
                sql += aq + " res.create_date between '" + dt1.Value.ToString(dtfmu) + "' and '" + dt2.Value.ToString(dtfmu) + "'";
            if (sql != "")
                sql = "where " + sql;
            string query = sql6;
            if (culture != "ua")
                query = query.Replace("_ukr", "");
            query = query.Replace("%where", sql);
            xc.list = unitOfWork.Context.Database.SqlQuery<StatisticAgCDtLineSQL>(query).ToList();
            xc.count = xc.list.Count;
        }

        /// <summary>
        /// Same filter building as xanalizepc over the per-city totals in sql4.
        /// </summary>
        public void xanalizeppcc(string culture, StatisticSQLAgCModel xc,
            int? cityid = null, DateTime? dt1 = null, DateTime? dt2 = null)
        {
            Logger.TraceLogST(@"-----------------------------------------------------");
            Logger.TraceLogST(@"xanalizepcc(" + culture + ")");
            string sql = "";
            string aq = "";
            if (sql != "")
                aq = " and";
            if (cityid != null && cityid > 0)
                sql += string.Format("{0} res.cityid={1}", aq, cityid);
            if (sql != "")
                aq = " and";
            if (dt1 != null && dt2 != null)
                sql += aq + " res.create_date between '" + dt1.Value.ToString(dtfmu) + "' and '" + dt2.Value.ToString(dtfmu) + "'";
            if (sql != "")
                sql = "where " + sql;
            string query = sql4;
            if (culture != "ua")
                query = query.Replace("_ukr", "");
            query = query.Replace("%where", sql);
            xc.list = unitOfWork.Context.Database.SqlQuery<StatisticAgCLineSQL>(query).ToList();
            xc.count = xc.list.Count;
        }
    }
}
