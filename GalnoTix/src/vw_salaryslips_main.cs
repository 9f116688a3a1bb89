/*
 * Row class for salary totals per employee, month and year; without annotations, EF conventions
 * alone decide its key and column names.
 */
namespace GalnoTix
{
    using System;
    using System.Data.Entity.ModelConfiguration;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class vw_salaryslips_main
    {

        public long id { get; set; }
        public string EmployeeName { get; set; }
        public long? month { get; set; }
        public long? year { get; set; }
        public decimal? Earning { get; set; }
        public decimal? Deduction { get; set; }
        public decimal? NetSalary { get; set; }
        public DateTime? insertdate { get; set; }
    }
}
