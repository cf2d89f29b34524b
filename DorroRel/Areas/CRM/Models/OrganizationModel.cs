/*
 * Describes an organization: its name parts, segment, site references and headquarters location.
 * It also offers fixed lists of name prefixes and suffixes. The nested LookupFilter gathers search
 * criteria. Its three text properties pass each assigned value through a cleanup helper before
 * storing it. HasAnyCriteria reports whether any text or list criterion is set.
 */
using System;
using System.Collections.Generic;
using DorroRel.Models;

namespace DorroRel.Areas.CRM.Models {
    public class OrganizationModel {
        public int? ID { get; set; }
        public string Name { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
        public string AlternateNames { get; set; }
        public int? ParentOrgID { get; set; }
        public string Segment { get; set; }
        /// <summary>
        /// SegmentID is a byte that defaults to 0. It sits alongside the Segment name string, and
        /// each of the two is assigned on its own.
        /// </summary>
        public byte SegmentID { get; set; } = 0;
        public string CountryOfOrigin { get; set; }
        public int? SiteIdHome { get; set; }
        public int? SiteIdBill { get; set; }
        public int? SiteIdShip { get; set; }
        public string HQ_Country { get; set; }
        public string HQ_Region { get; set; }
        public string HQ_StateProvince { get; set; }
        public string HQ_City { get; set; }
        public string HQ_Address { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
        /// <summary>
        /// Each read builds a new six-item list, so a caller can change the returned list without
        /// affecting later reads.
        /// </summary>
        public static List<string> NamePrefixes {
            get {
                List<string> prefixes = new List<string>();
                prefixes.Add("A.F.");
                prefixes.Add("P.F.A.");
                prefixes.Add("R.A.");
                prefixes.Add("S.C.");
                prefixes.Add("S.C.S.");
                prefixes.Add("S.N.C.");
                return prefixes;
            }
        }
        /// <summary>
        /// Like NamePrefixes, each read returns a new list, here with four items.
        /// </summary>
        public static List<string> NameSuffixes {
            get {
                List<string> suffixes = new List<string>();
                suffixes.Add("S.A.");
                suffixes.Add("S.R.L.");
                suffixes.Add("S.C.A.");
                suffixes.Add("C.I.A.");
                return suffixes;
            }
        }


        #region [ Filtering ]

        /// <summary>
        /// Search criteria for organization lookups. Text criteria are cleaned when assigned, not
        /// when read.
        /// </summary>
        public class LookupFilter {
            public string NamePattern {
                get { return _namePattern; }
                // The setter stores the helper's output, so reading NamePattern back can differ
                // from the string that was assigned.
                set { _namePattern = Norvitor.Utils.SecurityHelper.CleanupSqlSearchTextFilter(value); }
            }
            public string City {
                get { return _city; }
                set { _city = Norvitor.Utils.SecurityHelper.CleanupSqlSearchTextFilter(value); }
            }
            public string Contact {
                get { return _contact; }
                set { _contact = Norvitor.Utils.SecurityHelper.CleanupSqlSearchTextFilter(value); }
            }
            /// <summary>
            /// A text criterion counts when its stored, cleaned value has non-whitespace content; a
            /// list counts when it is non-null and has at least one entry. With all fields unset
            /// this returns false; InSegments holding one byte is enough to return true.
            /// NameExactMatch and SearchOperator are not checked.
            /// </summary>
            public bool HasAnyCriteria {
                get {
                    if      (!string.IsNullOrWhiteSpace(NamePattern))   return true;
                    else if (!string.IsNullOrWhiteSpace(City))          return true;
                    else if (!string.IsNullOrWhiteSpace(Contact))       return true;
                    else if (InSegments != null && InSegments.Count > 0)return true;
                    else if (HasFlags != null && HasFlags.Count > 0)    return true;
                    else return false;
                }
            }
            /// <summary>
            /// NameExactMatch, InSegments and HasFlags are public fields, not properties. The lists
            /// start null, and a null list counts as no criterion.
            /// </summary>
            public bool NameExactMatch = false;
            public List<byte> InSegments = null;
            public List<short> HasFlags = null;
            /// <summary>
            /// SearchOperator defaults to And.
            /// </summary>
            public SearchOperator SearchOperator { get; set; } = SearchOperator.And;

            /// <summary>
            /// Backing fields start null, so unset text criteria read back as null and
            /// HasAnyCriteria skips them.
            /// </summary>
            string _namePattern = null;
            string _city = null;
            string _contact = null;
        }

        #endregion
    }
}
