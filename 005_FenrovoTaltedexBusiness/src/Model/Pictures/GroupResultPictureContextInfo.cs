/*
 * Holds the picture context of one questionnaire group result. The base class carries the
 * employee, customer and date, and this class adds the group result, group and questionnaire name
 * and supplies the base class's overrides. The counter lives in GroupResult.Pictures and is capped
 * by an application setting; UpdateCurrentCounter writes it to the _GroupResults row before
 * updating the object. JSON writing and reading use the same three property names.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils.Extensions;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Pictures
{
    public class GroupResultPictureContextInfo : PictureContextInfo<GroupResultPictureContextInfo>
    {
        /// <summary>
        /// Leaves GroupResult, Group and QuestionnaireName unset; apart from the public
        /// constructor, OnReadJson is the only code here that assigns them.
        /// </summary>
        private GroupResultPictureContextInfo()
            : base()
        {
        }

        public GroupResultPictureContextInfo(EmployeeInfo employee, Customer customer, DateTime date, GroupResult groupResult, Group group, string questionnaireName)
            : base(employee, customer, date)
        {
            Guard.ArgumentNull(groupResult, "groupResult");
            Guard.ArgumentNull(group, "group");
            Guard.ArgumentNullOrEmpty(questionnaireName, "questionnaireName");

            GroupResult = groupResult;
            Group = group;
            QuestionnaireName = questionnaireName;
        }

        public GroupResult GroupResult { get; private set; }
        public Group Group { get; private set; }
        public string QuestionnaireName { get; private set; }

        public override byte MaxCounter
        {
            // A regular (not custom) setting.
            get { return ApplicationContext.Current.GetSetting<byte>("MaxPicturesPerQGroup", false); }
        }

        public override byte CurrentCounter
        {
            get { return GroupResult.Pictures; }
        }

        public override void UpdateCurrentCounter(byte value)
        {
            // The row is updated first and the in-memory count second, so if the command throws,
            // GroupResult.Pictures keeps its old value; [_Dirty] is set to 1 on every update.
            DataContext.Database.ExecuteNonQuery(
                "UPDATE [_GroupResults] " +
                "SET [_Dirty] = 1, [Pictures] = @Pictures " +
                "WHERE [_GroupResults].[ID] = @ID",
                DataContext.Database.CreateParameter("Pictures", System.Data.DbType.Byte, value),
                DataContext.Database.CreateParameter("ID", System.Data.DbType.Int32, GroupResult.ID));

            this.GroupResult.Pictures = value;
        }

        protected override string ProvideNamePattern()
        {
            var builder = new StringBuilder();
            // The tripled braces escape to literal braces around each value, so employee 7,
            // customer 12 and group 5 give {7}{12}{date}{5}, with the date as two-digit day,
            // two-digit month and four-digit year without separators.
            builder.Append(string.Format("{{{0}}}{{{1}}}{{{2}}}{{{3}}}",
                Employee.ID, Customer.ID, Date.ToString("ddMMyyyy"), Group.ID));
            // The names follow in the same brace style. The customer, questionnaire and group
            // names pass through Truncate with limits of 75, 50 and 50, the employee name does
            // not, and FixFileName is applied to the whole string.
            builder.Append("{" + Employee.Name + "}{" + Customer.Name.Truncate(75, false) + "}{" + QuestionnaireName.Truncate(50, false) + "}{" + Group.Name.Truncate(50, false) + "}");
            return FileHelper.FixFileName(builder.ToString());
        }

        protected override List<PictureTag> ProvideAvailablePictureTags()
        {
            return PictureTag.GetQuestionnairePictureTags();
        }

        protected override string TagsTableName
        {
            get { return "_GroupResultImageTags"; }
        }

        protected override string ScopeKey
        {
            get { return "GroupResultID"; }
        }

        protected override int ScopeID
        {
            get { return GroupResult.ID; }
        }

        protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyObject("Group", Group);
            writer.WritePropertyObject("GroupResult", GroupResult);
            writer.WritePropertyValue("QuestionnaireName", QuestionnaireName);

        }

        /// <summary>
        /// Property names here must match those written in OnWriteJson. A QuestionnaireName that
        /// cannot be read leaves the current value, and any other property is handed to the base
        /// class.
        /// </summary>
        protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "Group":
                    this.Group = reader.ReadPropertyObject<Group>();
                    break;

                case "GroupResult":
                    this.GroupResult = reader.ReadPropertyObject<GroupResult>();
                    break;

                case "QuestionnaireName":
                    string questionnaireName;
                    if (reader.TryReadPropertyValue<string>(out questionnaireName))
                    {
                        this.QuestionnaireName = questionnaireName;
                    }
                    break;

                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

    }
}
