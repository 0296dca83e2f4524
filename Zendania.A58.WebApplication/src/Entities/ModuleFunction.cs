using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// ModuleFunktion - stellt Zuordnung Modul & Funktion her
    /// </summary>
    public class ModuleFunction
    {
        /// <summary>
        /// dParametre olmadan. Yeni bir GUID olusturur
        /// </summary>
        public ModuleFunction() { Id = Guid.NewGuid(); }

        /// <summary>
        /// The key is set in the constructor rather than by the database, so a new instance already
        /// has its Id before it is saved.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }
        /// <summary>
        /// ModuleId and FunctionId together name one module function. Roles_ModuleFunctions grants
        /// permissions against this Id, not against the pair.
        /// </summary>
        public Guid ModuleId { get; set; }
        public Guid FunctionId { get; set; }



        /// <summary>
        /// Beschreibung, zwischen den Organisationen optional differenzierbar
        /// </summary>
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }



        #region Verkn.

        /// <summary>
        /// The ForeignKey attributes tie each navigation to the Guid property above, so both must
        /// name the same record.
        /// </summary>
        [ForeignKey("ModuleId")]
        [Display(Name = "Modul")]
        public virtual Module Module { get; set; }

        [ForeignKey("FunctionId")]
        [Display(Name = "Funktion")]
        public virtual Function Function { get; set; }

        #endregion

    }
}
