/*
 * Holds the job types listed on the admin job-type Index page, filled by
 * CrmJobTypesController.Index.
 */
using static DorroRel.Areas.CRM.Models.RelationOrgsPersModel;
using System.Collections.Generic;

namespace DorroRel.Areas.Admin.ViewModels.CrmJobTypes
{
  public class Index_ViewModel
  {
    public List<RelationTypeModel> JobTypes { get; set; }
  }
}
