/*
 * Defines one unit of work that exposes a CityContext and one generic repository per entity type,
 * so callers get all data access from a single object. A caller reads or changes data through
 * these repository properties and then calls Commit to save the changes together. Because the
 * interface extends IDisposable, whoever creates an instance should dispose it once it is no
 * longer needed.
 */
using System;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;

namespace CityServer.DAL.Contracts
{
    /// <summary>
    /// Changes from repositories are saved together by Commit, which returns an int count.
    /// </summary>
    public interface IUnitOfWork : IDisposable
    {
        /// <summary>
        /// Exposes the CityContext itself, so callers can reach it directly as well as through the
        /// repositories.
        /// </summary>
        CityContext Context { get; }
        IRepository<users, int> usersRepository { get; }
        IRepository<clients, int> clientsRepository { get; }
        IRepository<not_confirmed_clients, int> not_confirmed_clientsRepository { get; }
        IRepository<dir_city, int> dir_cityRepository { get; }
        IRepository<dir_distr, int> dir_distrRepository { get; }
        IRepository<dir_street, int> dir_streetRepository { get; }
        IRepository<dir_street_type, int> dir_street_typeRepository { get; }
        IRepository<gcc_client_category, int> gcc_client_categoryRepository { get; }
        IRepository<gcc_client_status, int> gcc_client_statusRepository { get; }
        /// <summary>
        /// The second type argument is long here and for the chat and survey repositories, and int
        /// for every other repository.
        /// </summary>
        IRepository<contact_center, long> contact_centerRepository { get; }
        IRepository<dir_cc_problem, int> dir_cc_problemRepository { get; }
        IRepository<dir_cc_cause, int> dir_cc_causeRepository { get; }
        IRepository<chatroom, long> chatroomRepository { get; }
        IRepository<chat, long> chatRepository { get; }
        IRepository<chatline, long> chatlineRepository { get; }
        IRepository<survey_template, long> survey_templateRepository { get; }
        IRepository<survey_answer, long> survey_answerRepository { get; }
        IRepository<survey_in_use, long> survey_in_useRepository { get; }
        IRepository<survey_field, long> survey_fieldRepository { get; }
        IRepository<survey_variant, long> survey_variantRepository { get; }
        IRepository<dir_kp, int> dir_kpRepository { get; }
        IRepository<gcc_app_source, int> gcc_app_sourceRepository { get; }
        IRepository<gcc_app_type, int> gcc_app_typeRepository { get; }
        IRepository<dir_reglament, int> dir_reglamentRepository { get; }
        IRepository<gcc_area, int> gcc_areaRepository { get; }
        IRepository<information, int> informationRepository { get; }
        IRepository<kp_rating, int> kp_ratingRepository { get; }
        IRepository<guest, int> guestRepository { get; }

        /// <summary>
        /// Changes made after a Commit call need another call to Commit before they are saved.
        /// </summary>
        int Commit();
    }
}
