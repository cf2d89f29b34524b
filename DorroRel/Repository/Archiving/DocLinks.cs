/*
 * Stores, removes and reads the link rows that join archived documents to organizations, persons,
 * invoices, projects and activities, with each operation being one call to a named stored
 * procedure in the Archiving schema. Each method builds its own Database object inside a using
 * block, adds typed parameters, runs one procedure and disposes the object before returning, so
 * calls share no connection or state and can be made in any order. Writes turn the number returned
 * by SaveRecord or DeleteRecord into a bool. Reads stream a SqlDataReader row by row into model
 * objects: Grid_1 procedures take a document ID and return the linked records, and Grid_2
 * procedures take a record ID and return the linked documents. Every synchronous method has an
 * async twin that awaits the same call and maps rows identically, so a change to one must be
 * mirrored in the other.
 */
using DorroRel.Areas.Archiving.Models;
using DorroRel.Areas.Billing.Models;
using DorroRel.Areas.CRM.Models;
using DorroRel.Areas.TimeSheet.Models;
using DorroRel.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DorroRel.Repository.Archiving
{
	/// <summary>
	/// The class holds no fields, so nothing carries over between calls. The procedure names,
	/// parameter names and column names it uses are plain strings, checked only at run time, so
	/// each must match the database definition exactly.
	/// </summary>
	public static class DocLinks
	{
		#region CREATE

		/// <summary>
		/// Upserts an organization link from the model and writes the generated key back into
		/// link.ID, so the caller's object is changed in place. When SaveRecord returns zero or
		/// less, the method returns false and leaves link.ID untouched. The Person, Invoice,
		/// Project and Activity overloads below follow the same steps with their own ID parameter
		/// and procedure.
		/// </summary>
		public static bool Add(LinkToOrganization link)
		{
			bool success = false;
			// A fresh Database per call keeps the parameters of one call out of the next. The
			// using block disposes it even when SaveRecord throws, and because nothing in this
			// method catches, the exception then reaches the caller.
			using (Database d = new Database())
			{
				// @RecordID is declared as an output parameter with no input value, so the
				// procedure supplies it. It must stay BigInt because its value is later unboxed
				// straight to long, and unboxing any other boxed numeric type as long throws
				// InvalidCastException.
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = link.DocumentID;
				d.AddParam("@OrganizationID", SqlDbType.Int).Value = link.OrganizationID;
				// SmallDateTime holds values only to the minute and covers 1900-01-01 through
				// 2079-06-06. A link.UpdatedOn outside that range cannot be sent, and any seconds
				// in the value are not stored as given.
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = link.UpdatedOn;
				// Size 128 declares the parameter as nvarchar(128). A null UpdatedBy is assigned
				// as a plain null rather than DBNull.Value, and ADO.NET treats a parameter whose
				// Value is null as not supplied at all.
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = link.UpdatedBy;

				// Any positive count from the procedure counts as success; zero or a negative
				// value leaves success false.
				if (d.SaveRecord("Archiving.Documents_To_Organizations_Upsert", true) > 0)
					success = true;

				// The output value is read only after a positive result, while d is still in
				// scope, so a failed call never reads it. Example: SaveRecord returning 1 with
				// @RecordID set to 42 leaves link.ID equal to 42 and the method returns true.
				if (success)
					link.ID = (long)d.Params["@RecordID"].Value;
			}

			return success;
		}

		/// <summary>
		/// Uses the same parameters and procedure as the synchronous organization Add, but awaits
		/// the save. The Database is still disposed when the using block ends, after the await
		/// resumes.
		/// </summary>
		public static async Task<bool> AddAsync(LinkToOrganization link)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = link.DocumentID;
				d.AddParam("@OrganizationID", SqlDbType.Int).Value = link.OrganizationID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = link.UpdatedOn;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = link.UpdatedBy;

				// The awaited result decides success exactly as in the synchronous version: a
				// value above zero gives true, and anything else gives false.
				if (await d.SaveRecordAsync("Archiving.Documents_To_Organizations_Upsert", true) > 0)
					success = true;

				if (success)
					link.ID = (long)d.Params["@RecordID"].Value;
			}

			return success;
		}

		public static bool Add(LinkToPerson link)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = link.DocumentID;
				// PersonID is sent as Int, so it must fit in 32 bits, like the organization,
				// invoice and project keys. Only activity keys use BigInt.
				d.AddParam("@PersonID", SqlDbType.Int).Value = link.PersonID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = link.UpdatedOn;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = link.UpdatedBy;

				if (d.SaveRecord("Archiving.Documents_To_Persons_Upsert", true) > 0)
					success = true;

				if (success)
					link.ID = (long)d.Params["@RecordID"].Value;
			}

			return success;
		}

		/// <summary>
		/// Awaited twin of Add(LinkToPerson). It writes link.ID under the same positive-result
		/// rule, after SaveRecordAsync completes.
		/// </summary>
		public static async Task<bool> AddAsync(LinkToPerson link)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = link.DocumentID;
				d.AddParam("@PersonID", SqlDbType.Int).Value = link.PersonID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = link.UpdatedOn;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = link.UpdatedBy;

				if (await d.SaveRecordAsync("Archiving.Documents_To_Persons_Upsert", true) > 0)
					success = true;

				if (success)
					link.ID = (long)d.Params["@RecordID"].Value;
			}

			return success;
		}

		public static bool Add(LinkToInvoice link)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = link.DocumentID;
				d.AddParam("@InvoiceID", SqlDbType.Int).Value = link.InvoiceID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = link.UpdatedOn;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = link.UpdatedBy;

				if (d.SaveRecord("Archiving.Documents_To_Invoices_Upsert", true) > 0)
					success = true;

				if (success)
					link.ID = (long)d.Params["@RecordID"].Value;
			}

			return success;
		}

		public static async Task<bool> AddAsync(LinkToInvoice link)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = link.DocumentID;
				d.AddParam("@InvoiceID", SqlDbType.Int).Value = link.InvoiceID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = link.UpdatedOn;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = link.UpdatedBy;

				if (await d.SaveRecordAsync("Archiving.Documents_To_Invoices_Upsert", true) > 0)
					success = true;

				if (success)
					link.ID = (long)d.Params["@RecordID"].Value;
			}

			return success;
		}

		public static bool Add(LinkToProject link)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = link.DocumentID;
				d.AddParam("@ProjectID", SqlDbType.Int).Value = link.ProjectID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = link.UpdatedOn;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = link.UpdatedBy;

				if (d.SaveRecord("Archiving.Documents_To_Projects_Upsert", true) > 0)
					success = true;

				if (success)
					link.ID = (long)d.Params["@RecordID"].Value;
			}

			return success;
		}

		/// <summary>
		/// Awaited form of the project Add. Its parameters, procedure name and write-back rule are
		/// identical to the synchronous version.
		/// </summary>
		public static async Task<bool> AddAsync(LinkToProject link)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = link.DocumentID;
				d.AddParam("@ProjectID", SqlDbType.Int).Value = link.ProjectID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = link.UpdatedOn;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = link.UpdatedBy;

				if (await d.SaveRecordAsync("Archiving.Documents_To_Projects_Upsert", true) > 0)
					success = true;

				if (success)
					link.ID = (long)d.Params["@RecordID"].Value;
			}

			return success;
		}

		/// <summary>
		/// Activity link upsert. Unlike the other four targets, the activity key is a long and is
		/// sent as BigInt, so keys beyond the int range pass through without narrowing.
		/// </summary>
		public static bool Add(LinkToActivity link)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = link.DocumentID;
				d.AddParam("@ActivityID", SqlDbType.BigInt).Value = link.ActivityID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = link.UpdatedOn;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = link.UpdatedBy;

				if (d.SaveRecord("Archiving.Documents_To_Activities_Upsert", true) > 0)
					success = true;

				if (success)
					link.ID = (long)d.Params["@RecordID"].Value;
			}

			return success;
		}

		/// <summary>
		/// Async twin of the activity Add. It also sends ActivityID as BigInt and sets link.ID only
		/// on a positive awaited result.
		/// </summary>
		public static async Task<bool> AddAsync(LinkToActivity link)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = link.DocumentID;
				d.AddParam("@ActivityID", SqlDbType.BigInt).Value = link.ActivityID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = link.UpdatedOn;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = link.UpdatedBy;

				if (await d.SaveRecordAsync("Archiving.Documents_To_Activities_Upsert", true) > 0)
					success = true;

				if (success)
					link.ID = (long)d.Params["@RecordID"].Value;
			}

			return success;
		}


		/// <summary>
		/// Upserts an organization link from bare values instead of a model. It reports only
		/// success or failure and gives the caller no record ID, so code that needs the new key
		/// must call Add(LinkToOrganization) instead.
		/// </summary>
		public static bool AddOrganization(long DocumentID, int OrganizationID, DateTime? updatedOn, string updatedBy)
		{
			// A null updatedOn is replaced with DateTime.Now, the local time of the machine
			// running this code, before any parameter is built. A supplied value passes through
			// unchanged. Example: AddOrganization(7, 3, null, user) stamps the link with the
			// current local time.
			if (!updatedOn.HasValue) updatedOn = DateTime.Now;
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				d.AddParam("@OrganizationID", SqlDbType.Int).Value = OrganizationID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = updatedOn.HasValue ? updatedOn.Value : DateTime.Now;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = updatedBy;

				// Uses the same positive-result test as the model overloads. The method reads
				// nothing back after the call, so its bool is the only outcome the caller sees.
				if (d.SaveRecord("Archiving.Documents_To_Organizations_Upsert", true) > 0)
					success = true;
			}

			return success;
		}

		/// <summary>
		/// Awaited form of AddOrganization, with the same default for a null timestamp and the same
		/// bool-only result.
		/// </summary>
		public static async Task<bool> AddOrganizationAsync(long DocumentID, int OrganizationID, DateTime? updatedOn, string updatedBy)
		{
			if (!updatedOn.HasValue) updatedOn = DateTime.Now;
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				d.AddParam("@OrganizationID", SqlDbType.Int).Value = OrganizationID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = updatedOn.HasValue ? updatedOn.Value : DateTime.Now;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = updatedBy;

				if (await d.SaveRecordAsync("Archiving.Documents_To_Organizations_Upsert", true) > 0)
					success = true;
			}

			return success;
		}

		public static bool AddPerson(long DocumentID, int PersonID, DateTime? updatedOn, string updatedBy)
		{
			if (!updatedOn.HasValue) updatedOn = DateTime.Now;
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				d.AddParam("@PersonID", SqlDbType.Int).Value = PersonID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = updatedOn.HasValue ? updatedOn.Value : DateTime.Now;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = updatedBy;

				if (d.SaveRecord("Archiving.Documents_To_Persons_Upsert", true) > 0)
					success = true;
			}

			return success;
		}

		/// <summary>
		/// Async twin of AddPerson. The null-timestamp default is applied before the awaited save.
		/// </summary>
		public static async Task<bool> AddPersonAsync(long DocumentID, int PersonID, DateTime? updatedOn, string updatedBy)
		{
			if (!updatedOn.HasValue) updatedOn = DateTime.Now;
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				d.AddParam("@PersonID", SqlDbType.Int).Value = PersonID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = updatedOn.HasValue ? updatedOn.Value : DateTime.Now;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = updatedBy;

				if (await d.SaveRecordAsync("Archiving.Documents_To_Persons_Upsert", true) > 0)
					success = true;
			}

			return success;
		}

		/// <summary>
		/// Invoice variant of the value-based upsert. InvoiceID is an int, and a null updatedOn
		/// becomes the current local time.
		/// </summary>
		public static bool AddInvoice(long DocumentID, int InvoiceID, DateTime? updatedOn, string updatedBy)
		{
			if (!updatedOn.HasValue) updatedOn = DateTime.Now;
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				d.AddParam("@InvoiceID", SqlDbType.Int).Value = InvoiceID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = updatedOn.HasValue ? updatedOn.Value : DateTime.Now;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = updatedBy;

				if (d.SaveRecord("Archiving.Documents_To_Invoices_Upsert", true) > 0)
					success = true;
			}

			return success;
		}

		/// <summary>
		/// Awaited form of AddInvoice. It calls the same Documents_To_Invoices_Upsert procedure
		/// with identical parameters.
		/// </summary>
		public static async Task<bool> AddInvoiceAsync(long DocumentID, int InvoiceID, DateTime? updatedOn, string updatedBy)
		{
			if (!updatedOn.HasValue) updatedOn = DateTime.Now;
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				d.AddParam("@InvoiceID", SqlDbType.Int).Value = InvoiceID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = updatedOn.HasValue ? updatedOn.Value : DateTime.Now;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = updatedBy;

				if (await d.SaveRecordAsync("Archiving.Documents_To_Invoices_Upsert", true) > 0)
					success = true;
			}

			return success;
		}

		/// <summary>
		/// Project variant of the value-based upsert. ProjectID is sent as Int, and the method
		/// returns only whether the result was above zero.
		/// </summary>
		public static bool AddProject(long DocumentID, int ProjectID, DateTime? updatedOn, string updatedBy)
		{
			if (!updatedOn.HasValue) updatedOn = DateTime.Now;
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				d.AddParam("@ProjectID", SqlDbType.Int).Value = ProjectID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = updatedOn.HasValue ? updatedOn.Value : DateTime.Now;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = updatedBy;

				if (d.SaveRecord("Archiving.Documents_To_Projects_Upsert", true) > 0)
					success = true;
			}

			return success;
		}

		/// <summary>
		/// Async twin of AddProject, with the same defaulting and result rule.
		/// </summary>
		public static async Task<bool> AddProjectAsync(long DocumentID, int ProjectID, DateTime? updatedOn, string updatedBy)
		{
			if (!updatedOn.HasValue) updatedOn = DateTime.Now;
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				d.AddParam("@ProjectID", SqlDbType.Int).Value = ProjectID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = updatedOn.HasValue ? updatedOn.Value : DateTime.Now;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = updatedBy;

				if (await d.SaveRecordAsync("Archiving.Documents_To_Projects_Upsert", true) > 0)
					success = true;
			}

			return success;
		}

		/// <summary>
		/// Activity variant of the value-based upsert. ActivityID is a long here to match the
		/// BigInt parameter, while the other four value-based methods take an int for the target.
		/// </summary>
		public static bool AddActivity(long DocumentID, long ActivityID, DateTime? updatedOn, string updatedBy)
		{
			if (!updatedOn.HasValue) updatedOn = DateTime.Now;
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				d.AddParam("@ActivityID", SqlDbType.BigInt).Value = ActivityID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = updatedOn.HasValue ? updatedOn.Value : DateTime.Now;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = updatedBy;

				if (d.SaveRecord("Archiving.Documents_To_Activities_Upsert", true) > 0)
					success = true;
			}

			return success;
		}

		/// <summary>
		/// Awaited form of AddActivity. It applies the same null-timestamp default and sends
		/// ActivityID as BigInt.
		/// </summary>
		public static async Task<bool> AddActivityAsync(long DocumentID, long ActivityID, DateTime? updatedOn, string updatedBy)
		{
			if (!updatedOn.HasValue) updatedOn = DateTime.Now;
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				d.AddParam("@ActivityID", SqlDbType.BigInt).Value = ActivityID;
				d.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = updatedOn.HasValue ? updatedOn.Value : DateTime.Now;
				d.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = updatedBy;

				if (await d.SaveRecordAsync("Archiving.Documents_To_Activities_Upsert", true) > 0)
					success = true;
			}

			return success;
		}

		#endregion
		#region DELETE

		/// <summary>
		/// Removes an organization link by its own record key, the value the model Add stores in
		/// link.ID. It returns true only when DeleteRecord reports a value above zero; a zero or
		/// negative result gives false, and this method raises no exception for it.
		/// </summary>
		public static bool DeleteLinkToOrganization(long RecordID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Value = RecordID;
				// The _Del procedure is the delete by record key. The pair-based overload below
				// calls _Del_1 with a different parameter set, so the two procedure names are not
				// interchangeable.
				if (d.DeleteRecord("Archiving.Documents_To_Organizations_Del", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Async twin of the delete by record key. The result is awaited and tested against zero in
		/// the same way.
		/// </summary>
		public static async Task<bool> DeleteLinkToOrganizationAsync(long RecordID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Value = RecordID;
				if (await d.DeleteRecordAsync("Archiving.Documents_To_Organizations_Del", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Removes the link identified by an organization and a document rather than by record key,
		/// for callers that never kept the link ID. The argument order is organization first and
		/// document second, the reverse of AddOrganization.
		/// </summary>
		public static bool DeleteLinkToOrganization(int OrganizationID, long DocumentID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@OrganizationID", SqlDbType.Int).Value = OrganizationID;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				if (d.DeleteRecord("Archiving.Documents_To_Organizations_Del_1", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Awaited form of the pair-based organization delete, with the same argument order and the
		/// same _Del_1 procedure.
		/// </summary>
		public static async Task<bool> DeleteLinkToOrganizationAsync(int OrganizationID, long DocumentID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@OrganizationID", SqlDbType.Int).Value = OrganizationID;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				if (await d.DeleteRecordAsync("Archiving.Documents_To_Organizations_Del_1", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Removes a person link by record key through Documents_To_Persons_Del. It returns true
		/// only for a result above zero.
		/// </summary>
		public static bool DeleteLinkToPerson(long RecordID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Value = RecordID;
				if (d.DeleteRecord("Archiving.Documents_To_Persons_Del", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Async twin of the person delete by record key.
		/// </summary>
		public static async Task<bool> DeleteLinkToPersonAsync(long RecordID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Value = RecordID;
				if (await d.DeleteRecordAsync("Archiving.Documents_To_Persons_Del", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Removes a person link by its person and document pair. As with organizations, the person
		/// ID comes first and the document ID second.
		/// </summary>
		public static bool DeleteLinkToPerson(int PersonID, long DocumentID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@PersonID", SqlDbType.Int).Value = PersonID;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				if (d.DeleteRecord("Archiving.Documents_To_Persons_Del_1", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Awaited form of the pair-based person delete.
		/// </summary>
		public static async Task<bool> DeleteLinkToPersonAsync(int PersonID, long DocumentID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@PersonID", SqlDbType.Int).Value = PersonID;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				if (await d.DeleteRecordAsync("Archiving.Documents_To_Persons_Del_1", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Removes an invoice link by record key. The key is a long because link record IDs are
		/// BigInt for every target type.
		/// </summary>
		public static bool DeleteLinkToInvoice(long RecordID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Value = RecordID;
				if (d.DeleteRecord("Archiving.Documents_To_Invoices_Del", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Async twin of the invoice delete by record key.
		/// </summary>
		public static async Task<bool> DeleteLinkToInvoiceAsync(long RecordID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Value = RecordID;
				if (await d.DeleteRecordAsync("Archiving.Documents_To_Invoices_Del", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Removes an invoice link by its invoice and document pair. InvoiceID is an int and goes
		/// first, and DocumentID is a long and goes second.
		/// </summary>
		public static bool DeleteLinkToInvoice(int InvoiceID, long DocumentID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@InvoiceID", SqlDbType.Int).Value = InvoiceID;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				if (d.DeleteRecord("Archiving.Documents_To_Invoices_Del_1", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Awaited form of the pair-based invoice delete.
		/// </summary>
		public static async Task<bool> DeleteLinkToInvoiceAsync(int InvoiceID, long DocumentID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@InvoiceID", SqlDbType.Int).Value = InvoiceID;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				if (await d.DeleteRecordAsync("Archiving.Documents_To_Invoices_Del_1", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Removes a project link by record key through Documents_To_Projects_Del.
		/// </summary>
		public static bool DeleteLinkToProject(long RecordID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Value = RecordID;
				if (d.DeleteRecord("Archiving.Documents_To_Projects_Del", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Async twin of the project delete by record key.
		/// </summary>
		public static async Task<bool> DeleteLinkToProjectAsync(long RecordID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Value = RecordID;
				if (await d.DeleteRecordAsync("Archiving.Documents_To_Projects_Del", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Removes a project link by its project and document pair, with the project ID passed
		/// first.
		/// </summary>
		public static bool DeleteLinkToProject(int ProjectID, long DocumentID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@ProjectID", SqlDbType.Int).Value = ProjectID;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				if (d.DeleteRecord("Archiving.Documents_To_Projects_Del_1", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Awaited form of the pair-based project delete.
		/// </summary>
		public static async Task<bool> DeleteLinkToProjectAsync(int ProjectID, long DocumentID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@ProjectID", SqlDbType.Int).Value = ProjectID;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				if (await d.DeleteRecordAsync("Archiving.Documents_To_Projects_Del_1", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Removes an activity link by record key through Documents_To_Activities_Del.
		/// </summary>
		public static bool DeleteLinkToActivity(long RecordID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Value = RecordID;
				if (d.DeleteRecord("Archiving.Documents_To_Activities_Del", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Async twin of the activity delete by record key.
		/// </summary>
		public static async Task<bool> DeleteLinkToActivityAsync(long RecordID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@RecordID", SqlDbType.BigInt).Value = RecordID;
				if (await d.DeleteRecordAsync("Archiving.Documents_To_Activities_Del", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Removes an activity link by its activity and document pair. Both arguments are long
		/// here, so swapping ActivityID and DocumentID still compiles; only the argument order
		/// keeps them apart.
		/// </summary>
		public static bool DeleteLinkToActivity(long ActivityID, long DocumentID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@ActivityID", SqlDbType.BigInt).Value = ActivityID;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				if (d.DeleteRecord("Archiving.Documents_To_Activities_Del_1", true) > 0)
					success = true;
			}
			return success;
		}

		/// <summary>
		/// Awaited form of the pair-based activity delete. The same risk applies: both keys are
		/// long and their order must be kept.
		/// </summary>
		public static async Task<bool> DeleteLinkToActivityAsync(long ActivityID, long DocumentID)
		{
			bool success = false;
			using (Database d = new Database())
			{
				d.AddParam("@ActivityID", SqlDbType.BigInt).Value = ActivityID;
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				if (await d.DeleteRecordAsync("Archiving.Documents_To_Activities_Del_1", true) > 0)
					success = true;
			}
			return success;
		}

		#endregion
		#region returns models from documents (for a document)
		/// <summary>
		/// Returns the organizations linked to one document by running the Grid_1 procedure and
		/// mapping each row into an OrganizationModel. The list is created before the query, so a
		/// document with no links yields an empty list, never null.
		/// </summary>
		public static List<OrganizationModel> ListOrganizations(long DocumentID)
		{
			List<OrganizationModel> list = new List<OrganizationModel>();
			using (Database d = new Database())
			{
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				// The using statement disposes the reader before the Database that owns the connection
				// is disposed.
				using (SqlDataReader r = d.GetSqlDataReader("Archiving.Documents_To_Organizations_Grid_1", true))
				{
					while (r.Read())
					{
						OrganizationModel m = new OrganizationModel();
						// Columns read without a DBNull check are treated as required. A NULL in
						// one of them makes the cast throw InvalidCastException, because DBNull
						// cannot be unboxed to int or cast to string, and the partly built list is
						// then lost.
						m.ID = (int)r["Organization_ID"];
						// The byte cast is an unboxing cast, so Segment_ID must arrive as tinyint.
						// A smallint or int column would throw even for a small value such as 3.
						m.SegmentID = (byte)r["Segment_ID"];
						m.Segment = (string)r["Segment_Name"];
						// Nullable columns are compared with DBNull.Value, a single shared
						// instance, so the reference comparison works. When the column is NULL,
						// the property keeps whatever default the model gives it; a row with no
						// parent organization leaves ParentOrgID untouched.
						if (r["Parent_Org_ID"] != DBNull.Value) m.ParentOrgID = (int)r["Parent_Org_ID"];
						m.Name = (string)r["Org_Name"];
						if (r["Name_Prefix"] != DBNull.Value) m.NamePrefix = (string)r["Name_Prefix"];
						if (r["Name_Suffix"] != DBNull.Value) m.NameSuffix = (string)r["Name_Suffix"];
						if (r["Alternate_Names"] != DBNull.Value) m.AlternateNames = (string)r["Alternate_Names"];
						if (r["Country_Of_Origin"] != DBNull.Value) m.CountryOfOrigin = (string)r["Country_Of_Origin"];
						if (r["Site_ID_Headquarter"] != DBNull.Value) m.SiteIdHome = (int)r["Site_ID_Headquarter"];
						if (r["Site_ID_Billing"] != DBNull.Value) m.SiteIdBill = (int)r["Site_ID_Billing"];
						if (r["Site_ID_Shipping"] != DBNull.Value) m.SiteIdShip = (int)r["Site_ID_Shipping"];
						// The address columns fill the HQ_ properties here, while ListPersons
						// reads the same column names into Home_ properties, so the two mappings
						// cannot be shared as written.
						if (r["Country"] != DBNull.Value) m.HQ_Country = (string)r["Country"];
						if (r["Region"] != DBNull.Value) m.HQ_Region = (string)r["Region"];
						if (r["State_Province"] != DBNull.Value) m.HQ_StateProvince = (string)r["State_Province"];
						if (r["City"] != DBNull.Value) m.HQ_City = (string)r["City"];
						if (r["Street_Address_1"] != DBNull.Value) m.HQ_Address = (string)r["Street_Address_1"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Async twin of ListOrganizations. The row mapping is copied line for line, so any column
		/// change must be made in both methods.
		/// </summary>
		public static async Task<List<OrganizationModel>> ListOrganizationsAsync(long DocumentID)
		{
			List<OrganizationModel> list = new List<OrganizationModel>();
			using (Database d = new Database())
			{
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				using (SqlDataReader r = await d.GetSqlDataReaderAsync("Archiving.Documents_To_Organizations_Grid_1", true))
				{
					// ReadAsync advances to the next row without blocking the thread, but the
					// column lookups below still use the indexer on the row already read.
					while (await r.ReadAsync())
					{
						OrganizationModel m = new OrganizationModel();
						m.ID = (int)r["Organization_ID"];
						m.SegmentID = (byte)r["Segment_ID"];
						m.Segment = (string)r["Segment_Name"];
						if (r["Parent_Org_ID"] != DBNull.Value) m.ParentOrgID = (int)r["Parent_Org_ID"];
						m.Name = (string)r["Org_Name"];
						if (r["Name_Prefix"] != DBNull.Value) m.NamePrefix = (string)r["Name_Prefix"];
						if (r["Name_Suffix"] != DBNull.Value) m.NameSuffix = (string)r["Name_Suffix"];
						if (r["Alternate_Names"] != DBNull.Value) m.AlternateNames = (string)r["Alternate_Names"];
						if (r["Country_Of_Origin"] != DBNull.Value) m.CountryOfOrigin = (string)r["Country_Of_Origin"];
						if (r["Site_ID_Headquarter"] != DBNull.Value) m.SiteIdHome = (int)r["Site_ID_Headquarter"];
						if (r["Site_ID_Billing"] != DBNull.Value) m.SiteIdBill = (int)r["Site_ID_Billing"];
						if (r["Site_ID_Shipping"] != DBNull.Value) m.SiteIdShip = (int)r["Site_ID_Shipping"];
						if (r["Country"] != DBNull.Value) m.HQ_Country = (string)r["Country"];
						if (r["Region"] != DBNull.Value) m.HQ_Region = (string)r["Region"];
						if (r["State_Province"] != DBNull.Value) m.HQ_StateProvince = (string)r["State_Province"];
						if (r["City"] != DBNull.Value) m.HQ_City = (string)r["City"];
						if (r["Street_Address_1"] != DBNull.Value) m.HQ_Address = (string)r["Street_Address_1"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the persons linked to one document through Documents_To_Persons_Grid_1, one
		/// PersonModel per row, or an empty list when nothing is linked.
		/// </summary>
		public static List<PersonModel> ListPersons(long DocumentID)
		{
			List<PersonModel> list = new List<PersonModel>();
			using (Database d = new Database())
			{
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				using (SqlDataReader r = d.GetSqlDataReader("Archiving.Documents_To_Persons_Grid_1", true))
				{
					while (r.Read())
					{
						PersonModel m = new PersonModel();
						m.ID = (int)r["Person_ID"];
						m.SegmentID = (byte)r["Segment_ID"];
						m.Segment = (string)r["Segment_Name"];
						// First_Name and Last_Name are required. A NULL in either throws at the
						// cast and abandons the whole list, since the exception leaves the method
						// before the return.
						m.FirstName = (string)r["First_Name"];
						m.LastName = (string)r["Last_Name"];
						if (r["Name_Prefix"] != DBNull.Value) m.NamePrefix = (string)r["Name_Prefix"];
						if (r["Name_Suffix"] != DBNull.Value) m.NameSuffix = (string)r["Name_Suffix"];
						if (r["Nicknames"] != DBNull.Value) m.Nicknames = (string)r["Nicknames"];
						if (r["Country_Of_Origin"] != DBNull.Value) m.CountryOfOrigin = (string)r["Country_Of_Origin"];
						// The home site column here is Site_ID_Home, not the Site_ID_Headquarter
						// read for organizations, so the two procedures must return differently
						// named columns.
						if (r["Site_ID_Home"] != DBNull.Value) m.SiteIdHome = (int)r["Site_ID_Home"];
						if (r["Site_ID_Billing"] != DBNull.Value) m.SiteIdBill = (int)r["Site_ID_Billing"];
						if (r["Site_ID_Shipping"] != DBNull.Value) m.SiteIdShip = (int)r["Site_ID_Shipping"];
						if (r["Country"] != DBNull.Value) m.Home_Country = (string)r["Country"];
						if (r["Region"] != DBNull.Value) m.Home_Region = (string)r["Region"];
						if (r["State_Province"] != DBNull.Value) m.Home_StateProvince = (string)r["State_Province"];
						if (r["City"] != DBNull.Value) m.Home_City = (string)r["City"];
						if (r["Street_Address_1"] != DBNull.Value) m.Home_Address = (string)r["Street_Address_1"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Async twin of ListPersons. It reads the same columns in the same way and must be kept in
		/// step with it.
		/// </summary>
		public static async Task<List<PersonModel>> ListPersonsAsync(long DocumentID)
		{
			List<PersonModel> list = new List<PersonModel>();
			using (Database d = new Database())
			{
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				using (SqlDataReader r = await d.GetSqlDataReaderAsync("Archiving.Documents_To_Persons_Grid_1", true))
				{
					while (await r.ReadAsync())
					{
						PersonModel m = new PersonModel();
						m.ID = (int)r["Person_ID"];
						m.SegmentID = (byte)r["Segment_ID"];
						m.Segment = (string)r["Segment_Name"];
						m.FirstName = (string)r["First_Name"];
						m.LastName = (string)r["Last_Name"];
						if (r["Name_Prefix"] != DBNull.Value) m.NamePrefix = (string)r["Name_Prefix"];
						if (r["Name_Suffix"] != DBNull.Value) m.NameSuffix = (string)r["Name_Suffix"];
						if (r["Nicknames"] != DBNull.Value) m.Nicknames = (string)r["Nicknames"];
						if (r["Country_Of_Origin"] != DBNull.Value) m.CountryOfOrigin = (string)r["Country_Of_Origin"];
						if (r["Site_ID_Home"] != DBNull.Value) m.SiteIdHome = (int)r["Site_ID_Home"];
						if (r["Site_ID_Billing"] != DBNull.Value) m.SiteIdBill = (int)r["Site_ID_Billing"];
						if (r["Site_ID_Shipping"] != DBNull.Value) m.SiteIdShip = (int)r["Site_ID_Shipping"];
						if (r["Country"] != DBNull.Value) m.Home_Country = (string)r["Country"];
						if (r["Region"] != DBNull.Value) m.Home_Region = (string)r["Region"];
						if (r["State_Province"] != DBNull.Value) m.Home_StateProvince = (string)r["State_Province"];
						if (r["City"] != DBNull.Value) m.Home_City = (string)r["City"];
						if (r["Street_Address_1"] != DBNull.Value) m.Home_Address = (string)r["Street_Address_1"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the invoices linked to a document through Documents_To_Invoices_Grid_1. Each row
		/// becomes an InvoiceModel carrying dates, customer, delegate, transport and total columns.
		/// </summary>
		public static List<InvoiceModel> ListInvoices(long DocumentID)
		{
			List<InvoiceModel> list = new List<InvoiceModel>();
			using (Database d = new Database())
			{
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				using (SqlDataReader r = d.GetSqlDataReader("Archiving.Documents_To_Invoices_Grid_1", true))
				{
					while (r.Read())
					{
						InvoiceModel m = new InvoiceModel();
						m.ID = (int)r["Invoice_ID"];
						m.IssueDate = (DateTime)r["Issue_Date"];
						if (r["Due_Date"] != DBNull.Value) m.DueDate = (DateTime)r["Due_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["Accounting_ID"] != DBNull.Value) m.AccountingID = (string)r["Accounting_ID"];
						// VAT_Percentage unboxes to decimal, as Total_Value and Total_Payed do
						// further down, so these columns must come back as a SQL type that maps to
						// decimal, such as decimal, numeric or money. A float column would arrive
						// as double and throw.
						m.VATpercentage = (decimal)r["VAT_Percentage"];
						m.Currency = (string)r["Currency"];
						// Type and status are unboxed as byte and then converted to the enum, so
						// both columns must be tinyint. The conversion does not check that the
						// number names a defined member: a stored 2 becomes (InvoiceType)2
						// whatever that enum declares.
						m.Type = (InvoiceType)(byte)r["Invoice_Type_ID"];
						m.Status = (InvoiceStatus)(byte)r["Invoice_Status_ID"];
						// An invoice carries an optional organization and an optional person.
						// Either, both or neither property may be set, depending on which columns
						// are non-NULL in the row.
						if (r["Organization_ID"] != DBNull.Value) m.OrganizationID = (int)r["Organization_ID"];
						if (r["Person_ID"] != DBNull.Value) m.PersonID = (int)r["Person_ID"];
						m.CustomerName = (string)r["Customer_Name"];
						if (r["Customer_City"] != DBNull.Value) m.CustomerCity = (string)r["Customer_City"];
						if (r["Customer_Province"] != DBNull.Value) m.CustomerProvince = (string)r["Customer_Province"];
						if (r["Customer_Address"] != DBNull.Value) m.CustomerAddress = (string)r["Customer_Address"];
						if (r["Customer_Registration_Number"] != DBNull.Value) m.CustomerRegistrationNumber = (string)r["Customer_Registration_Number"];
						if (r["Customer_Tax_ID"] != DBNull.Value) m.CustomerTaxID = (string)r["Customer_Tax_ID"];
						if (r["Customer_Bank_Name"] != DBNull.Value) m.CustomerBankName = (string)r["Customer_Bank_Name"];
						if (r["Customer_Bank_Account"] != DBNull.Value) m.CustomerBankAccount = (string)r["Customer_Bank_Account"];
						if (r["Delegate_Name"] != DBNull.Value) m.DelegateName = (string)r["Delegate_Name"];
						if (r["Delegate_ID_1"] != DBNull.Value) m.DelegateID1 = (string)r["Delegate_ID_1"];
						if (r["Delegate_ID_2"] != DBNull.Value) m.DelegateID2 = (string)r["Delegate_ID_2"];
						if (r["Delegate_ID_3"] != DBNull.Value) m.DelegateID3 = (string)r["Delegate_ID_3"];
						if (r["Transport_Name"] != DBNull.Value) m.TransportName = (string)r["Transport_Name"];
						if (r["Transport_Detail_1"] != DBNull.Value) m.TransportDetail1 = (string)r["Transport_Detail_1"];
						if (r["Transport_Detail_2"] != DBNull.Value) m.TransportDetail2 = (string)r["Transport_Detail_2"];
						if (r["Transport_Detail_3"] != DBNull.Value) m.TransportDetail3 = (string)r["Transport_Detail_3"];
						if (r["Transport_Detail_4"] != DBNull.Value) m.TransportDetail4 = (string)r["Transport_Detail_4"];
						if (r["Invoice_Detail_1"] != DBNull.Value) m.Detail1 = (string)r["Invoice_Detail_1"];
						if (r["Invoice_Detail_2"] != DBNull.Value) m.Detail2 = (string)r["Invoice_Detail_2"];
						if (r["Invoice_Detail_3"] != DBNull.Value) m.Detail3 = (string)r["Invoice_Detail_3"];
						if (r["Invoice_Detail_4"] != DBNull.Value) m.Detail4 = (string)r["Invoice_Detail_4"];
						if (r["Sales_Order_ID"] != DBNull.Value) m.SalesOrderID = (int)r["Sales_Order_ID"];
						if (r["Delivery_Document_ID"] != DBNull.Value) m.DeliveryDocumentID = (int)r["Delivery_Document_ID"];
						if (r["Related_Invoice_ID"] != DBNull.Value) m.RelatedInvoiceID = (int)r["Related_Invoice_ID"];
						if (r["Rendering_Layout"] != DBNull.Value) m.RenderingLayout = (string)r["Rendering_Layout"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						// Total_Value and Total_Payed are read as required decimals, so the
						// procedure must return a number rather than NULL, even when nothing has
						// been paid.
						m.TotalValue = (decimal)r["Total_Value"];
						m.TotalPayed = (decimal)r["Total_Payed"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Async twin of ListInvoices. Its long column list is duplicated exactly and must be
		/// changed together with the synchronous one.
		/// </summary>
		public static async Task<List<InvoiceModel>> ListInvoicesAsync(long DocumentID)
		{
			List<InvoiceModel> list = new List<InvoiceModel>();
			using (Database d = new Database())
			{
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				using (SqlDataReader r = await d.GetSqlDataReaderAsync("Archiving.Documents_To_Invoices_Grid_1", true))
				{
					while (await r.ReadAsync())
					{
						InvoiceModel m = new InvoiceModel();
						m.ID = (int)r["Invoice_ID"];
						m.IssueDate = (DateTime)r["Issue_Date"];
						if (r["Due_Date"] != DBNull.Value) m.DueDate = (DateTime)r["Due_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["Accounting_ID"] != DBNull.Value) m.AccountingID = (string)r["Accounting_ID"];
						m.VATpercentage = (decimal)r["VAT_Percentage"];
						m.Currency = (string)r["Currency"];
						m.Type = (InvoiceType)(byte)r["Invoice_Type_ID"];
						m.Status = (InvoiceStatus)(byte)r["Invoice_Status_ID"];
						if (r["Organization_ID"] != DBNull.Value) m.OrganizationID = (int)r["Organization_ID"];
						if (r["Person_ID"] != DBNull.Value) m.PersonID = (int)r["Person_ID"];
						m.CustomerName = (string)r["Customer_Name"];
						if (r["Customer_City"] != DBNull.Value) m.CustomerCity = (string)r["Customer_City"];
						if (r["Customer_Province"] != DBNull.Value) m.CustomerProvince = (string)r["Customer_Province"];
						if (r["Customer_Address"] != DBNull.Value) m.CustomerAddress = (string)r["Customer_Address"];
						if (r["Customer_Registration_Number"] != DBNull.Value) m.CustomerRegistrationNumber = (string)r["Customer_Registration_Number"];
						if (r["Customer_Tax_ID"] != DBNull.Value) m.CustomerTaxID = (string)r["Customer_Tax_ID"];
						if (r["Customer_Bank_Name"] != DBNull.Value) m.CustomerBankName = (string)r["Customer_Bank_Name"];
						if (r["Customer_Bank_Account"] != DBNull.Value) m.CustomerBankAccount = (string)r["Customer_Bank_Account"];
						if (r["Delegate_Name"] != DBNull.Value) m.DelegateName = (string)r["Delegate_Name"];
						if (r["Delegate_ID_1"] != DBNull.Value) m.DelegateID1 = (string)r["Delegate_ID_1"];
						if (r["Delegate_ID_2"] != DBNull.Value) m.DelegateID2 = (string)r["Delegate_ID_2"];
						if (r["Delegate_ID_3"] != DBNull.Value) m.DelegateID3 = (string)r["Delegate_ID_3"];
						if (r["Transport_Name"] != DBNull.Value) m.TransportName = (string)r["Transport_Name"];
						if (r["Transport_Detail_1"] != DBNull.Value) m.TransportDetail1 = (string)r["Transport_Detail_1"];
						if (r["Transport_Detail_2"] != DBNull.Value) m.TransportDetail2 = (string)r["Transport_Detail_2"];
						if (r["Transport_Detail_3"] != DBNull.Value) m.TransportDetail3 = (string)r["Transport_Detail_3"];
						if (r["Transport_Detail_4"] != DBNull.Value) m.TransportDetail4 = (string)r["Transport_Detail_4"];
						if (r["Invoice_Detail_1"] != DBNull.Value) m.Detail1 = (string)r["Invoice_Detail_1"];
						if (r["Invoice_Detail_2"] != DBNull.Value) m.Detail2 = (string)r["Invoice_Detail_2"];
						if (r["Invoice_Detail_3"] != DBNull.Value) m.Detail3 = (string)r["Invoice_Detail_3"];
						if (r["Invoice_Detail_4"] != DBNull.Value) m.Detail4 = (string)r["Invoice_Detail_4"];
						if (r["Sales_Order_ID"] != DBNull.Value) m.SalesOrderID = (int)r["Sales_Order_ID"];
						if (r["Delivery_Document_ID"] != DBNull.Value) m.DeliveryDocumentID = (int)r["Delivery_Document_ID"];
						if (r["Related_Invoice_ID"] != DBNull.Value) m.RelatedInvoiceID = (int)r["Related_Invoice_ID"];
						if (r["Rendering_Layout"] != DBNull.Value) m.RenderingLayout = (string)r["Rendering_Layout"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						m.TotalValue = (decimal)r["Total_Value"];
						m.TotalPayed = (decimal)r["Total_Payed"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the projects linked to a document through Documents_To_Projects_Grid_1, one
		/// ProjectModel per row.
		/// </summary>
		public static List<ProjectModel> ListProjects(long DocumentID)
		{
			List<ProjectModel> list = new List<ProjectModel>();
			using (Database d = new Database())
			{
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				using (SqlDataReader r = d.GetSqlDataReader("Archiving.Documents_To_Projects_Grid_1", true))
				{
					while (r.Read())
					{
						ProjectModel m = new ProjectModel();
						m.ID = (int)r["Project_ID"];
						m.Title = (string)r["Title"];
						if (r["Project_Manager"] != DBNull.Value) m.ProjectManager = (string)r["Project_Manager"];
						if (r["Contact_Details"] != DBNull.Value) m.ContactDetails = (string)r["Contact_Details"];
						if (r["Organization_ID"] != DBNull.Value) m.OrganizationID = (int)r["Organization_ID"];
						if (r["Person_ID"] != DBNull.Value) m.PersonID = (int)r["Person_ID"];
						m.CustomerName = (string)r["Customer_Name"];
						if (r["End_Customer"] != DBNull.Value) m.EndCustomer = (string)r["End_Customer"];
						// Category_ID unboxes to short, so the column must be smallint. It is
						// optional, unlike Scheduled_Start and Scheduled_End, which are read
						// without a NULL check.
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						// Project status is optional here, whereas invoice and activity status are
						// required. A NULL status leaves the model's default Status in place.
						if (r["Project_Status_ID"] != DBNull.Value) m.Status = (ProjectStatus)(byte)r["Project_Status_ID"];
						m.ScheduledStart = (DateTime)r["Scheduled_Start"];
						m.ScheduledEnd = (DateTime)r["Scheduled_End"];
						if (r["Started_On"] != DBNull.Value) m.StartedOn = (DateTime)r["Started_On"];
						if (r["Ended_On"] != DBNull.Value) m.EndedOn = (DateTime)r["Ended_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Async twin of ListProjects, with the identical mapping.
		/// </summary>
		public static async Task<List<ProjectModel>> ListProjectsAsync(long DocumentID)
		{
			List<ProjectModel> list = new List<ProjectModel>();
			using (Database d = new Database())
			{
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				using (SqlDataReader r = await d.GetSqlDataReaderAsync("Archiving.Documents_To_Projects_Grid_1", true))
				{
					while (await r.ReadAsync())
					{
						ProjectModel m = new ProjectModel();
						m.ID = (int)r["Project_ID"];
						m.Title = (string)r["Title"];
						if (r["Project_Manager"] != DBNull.Value) m.ProjectManager = (string)r["Project_Manager"];
						if (r["Contact_Details"] != DBNull.Value) m.ContactDetails = (string)r["Contact_Details"];
						if (r["Organization_ID"] != DBNull.Value) m.OrganizationID = (int)r["Organization_ID"];
						if (r["Person_ID"] != DBNull.Value) m.PersonID = (int)r["Person_ID"];
						m.CustomerName = (string)r["Customer_Name"];
						if (r["End_Customer"] != DBNull.Value) m.EndCustomer = (string)r["End_Customer"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						if (r["Project_Status_ID"] != DBNull.Value) m.Status = (ProjectStatus)(byte)r["Project_Status_ID"];
						m.ScheduledStart = (DateTime)r["Scheduled_Start"];
						m.ScheduledEnd = (DateTime)r["Scheduled_End"];
						if (r["Started_On"] != DBNull.Value) m.StartedOn = (DateTime)r["Started_On"];
						if (r["Ended_On"] != DBNull.Value) m.EndedOn = (DateTime)r["Ended_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the activities linked to a document through Documents_To_Activities_Grid_1.
		/// Activity_ID is unboxed to long, matching the BigInt activity keys used by the Add and
		/// Delete methods.
		/// </summary>
		public static List<ActivityModel> ListActivities(long DocumentID)
		{
			List<ActivityModel> list = new List<ActivityModel>();
			using (Database d = new Database())
			{
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				using (SqlDataReader r = d.GetSqlDataReader("Archiving.Documents_To_Activities_Grid_1", true))
				{
					while (r.Read())
					{
						ActivityModel m = new ActivityModel();
						m.ID = (long)r["Activity_ID"];
						if (r["Project_ID"] != DBNull.Value) m.ProjectID = (int)r["Project_ID"];
						if (r["Organization_ID"] != DBNull.Value) m.OrganizationID = (int)r["Organization_ID"];
						if (r["Person_ID"] != DBNull.Value) m.PersonID = (int)r["Person_ID"];
						m.CustomerName = (string)r["Customer_Name"];
						if (r["End_Customer"] != DBNull.Value) m.EndCustomer = (string)r["End_Customer"];
						if (r["Project_Title"] != DBNull.Value) m.ProjectTitle = (string)r["Project_Title"];
						// Activity_Status_ID is required and is unboxed as byte before the enum
						// conversion, the same pattern used for the invoice enums.
						m.Status = (ActivityStatus)(byte)r["Activity_Status_ID"];
						if (r["Activity_Type_ID"] != DBNull.Value) m.ActivityTypeID = (short)r["Activity_Type_ID"];
						m.Title = (string)r["Title"];
						if (r["Activity_Type"] != DBNull.Value) m.Details = (string)r["Activity_Type"];
						if (r["Activity_Category"] != DBNull.Value) m.Details = (string)r["Activity_Category"];
						m.ScheduledStart = (DateTime)r["Scheduled_Start"];
						m.ScheduledEnd = (DateTime)r["Scheduled_End"];
						if (r["Assigned_On"] != DBNull.Value) m.AssignedOn = (DateTime)r["Assigned_On"];
						if (r["Assigned_To"] != DBNull.Value) m.AssignedTo = (string)r["Assigned_To"];
						if (r["Deadline_On"] != DBNull.Value) m.DeadlineOn = (DateTime)r["Deadline_On"];
						if (r["Started_On"] != DBNull.Value) m.StartedOn = (DateTime)r["Started_On"];
						if (r["Ended_On"] != DBNull.Value) m.EndedOn = (DateTime)r["Ended_On"];
						if (r["Reminder_On"] != DBNull.Value) m.ReminderOn = (DateTime)r["Reminder_On"];
						if (r["Requested_By"] != DBNull.Value) m.RequestedBy = (string)r["Requested_By"];
						if (r["Requesting_Department"] != DBNull.Value) m.RequestingDepartment = (string)r["Requesting_Department"];
						if (r["Completed_By"] != DBNull.Value) m.CompletedBy = (string)r["Completed_By"];
						if (r["Logged_By"] != DBNull.Value) m.LoggedBy = (string)r["Logged_By"];
						// Billable unboxes to bool, so the column must be bit and never NULL.
						m.Billable = (bool)r["Billable"];
						// Invoice_IDs is copied as a single string. No splitting or parsing into
						// separate keys happens here.
						if (r["Invoice_IDs"] != DBNull.Value) m.InvoiceIDs = (string)r["Invoice_IDs"];
						// Stored minutes become a TimeSpan: 90 gives 1 hour 30 minutes, and 0
						// gives TimeSpan.Zero. The column must be int, since it is unboxed before
						// FromMinutes converts it, and a NULL leaves Duration at the model's
						// default.
						if (r["Duration_In_Minutes"] != DBNull.Value) m.Duration = TimeSpan.FromMinutes((int)r["Duration_In_Minutes"]);
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Async twin of ListActivities. The minutes-to-TimeSpan step and every other column read
		/// match the synchronous version.
		/// </summary>
		public static async Task<List<ActivityModel>> ListActivitiesAsync(long DocumentID)
		{
			List<ActivityModel> list = new List<ActivityModel>();
			using (Database d = new Database())
			{
				d.AddParam("@DocumentID", SqlDbType.BigInt).Value = DocumentID;
				using (SqlDataReader r = await d.GetSqlDataReaderAsync("Archiving.Documents_To_Activities_Grid_1", true))
				{
					while (await r.ReadAsync())
					{
						ActivityModel m = new ActivityModel();
						m.ID = (long)r["Activity_ID"];
						if (r["Project_ID"] != DBNull.Value) m.ProjectID = (int)r["Project_ID"];
						if (r["Organization_ID"] != DBNull.Value) m.OrganizationID = (int)r["Organization_ID"];
						if (r["Person_ID"] != DBNull.Value) m.PersonID = (int)r["Person_ID"];
						m.CustomerName = (string)r["Customer_Name"];
						if (r["End_Customer"] != DBNull.Value) m.EndCustomer = (string)r["End_Customer"];
						if (r["Project_Title"] != DBNull.Value) m.ProjectTitle = (string)r["Project_Title"];
						m.Status = (ActivityStatus)(byte)r["Activity_Status_ID"];
						if (r["Activity_Type_ID"] != DBNull.Value) m.ActivityTypeID = (short)r["Activity_Type_ID"];
						m.Title = (string)r["Title"];
						if (r["Activity_Type"] != DBNull.Value) m.Details = (string)r["Activity_Type"];
						if (r["Activity_Category"] != DBNull.Value) m.Details = (string)r["Activity_Category"];
						m.ScheduledStart = (DateTime)r["Scheduled_Start"];
						m.ScheduledEnd = (DateTime)r["Scheduled_End"];
						if (r["Assigned_On"] != DBNull.Value) m.AssignedOn = (DateTime)r["Assigned_On"];
						if (r["Assigned_To"] != DBNull.Value) m.AssignedTo = (string)r["Assigned_To"];
						if (r["Deadline_On"] != DBNull.Value) m.DeadlineOn = (DateTime)r["Deadline_On"];
						if (r["Started_On"] != DBNull.Value) m.StartedOn = (DateTime)r["Started_On"];
						if (r["Ended_On"] != DBNull.Value) m.EndedOn = (DateTime)r["Ended_On"];
						if (r["Reminder_On"] != DBNull.Value) m.ReminderOn = (DateTime)r["Reminder_On"];
						if (r["Requested_By"] != DBNull.Value) m.RequestedBy = (string)r["Requested_By"];
						if (r["Requesting_Department"] != DBNull.Value) m.RequestingDepartment = (string)r["Requesting_Department"];
						if (r["Completed_By"] != DBNull.Value) m.CompletedBy = (string)r["Completed_By"];
						if (r["Logged_By"] != DBNull.Value) m.LoggedBy = (string)r["Logged_By"];
						m.Billable = (bool)r["Billable"];
						if (r["Invoice_IDs"] != DBNull.Value) m.InvoiceIDs = (string)r["Invoice_IDs"];
						if (r["Duration_In_Minutes"] != DBNull.Value) m.Duration = TimeSpan.FromMinutes((int)r["Duration_In_Minutes"]);
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}
		#endregion
		#region returns documents (for an organization, person, invoice, project or activity)

		/// <summary>
		/// Reverses the direction of the link table: given an organization ID, Grid_2 returns the
		/// documents linked to it, each mapped to a DocumentModel. The same mapping is repeated for
		/// persons, invoices, projects and activities below.
		/// </summary>
		public static List<DocumentModel> ListForOrganization(int OrganizationID)
		{
			List<DocumentModel> list = new List<DocumentModel>();
			using (Database d = new Database())
			{
				d.AddParam("@OrganizationID", SqlDbType.Int).Value = OrganizationID;
				using (SqlDataReader r = d.GetSqlDataReader("Archiving.Documents_To_Organizations_Grid_2", true))
				{
					while (r.Read())
					{
						DocumentModel m = new DocumentModel();
						// Document_ID unboxes to long, so the document key must be bigint here, as
						// it is when sent as @DocumentID elsewhere in this class.
						m.ID = (long)r["Document_ID"];
						m.Title = (string)r["Title"];
						if (r["External_URL"] != DBNull.Value) m.ExternalUrl = (string)r["External_URL"];
						m.DocumentDate = (DateTime)r["Document_Date"];
						if (r["Expiring_Date"] != DBNull.Value) m.ExpiringDate = (DateTime)r["Expiring_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["External_ID"] != DBNull.Value) m.ExternalID = (string)r["External_ID"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						// The status value is unboxed straight to DocumentStatus with no
						// intermediate byte cast. This succeeds only when the column's CLR type is
						// exactly the enum's underlying type, unlike the (Enum)(byte) pattern used
						// for invoices and projects.
						if (r["Document_Status_ID"] != DBNull.Value) m.Status = (DocumentStatus)r["Document_Status_ID"];
						// AddedOn and UpdatedOn are both required dates. Among the audit columns,
						// only Updated_By may be NULL.
						m.AddedOn = (DateTime)r["Added_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Async twin of ListForOrganization, with the same DocumentModel mapping.
		/// </summary>
		public static async Task<List<DocumentModel>> ListForOrganizationAsync(int OrganizationID)
		{
			List<DocumentModel> list = new List<DocumentModel>();
			using (Database d = new Database())
			{
				d.AddParam("@OrganizationID", SqlDbType.Int).Value = OrganizationID;
				using (SqlDataReader r = await d.GetSqlDataReaderAsync("Archiving.Documents_To_Organizations_Grid_2", true))
				{
					while (await r.ReadAsync())
					{
						DocumentModel m = new DocumentModel();
						m.ID = (long)r["Document_ID"];
						m.Title = (string)r["Title"];
						if (r["External_URL"] != DBNull.Value) m.ExternalUrl = (string)r["External_URL"];
						m.DocumentDate = (DateTime)r["Document_Date"];
						if (r["Expiring_Date"] != DBNull.Value) m.ExpiringDate = (DateTime)r["Expiring_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["External_ID"] != DBNull.Value) m.ExternalID = (string)r["External_ID"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						if (r["Document_Status_ID"] != DBNull.Value) m.Status = (DocumentStatus)r["Document_Status_ID"];
						m.AddedOn = (DateTime)r["Added_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the documents linked to one person through Documents_To_Persons_Grid_2. The
		/// result is an empty list when nothing is linked.
		/// </summary>
		public static List<DocumentModel> ListForPerson(int PersonID)
		{
			List<DocumentModel> list = new List<DocumentModel>();
			using (Database d = new Database())
			{
				d.AddParam("@PersonID", SqlDbType.Int).Value = PersonID;
				using (SqlDataReader r = d.GetSqlDataReader("Archiving.Documents_To_Persons_Grid_2", true))
				{
					while (r.Read())
					{
						DocumentModel m = new DocumentModel();
						m.ID = (long)r["Document_ID"];
						m.Title = (string)r["Title"];
						if (r["External_URL"] != DBNull.Value) m.ExternalUrl = (string)r["External_URL"];
						m.DocumentDate = (DateTime)r["Document_Date"];
						if (r["Expiring_Date"] != DBNull.Value) m.ExpiringDate = (DateTime)r["Expiring_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["External_ID"] != DBNull.Value) m.ExternalID = (string)r["External_ID"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						if (r["Document_Status_ID"] != DBNull.Value) m.Status = (DocumentStatus)r["Document_Status_ID"];
						m.AddedOn = (DateTime)r["Added_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		public static async Task<List<DocumentModel>> ListForPersonAsync(int PersonID)
		{
			List<DocumentModel> list = new List<DocumentModel>();
			using (Database d = new Database())
			{
				d.AddParam("@PersonID", SqlDbType.Int).Value = PersonID;
				using (SqlDataReader r = await d.GetSqlDataReaderAsync("Archiving.Documents_To_Persons_Grid_2", true))
				{
					while (await r.ReadAsync())
					{
						DocumentModel m = new DocumentModel();
						m.ID = (long)r["Document_ID"];
						m.Title = (string)r["Title"];
						if (r["External_URL"] != DBNull.Value) m.ExternalUrl = (string)r["External_URL"];
						m.DocumentDate = (DateTime)r["Document_Date"];
						if (r["Expiring_Date"] != DBNull.Value) m.ExpiringDate = (DateTime)r["Expiring_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["External_ID"] != DBNull.Value) m.ExternalID = (string)r["External_ID"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						if (r["Document_Status_ID"] != DBNull.Value) m.Status = (DocumentStatus)r["Document_Status_ID"];
						m.AddedOn = (DateTime)r["Added_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the documents linked to one invoice through Documents_To_Invoices_Grid_2, using
		/// the shared DocumentModel mapping.
		/// </summary>
		public static List<DocumentModel> ListForInvoice(int InvoiceID)
		{
			List<DocumentModel> list = new List<DocumentModel>();
			using (Database d = new Database())
			{
				d.AddParam("@InvoiceID", SqlDbType.Int).Value = InvoiceID;
				using (SqlDataReader r = d.GetSqlDataReader("Archiving.Documents_To_Invoices_Grid_2", true))
				{
					while (r.Read())
					{
						DocumentModel m = new DocumentModel();
						m.ID = (long)r["Document_ID"];
						m.Title = (string)r["Title"];
						if (r["External_URL"] != DBNull.Value) m.ExternalUrl = (string)r["External_URL"];
						m.DocumentDate = (DateTime)r["Document_Date"];
						if (r["Expiring_Date"] != DBNull.Value) m.ExpiringDate = (DateTime)r["Expiring_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["External_ID"] != DBNull.Value) m.ExternalID = (string)r["External_ID"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						if (r["Document_Status_ID"] != DBNull.Value) m.Status = (DocumentStatus)r["Document_Status_ID"];
						m.AddedOn = (DateTime)r["Added_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Async twin of ListForInvoice.
		/// </summary>
		public static async Task<List<DocumentModel>> ListForInvoiceAsync(int InvoiceID)
		{
			List<DocumentModel> list = new List<DocumentModel>();
			using (Database d = new Database())
			{
				d.AddParam("@InvoiceID", SqlDbType.Int).Value = InvoiceID;
				using (SqlDataReader r = await d.GetSqlDataReaderAsync("Archiving.Documents_To_Invoices_Grid_2", true))
				{
					while (await r.ReadAsync())
					{
						DocumentModel m = new DocumentModel();
						m.ID = (long)r["Document_ID"];
						m.Title = (string)r["Title"];
						if (r["External_URL"] != DBNull.Value) m.ExternalUrl = (string)r["External_URL"];
						m.DocumentDate = (DateTime)r["Document_Date"];
						if (r["Expiring_Date"] != DBNull.Value) m.ExpiringDate = (DateTime)r["Expiring_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["External_ID"] != DBNull.Value) m.ExternalID = (string)r["External_ID"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						if (r["Document_Status_ID"] != DBNull.Value) m.Status = (DocumentStatus)r["Document_Status_ID"];
						m.AddedOn = (DateTime)r["Added_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the documents linked to one project through Documents_To_Projects_Grid_2.
		/// </summary>
		public static List<DocumentModel> ListForProject(int ProjectID)
		{
			List<DocumentModel> list = new List<DocumentModel>();
			using (Database d = new Database())
			{
				d.AddParam("@ProjectID", SqlDbType.Int).Value = ProjectID;
				using (SqlDataReader r = d.GetSqlDataReader("Archiving.Documents_To_Projects_Grid_2", true))
				{
					while (r.Read())
					{
						DocumentModel m = new DocumentModel();
						m.ID = (long)r["Document_ID"];
						m.Title = (string)r["Title"];
						if (r["External_URL"] != DBNull.Value) m.ExternalUrl = (string)r["External_URL"];
						m.DocumentDate = (DateTime)r["Document_Date"];
						if (r["Expiring_Date"] != DBNull.Value) m.ExpiringDate = (DateTime)r["Expiring_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["External_ID"] != DBNull.Value) m.ExternalID = (string)r["External_ID"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						if (r["Document_Status_ID"] != DBNull.Value) m.Status = (DocumentStatus)r["Document_Status_ID"];
						m.AddedOn = (DateTime)r["Added_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Awaited form of ListForProject. Its columns and casts are the same as those of the
		/// synchronous reader.
		/// </summary>
		public static async Task<List<DocumentModel>> ListForProjectAsync(int ProjectID)
		{
			List<DocumentModel> list = new List<DocumentModel>();
			using (Database d = new Database())
			{
				d.AddParam("@ProjectID", SqlDbType.Int).Value = ProjectID;
				using (SqlDataReader r = await d.GetSqlDataReaderAsync("Archiving.Documents_To_Projects_Grid_2", true))
				{
					while (await r.ReadAsync())
					{
						DocumentModel m = new DocumentModel();
						m.ID = (long)r["Document_ID"];
						m.Title = (string)r["Title"];
						if (r["External_URL"] != DBNull.Value) m.ExternalUrl = (string)r["External_URL"];
						m.DocumentDate = (DateTime)r["Document_Date"];
						if (r["Expiring_Date"] != DBNull.Value) m.ExpiringDate = (DateTime)r["Expiring_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["External_ID"] != DBNull.Value) m.ExternalID = (string)r["External_ID"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						if (r["Document_Status_ID"] != DBNull.Value) m.Status = (DocumentStatus)r["Document_Status_ID"];
						m.AddedOn = (DateTime)r["Added_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the documents linked to one activity. This is the only ListFor method whose key
		/// is a long and is sent as BigInt.
		/// </summary>
		public static List<DocumentModel> ListForActivity(long ActivityID)
		{
			List<DocumentModel> list = new List<DocumentModel>();
			using (Database d = new Database())
			{
				d.AddParam("@ActivityID", SqlDbType.BigInt).Value = ActivityID;
				using (SqlDataReader r = d.GetSqlDataReader("Archiving.Documents_To_Activities_Grid_2", true))
				{
					while (r.Read())
					{
						DocumentModel m = new DocumentModel();
						m.ID = (long)r["Document_ID"];
						m.Title = (string)r["Title"];
						if (r["External_URL"] != DBNull.Value) m.ExternalUrl = (string)r["External_URL"];
						m.DocumentDate = (DateTime)r["Document_Date"];
						if (r["Expiring_Date"] != DBNull.Value) m.ExpiringDate = (DateTime)r["Expiring_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["External_ID"] != DBNull.Value) m.ExternalID = (string)r["External_ID"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						if (r["Document_Status_ID"] != DBNull.Value) m.Status = (DocumentStatus)r["Document_Status_ID"];
						m.AddedOn = (DateTime)r["Added_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Async twin of ListForActivity. ActivityID is again sent as BigInt.
		/// </summary>
		public static async Task<List<DocumentModel>> ListForActivityAsync(long ActivityID)
		{
			List<DocumentModel> list = new List<DocumentModel>();
			using (Database d = new Database())
			{
				d.AddParam("@ActivityID", SqlDbType.BigInt).Value = ActivityID;
				using (SqlDataReader r = await d.GetSqlDataReaderAsync("Archiving.Documents_To_Activities_Grid_2", true))
				{
					while (await r.ReadAsync())
					{
						DocumentModel m = new DocumentModel();
						m.ID = (long)r["Document_ID"];
						m.Title = (string)r["Title"];
						if (r["External_URL"] != DBNull.Value) m.ExternalUrl = (string)r["External_URL"];
						m.DocumentDate = (DateTime)r["Document_Date"];
						if (r["Expiring_Date"] != DBNull.Value) m.ExpiringDate = (DateTime)r["Expiring_Date"];
						if (r["Closing_Date"] != DBNull.Value) m.ClosingDate = (DateTime)r["Closing_Date"];
						if (r["External_ID"] != DBNull.Value) m.ExternalID = (string)r["External_ID"];
						if (r["Category_ID"] != DBNull.Value) m.CategoryID = (short)r["Category_ID"];
						if (r["Document_Status_ID"] != DBNull.Value) m.Status = (DocumentStatus)r["Document_Status_ID"];
						m.AddedOn = (DateTime)r["Added_On"];
						m.UpdatedOn = (DateTime)r["Updated_On"];
						if (r["Updated_By"] != DBNull.Value) m.UpdatedBy = (string)r["Updated_By"];
						list.Add(m);
					}
				}
			}
			// The list is returned after both the reader and the Database have been disposed. Only
			// the model objects built from the rows leave the method.
			return list;
		}

		#endregion

	}
}
