/*
 * Builds ledger transaction rows and writes a batch of them against a ledger master for one entity
 * type, keeping the master's credit and debit totals in step. InsertLedgerList only fills an
 * unsaved ledger_tran_tbl. Callers collect these rows into a list and pass it to LedgerEntry,
 * which replaces the stored rows for that entity type and tr_main_id with the list. Two reflection
 * helpers copy same-named property values between objects whose types are assignable.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace GalnoTix
{
    partial class PropGetSet
    {
        /// <summary>
        /// Returns an entity not yet attached to any context. flag chooses the side: true puts
        /// amount in debit_amount and false puts it in credit_amount, and the other side is set to
        /// 0. For example, amount 250 with flag false gives credit 250 and debit 0.
        /// </summary>
        public static ledger_tran_tbl InsertLedgerList(long entity_id, Nullable<long> account_id, Nullable<decimal> amount, string tr_no, string ref_no, Nullable<DateTime> tr_date, Nullable<long> tr_id, Nullable<long> tr_main_id, Boolean flag, string narration1 = "", Nullable<long> isclear = 1, string narration = "", Nullable<decimal> interest = 0)
        {
            var ledgertbl = new ledger_tran_tbl();

            ledgertbl.entity_type_id = entity_id;
            ledgertbl.account_id = account_id;
            if (flag)
            {
                ledgertbl.debit_amount = amount;
                ledgertbl.credit_amount = 0;
            }

            else
            {
                ledgertbl.credit_amount = amount;
                ledgertbl.debit_amount = 0;
            }

            try
            {
                // Convert.ToInt64 throws on text that is not a whole number in Int64 range, such
                // as "A12". The empty catch swallows that, so tr_no keeps its default. A null
                // string converts to 0.
                ledgertbl.tr_no =Convert.ToInt64(tr_no);
            }
            catch (Exception r)
            {

            }

            try
            {
                ledgertbl.ref_no = ref_no;
            }
            catch (Exception r)
            {

            }

            try
            {
                ledgertbl.date = tr_date;
            }
            catch (Exception r)
            {

            }

            try
            {
                ledgertbl.tran_id = tr_id;

            }
            catch (Exception r)
            {

            }

            try
            {
                ledgertbl.tran_main_id = tr_main_id;

            }
            catch (Exception r)
            {

            }

            try
            {
                ledgertbl.narration = narration;

            }
            catch (Exception r)
            {

            }

            try
            {
                ledgertbl.narration1 = narration1;

            }
            catch (Exception r)
            {

            }

            try
            {
                ledgertbl.is_clear = isclear;

            }
            catch (Exception r)
            {

            }

            try
            {
                ledgertbl.interest = interest;

            }
            catch (Exception r)
            {

            }
            return ledgertbl;
        }

        /// <summary>
        /// Looks up the entity type and its master, where the master's type column holds the entity
        /// type id. If no master exists, it creates one with totals summed from the list. It then
        /// adjusts the totals, removes the earlier rows for this master, entity type and
        /// tr_main_id, and saves the removals and inserts.
        /// </summary>
        public static void LedgerEntry(long entity_id, List<ledger_tran_tbl> lstLedger, long tr_main_id)
        {
            var _dbcontext = new KDEDBContext(Server);
            var entity = _dbcontext.ledger_entity_type_tbl.FirstOrDefault(r => r.id == entity_id);
            // entity_id must match a ledger_entity_type_tbl row, because entity is dereferenced
            // here and again when the narrations are built.
            var master = _dbcontext.ledger_master_tbl.FirstOrDefault(r => r.type == entity.id);
            if (master == null)
            {
                var mastertbl = new ledger_master_tbl();
                mastertbl.type = entity_id;
                // Sum over nullable decimals skips null amounts, and an empty list gives 0.
                mastertbl.Total_Credit_Amount = lstLedger.Sum(r => r.credit_amount);
                mastertbl.Total_Debit_Amount = lstLedger.Sum(r => r.debit_amount);

                master = _dbcontext.ledger_master_tbl.Add(mastertbl);
            }
            else
            {
                // The sums of the rows about to be removed are taken off and the sums of the
                // incoming lines are added. If a total is null, it stays null.
                master.Total_Credit_Amount = master.Total_Credit_Amount - (_dbcontext.ledger_tran_tbl.Where(r => r.ledger_master_id == master.id && r.entity_type_id == entity_id && r.tran_main_id == tr_main_id).Sum(r => r.credit_amount) ?? 0) + lstLedger.Sum(r => r.credit_amount);
                // For example, a debit total of 1000, earlier rows for this tr_main_id debiting
                // 300 and an incoming list debiting 450 give 1000 - 300 + 450 = 1150.
                master.Total_Debit_Amount = master.Total_Debit_Amount - (_dbcontext.ledger_tran_tbl.Where(r => r.ledger_master_id == master.id && r.entity_type_id == entity_id && r.tran_main_id == tr_main_id).Sum(r => r.debit_amount) ?? 0) + lstLedger.Sum(r => r.debit_amount);
            }

            var tran =_dbcontext.ledger_tran_tbl.Where(r => r.ledger_master_id == master.id && r.entity_type_id == entity_id && r.tran_main_id == tr_main_id);
            if(tran!= null)
            {
                _dbcontext.ledger_tran_tbl.RemoveRange(tran);


            }
            // The first save inserts a new master and assigns its id before the loop copies
            // master.id onto the lines. It also sends the removals before the inserts; both saves
            // are committed together in one transaction.
            using (var dbTran = _dbcontext.Database.BeginTransaction())
            {
                _dbcontext.SaveChanges();
                foreach (var _m in lstLedger)
                {
                    _m.ledger_master_id = master.id;
                    // Mutates the caller's objects. An entity narration of "Sales" and a line
                    // narration of "Invoice" become "Sales : Invoice".
                    _m.narration = entity.narration + " : " + _m.narration;
                    _dbcontext.ledger_tran_tbl.Add(_m);
                }
                _dbcontext.SaveChanges();
                dbTran.Commit();
            }
        }


        /// <summary>
        /// For each source property except one named exactly "id", copies the value into the first
        /// destination property with the same name whose type accepts the source type. The match is
        /// case-sensitive, so "Id" is copied.
        /// </summary>
        public static void CopyPropertyValues(object source, object destination)
        {
            var destProperties = destination.GetType().GetProperties();

            foreach (var sourceProperty in source.GetType().GetProperties())
            {
                if (sourceProperty.Name != "id")
                {
                    foreach (var destProperty in destProperties)
                    {
                        if (destProperty.Name == sourceProperty.Name &&
                            destProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                        {
                            destProperty.SetValue(destination, sourceProperty.GetValue(source, new object[] { }), new object[] { });

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches a destination name equal to the source name plus flag, so flag "_r" copies
        /// Amount into Amount_r. Only source properties with a setter are considered, and "id" is
        /// not skipped.
        /// </summary>
        public static void CopyPropertyValuesForReport(object source, object destination, string flag)
        {
            var destProperties = destination.GetType().GetProperties();

            foreach (var sourceProperty in source.GetType().GetProperties())
            {
                if (sourceProperty.CanWrite)
                {
                    foreach (var destProperty in destProperties)
                    {
                        if (destProperty.Name == sourceProperty.Name + flag &&
                            destProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                        {
                            destProperty.SetValue(destination, sourceProperty.GetValue(source, new object[] { }), new object[] { });
                            break;
                        }
                    }
                }
            }
        }
    }
}
