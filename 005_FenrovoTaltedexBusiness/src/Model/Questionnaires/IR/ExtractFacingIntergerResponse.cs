using System.Collections.Generic;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR
{
    public class ExtractFacingIntergerResponse : IExtractResponse
    {
        #region IExtractResponse Members

        /// <summary>
        /// Sums facings across all results and reports them under the first result's product: 3 and
        /// 2 give "5". An empty list or a null TaltedexProductID throws.
        /// </summary>
        public SourceIDResponse GetResponse(IList<IRTaltedexProductResult> results)
        {
            int total = results.Sum(p => p.FacingCount);
            return new SourceIDResponse(results[0].TaltedexProductID.Value, total.ToString());
        }

        public SourceIDResponse GetResponse(IRTaltedexProductResult results)
        {
            return new SourceIDResponse(results.TaltedexProductID.Value, results.FacingCount.ToString());
        }

        #endregion
    }
}
