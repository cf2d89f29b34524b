/*
 * Describes a person: name parts, nicknames, segment, site references and home location. It also
 * offers fixed lists of name prefixes and suffixes. The nested LookupFilter gathers search
 * criteria. Its three text properties store each assigned value only after a cleanup helper, and
 * HasAnyCriteria tells whether any text or list criterion is present.
 */
using System;
using System.Collections.Generic;
using DorroRel.Models;

namespace DorroRel.Areas.CRM.Models {
    public class PersonModel {
        public int? ID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
        public string Nicknames { get; set; }
        public string Segment { get; set; }
        /// <summary>
        /// SegmentID is a byte that defaults to 0. It sits beside the Segment name string, and each
        /// of the two is assigned on its own.
        /// </summary>
        public byte SegmentID { get; set; } = 0;
        public string CountryOfOrigin { get; set; }
        public int? SiteIdHome { get; set; }
        public int? SiteIdBill { get; set; }
        public int? SiteIdShip { get; set; }
        public string Home_Country { get; set; }
        public string Home_Region { get; set; }
        public string Home_StateProvince { get; set; }
        public string Home_City { get; set; }
        public string Home_Address { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
        /// <summary>
        /// Each access builds and returns a new five-item list, so changes a caller makes to it
        /// don't carry over to the next read.
        /// </summary>
        public static List<string> NamePrefixes {
            get {
                List<string> prefixes = new List<string>();
                prefixes.Add("Ms.");
                prefixes.Add("Mr.");
                prefixes.Add("Mrs.");
                prefixes.Add("Dr.");
                prefixes.Add("Prof.");
                return prefixes;
            }
        }
        /// <summary>
        /// Each access returns a new three-item list, like NamePrefixes.
        /// </summary>
        public static List<string> NameSuffixes {
            get {
                List<string> suffixes = new List<string>();
                suffixes.Add("Phd.");
                suffixes.Add("Jr.");
                suffixes.Add("Sr.");
                return suffixes;
            }
        }


        #region [ Filtering ]

        /// <summary>
        /// Search criteria for person lookups. Text values are cleaned in the setters, so the
        /// stored value is the cleaned one.
        /// </summary>
        public class LookupFilter {
            public string NamePattern {
                get { return _namePattern; }
                // Reading NamePattern returns the helper's output, which can differ from the
                // string that was assigned.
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
            /// Checks NamePattern, City and Contact for non-whitespace content, then InSegments and
            /// HasFlags for at least one entry. With every field unset the result is false;
            /// HasFlags holding one short alone makes it true. NameExactMatch and SearchOperator
            /// don't count.
            /// </summary>
            public bool HasAnyCriteria {
                get {
                    if (!string.IsNullOrWhiteSpace(NamePattern)) return true;
                    else if (!string.IsNullOrWhiteSpace(City)) return true;
                    else if (!string.IsNullOrWhiteSpace(Contact)) return true;
                    else if (InSegments != null && InSegments.Count > 0) return true;
                    else if (HasFlags != null && HasFlags.Count > 0) return true;
                    else return false;
                }
            }
            /// <summary>
            /// These are public fields, not properties. The two lists start null, and a null list
            /// counts as no criterion.
            /// </summary>
            public bool NameExactMatch = false;
            public List<byte> InSegments = null;
            public List<short> HasFlags = null;
            /// <summary>
            /// SearchOperator defaults to And.
            /// </summary>
            public SearchOperator SearchOperator { get; set; } = SearchOperator.And;

            /// <summary>
            /// Text criteria start null until a setter runs.
            /// </summary>
            string _namePattern = null;
            string _city = null;
            string _contact = null;
        }

        #endregion
    }
}
