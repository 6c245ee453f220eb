/*
 * Holds one person-to-horse association as plain settable values and derives display strings from
 * them, without raising change notifications.
 */
using System;
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class MyHorsesAssociationVM : BaseViewModel
    {
        public int HorseUid { get; set; }
        public int AssociationUid { get; set; }
        public string Familyname { get; set; }
        public string Firstname { get; set; }
        public string PersonRendarioId { get; set; }
        public string HorseRendarioId { get; set; }
        public string HorseName { get; set; }
        public string Relationship { get; set; }
        public string RelationshipOther { get; set; }
        public string Picture { get; set; }
        public DateTime AssociationDate { get; set; }
        public bool ShowReportButton { get; set; }
        
        public string ReportLabel => "report".t();
        public string AssociatedSinceLabel => "associated_since".t();
        /// <summary>
        /// The 'associated_since' text is used as a format string taking the horse name,
        /// HorseRendarioId and the formatted association date as arguments 0, 1 and 2.
        /// </summary>
        public string AssociatedSince => string.Format(AssociatedSinceLabel, HorseName, HorseRendarioId, AssociationDate.ToFormattedDate());
        public string Fullname => $"{Familyname} {Firstname}";
        public string FormatedFeidId => $"({PersonRendarioId})";
        /// <summary>
        /// For example, a Relationship of 'co_owner' becomes 'CO OWNER', and a null Relationship
        /// gives null.
        /// </summary>
        public string FormatedRelationship => Relationship?.Replace("_", " ").ToUpper();
        
    }
}
