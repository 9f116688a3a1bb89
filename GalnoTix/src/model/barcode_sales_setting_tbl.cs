/*
 * Plain data record that pairs a nullable option value with a nullable status.
 */
using System.ComponentModel.DataAnnotations;

namespace GalnoTix.model
{
    public class barcode_sales_setting_tbl
    {

        public long id { get; set; }
        public long? option { get; set; }
        public long? status { get; set; }

    }
}
