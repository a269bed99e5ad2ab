/*
 * Turns IR product results, one or a list, into a source ID response.
 */
using System.Collections.Generic;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR {
    public interface IExtractResponse {
        SourceIDResponse GetResponse(IList<IRTaltedexProductResult> results);
        SourceIDResponse GetResponse(IRTaltedexProductResult results);
    }
}
