/*
 * Maps CustomerSettingsModel objects to and from stored procedures through the Database helper.
 * Save and SaveAsync choose between an update procedure and an upsert procedure depending on
 * whether the model already has an ID, and after an upsert they copy the generated record ID back
 * onto the caller's model. The read methods look a record up by record ID, organization ID or
 * person ID, each with a synchronous and an asynchronous twin that repeat the same column mapping.
 * Every method opens and disposes its own Database instance, so no state is shared between calls
 * apart from the model passed into a save.
 */
using DorroRel.Areas.Billing.Models;
using DorroRel.Sql;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DorroRel.Repository.Billing
{
    /// <summary>
    /// Defines the repository to Billing.Customer_Settings
    /// </summary>
    public static class CustomerSettings
    {
		/// <summary>
        /// Saves customerSettings to Billing.Customer_Settings_Upd, or if ID value is null, Billing.Customer_Settings_Upsert
        /// </summary>
		/// <param name="customerSettings"></param>
		/// <returns>Boolean flag to determine if save was successful</returns>
		public static bool Save(CustomerSettingsModel customerSettings)
		{
			// Stays false unless the procedure reports at least one affected row; a database error
			// on the update reaches the caller, while on the upsert it gives a false result.
			bool result = false;
			// Parameters added to this Database instance build up for the one procedure call made
			// inside this block, and they are released when the using block ends.
			using (Database database = new Database())
			{
				// A null ID marks a model that has not been stored yet. For example, ID = 42 sends
				// @RecordID = 42 to the update procedure, while ID = null sends @RecordID as an
				// output parameter to the upsert procedure.
				if (customerSettings.ID != null)
				{
					// Reading .Value here cannot fail on a missing value because the branch is
					// only taken when ID is not null.
					database.AddParam("@RecordID", SqlDbType.Int).Value = customerSettings.ID.Value;
					database.AddParam("@OrganizationID", SqlDbType.Int).Value = customerSettings.OrganizationID;
					database.AddParam("@PersonID", SqlDbType.Int).Value = customerSettings.PersonID;
					// These names, types and lengths are repeated in each of the four parameter
					// lists in this file, so a change to one list must be copied to the other
					// three.
					database.AddParam("@RegistrationNumber", SqlDbType.VarChar, 32).Value = customerSettings.RegistrationNumber;
					database.AddParam("@TaxID", SqlDbType.VarChar, 16).Value = customerSettings.TaxID;
					database.AddParam("@Currency", SqlDbType.Char, 3).Value = customerSettings.Currency;
					database.AddParam("@PreferredAccountID", SqlDbType.Int).Value = customerSettings.PreferredAccountID;
					// TinyInt holds 0 to 255, the range of the model's byte properties.
					database.AddParam("@MaximumDiscountPercentage", SqlDbType.TinyInt).Value = customerSettings.MaximumDiscountPercentage;
					database.AddParam("@PaymentAllowanceInDays", SqlDbType.TinyInt).Value = customerSettings.PaymentAllowanceInDays;
					// SQL Server smalldatetime keeps whole minutes and rounds the seconds. For
					// example, 10:15:29 is stored as 10:15 and 10:15:30 as 10:16, so a record read
					// back later may not equal the time that was saved. Dates outside the years
					// 1900 to 2079 make the call fail.
					database.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = customerSettings.UpdatedOn;
					// Only this text parameter is Unicode (NVarChar). The registration number, tax
					// ID and currency are sent as VarChar or Char.
					database.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = customerSettings.UpdatedBy;

					// The second argument (throwOnError) is true here and false for the upsert call.
					if (database.SaveRecord("Billing.Customer_Settings_Upd", true) > 0)
						result = true;
				}
				else
				{
					// No input value is given for @RecordID on this path. The procedure is
					// expected to fill it, and it is read after the call when the save succeeds.
					database.AddParam("@RecordID", SqlDbType.Int).Direction = ParameterDirection.Output;
					database.AddParam("@OrganizationID", SqlDbType.Int).Value = customerSettings.OrganizationID;
					database.AddParam("@PersonID", SqlDbType.Int).Value = customerSettings.PersonID;
					database.AddParam("@RegistrationNumber", SqlDbType.VarChar, 32).Value = customerSettings.RegistrationNumber;
					database.AddParam("@TaxID", SqlDbType.VarChar, 16).Value = customerSettings.TaxID;
					database.AddParam("@Currency", SqlDbType.Char, 3).Value = customerSettings.Currency;
					database.AddParam("@PreferredAccountID", SqlDbType.Int).Value = customerSettings.PreferredAccountID;
					database.AddParam("@MaximumDiscountPercentage", SqlDbType.TinyInt).Value = customerSettings.MaximumDiscountPercentage;
					database.AddParam("@PaymentAllowanceInDays", SqlDbType.TinyInt).Value = customerSettings.PaymentAllowanceInDays;
					database.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = customerSettings.UpdatedOn;
					database.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = customerSettings.UpdatedBy;

					// The upsert receives the same eleven parameter names as the update path, so
					// the two procedures share one parameter contract apart from the direction of
					// @RecordID.
					if (database.SaveRecord("Billing.Customer_Settings_Upsert", false) > 0)
						result = true;

					// The output value is read only after a successful save. The (int) cast would
					// throw if the procedure left @RecordID empty. Writing the ID back changes the
					// caller's object, so saving the same model a second time takes the update
					// path.
					if (result)
						customerSettings.ID = (int)database.Params["@RecordID"].Value;
				}
			}
			// False means the save reported no affected rows, or that the upsert failed as
			// described above.
			return result;
        }
		
		/// <summary>
        /// Saves customerSettings Async to [Billing].[Customer_Settings_Upd], or if ID value is null, [Billing].[Customer_Settings_Upsert]
        /// </summary>
		/// <param name="customerSettings"></param>
		/// <returns>Boolean flag to determine if save was successful</returns>
		public static async Task<bool> SaveAsync(CustomerSettingsModel customerSettings)
		{
			// Mirrors Save step for step but awaits the database calls. Any change to the
			// parameters, procedure names or flags must be made in both methods.
			bool success = false;
			using (Database db = new Database())
			{
				if (customerSettings.ID != null)
				{
					db.AddParam("@RecordID", SqlDbType.Int).Value = customerSettings.ID.Value;
					db.AddParam("@OrganizationID", SqlDbType.Int).Value = customerSettings.OrganizationID;
					db.AddParam("@PersonID", SqlDbType.Int).Value = customerSettings.PersonID;
					db.AddParam("@RegistrationNumber", SqlDbType.VarChar, 32).Value = customerSettings.RegistrationNumber;
					db.AddParam("@TaxID", SqlDbType.VarChar, 16).Value = customerSettings.TaxID;
					db.AddParam("@Currency", SqlDbType.Char, 3).Value = customerSettings.Currency;
					db.AddParam("@PreferredAccountID", SqlDbType.Int).Value = customerSettings.PreferredAccountID;
					db.AddParam("@MaximumDiscountPercentage", SqlDbType.TinyInt).Value = customerSettings.MaximumDiscountPercentage;
					db.AddParam("@PaymentAllowanceInDays", SqlDbType.TinyInt).Value = customerSettings.PaymentAllowanceInDays;
					db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = customerSettings.UpdatedOn;
					db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = customerSettings.UpdatedBy;

					// Like the synchronous update, this path passes true as the second argument,
					// unlike the upsert call further down.
					if (await db.SaveRecordAsync("Billing.Customer_Settings_Upd", true) > 0)
						success = true;
				}
				else
				{
					db.AddParam("@RecordID", SqlDbType.Int).Direction = ParameterDirection.Output;
					db.AddParam("@OrganizationID", SqlDbType.Int).Value = customerSettings.OrganizationID;
					db.AddParam("@PersonID", SqlDbType.Int).Value = customerSettings.PersonID;
					db.AddParam("@RegistrationNumber", SqlDbType.VarChar, 32).Value = customerSettings.RegistrationNumber;
					db.AddParam("@TaxID", SqlDbType.VarChar, 16).Value = customerSettings.TaxID;
					db.AddParam("@Currency", SqlDbType.Char, 3).Value = customerSettings.Currency;
					db.AddParam("@PreferredAccountID", SqlDbType.Int).Value = customerSettings.PreferredAccountID;
					db.AddParam("@MaximumDiscountPercentage", SqlDbType.TinyInt).Value = customerSettings.MaximumDiscountPercentage;
					db.AddParam("@PaymentAllowanceInDays", SqlDbType.TinyInt).Value = customerSettings.PaymentAllowanceInDays;
					db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = customerSettings.UpdatedOn;
					db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = customerSettings.UpdatedBy;

					// The upsert passes false here, matching Save, so the two methods handle
					// errors the same way.
					if (await db.SaveRecordAsync("Billing.Customer_Settings_Upsert", false) > 0)
						success = true;

					// The model's ID is assigned only after the await completes. A caller that
					// reads customerSettings.ID before awaiting the task may still see null.
					if (success)
						customerSettings.ID = (int)db.Params["@RecordID"].Value;
				}
			}
			// The task completes with false when no row was reported, leaving the model's ID null.
			return success;
        }
        /// <summary>
        /// Retrieves DorroRel.Areas.Billing.Models.CustomerSettingsModel by recordID
        /// </summary>
		/// <param name="recordID"></param>
		/// <returns>DorroRel.Areas.Billing.Models.CustomerSettingsModel</returns>
		public static CustomerSettingsModel Retrieve(int recordID)
		{
			// Stays null when the procedure returns no row, which is how callers can tell that the
			// record was not found.
			CustomerSettingsModel customerSettings = null;
			
			using (Database database = new Database())
			{
				database.AddParam("@RecordID", SqlDbType.Int).Value = recordID;
				// The reader is nested inside the Database block, so it is disposed before the
				// Database object that produced it.
				using (SqlDataReader rdrReader = database.GetSqlDataReader("Billing.Customer_Settings_Sel", true))
				{
					// Only the first row is mapped. Any further rows the procedure returns are
					// ignored.
					if (rdrReader.Read())
					{
						customerSettings = new CustomerSettingsModel();
						// Record_ID is cast with no DBNull check, so a null in that column would
						// throw an InvalidCastException instead of being skipped.
						customerSettings.ID = (int)rdrReader["Record_ID"];

						// Each optional column is assigned only when it is not DBNull. A null
						// column leaves the property at whatever value a new CustomerSettingsModel
						// starts with.
						if (rdrReader["Organization_ID"] != DBNull.Value)
							customerSettings.OrganizationID = (int)rdrReader["Organization_ID"];

						if (rdrReader["Person_ID"] != DBNull.Value)
							customerSettings.PersonID = (int)rdrReader["Person_ID"];

						if (rdrReader["Registration_Number"] != DBNull.Value)
							customerSettings.RegistrationNumber = (string)rdrReader["Registration_Number"];

						if (rdrReader["Tax_ID"] != DBNull.Value)
							customerSettings.TaxID = (string)rdrReader["Tax_ID"];

						if (rdrReader["Currency"] != DBNull.Value)
							customerSettings.Currency = (string)rdrReader["Currency"];

						if (rdrReader["Preferred_Account_ID"] != DBNull.Value)
							customerSettings.PreferredAccountID = (int)rdrReader["Preferred_Account_ID"];

						// Unboxing with (byte) only works when the column comes back as tinyint. A
						// wider integer type in the result set would throw here.
						if (rdrReader["Maximum_Discount_Percentage"] != DBNull.Value)
							customerSettings.MaximumDiscountPercentage = (byte)rdrReader["Maximum_Discount_Percentage"];

						if (rdrReader["Payment_Allowance_In_Days"] != DBNull.Value)
							customerSettings.PaymentAllowanceInDays = (byte)rdrReader["Payment_Allowance_In_Days"];

						// Like Record_ID, Updated_On has no DBNull check and must always hold a
						// value. Because it round-trips through smalldatetime, it carries whole
						// minutes only.
						customerSettings.UpdatedOn = (DateTime)rdrReader["Updated_On"];

						if (rdrReader["Updated_By"] != DBNull.Value)
							customerSettings.UpdatedBy = (string)rdrReader["Updated_By"];

					}
				}
			}
			// Returns null when no record matched recordID.
			return customerSettings;
		}		
        /// <summary>
        /// Retrieves DorroRel.Areas.Billing.Models.CustomerSettingsModel Async by recordID
        /// </summary>
		/// <param name="recordID"></param>
		/// <returns>DorroRel.Areas.Billing.Models.CustomerSettingsModel</returns>
		public static async Task<CustomerSettingsModel> RetrieveAsync(int recordID)
		{
			// Asynchronous twin of Retrieve with the same column mapping. Changes to the column
			// list must be kept in step across all six read methods.
			CustomerSettingsModel entity = null;
			
			using (Database db = new Database())
			{
				db.AddParam("@RecordID", SqlDbType.Int).Value = recordID;
				// The reader is obtained asynchronously, but the column values below are read from
				// the reader synchronously once ReadAsync has moved to the row.
				using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Customer_Settings_Sel", true))
				{
					// As in Retrieve, only the first row is used, and the task completes with null
					// when there is none.
					if (await rdrReader.ReadAsync())
					{
						entity = new CustomerSettingsModel();
						entity.ID = (int)rdrReader["Record_ID"];
		
						if (rdrReader["Organization_ID"] != DBNull.Value)
							entity.OrganizationID = (int)rdrReader["Organization_ID"];
		
						if (rdrReader["Person_ID"] != DBNull.Value)
							entity.PersonID = (int)rdrReader["Person_ID"];
		
						if (rdrReader["Registration_Number"] != DBNull.Value)
							entity.RegistrationNumber = (string)rdrReader["Registration_Number"];
		
						if (rdrReader["Tax_ID"] != DBNull.Value)
							entity.TaxID = (string)rdrReader["Tax_ID"];
		
						if (rdrReader["Currency"] != DBNull.Value)
							entity.Currency = (string)rdrReader["Currency"];
		
						if (rdrReader["Preferred_Account_ID"] != DBNull.Value)
							entity.PreferredAccountID = (int)rdrReader["Preferred_Account_ID"];
		
						if (rdrReader["Maximum_Discount_Percentage"] != DBNull.Value)
							entity.MaximumDiscountPercentage = (byte)rdrReader["Maximum_Discount_Percentage"];
		
						if (rdrReader["Payment_Allowance_In_Days"] != DBNull.Value)
							entity.PaymentAllowanceInDays = (byte)rdrReader["Payment_Allowance_In_Days"];
		
						entity.UpdatedOn = (DateTime)rdrReader["Updated_On"];
							
						if (rdrReader["Updated_By"] != DBNull.Value)
							entity.UpdatedBy = (string)rdrReader["Updated_By"];
		
					}
				}
			}
			// The task completes with null when no row matched recordID.
			return entity;
		}	
		
        /// <summary>
        /// Retrieves DorroRel.Areas.Billing.Models.CustomerSettingsModel by organizationID
        /// </summary>
		/// <param name="organizationID"></param>
		/// <returns>DorroRel.Areas.Billing.Models.CustomerSettingsModel</returns>
		public static CustomerSettingsModel GetForOrganization(int organizationID)
		{
			// Uses the same column mapping as Retrieve but looks the record up by organization
			// instead of by record ID.
			CustomerSettingsModel customerSettings = null;
			
			using (Database database = new Database())
			{
				database.AddParam("@OrganizationID", SqlDbType.Int).Value = organizationID;
				// The _Sel_1 procedure takes @OrganizationID. If it returns more than one row,
				// only the first row in the procedure's order is mapped.
				using (SqlDataReader rdrReader = database.GetSqlDataReader("Billing.Customer_Settings_Sel_1", true))
				{
					if (rdrReader.Read())
					{
						customerSettings = new CustomerSettingsModel();
						customerSettings.ID = (int)rdrReader["Record_ID"];

						if (rdrReader["Organization_ID"] != DBNull.Value)
							customerSettings.OrganizationID = (int)rdrReader["Organization_ID"];

						if (rdrReader["Person_ID"] != DBNull.Value)
							customerSettings.PersonID = (int)rdrReader["Person_ID"];

						if (rdrReader["Registration_Number"] != DBNull.Value)
							customerSettings.RegistrationNumber = (string)rdrReader["Registration_Number"];

						if (rdrReader["Tax_ID"] != DBNull.Value)
							customerSettings.TaxID = (string)rdrReader["Tax_ID"];

						if (rdrReader["Currency"] != DBNull.Value)
							customerSettings.Currency = (string)rdrReader["Currency"];

						if (rdrReader["Preferred_Account_ID"] != DBNull.Value)
							customerSettings.PreferredAccountID = (int)rdrReader["Preferred_Account_ID"];

						if (rdrReader["Maximum_Discount_Percentage"] != DBNull.Value)
							customerSettings.MaximumDiscountPercentage = (byte)rdrReader["Maximum_Discount_Percentage"];

						if (rdrReader["Payment_Allowance_In_Days"] != DBNull.Value)
							customerSettings.PaymentAllowanceInDays = (byte)rdrReader["Payment_Allowance_In_Days"];

						customerSettings.UpdatedOn = (DateTime)rdrReader["Updated_On"];

						if (rdrReader["Updated_By"] != DBNull.Value)
							customerSettings.UpdatedBy = (string)rdrReader["Updated_By"];

					}
				}
			}
			// Returns null when the organization has no matching row.
			return customerSettings;
		}		
        /// <summary>
        /// Retrieves DorroRel.Areas.Billing.Models.CustomerSettingsModel Async by organizationID
        /// </summary>
		/// <param name="organizationID"></param>
		/// <returns>DorroRel.Areas.Billing.Models.CustomerSettingsModel</returns>
		public static async Task<CustomerSettingsModel> GetForOrganizationAsync(int organizationID)
		{
			// Asynchronous twin of GetForOrganization, calling the same procedure with the same
			// parameter.
			CustomerSettingsModel entity = null;
			
			using (Database db = new Database())
			{
				db.AddParam("@OrganizationID", SqlDbType.Int).Value = organizationID;
				// The second argument is true, as in every read method in this file.
				using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Customer_Settings_Sel_1", true))
				{
					if (await rdrReader.ReadAsync())
					{
						entity = new CustomerSettingsModel();
						entity.ID = (int)rdrReader["Record_ID"];
		
						if (rdrReader["Organization_ID"] != DBNull.Value)
							entity.OrganizationID = (int)rdrReader["Organization_ID"];
		
						if (rdrReader["Person_ID"] != DBNull.Value)
							entity.PersonID = (int)rdrReader["Person_ID"];
		
						if (rdrReader["Registration_Number"] != DBNull.Value)
							entity.RegistrationNumber = (string)rdrReader["Registration_Number"];
		
						if (rdrReader["Tax_ID"] != DBNull.Value)
							entity.TaxID = (string)rdrReader["Tax_ID"];
		
						if (rdrReader["Currency"] != DBNull.Value)
							entity.Currency = (string)rdrReader["Currency"];
		
						if (rdrReader["Preferred_Account_ID"] != DBNull.Value)
							entity.PreferredAccountID = (int)rdrReader["Preferred_Account_ID"];
		
						if (rdrReader["Maximum_Discount_Percentage"] != DBNull.Value)
							entity.MaximumDiscountPercentage = (byte)rdrReader["Maximum_Discount_Percentage"];
		
						if (rdrReader["Payment_Allowance_In_Days"] != DBNull.Value)
							entity.PaymentAllowanceInDays = (byte)rdrReader["Payment_Allowance_In_Days"];
		
						entity.UpdatedOn = (DateTime)rdrReader["Updated_On"];
							
						if (rdrReader["Updated_By"] != DBNull.Value)
							entity.UpdatedBy = (string)rdrReader["Updated_By"];
		
					}
				}
			}
			// The task completes with null when the organization has no matching row.
			return entity;
		}	
		
        /// <summary>
        /// Retrieves DorroRel.Areas.Billing.Models.CustomerSettingsModel by personID
        /// </summary>
		/// <param name="personID"></param>
		/// <returns>DorroRel.Areas.Billing.Models.CustomerSettingsModel</returns>
		public static CustomerSettingsModel GetForPerson(int personID)
		{
			// Uses the same column mapping as Retrieve but looks the record up by person through
			// the _Sel_2 procedure.
			CustomerSettingsModel customerSettings = null;
			
			using (Database database = new Database())
			{
				database.AddParam("@PersonID", SqlDbType.Int).Value = personID;
				// If _Sel_2 returns several rows for one person ID, only the first is mapped, and
				// the rest are discarded when the reader is disposed.
				using (SqlDataReader rdrReader = database.GetSqlDataReader("Billing.Customer_Settings_Sel_2", true))
				{
					if (rdrReader.Read())
					{
						customerSettings = new CustomerSettingsModel();
						customerSettings.ID = (int)rdrReader["Record_ID"];

						if (rdrReader["Organization_ID"] != DBNull.Value)
							customerSettings.OrganizationID = (int)rdrReader["Organization_ID"];

						if (rdrReader["Person_ID"] != DBNull.Value)
							customerSettings.PersonID = (int)rdrReader["Person_ID"];

						if (rdrReader["Registration_Number"] != DBNull.Value)
							customerSettings.RegistrationNumber = (string)rdrReader["Registration_Number"];

						if (rdrReader["Tax_ID"] != DBNull.Value)
							customerSettings.TaxID = (string)rdrReader["Tax_ID"];

						if (rdrReader["Currency"] != DBNull.Value)
							customerSettings.Currency = (string)rdrReader["Currency"];

						if (rdrReader["Preferred_Account_ID"] != DBNull.Value)
							customerSettings.PreferredAccountID = (int)rdrReader["Preferred_Account_ID"];

						if (rdrReader["Maximum_Discount_Percentage"] != DBNull.Value)
							customerSettings.MaximumDiscountPercentage = (byte)rdrReader["Maximum_Discount_Percentage"];

						if (rdrReader["Payment_Allowance_In_Days"] != DBNull.Value)
							customerSettings.PaymentAllowanceInDays = (byte)rdrReader["Payment_Allowance_In_Days"];

						customerSettings.UpdatedOn = (DateTime)rdrReader["Updated_On"];

						if (rdrReader["Updated_By"] != DBNull.Value)
							customerSettings.UpdatedBy = (string)rdrReader["Updated_By"];

					}
				}
			}
			// Returns null when the person has no matching row.
			return customerSettings;
		}		
        /// <summary>
        /// Retrieves DorroRel.Areas.Billing.Models.CustomerSettingsModel Async by personID
        /// </summary>
		/// <param name="personID"></param>
		/// <returns>DorroRel.Areas.Billing.Models.CustomerSettingsModel</returns>
		public static async Task<CustomerSettingsModel> GetForPersonAsync(int personID)
		{
			// Asynchronous twin of GetForPerson, calling the same procedure with the same
			// parameter.
			CustomerSettingsModel entity = null;
			
			using (Database db = new Database())
			{
				db.AddParam("@PersonID", SqlDbType.Int).Value = personID;
				// The reader and the Database are both disposed when their using blocks end, after
				// the awaited read finishes.
				using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Customer_Settings_Sel_2", true))
				{
					if (await rdrReader.ReadAsync())
					{
						entity = new CustomerSettingsModel();
						entity.ID = (int)rdrReader["Record_ID"];
		
						if (rdrReader["Organization_ID"] != DBNull.Value)
							entity.OrganizationID = (int)rdrReader["Organization_ID"];
		
						if (rdrReader["Person_ID"] != DBNull.Value)
							entity.PersonID = (int)rdrReader["Person_ID"];
		
						if (rdrReader["Registration_Number"] != DBNull.Value)
							entity.RegistrationNumber = (string)rdrReader["Registration_Number"];
		
						if (rdrReader["Tax_ID"] != DBNull.Value)
							entity.TaxID = (string)rdrReader["Tax_ID"];
		
						if (rdrReader["Currency"] != DBNull.Value)
							entity.Currency = (string)rdrReader["Currency"];
		
						if (rdrReader["Preferred_Account_ID"] != DBNull.Value)
							entity.PreferredAccountID = (int)rdrReader["Preferred_Account_ID"];
		
						if (rdrReader["Maximum_Discount_Percentage"] != DBNull.Value)
							entity.MaximumDiscountPercentage = (byte)rdrReader["Maximum_Discount_Percentage"];
		
						if (rdrReader["Payment_Allowance_In_Days"] != DBNull.Value)
							entity.PaymentAllowanceInDays = (byte)rdrReader["Payment_Allowance_In_Days"];
		
						entity.UpdatedOn = (DateTime)rdrReader["Updated_On"];
							
						if (rdrReader["Updated_By"] != DBNull.Value)
							entity.UpdatedBy = (string)rdrReader["Updated_By"];
		
					}
				}
			}
			// The task completes with null when the person has no matching row.
			return entity;
		}	
	}
}
