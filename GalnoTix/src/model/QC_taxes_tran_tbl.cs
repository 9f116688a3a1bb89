/*
 * Entity for one tax or charge line of a QC header, joined through QC_master_id, holding a label,
 * its basis, a sign marker, a percent and an amount.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalnoTix.model
{
   public class QC_taxes_tran_tbl
    {
        public long id { get; set; }
         public long? QC_master_id { get; set; }
      
        [StringLength(50)]
        public string perticular { get; set; }
        [StringLength(50)]
        public string perticular_on { get; set; }
        /// <summary>
        /// plusminus is free text up to 10 characters; nothing here limits it to particular values.
        /// </summary>
        [StringLength(10)]
        public string plusminus { get; set; }
        public decimal? percent { get; set; }
        public decimal? amount { get; set; }
        public long? status { get; set; }
    }
}
