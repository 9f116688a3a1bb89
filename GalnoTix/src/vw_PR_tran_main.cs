/*
 * Entity Framework row class whose columns are mapped by data annotations; each instance is keyed
 * by the pair Id and Account_Id, so two rows sharing both values load as one tracked object.
 */
namespace GalnoTix
{
    using System;
    using System.Data.Entity.ModelConfiguration;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class vw_PR_tran_main
    {

        [Key]
        [Column(Order = 0)]
        public long Id { get; set; }
        [StringLength(50)]
        public string TrNo { get; set; }
        [StringLength(50)]
        public string RefNo { get; set; }
        public DateTime? TrDate { get; set; }
        /// <summary>
        /// Second key part; DatabaseGeneratedOption.None means EF sends the value the property
        /// holds on insert rather than expecting the store to produce it.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long Account_Id { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Area { get; set; }
        [StringLength(200)]
        public string Detailed_Address { get; set; }
        public decimal? TotalAmount { get; set; }
        public decimal? NetAmount { get; set; }
        public decimal? GrossAmount { get; set; }
        public DateTime? DueDate { get; set; }
        public long? status { get; set; }
        public long? remaining_qty { get; set; }
    }
}
