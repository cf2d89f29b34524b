/*
 * Reads customer billing details (name, address, registration and tax numbers, bank and IBAN, plus
 * the related billing-address and bank-account IDs) from SQL Server stored procedures and maps
 * each result row onto a CustomerBillingDetailsModel. Every method follows one path: open a
 * Database, bind parameters, run one procedure through GetSqlDataReader or GetSqlDataReaderAsync,
 * and copy each non-NULL column onto a new model. It then stamps the model with the caller's
 * currency and a fixed Source label naming the data family the row came from. The Retrieve methods
 * fetch one customer by organization or person ID, and the Lookup methods search by text and
 * return lists. Each synchronous method has an async twin with the same parameters, procedure and
 * mapping. No state is shared between calls, because each one opens and disposes its own Database.
 */
using DorroRel.Areas.Billing.Models;
using System.Data;
using System.Data.SqlClient;
using DorroRel.Sql;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace DorroRel.Repository.Billing
{
  /// <summary>
  /// Holds no fields, so calls need no particular order and each stands alone. The same
  /// twelve-column mapping block is repeated in all twelve methods, so every procedure called here
  /// must return all twelve column names. A column renamed in one procedure's result must be
  /// changed in every copy that reads that procedure.
  /// </summary>
  public static class CustomerBillingDetails
  {
    #region Retrieve
    /// <summary>
    /// Returns the billing details of one organization, or null when the procedure yields no row.
    /// Only the first row is read; any further rows stay unread and are discarded when the reader
    /// is disposed.
    /// </summary>
    public static CustomerBillingDetailsModel RetrieveForOrganization(int organizationID, string currency = null)
    {
      // Stays null unless Read finds a row, which is how a caller tells "not found" apart from a
      // found customer.
      CustomerBillingDetailsModel entity = null;
      // The Database is disposed when this block ends, whether the method returns normally or
      // throws, so nothing opened here outlives the call.
      using (Database db = new Database())
      {
        db.AddParam("@OrganizationID", SqlDbType.Int).Value = organizationID;
        // @Currency starts as DBNull so the procedure receives SQL NULL when no currency is given.
        // A null and an empty string both leave it that way, while any other string, such as
        // "EUR", replaces it through the Params lookup. That lookup needs the parameter to have
        // been added first, so these two steps must stay in this order.
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;

        // The second argument (throwOnError) is true here and in every other call in this class,
        // so a database error reaches the caller.
        using (SqlDataReader rdrReader = db.GetSqlDataReader("Billing.Customer_Billing_Details_Organization", true))
        {
          // An if rather than a while: a single row is enough for a retrieval, and an empty result
          // skips the block so entity stays null.
          if (rdrReader.Read())
          {
            // The model is created only after a row exists, so a returned non-null model always
            // reflects one row of the procedure's result.
            entity = new CustomerBillingDetailsModel();

            // Each column is read by name and copied only when it is not DBNull, so a NULL leaves
            // the property at the value a new model starts with. The casts are direct unboxing: a
            // column whose SQL type does not come back as int or string throws
            // InvalidCastException. A column name absent from the result makes the reader's
            // indexer throw IndexOutOfRangeException.
            if (rdrReader["Organization_ID"] != System.DBNull.Value) entity.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) entity.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) entity.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) entity.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) entity.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) entity.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) entity.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) entity.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) entity.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) entity.BankAccountIBAN = (string)rdrReader["IBAN"];
            // The two ID columns are mapped after the text columns; their order does not matter,
            // since each line reads its own column by name.
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) entity.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) entity.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            // Currency is copied from the argument, not read from the row, so the model reports
            // the currency that was asked for. With no argument it stays null, and an empty-string
            // argument is kept as empty here even though NULL was sent to the procedure.
            entity.Currency = currency;
            // Source records which data family the row came from. The person methods use
            // "CRM.Persons", and the lookups add "Billing.Customer_Settings" and
            // "Billing.Invoices".
            entity.Source = "CRM.Organizations";
          }
        }
      }

      // Returned after both using blocks have ended, so the reader is disposed first and the
      // Database second, before the caller sees the model.
      return entity;
    }

    /// <summary>
    /// Async twin of RetrieveForOrganization with the same parameters, procedure, mapping and
    /// null-when-absent result. Both the opening of the reader and its first read are awaited.
    /// </summary>
    public static async Task<CustomerBillingDetailsModel> RetrieveForOrganizationAsync(int organizationID, string currency = null)
    {
      // Null until the awaited ReadAsync reports a row, exactly as in the synchronous version.
      CustomerBillingDetailsModel entity = null;
      using (Database db = new Database())
      {
        db.AddParam("@OrganizationID", SqlDbType.Int).Value = organizationID;
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;

        // The reader is declared inside the Database block, so it is disposed before the Database
        // on both success and exception, matching the synchronous method.
        using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Customer_Billing_Details_Organization", true))
        {
          // ReadAsync returning false means the procedure produced no row, and the method
          // completes with null.
          if (await rdrReader.ReadAsync())
          {
            entity = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) entity.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) entity.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) entity.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) entity.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) entity.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) entity.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) entity.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) entity.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) entity.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) entity.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) entity.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) entity.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            // As in the synchronous version, Currency comes from the argument and Source is fixed
            // to the organizations label.
            entity.Currency = currency;
            entity.Source = "CRM.Organizations";
          }
        }
      }

      return entity;
    }

    public static CustomerBillingDetailsModel RetrieveForPerson(int personID, string currency = null)
    {
      CustomerBillingDetailsModel entity = null;
      using (Database db = new Database())
      {
        // The person ID is bound as Int in the same way the organization ID is; no range check is
        // made here, so zero or a negative ID simply reaches the procedure.
        db.AddParam("@PersonID", SqlDbType.Int).Value = personID;
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;

        // The only other difference from the organization retrieval is this procedure name; the
        // column set read below is identical.
        using (SqlDataReader rdrReader = db.GetSqlDataReader("Billing.Customer_Billing_Details_Person", true))
        {
          if (rdrReader.Read())
          {
            entity = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) entity.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) entity.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) entity.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) entity.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) entity.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) entity.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) entity.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) entity.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) entity.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) entity.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) entity.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) entity.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            // Currency follows the same rule as the organization methods: the argument is echoed
            // back, and null or empty results in NULL sent to the database.
            entity.Currency = currency;
            // This label and the key parameter are what set the person retrieval apart from the
            // organization one.
            entity.Source = "CRM.Persons";
          }
        }
      }

      return entity;
    }

    /// <summary>
    /// Async twin of RetrieveForPerson. It returns null when the first ReadAsync finds no row, and
    /// only the first row is mapped.
    /// </summary>
    public static async Task<CustomerBillingDetailsModel> RetrieveForPersonAsync(int personID, string currency = null)
    {
      CustomerBillingDetailsModel entity = null;
      using (Database db = new Database())
      {
        db.AddParam("@PersonID", SqlDbType.Int).Value = personID;
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;

        // Awaits the reader for the person procedure, with error handling identical to the
        // synchronous call.
        using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Customer_Billing_Details_Person", true))
        {
          if (await rdrReader.ReadAsync())
          {
            entity = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) entity.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) entity.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) entity.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) entity.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) entity.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) entity.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) entity.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) entity.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) entity.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) entity.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) entity.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) entity.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            // The requested currency is echoed onto the model, as in every other method of this
            // class.
            entity.Currency = currency;
            entity.Source = "CRM.Persons";
          }
        }
      }

      return entity;
    }

    #endregion Retrieve

    #region Lookups
    public static List<CustomerBillingDetailsModel> LookupOrganizations(string namePattern, bool exactMatch = false, string currency = null, short maxRows = 10)
    {
      // Created before the guard, so a caller that gets a result always receives a list rather
      // than null, even when the pattern is blank.
      List<CustomerBillingDetailsModel> list = new List<CustomerBillingDetailsModel>();
      // A null, empty or whitespace-only pattern returns the empty list without opening a Database
      // or calling the procedure.
      if (string.IsNullOrWhiteSpace(namePattern)) return list;
      CustomerBillingDetailsModel item;

      using (Database db = new Database())
      {
        // Without exactMatch, the text is wrapped in percent signs, the SQL LIKE wildcard for any
        // run of characters, so "Acme" becomes "%Acme%". With exactMatch it is sent unchanged. The
        // text is not trimmed, so leading or trailing spaces remain part of the pattern.
        db.AddParam("@NamePattern", SqlDbType.NVarChar, 128).Value = exactMatch ? namePattern : "%" + namePattern + "%";
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;
        // SmallInt matches the short parameter, so any value from -32768 to 32767 binds as given;
        // the default of 10 applies when the caller omits it.
        db.AddParam("@MaxRows", SqlDbType.SmallInt).Value = maxRows;

        // Runs the organization lookup procedure with the pattern, currency and row limit bound
        // above.
        using (SqlDataReader rdrReader = db.GetSqlDataReader("Billing.Customer_Billing_Details_Lookup_Organizations", true))
        {
          // A while rather than an if, unlike the Retrieve methods: every returned row becomes its
          // own new model, so no instance is shared between list entries.
          while (rdrReader.Read())
          {
            item = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) item.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) item.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) item.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) item.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) item.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) item.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) item.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) item.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) item.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) item.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) item.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) item.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            // Each item gets the requested currency and the organizations label, whatever the row
            // contains.
            item.Currency = currency;
            item.Source = "CRM.Organizations";

            // Items are appended in reader order, so the list keeps whatever ordering the
            // procedure applies.
            list.Add(item);
          }
        }
      }

      // Returns the filled list, or the empty one from the top when no row matched.
      return list;
    }

    /// <summary>
    /// Async twin of LookupOrganizations, with the same blank-pattern guard, wildcard wrapping,
    /// row-limit parameter and mapping.
    /// </summary>
    public static async Task<List<CustomerBillingDetailsModel>> LookupOrganizationsAsync(string namePattern, bool exactMatch = false, string currency = null, short maxRows = 10)
    {
      List<CustomerBillingDetailsModel> list = new List<CustomerBillingDetailsModel>();
      // The blank check happens before any await, so a blank pattern completes with an empty list
      // without doing any database work.
      if (string.IsNullOrWhiteSpace(namePattern)) return list;
      CustomerBillingDetailsModel item;

      using (Database db = new Database())
      {
        // Same rule as the synchronous version: "Acme" is sent as "%Acme%" unless exactMatch is
        // true.
        db.AddParam("@NamePattern", SqlDbType.NVarChar, 128).Value = exactMatch ? namePattern : "%" + namePattern + "%";
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;
        db.AddParam("@MaxRows", SqlDbType.SmallInt).Value = maxRows;

        // Awaits the organization lookup procedure; the reader is disposed before the Database
        // when the block ends.
        using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Customer_Billing_Details_Lookup_Organizations", true))
        {
          // Each awaited ReadAsync advances to the next row, and the loop ends when it returns
          // false.
          while (await rdrReader.ReadAsync())
          {
            item = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) item.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) item.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) item.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) item.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) item.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) item.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) item.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) item.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) item.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) item.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) item.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) item.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            item.Currency = currency;
            item.Source = "CRM.Organizations";

            // Items are added in the order the rows arrive, as in LookupOrganizations.
            list.Add(item);
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Person-search counterpart of LookupOrganizations. It has the same parameters and rules,
    /// calls the persons lookup procedure and labels each item "CRM.Persons".
    /// </summary>
    public static List<CustomerBillingDetailsModel> LookupPersons(string namePattern, bool exactMatch = false, string currency = null, short maxRows = 10)
    {
      List<CustomerBillingDetailsModel> list = new List<CustomerBillingDetailsModel>();
      // A blank pattern returns the empty list without contacting the database.
      if (string.IsNullOrWhiteSpace(namePattern)) return list;
      CustomerBillingDetailsModel item;

      using (Database db = new Database())
      {
        // Same wrapping rule as the organization lookup: "Smith" without exactMatch is sent as
        // "%Smith%", and with exactMatch as "Smith".
        db.AddParam("@NamePattern", SqlDbType.NVarChar, 128).Value = exactMatch ? namePattern : "%" + namePattern + "%";
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;
        db.AddParam("@MaxRows", SqlDbType.SmallInt).Value = maxRows;

        // Calls the persons lookup procedure; the row limit and currency are passed through
        // unchanged.
        using (SqlDataReader rdrReader = db.GetSqlDataReader("Billing.Customer_Billing_Details_Lookup_Persons", true))
        {
          while (rdrReader.Read())
          {
            item = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) item.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) item.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) item.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) item.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) item.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) item.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) item.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) item.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) item.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) item.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) item.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) item.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            item.Currency = currency;
            // Every item is labelled as a person record, whether or not the row also carries an
            // Organization_ID.
            item.Source = "CRM.Persons";

            list.Add(item);
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Async twin of LookupPersons, with identical binding, mapping and labelling.
    /// </summary>
    public static async Task<List<CustomerBillingDetailsModel>> LookupPersonsAsync(string namePattern, bool exactMatch = false, string currency = null, short maxRows = 10)
    {
      List<CustomerBillingDetailsModel> list = new List<CustomerBillingDetailsModel>();
      if (string.IsNullOrWhiteSpace(namePattern)) return list;
      CustomerBillingDetailsModel item;

      using (Database db = new Database())
      {
        db.AddParam("@NamePattern", SqlDbType.NVarChar, 128).Value = exactMatch ? namePattern : "%" + namePattern + "%";
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;
        db.AddParam("@MaxRows", SqlDbType.SmallInt).Value = maxRows;

        // Awaits the persons lookup procedure; failure handling matches the synchronous call.
        using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Customer_Billing_Details_Lookup_Persons", true))
        {
          while (await rdrReader.ReadAsync())
          {
            item = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) item.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) item.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) item.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) item.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) item.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) item.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) item.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) item.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) item.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) item.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) item.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) item.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            item.Currency = currency;
            // Same person label as the synchronous version.
            item.Source = "CRM.Persons";

            list.Add(item);
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Searches customer settings by a search text rather than by name. The text is bound as
    /// VarChar instead of the NVarChar used by the name and invoice lookups, and items are labelled
    /// "Billing.Customer_Settings".
    /// </summary>
    public static List<CustomerBillingDetailsModel> LookupSettings(string searchPattern, bool exactMatch = false, string currency = null, short maxRows = 10)
    {
      List<CustomerBillingDetailsModel> list = new List<CustomerBillingDetailsModel>();
      // A blank search text returns the empty list before any database work.
      if (string.IsNullOrWhiteSpace(searchPattern)) return list;
      CustomerBillingDetailsModel item;

      using (Database db = new Database())
      {
        // Wrapping adds two characters: "AB12" without exactMatch becomes "%AB12%".
        db.AddParam("@SearchPattern", SqlDbType.VarChar, 32).Value = exactMatch ? searchPattern : "%" + searchPattern + "%";
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;
        db.AddParam("@MaxRows", SqlDbType.SmallInt).Value = maxRows;

        // Calls the settings lookup procedure, which must return the same twelve columns as the
        // name lookups.
        using (SqlDataReader rdrReader = db.GetSqlDataReader("Billing.Customer_Billing_Details_Lookup_Settings", true))
        {
          while (rdrReader.Read())
          {
            item = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) item.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) item.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) item.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) item.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) item.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) item.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) item.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) item.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) item.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) item.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) item.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) item.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            item.Currency = currency;
            // The settings label tells callers this item came from the settings search rather than
            // from the organization or person tables.
            item.Source = "Billing.Customer_Settings";

            list.Add(item);
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Async twin of LookupSettings, with the same VarChar binding, guard and label.
    /// </summary>
    public static async Task<List<CustomerBillingDetailsModel>> LookupSettingsAsync(string searchPattern, bool exactMatch = false, string currency = null, short maxRows = 10)
    {
      List<CustomerBillingDetailsModel> list = new List<CustomerBillingDetailsModel>();
      if (string.IsNullOrWhiteSpace(searchPattern)) return list;
      CustomerBillingDetailsModel item;

      using (Database db = new Database())
      {
        // The same VarChar binding and wrapping as the synchronous settings lookup.
        db.AddParam("@SearchPattern", SqlDbType.VarChar, 32).Value = exactMatch ? searchPattern : "%" + searchPattern + "%";
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;
        db.AddParam("@MaxRows", SqlDbType.SmallInt).Value = maxRows;

        // Awaits the settings lookup procedure.
        using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Customer_Billing_Details_Lookup_Settings", true))
        {
          while (await rdrReader.ReadAsync())
          {
            item = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) item.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) item.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) item.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) item.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) item.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) item.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) item.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) item.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) item.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) item.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) item.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) item.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            item.Currency = currency;
            // The settings label is applied to every item in the async version too.
            item.Source = "Billing.Customer_Settings";

            list.Add(item);
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Finds customers through invoices that match the search text. No de-duplication is done here,
    /// so a customer appears as many times as the procedure returns rows for it.
    /// </summary>
    public static List<CustomerBillingDetailsModel> LookupInvoices(string searchPattern, bool exactMatch = false, string currency = null, short maxRows = 10)
    {
      List<CustomerBillingDetailsModel> list = new List<CustomerBillingDetailsModel>();
      if (string.IsNullOrWhiteSpace(searchPattern)) return list;
      CustomerBillingDetailsModel item;

      using (Database db = new Database())
      {
        // Bound as NVarChar, as in the name lookups, unlike the VarChar used by LookupSettings.
        db.AddParam("@SearchPattern", SqlDbType.NVarChar, 128).Value = exactMatch ? searchPattern : "%" + searchPattern + "%";
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;
        db.AddParam("@MaxRows", SqlDbType.SmallInt).Value = maxRows;

        // Calls the invoices lookup procedure with the bound search text, currency and row limit.
        using (SqlDataReader rdrReader = db.GetSqlDataReader("Billing.Customer_Billing_Details_Lookup_Invoices", true))
        {
          while (rdrReader.Read())
          {
            item = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) item.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) item.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) item.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) item.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) item.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) item.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) item.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) item.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) item.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) item.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) item.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) item.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            item.Currency = currency;
            // Labels the item as found through invoices; the billing columns themselves are mapped
            // the same way as in every other method.
            item.Source = "Billing.Invoices";

            list.Add(item);
          }
        }
      }

      return list;
    }

    /// <summary>
    /// Async twin of LookupInvoices, with the same guard, binding and label.
    /// </summary>
    public static async Task<List<CustomerBillingDetailsModel>> LookupInvoicesAsync(string searchPattern, bool exactMatch = false, string currency = null, short maxRows = 10)
    {
      List<CustomerBillingDetailsModel> list = new List<CustomerBillingDetailsModel>();
      if (string.IsNullOrWhiteSpace(searchPattern)) return list;
      CustomerBillingDetailsModel item;

      using (Database db = new Database())
      {
        // "%" + text + "%" unless exactMatch is true, exactly as in the synchronous invoice
        // lookup.
        db.AddParam("@SearchPattern", SqlDbType.NVarChar, 128).Value = exactMatch ? searchPattern : "%" + searchPattern + "%";
        db.AddParam("@Currency", SqlDbType.Char, 3).Value = System.DBNull.Value;
        if (!string.IsNullOrEmpty(currency))
          db.Params["@Currency"].Value = currency;
        db.AddParam("@MaxRows", SqlDbType.SmallInt).Value = maxRows;

        // Awaits the invoices lookup procedure; the reader is closed before the Database is
        // disposed.
        using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Customer_Billing_Details_Lookup_Invoices", true))
        {
          while (await rdrReader.ReadAsync())
          {
            item = new CustomerBillingDetailsModel();

            if (rdrReader["Organization_ID"] != System.DBNull.Value) item.OrganizationID = (int)rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != System.DBNull.Value) item.PersonID = (int)rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != System.DBNull.Value) item.CustomerName = (string)rdrReader["Customer_Name"];
            if (rdrReader["City"] != System.DBNull.Value) item.City = (string)rdrReader["City"];
            if (rdrReader["State_Province"] != System.DBNull.Value) item.StateProvince = (string)rdrReader["State_Province"];
            if (rdrReader["Street_Address_1"] != System.DBNull.Value) item.StreetAddress1 = (string)rdrReader["Street_Address_1"];
            if (rdrReader["Registration_Number"] != System.DBNull.Value) item.RegistrationNumber = (string)rdrReader["Registration_Number"];
            if (rdrReader["Tax_ID"] != System.DBNull.Value) item.TaxID = (string)rdrReader["Tax_ID"];
            if (rdrReader["Bank"] != System.DBNull.Value) item.BankName = (string)rdrReader["Bank"];
            if (rdrReader["IBAN"] != System.DBNull.Value) item.BankAccountIBAN = (string)rdrReader["IBAN"];
            if (rdrReader["Billing_Address_ID"] != System.DBNull.Value) item.BillingAddressID = (int)rdrReader["Billing_Address_ID"];
            if (rdrReader["Bank_Account_ID"] != System.DBNull.Value) item.BankAccountID = (int)rdrReader["Bank_Account_ID"];

            item.Currency = currency;
            // The invoices label is applied to each item in the async version as well.
            item.Source = "Billing.Invoices";

            list.Add(item);
          }
        }
      }

      // Completes with the filled list, or with the empty list created at the top when no row
      // matched.
      return list;
    }
    #endregion Lookups
  }
}
