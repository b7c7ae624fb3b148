/*
 * Base for the entity classes: a key property id of type TType, marked with Key and
 * DatabaseGenerated(Identity), plus an IsNew flag held only in memory.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CityServer.DAL.Entity
{
    public class BaseEntity<TType>
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public virtual TType id { get; set; }

        /// <summary>
        /// False on construction; only MarkAsNew and UnMarkAsNew change it, and calling either one
        /// twice gives the same result as calling it once.
        /// </summary>
        private bool _isnew = false;
        public bool IsNew
        {
            get { return _isnew; }
        }
        public void MarkAsNew()
        {
            _isnew = true;
        }
        public void UnMarkAsNew()
        {
            _isnew = false;
        }
    }
}
