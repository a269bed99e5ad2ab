using System.Data.Common;
using System.Linq;

using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;


namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    /// <summary>
    /// These are per-group counters of questions, responses, mandatory and photo rules. The Taken
    /// values have public setters so callers can tally them.
    /// </summary>
    public class GroupResultInfo
    {
        public GroupResultInfo() { }

        /// <summary>
        /// Groupid
        /// </summary>
        public int GroupID { get; internal set; }

        /// <summary>
        /// Average answers per questions.
        /// </summary>
        public int Questions { get; internal set; }
        /// <summary>
        /// Number of responses for current group.
        /// </summary>
        public int Responses { get; set; }
        /// <summary>
        /// Number of questions with additional questions.
        /// </summary>
        public int QuestionsIR { get; internal set; }
        /// <summary>
        /// Number of responses with additional questions.
        /// </summary>
        public int ResponsesIR { get; set; }
        /// <summary>
        /// Whether group (or one of their ascestors) is mandatory response.
        /// </summary>
        public int Mandatory { get; internal set; }
        /// <summary>
        /// This is the count of mandatory items already answered, kept next to Mandatory.
        /// </summary>
        public int TakenMandatory { get; set; }
        /// <summary>
        /// Whether group can browse pictures from gallery.
        /// </summary>
        public int CanTakePictures { get; internal set; }
        /// <summary>
        /// This is the count of pictures taken, compared against CanTakePictures.
        /// </summary>
        public int TakenPictures { get; set; }
        /// <summary>
        /// Whether group must take pictures (or on of their ascestors).
        /// </summary>
        public int MustTakePictures { get; internal set; }
        /// <summary>
        /// This is the count of required pictures taken, compared against MustTakePictures.
        /// </summary>
        public int TakenMustPictures { get; set; }
    }
}
