using System.Collections.Generic;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR
{
    public class ExtractFacingRealResponse : IExtractResponse
    {
        #region IExtractResponse Members

        /// <summary>
        /// Same sum scaled by 100: facings 3 and 2 give "500". An empty list or a null
        /// TaltedexProductID throws.
        /// </summary>
        public SourceIDResponse GetResponse(IList<IRTaltedexProductResult> results)
        {
            int total = results.Sum(p => p.FacingCount);
            return new SourceIDResponse(results[0].TaltedexProductID.Value, (total * 100).ToString());
        }

        public SourceIDResponse GetResponse(IRTaltedexProductResult results)
        {
            return new SourceIDResponse(results.TaltedexProductID.Value, (results.FacingCount * 100).ToString());
        }

        #endregion
    }
}
